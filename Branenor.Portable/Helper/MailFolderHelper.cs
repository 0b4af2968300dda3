/*
 * Turns IMAP server folders into local folder records and lays those folders out as an indented,
 * collapsible sidebar list. ConvertServerFolderToLocalFolder picks one of two matching paths,
 * depending on whether the server advertises SPECIAL-USE or XLIST. Both paths remove every matched
 * record from the caller's local list and return new records for unmatched server folders. When no
 * Trash or Junk folder was found, it asks the client to create one. BindMailFolder sorts the
 * records, fills the caller's observable collection, and moves nested folders into a caller-owned
 * dictionary keyed by parent Id. FolderControll later swaps them back in or out. Shared state is
 * the static business-layer instance plus the collection, dictionary and lock object that callers
 * pass in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;

namespace Branenor.Portable.Helper
{
    /// <summary>
    /// Has only static members; any state lives in the shared business-layer instance or in the
    /// lists and collections that callers pass in.
    /// </summary>
    public class MailFolderHelper
    {
        /// <summary>
        /// Shared by all calls: GetRealMailFolder reloads records through it, and
        /// AddFolederObCollection counts and deletes duplicate records through it.
        /// </summary>
        public static MailFolderBLL _bllMailFolder = BusinessFactory.GetInstance<MailFolderBLL>();
        /// <summary>
        /// MutiLanguageFolderName assigns this name to FolderAttributeType.Same folders, and
        /// HanderFolderNotSupportProtocol recognises it by full name as a Same/Personal folder.
        /// </summary>
        public const string MalMail = "MalMail"; //文件夹归类选择异常，使用此文件夹兜底
        /// <summary>
        /// MutiLanguageFolderName shows this name for Personal Sent folders, and
        /// HanderFolderNotSupportProtocol maps a server folder with this full name back to Sent.
        /// </summary>
        public const string CustomSentFolderName = "Sent_TelneLia";//已发送文件夹
        /// <summary>
        /// Passed to CreateMailCustomNeedSyncFolderInfo when no Trash folder is found, and matched
        /// by full name on servers without the folder protocol.
        /// </summary>
        public const string CustomTrashFolderName = "Trash_TelneLia";//已删除文件夹
        /// <summary>
        /// Passed to CreateMailCustomNeedSyncFolderInfo when no Junk folder is found, and matched
        /// by full name on servers without the folder protocol.
        /// </summary>
        public const string CustomSpamFolderName = "SPAM_TelneLia";//垃圾邮件文件夹

        #region Folder展示方法
        /// <summary>
        /// Normal, Outbox and any unlisted attribute all share folder.png. Junk uses dustbin.png,
        /// while Trash uses deleted.png.
        /// </summary>
        public static string GetFolderImage(FolderAttributeType folderAttribute)
        {
            switch (folderAttribute)
            {
                case FolderAttributeType.Normal:
                    return "folder.png";
                case FolderAttributeType.Inbox:
                    return "inbox.png";
                case FolderAttributeType.Drafts:
                    return "draftbox.png";
                case FolderAttributeType.Outbox:
                    return "folder.png";
                case FolderAttributeType.Sent:
                    return "sent.png";
                case FolderAttributeType.Trash:
                    return "deleted.png";
                case FolderAttributeType.Junk:
                    return "dustbin.png";
                default:
                    return "folder.png";
            }
        }

        /// <summary>
        /// 多语言present文件夹名称
        /// </summary>
        /// <param name="folder"></param>
        public static void MutiLanguageFolderName(MailFolderModel folder)
        {
            // A null argument is a no-op, so callers can pass lookup results straight in.
            if (folder == null)
                return;
            // Rewrites FolderName in place. Normal folders keep their server name. Personal
            // Sent/Trash/Junk folders get the fixed custom name rather than the localized one. For
            // example, a Personal Trash folder shows "Trash_TelneLia", while an Imap Trash folder
            // shows the AppResource text.
            switch (folder.FolderAttribute)
            {
                case FolderAttributeType.Normal:
                    break;
                case FolderAttributeType.Inbox:
                    folder.FolderName = AppResource.收件箱;
                    break;
                case FolderAttributeType.Sent:
                    if (folder.FolderType == FolderType.Personal)//兼容历史版本，强制将低版本的已发送名字区分开
                        folder.FolderName = CustomSentFolderName;
                    else
                        folder.FolderName = AppResource.已发送;
                    break;
                case FolderAttributeType.Trash:
                    if (folder.FolderType == FolderType.Personal)//兼容历史版本，强制将低版本的已删除名字区分开
                        folder.FolderName = CustomTrashFolderName;
                    else
                        folder.FolderName = AppResource.已删除;
                    break;
                case FolderAttributeType.Drafts:
                    folder.FolderName = AppResource.草稿箱;
                    break;
                case FolderAttributeType.Junk:
                    if (folder.FolderType == FolderType.Personal)//兼容历史版本，强制将低版本的垃圾邮件名字区分开
                        folder.FolderName = CustomSpamFolderName;
                    else
                        folder.FolderName = AppResource.垃圾邮件;
                    break;
                case FolderAttributeType.Outbox:
                    folder.FolderName = AppResource.发件箱;
                    break;
                case FolderAttributeType.Same:
                    folder.FolderName = MalMail;
                    break;
                default:
                    break;
            }
        }
        #endregion

        public static MailFolderModel GetRealMailFolder(MailFolderModel folderModel, FolderAttributeType folderAttribute, int folderId)
        {
            // Returns the passed model unchanged unless it is null or of Exchange type. In those
            // two cases a fresh model is built from the record loaded by folderId.
            if (folderModel == null || folderModel.FolderType == FolderType.ExchangeServer) //兼容历史版本
            {
                folderModel = new MailFolderModel(_bllMailFolder.Get(folderId));
            }
            return folderModel;
        }

        /// <summary>
        /// 将服务器文件夹信息转换为本地文件夹信息
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="serverFolders"></param>
        /// <param name="localFolders"></param>
        /// <param name="mailProtocolType"></param>
        /// <returns></returns>
        public static List<MailFolderInfo> ConvertServerFolderToLocalFolder(CustomImapClient customImapClient, string mailAccount,
                                                                            IEnumerable<IMailFolder> serverFolders, List<MailFolderInfo> localFolders,
                                                                            MailProtocolType mailProtocolType)
        {
            // Returned empty when serverFolders is null. In that case no Trash/Junk creation is
            // attempted either.
            var mailFolderNeedToAddList = new List<MailFolderInfo>();
            if (serverFolders == null)
                return mailFolderNeedToAddList;
            // True when either capability bit is set. The server's per-folder attribute flags then
            // decide which folders are special.
            var isSupportProtocol = (customImapClient.Client.Capabilities & (ImapCapabilities.SpecialUse |
                                                                              ImapCapabilities.XList)) != 0;

            // Filled by the chosen path with the special folders it found, both local and new. It
            // is then checked for Trash and Junk.
            var regularFolders = new List<MailFolderInfo>();
            if (isSupportProtocol)
            {
                ConvertServerFolderToLocalFolderSupportProtocol(customImapClient, mailAccount, serverFolders, localFolders, mailFolderNeedToAddList, regularFolders);
            }
            else
            {
                ConvertServerFolderToLocalFolderNotSupportProtocol(customImapClient, mailAccount, serverFolders, localFolders, mailFolderNeedToAddList, regularFolders);
            }
            //处理自建文件夹逻辑
            var localTrashFolder = regularFolders.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.Trash);
            var localSpamFolder = regularFolders.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.Junk);
            // Trash is handled before Junk. Each call adds a Personal record only when the client
            // returns a non-empty created name.
            CreateMailCustomNeedSyncFolderInfo(customImapClient, localTrashFolder, mailFolderNeedToAddList, mailAccount, CustomTrashFolderName, FolderAttributeType.Trash);
            CreateMailCustomNeedSyncFolderInfo(customImapClient, localSpamFolder, mailFolderNeedToAddList, mailAccount, CustomSpamFolderName, FolderAttributeType.Junk);
            return mailFolderNeedToAddList;
        }

        /// <summary>
        /// 转换支持文件夹协议
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="serverFolders"></param>
        /// <param name="localFolders"></param>
        /// <param name="mailFolderNeedToAddList"></param>
        private static void ConvertServerFolderToLocalFolderSupportProtocol(CustomImapClient customImapClient, string mailAccount, IEnumerable<IMailFolder> serverFolders,
            List<MailFolderInfo> localFolders, List<MailFolderInfo> mailFolderNeedToAddList, List<MailFolderInfo> specialFolderInfoLists)
        {
            // AddRange copies every non-Normal local folder, Inbox and Sent included, before the
            // loop below removes matched items from localFolders.
            var localSpecialFolders = localFolders.Where(t => t.FolderAttribute != FolderAttributeType.Normal);
            specialFolderInfoLists.AddRange(localSpecialFolders);
            foreach (var serverFolder in serverFolders)
            {
                MailFolderInfo mailFolderInfo = null;
                // Matches on the exact FullName and ignores Exchange-type records. A matched
                // record is dropped from the caller's localFolders and nothing new is produced for
                // it.
                mailFolderInfo = localFolders.FirstOrDefault(t => t.FullName == serverFolder.FullName && t.FolderType != FolderType.ExchangeServer);
                if (mailFolderInfo != null)
                {
                    localFolders.Remove(mailFolderInfo);
                }
                else
                {
                    string folderName = serverFolder.Name;
                    FolderAttributeType folderAttribute = FolderAttributeType.Normal;
                    //兼容处理特殊文件夹
                    bool isSpecialFolderInfo = HandleFolderAttributeAndLocalFolderName(serverFolder.Attributes, ref folderAttribute);
                    // Uppercase comparison catches names such as "Inbox" or "inbox". A folder
                    // recognised this way gets the Inbox attribute but is not added to the special
                    // list.
                    if (!isSpecialFolderInfo && serverFolder.FullName.ToUpperInvariant() == "INBOX")//特殊处理inbox
                    {
                        folderAttribute = FolderAttributeType.Inbox;
                    }
                    //不需要引入特殊文件夹的文件夹
                    var serverMailFolderInfo = CreateMailFolderInfo(mailAccount, folderAttribute, folderName, serverFolder.FullName, FolderType.Imap);
                    // Only flag-derived special folders count. So a server folder flagged \Trash
                    // keeps the custom Trash folder from being created.
                    if (isSpecialFolderInfo)
                    {
                        specialFolderInfoLists.Add(serverMailFolderInfo);
                    }
                    mailFolderNeedToAddList.Add(serverMailFolderInfo);
                }
            }
        }

        /// <summary>
        /// 转换不支持文件夹协议
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="serverFolders"></param>
        /// <param name="localFolders"></param>
        /// <param name="mailFolderNeedToAddList"></param>
        private static void ConvertServerFolderToLocalFolderNotSupportProtocol(CustomImapClient customImapClient, string mailAccount, IEnumerable<IMailFolder> serverFolders,
            List<MailFolderInfo> localFolders, List<MailFolderInfo> mailFolderNeedToAddList, List<MailFolderInfo> specialFolderInfoLists)
        {
            // A candidate list for the first pass: all non-Normal local folders, plus the first
            // server folder per attribute that still carries a recognised flag.
            var specialMailFolderInfoLists = new List<MailFolderInfo>();
            var localSpecialFolders = localFolders.Where(t => t.FolderAttribute != FolderAttributeType.Normal);
            // Copied before any removal, so local special folders stay visible as candidates even
            // after the second pass removes them from localFolders.
            specialMailFolderInfoLists.AddRange(localSpecialFolders);

            foreach (var serverFolder in serverFolders)
            {
                string folderName = serverFolder.Name;
                FolderAttributeType folderAttributeType = FolderAttributeType.Normal;
                // Unflagged folders are skipped here; the second pass classifies them by name.
                var isSpecial = HandleFolderAttributeAndLocalFolderName(serverFolder.Attributes, ref folderAttributeType);
                if (!isSpecial)
                    continue;
                // One candidate per attribute. If a local record or an earlier server folder
                // already holds that attribute, this server folder is not a candidate. For
                // example, an existing local Trash record makes a server folder flagged \Trash an
                // ordinary folder later.
                var mailFolderInfo = specialMailFolderInfoLists.FirstOrDefault(t => t.FolderAttribute == folderAttributeType);
                if (mailFolderInfo != null)
                {
                    continue;
                }
                var localMailFolderInfo = CreateMailFolderInfo(mailAccount, folderAttributeType, folderName, serverFolder.FullName, FolderType.Imap);
                // Candidates are not added to the result here. The second pass finds them by
                // FullName and adds the same object.
                specialMailFolderInfoLists.Add(localMailFolderInfo);
            }
            // Enumerates serverFolders a second time, so the sequence must be re-readable.
            foreach (var serverFolder in serverFolders)
            {

                MailFolderInfo mailFolderInfo = null;
                // Same exact-FullName match as the protocol path, skipping Exchange-type records.
                mailFolderInfo = localFolders.FirstOrDefault(t => t.FullName == serverFolder.FullName && t.FolderType != FolderType.ExchangeServer);
                if (mailFolderInfo != null)
                {
                    // Only Junk and Trash local records count toward the special list. That list
                    // decides whether custom Trash/Spam folders get created.
                    if (IsSpecialFolderInfo(mailFolderInfo.FolderAttribute))
                        specialFolderInfoLists.Add(mailFolderInfo);
                    localFolders.Remove(mailFolderInfo);
                }
                else
                {
                    //需要自建的文件夹
                    string folderName = serverFolder.Name;
                    FolderAttributeType folderAttributeType = FolderAttributeType.Normal;
                    FolderType folderType = FolderType.Imap;
                    MailFolderInfo packMailFolderInfo = null;
                    // Either returns an existing candidate object through packMailFolderInfo, or
                    // sets the attribute and type to use for a new record.
                    bool isSpecial = HanderFolderNotSupportProtocol(serverFolder, specialMailFolderInfoLists, ref folderAttributeType, ref folderType, ref packMailFolderInfo);
                    // A new record is built only when no candidate matched by full name.
                    if (packMailFolderInfo == null)
                        packMailFolderInfo = CreateMailFolderInfo(mailAccount, folderAttributeType, folderName, serverFolder.FullName, folderType);
                    // Inbox, Sent, Same and candidate matches also go into the special list, not
                    // only Trash and Junk.
                    if (isSpecial)
                        specialFolderInfoLists.Add(packMailFolderInfo);
                    mailFolderNeedToAddList.Add(packMailFolderInfo);
                }
            }

        }
        /// <summary>
        /// 如果服务器没有提供回收站/垃圾箱文件夹则自建
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="localFolder"></param>
        /// <param name="mailFolderNeedToAddList"></param>
        public static void CreateMailCustomNeedSyncFolderInfo(CustomImapClient customImapClient, MailFolderInfo localFolder, List<MailFolderInfo> mailFolderNeedToAddList,
            string mailAccount, string customFolderName, FolderAttributeType folderAttributeType)
        {
            //文件夹在本地已经存在了
            if (localFolder != null)
                return;
            // Uses the client's own cancellation token. A null or empty return means nothing was
            // created and nothing is added.
            string createFolderName = customImapClient.CreateFolder(customFolderName, customImapClient.TokenSource.Token);
            if (string.IsNullOrEmpty(createFolderName))
                return;
            // The returned name serves as both display name and full name. Personal type makes
            // MutiLanguageFolderName show the custom name.
            var serverMailFolderInfo = CreateMailFolderInfo(mailAccount, folderAttributeType, createFolderName, createFolderName, FolderType.Personal);
            mailFolderNeedToAddList.Add(serverMailFolderInfo);
        }

        /// <summary>
        /// 如果要用本地手机自建文件夹，先传入文件夹资料
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="folderName"></param>
        /// <param name="localFolders"></param>
        /// <param name="mailFolderNeedToAddList"></param>
        public static void CreateMailCustomFolderInfo(string mailAccount, string folderName, List<MailFolderInfo> localFolders,
            List<MailFolderInfo> mailFolderNeedToAddList, FolderType folderType, FolderAttributeType folderAttributeType, MailFolderInfo localFolderInfo)
        {
            //文件夹除了默认文件夹侧栏展示以外属于用户自建文件夹
            var needAddMailFolderInfo = mailFolderNeedToAddList.FirstOrDefault(t => t.FolderAttribute == folderAttributeType);
            // A new record is added only when no local record is given and no pending record has
            // this attribute. A given local record is always just removed from localFolders. When
            // local is null but a pending record exists, nothing happens.
            if (localFolderInfo == null && needAddMailFolderInfo == null)
            {
                // folderName is used as both the display name and the full name.
                var mailFolderInfo = CreateMailFolderInfo(mailAccount, folderAttributeType, folderName, folderName, folderType);
                mailFolderNeedToAddList.Add(mailFolderInfo);
            }
            else
            {
                if (localFolderInfo != null)
                    localFolders.Remove(localFolderInfo);
            }
        }

        /// <summary>
        /// 是否属于特殊/系统文件夹
        /// </summary>
        /// <param name="folderAttributeType"></param>
        /// <returns></returns>
        private static bool IsSpecialFolderInfo(FolderAttributeType folderAttributeType)
        {
            // Only Junk and Trash count; Inbox, Sent and Drafts do not.
            return folderAttributeType == FolderAttributeType.Junk || folderAttributeType == FolderAttributeType.Trash;
        }


        /// <summary>
        /// 处理支持特殊文件夹协议的邮箱，将特殊文件夹本地文件夹名称显示为协议文件夹名称
        /// </summary>
        /// <param name="folderAttributes"></param>
        /// <param name="definedAttribute"></param>
        /// <returns></returns>
        public static bool HandleFolderAttributeAndLocalFolderName(FolderAttributes folderAttributes, ref FolderAttributeType definedAttribute)
        {
            // The mask keeps six flags and drops others such as HasChildren. A case matches only
            // when exactly one of them is set. So Flagged alone, or two flags together like
            // Inbox|Junk, returns false and leaves definedAttribute untouched.
            switch (folderAttributes & (FolderAttributes.Drafts | FolderAttributes.Flagged | FolderAttributes.Inbox |
                                        FolderAttributes.Junk | FolderAttributes.Sent | FolderAttributes.Trash))
            {
                case FolderAttributes.Inbox://收件箱
                    definedAttribute = FolderAttributeType.Inbox;
                    return true;
                case FolderAttributes.Drafts://草稿箱
                    definedAttribute = FolderAttributeType.Drafts;
                    return true;
                case FolderAttributes.Junk://垃圾邮件
                    definedAttribute = FolderAttributeType.Junk;
                    return true;
                case FolderAttributes.Sent://已发送
                    definedAttribute = FolderAttributeType.Sent;
                    return true;
                case FolderAttributes.Trash://删除的文件夹
                    definedAttribute = FolderAttributeType.Trash;
                    return true;
                default:
                    return false;
            }

        }

        /// <summary>
        /// 处理不支持特殊文件夹协议情况（yeah）
        /// </summary>
        /// <param name="serverFolder"></param>
        /// <param name="specialServerFolderInfoLists"></param>
        /// <param name="folderAttributeType"></param>
        /// <param name="folderType"></param>
        /// <returns></returns>
        private static bool HanderFolderNotSupportProtocol(IMailFolder serverFolder, List<MailFolderInfo> specialServerFolderInfoLists, ref FolderAttributeType folderAttributeType, ref FolderType folderType, ref MailFolderInfo mailFolderInfo)
        {
            // A full-name match against the candidate list returns that candidate. The ref
            // attribute and type stay Normal/Imap, because the candidate object carries its own.
            var mailFolder = specialServerFolderInfoLists.FirstOrDefault(t => t.FullName == serverFolder.FullName && t.FolderType != FolderType.ExchangeServer);
            if (mailFolder != null)
            {
                mailFolderInfo = mailFolder;
                return true;
            }
            // The name checks use current-culture, case-insensitive comparison, so "Inbox" and
            // "INBOX" both match.
            if (string.Equals(serverFolder.FullName, "INBOX", StringComparison.CurrentCultureIgnoreCase))
            {
                return CheckSpecialFolder(specialServerFolderInfoLists, FolderType.Imap, FolderAttributeType.Inbox, out folderAttributeType, out folderType);
            }
            // Custom-named folders map back to their attribute with Personal type, but only when
            // no candidate already has that attribute.
            if (string.Equals(serverFolder.FullName, CustomSentFolderName, StringComparison.CurrentCultureIgnoreCase))
            {
                return CheckSpecialFolder(specialServerFolderInfoLists, FolderType.Personal, FolderAttributeType.Sent, out folderAttributeType, out folderType);
            }
            if (string.Equals(serverFolder.FullName, CustomTrashFolderName, StringComparison.CurrentCultureIgnoreCase))
            {
                return CheckSpecialFolder(specialServerFolderInfoLists, FolderType.Personal, FolderAttributeType.Trash, out folderAttributeType, out folderType);
            }
            if (string.Equals(serverFolder.FullName, CustomSpamFolderName, StringComparison.CurrentCultureIgnoreCase))
            {
                return CheckSpecialFolder(specialServerFolderInfoLists, FolderType.Personal, FolderAttributeType.Junk, out folderAttributeType, out folderType);
            }
            // The fallback folder is always tagged Same/Personal, with no check for an existing
            // Same folder.
            if (string.Equals(serverFolder.FullName, MalMail, StringComparison.CurrentCultureIgnoreCase))
            {
                folderAttributeType = FolderAttributeType.Same;
                folderType = FolderType.Personal;
                return true;
            }
            // Any other folder keeps Normal/Imap and is not special.
            return false;
        }

        /// <summary>
        /// Both out values are always assigned. If no candidate holds the attribute, it returns
        /// true with that attribute and type. Otherwise it returns false with Normal/Imap. For
        /// example, when a flagged Junk candidate exists, "SPAM_TelneLia" becomes an ordinary
        /// folder.
        /// </summary>
        private static bool CheckSpecialFolder(List<MailFolderInfo> specialServerFolderInfoLists, FolderType type, FolderAttributeType attribute, out FolderAttributeType folderAttributeType, out FolderType folderType)
        {
            var mailFolderInfo = specialServerFolderInfoLists.FirstOrDefault(t => t.FolderAttribute == attribute);
            if (mailFolderInfo == null)
            {
                folderAttributeType = attribute;
                folderType = type;
                return true;
            }
            folderAttributeType = FolderAttributeType.Normal;
            folderType = FolderType.Imap;
            return false;
        }

        /// <summary>
        /// 组装默认文件夹信息
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="folderAttribute"></param>
        /// <param name="folderName"></param>
        /// <param name="fullName"></param>
        /// <param name="folderType"></param>
        /// <returns></returns>
        public static MailFolderInfo CreateMailFolderInfo(string mailAccount, FolderAttributeType folderAttribute, string folderName, string fullName, FolderType folderType)
        {

            // Id is not set and keeps its default value.
            return new MailFolderInfo
            {
                MailAccount = mailAccount,
                FolderAttribute = folderAttribute,
                FolderName = folderName,
                FullName = fullName,
                FolderType = folderType
            };
        }
        /// <summary>
        /// 绑定邮箱文件夹
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="folderList"></param>
        public static void BindMailFolder(string mailAccount, List<MailFolderInfo> folderList, ObservableCollection<MailFolderModel> mailFolederObCollection, Dictionary<int, List<MailFolderModel>> hiddenDict, bool isMutiLanguage, object lockFolder)
        {

            // CustomSort removes the special folders and their children from the list passed in.
            // Only the local variable points to the sorted copy, so the caller's list is modified.
            folderList = CustomSort(folderList);
            var parentFolderIds = new List<int>();

            foreach (var folder in folderList)
            {
                // The lock covers each folder's step separately. The parent marking, hiding and
                // renaming below run outside it.
                lock (lockFolder)
                {
                    var mailFolderModel = new MailFolderModel(folder);
                    // Example: FullName "INBOX/Work" with FolderName "Work" gives separator "/".
                    string folderSeparator = GetFolderSeparator(mailFolderModel.FullName, mailFolderModel.FolderName);
                    var parentsFullName = string.Empty;

                    if (folderSeparator != string.Empty && mailFolderModel.FullName.Contains(folderSeparator))
                    {
                        // Continuing the example, removing "/Work" leaves parentsFullName "INBOX".
                        parentsFullName = mailFolderModel.FullName.Replace(folderSeparator + mailFolderModel.FolderName, string.Empty);//获取父文件夹名称
                    }
                    // GetSpace("INBOX", "/") returns one full-width space, because the parent
                    // itself contains no separator.
                    mailFolderModel.Space = GetSpace(parentsFullName, folderSeparator);//设置空格

                    // Because CustomSort puts parents ahead of their children, a parent is usually
                    // already in the collection when its child arrives.
                    AddFolederObCollection(mailAccount, mailFolderModel, mailFolederObCollection, parentsFullName);


                    // A folder with no separator is treated as top level and is never hidden.
                    if (folderSeparator == string.Empty)
                        continue;
                    var resultArry = mailFolderModel.FullName.Split(new[] { folderSeparator }, StringSplitOptions.None);
                    if (resultArry.Length > 1)
                    {
                        // The parent is looked up in the sorted list, not the collection, so its
                        // Id is known even if it was not added.
                        var targetParentMailFolder = folderList.FirstOrDefault(o => o.FullName == parentsFullName);//父文件夹信息
                        if (targetParentMailFolder != null)//找到集合中对应的父文件夹
                        {
                            // An Id can appear more than once; the repeated flag setting below is
                            // harmless.
                            parentFolderIds.Add(targetParentMailFolder.Id);
                            // hiddenDict may already hold entries from the caller; new children
                            // are appended to an existing parent's list.
                            if (!hiddenDict.Keys.Contains(targetParentMailFolder.Id))
                            {
                                hiddenDict.Add(targetParentMailFolder.Id, new List<MailFolderModel> { mailFolderModel });
                            }
                            else
                            {
                                hiddenDict[targetParentMailFolder.Id].Add(mailFolderModel);
                            }
                        }
                    }
                }
            }



            // Parents start collapsed and marked as having children.
            if (parentFolderIds.Count > 0)
            {
                foreach (var id in parentFolderIds)
                {
                    var mailFolderModel = mailFolederObCollection.FirstOrDefault(t => t.Id == id);
                    if (mailFolderModel != null)
                    {
                        mailFolderModel.IsShowChildren = false;
                        mailFolderModel.ChilrensIsVisible = false;
                        mailFolderModel.IsHaveChilren = true;
                    }
                }
            }

            // Every folder in hiddenDict is removed from the visible list, including earlier
            // entries. Items not in the collection are simply not found.
            foreach (var keyValuePair in hiddenDict)
            {
                foreach (var item in keyValuePair.Value)
                {
                    mailFolederObCollection.Remove(item);
                }
            }
            // Only visible folders are renamed here. Hidden ones are renamed by FolderControll
            // when they are shown.
            if (isMutiLanguage)
            {
                foreach (var mailFolder in mailFolederObCollection)
                {
                    MutiLanguageFolderName(mailFolder);
                }
            }
        }




        /// <summary>
        /// 添加文件夹到显示集合
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="mailFolderModel"></param>
        /// <param name="mailFolederObCollection"></param>
        /// <param name="parentsFullName"></param>
        private static void AddFolederObCollection(string mailAccount, MailFolderModel mailFolderModel, ObservableCollection<MailFolderModel> mailFolederObCollection, string parentsFullName)
        {
            //添加到集合
            if (mailFolederObCollection.FirstOrDefault(t => mailFolderModel.MailAccount == mailAccount && t.FullName == mailFolderModel.FullName && t.FolderAttribute == mailFolderModel.FolderAttribute) == null)
            {
                // Each child goes directly after its parent, ahead of any sibling added earlier.
                // If no parent is shown, it goes to the end.
                var targetParentMailFolderModel = mailFolederObCollection.FirstOrDefault(o => o.FullName == parentsFullName);//父文件夹信息
                if (targetParentMailFolderModel != null)//找到集合中对应的父文件夹
                {
                    mailFolederObCollection.Insert(mailFolederObCollection.IndexOf(targetParentMailFolderModel) + 1, mailFolderModel);
                }
                else
                {
                    mailFolederObCollection.Add(mailFolderModel);
                }
            }
            else//修复历史脏数据
            {
                // A folder already in the collection is a duplicate. Its record is deleted by Id
                // only when the store reports more than one record with the same account, full
                // name, attribute and type.
                if (_bllMailFolder.GetFolder(mailFolderModel.MailAccount, mailFolderModel.FullName, mailFolderModel.FolderAttribute, mailFolderModel.FolderType) > 1)
                {
                    //删除失效数据
                    _bllMailFolder.Delete(mailFolderModel.Id, false);
                }
            }
        }
        /// <summary>
        /// folder文件夹排序方法
        /// </summary>
        /// <param name="mailFolderList"></param>
        /// <returns></returns>
        public static List<MailFolderInfo> CustomSort(List<MailFolderInfo> mailFolderList)
        {
            // Builds the order Inbox, Outbox, Drafts, Sent, Trash, Junk, Same, with each one
            // followed by its children. The first Flagged and All folders are dropped.
            var sortFolderList = new List<MailFolderInfo>();

            CustomSortFolder(sortFolderList, mailFolderList, FolderAttributeType.Inbox);
            CustomSortFolder(sortFolderList, mailFolderList, FolderAttributeType.Outbox);
            CustomSortFolder(sortFolderList, mailFolderList, FolderAttributeType.Drafts);
            CustomSortFolder(sortFolderList, mailFolderList, FolderAttributeType.Sent);
            CustomSortFolder(sortFolderList, mailFolderList, FolderAttributeType.Trash);
            CustomSortFolder(sortFolderList, mailFolderList, FolderAttributeType.Flagged);
            CustomSortFolder(sortFolderList, mailFolderList, FolderAttributeType.All);
            CustomSortFolder(sortFolderList, mailFolderList, FolderAttributeType.Junk);
            CustomSortFolder(sortFolderList, mailFolderList, FolderAttributeType.Same);
            // Folders that were not picked keep their original relative order at the end.
            sortFolderList.AddRange(mailFolderList);
            return sortFolderList;
        }

        private static void CustomSortFolder(List<MailFolderInfo> sortFolderList, List<MailFolderInfo> mailFolderList, FolderAttributeType folderAttributeType)
        {
            // Only the first folder with each attribute is placed. Any further ones stay in the
            // remainder.
            var mailFolderInfo = mailFolderList.FirstOrDefault(t => t.FolderAttribute == folderAttributeType);
            if (mailFolderInfo != null)
            {
                if (folderAttributeType == FolderAttributeType.All)//全部文件夹删除
                {
                    // Removed without being added, so the first All folder never appears.
                    mailFolderList.Remove(mailFolderInfo);
                    return;
                }
                if (folderAttributeType == FolderAttributeType.Flagged)//星标文件夹删除
                {
                    // Removed without being added, so the first Flagged folder never appears.
                    mailFolderList.Remove(mailFolderInfo);
                    return;
                }
                sortFolderList.Add(mailFolderInfo);
                mailFolderList.Remove(mailFolderInfo);

                // Exchange special folders do not pull any prefix-matched folders along with them.
                if (mailFolderInfo.FolderType == FolderType.ExchangeServer)//exchange属于特殊处理，不是层级文件夹，但自定义文件夹/可以代表同一级
                    return;
                GetChildFolder(sortFolderList, mailFolderList, mailFolderInfo.FullName);
            }
        }

        private static void GetChildFolder(List<MailFolderInfo> sortFolderList, List<MailFolderInfo> mailFolderList, string parentFullName)
        {
            // Plain prefix match without the separator. For parent "INBOX" this takes "INBOX/Work"
            // and also "INBOXOld", in their list order.
            var childrenFolderList = mailFolderList.Where(o => o.FullName.StartsWith(parentFullName)).ToList();
            sortFolderList.AddRange(childrenFolderList);
            foreach (var item in childrenFolderList)
            {
                mailFolderList.Remove(item);
            }
        }


        /// <summary>
        /// 控制文件夹的展开看顿
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="mailFolederObCollection"></param>
        /// <param name="hiddenDict"></param>
        public static void FolderControll(int folderId, ObservableCollection<MailFolderModel> mailFolederObCollection, Dictionary<int, List<MailFolderModel>> hiddenDict)
        {
            // Any exception is swallowed. For example, an unknown folderId gives a null folder,
            // and the call then does nothing.
            try
            {
                var currentClickFolder = mailFolederObCollection.FirstOrDefault(o => o.Id == folderId);
                // When the flag is true, the stored children are put back after the clicked
                // folder. Otherwise its visible descendants are hidden.
                if (currentClickFolder.ChilrensIsVisible)
                {
                    // A missing key yields the default pair, whose Value is null.
                    var mailFolderModels = hiddenDict.FirstOrDefault(o => o.Key == folderId).Value;
                    if (mailFolderModels != null && mailFolderModels.Any())
                    {
                        // Incrementing index keeps the children in their stored order directly
                        // below the clicked folder.
                        var index = mailFolederObCollection.IndexOf(currentClickFolder);
                        foreach (var item in mailFolderModels)
                        {
                            MutiLanguageFolderName(item);//展示，多语言文件夹抛出异常后bug为中文文件夹将不能被显示
                            mailFolederObCollection.Insert(index + 1, item);
                            index++;
                        }
                        // The entry is removed so that a later collapse can Add the key again
                        // without a duplicate-key exception.
                        hiddenDict.Remove(folderId);
                    }
                }
                else
                {
                    // Substring match on FullName, so visible grandchildren are hidden together
                    // with children and stored under the clicked folder's Id.
                    var mailFolderModels = mailFolederObCollection.Where(o => o.FullName.Contains(currentClickFolder.FullName) && o.FullName != currentClickFolder.FullName).ToList();
                    if (mailFolderModels.Any())
                    {
                        // Add throws if the Id is still present; the catch above absorbs that.
                        hiddenDict.Add(folderId, mailFolderModels);
                        foreach (var item in mailFolderModels)
                        {
                            mailFolederObCollection.Remove(item);
                        }
                    }
                }


            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 获取folder文件夹分隔符
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public static string GetFolderSeparator(string fullName, string folderName)
        {
            string result = string.Empty;

            try
            {
                // Example: ("Parent.Child", "Child") finds index 7, and the character before it is
                // ".". ("INBOX", "INBOX") finds index 0 and leaves the result empty.
                int nameIndex = fullName.LastIndexOf(folderName);
                if (nameIndex > 0)
                {
                    result = fullName.Substring(nameIndex - 1, 1);
                }
                // If the name is not found in the full name at all, "." is assumed.
                if (result == string.Empty && !fullName.Contains(folderName))
                {
                    result = ".";
                }
                return result;
            }
            catch
            {
                // Reached when an argument is null or the lookup throws; "/" is assumed.
                return "/";
            }
        }

        /// <summary>
        /// 获取空格
        /// </summary>
        /// <param name="parentFolderName"></param>
        /// <param name="folderSeparator"></param>
        /// <returns></returns>
        public static string GetSpace(string parentFolderName, string folderSeparator)
        {
            // Top-level folders, or folders with an unknown separator, get no indent.
            if (folderSeparator == string.Empty || parentFolderName == string.Empty)
            {
                return string.Empty;
            }

            // A parent with no separator is one level deep, so the child gets one full-width space
            // (U+3000).
            if (!parentFolderName.Contains(folderSeparator))
            {
                return "　";
            }

            string result = string.Empty;
            // One full-width space per parent segment, capped at four. Example: parent "A/B" gives
            // 2 spaces, while "A/B/C/D/E" still gives 4.
            string[] segments = parentFolderName.Split(new[] { folderSeparator }, StringSplitOptions.None);
            for (int i = 0; i < segments.Length; i++)
            {
                if (i < 4)
                {
                    result = result + "　";
                }
            }
            return result;
        }



    }


}
