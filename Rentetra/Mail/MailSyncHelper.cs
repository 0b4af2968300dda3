/*
 * Brings one mail account's local database in line with an IMAP server through a MailKit-based
 * client: its folders, pending moves, deletions, and read and star flags. SyncFolders and
 * MoveMailSynchronous run on their own, while MailSynchronous runs the per-folder steps in a set
 * order: deletions, then local read changes pushed, then server read state pulled, then the same
 * for stars. Local changes go to the server through SetMailFlag, and only a successful server call
 * lets MailFlagHandler update the database. Each change is announced through MessagingCenter,
 * mostly only when the folder is the one currently shown, so screens can refresh.
 */
using MailKit;
using MailKit.Search;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Branenor.Portable.ViewModel;
using MimeKit;
using Rentetra.Comm;
using Rentetra.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace Rentetra.Mail
{
    /// <summary>
    /// Stateless set of static steps; every database access goes through BusinessFactory, and every
    /// screen update goes through MessagingCenter messages whose names subscribers must match
    /// exactly.
    /// </summary>
    public class MailSyncHelper
    {
        /// <summary>
        /// Replaces the account's non-custom local folders with the ones converted from the server
        /// list and broadcasts both lists; nothing happens and no message is sent when there is
        /// nothing to add or delete.
        /// </summary>
        public static void SyncFolders(MailAccountModel accountModel, CustomImapClient manualImapClient, List<IMailFolder> serverFolders)
        {
            // Starts as every stored non-custom folder of the account; whatever is still in this
            // list after the conversion call below is deleted.
            List<MailFolderInfo> deleteFolderList = BusinessFactory.GetInstance<MailFolderBLL>().GetAllByMailAccountWithoutCutomFolder(accountModel.MailAccount);

            // The delete list is handed to the converter as well, and the folders it returns are
            // the ones added locally.
            List<MailFolderInfo> localAddFolderList = MailFolderHelper.ConvertServerFolderToLocalFolder(manualImapClient, accountModel.MailAccount, serverFolders, deleteFolderList, accountModel.ReceiveMailServer.ServerType);
            if ((localAddFolderList != null && localAddFolderList.Count > 0) || deleteFolderList.Count > 0)
            {
                Dictionary<string, List<MailFolderInfo>> dicFolders = new Dictionary<string, List<MailFolderInfo>>();

                foreach (var deleteFolder in deleteFolderList)
                {
                    // Each folder and all of its mail are removed in one transaction, so a failure
                    // cannot leave mail rows pointing at a deleted folder id.
                    BusinessFactory.GetInstance<MailFolderBLL>().Transaction(() =>
                    {
                        BusinessFactory.GetInstance<MailFolderBLL>().Delete(deleteFolder.Id, true);
                        BusinessFactory.GetInstance<MailBLL>().DeleteAllByFolderId(deleteFolder.Id, true);
                    });
                }

                foreach (var item in localAddFolderList)
                {
                    // A folder whose full name equals this literal, compared in lower invariant
                    // case, is stored as the junk folder whatever attribute the converter gave it.
                    if (item.FullName.ToLowerInvariant() == "MalMail".ToLowerInvariant())
                    {
                        item.FolderAttribute = FolderAttributeType.JunkEmail;
                    }
                    BusinessFactory.GetInstance<MailFolderBLL>().Add(item, false);
                }

                // Subscribers of "MailFolderUpdate" read the lists back by these two keys.
                dicFolders.Add("addFolder", localAddFolderList);
                dicFolders.Add("deleteFolder", deleteFolderList);

                MessagingCenter.Send(new object(), "MailFolderUpdate", dicFolders);
            }
        }

        /// <summary>
        /// Runs one folder's flag and deletion sync; local changes are pushed before the server
        /// state is pulled, so each pull compares against a server that already holds them.
        /// </summary>
        public static void MailSynchronous(string mailAccount, CustomImapClient customImapClient, IMailFolder serverFolder, int folderId, int currentFolderId, List<uint> serverUidList, List<uint> localUidList, DateTime minMailDate, MailProtocolType mailProtocolType)
        {
            // Both pull steps only look at server mail delivered after minMailDate.
            var query = SearchQuery.DeliveredAfter(minMailDate);

            //删除服务器端已经删除的邮件
            DeleteMailSynchronous(customImapClient, serverFolder, folderId, currentFolderId, serverUidList, localUidList);

            //同步本地修改的已读状态
            MailReadMailSynchronous(customImapClient, serverFolder, folderId, currentFolderId);

            //同步服务器端与本地已读状态不符邮件
            ServerMailReadStatusSynchronous(mailAccount, customImapClient, serverFolder, folderId, currentFolderId, localUidList, query);

            //同步本地修改的星标状态
            MailStarSynchronous(customImapClient, serverFolder, folderId, currentFolderId, localUidList, query);

            //同步服务器端与本地星标状态不符邮件
            ServerMailStarSynchronous(mailAccount, customImapClient, serverFolder, folderId, currentFolderId, localUidList, query, mailProtocolType);
        }

        /// <summary>
        /// Carries out moves the user made locally, grouped first by the mail's current folder and
        /// then by its target folder, so each source folder is opened once.
        /// </summary>
        public static void MoveMailSynchronous(string mailAccount, List<IMailFolder> serverFolders, CancellationToken token)
        {
            MailBLL mailBLL = BusinessFactory.GetInstance<MailBLL>();
            MailFolderBLL mailFolderBLL = BusinessFactory.GetInstance<MailFolderBLL>();
            MailBodyBLL mailBodyBLL = BusinessFactory.GetInstance<MailBodyBLL>();

            List<MailInfo> list = mailBLL.GetListWithMoveFlag(mailAccount);
            if (list.Count > 0)
            {
                // Folders are matched to server folders by FullName; a group whose local folder or
                // server folder cannot be found is skipped and its mail is left as it is.
                foreach (var g in list.GroupBy(t => t.MailFolderId))
                {
                    var olderfolder = mailFolderBLL.Get(g.Key);
                    if (olderfolder != null)
                    {
                        var srcFolder = serverFolders.FirstOrDefault(t => t.FullName == olderfolder.FullName);
                        if (srcFolder != null)
                        {
                            // The source must be writable before MoveTo; the folder stays open for
                            // all target groups of this source.
                            srcFolder.Open(FolderAccess.ReadWrite, token);
                            foreach (var b in g.GroupBy(t => t.NewFolderId))
                            {
                                var folder = mailFolderBLL.Get(b.Key);
                                if (folder != null)
                                {
                                    var targetFolder = serverFolders.FirstOrDefault(t => t.FullName == folder.FullName);
                                    if (targetFolder != null)
                                    {
                                        foreach (var item in b)
                                        {
                                            try
                                            {
                                                // The stored Uid is a string and must parse as a
                                                // uint, or the exception is caught and this mail is
                                                // left unchanged locally.
                                                var uniqueId = srcFolder.MoveTo(new UniqueId(uint.Parse(item.Uid)), targetFolder, token);
                                                // The move returns the UID in the target folder only
                                                // when the server reports it; the mail then gets
                                                // that UID and folder, and its pending target is
                                                // reset to 0.
                                                if (uniqueId.HasValue)
                                                {
                                                    item.Uid = uniqueId.Value.Id.ToString();
                                                    item.MailFolderId = item.NewFolderId;
                                                    item.NewFolderId = 0;
                                                    mailBLL.Update(item, false);
                                                }
                                                else
                                                {
                                                    // Without a new UID the moved message cannot be
                                                    // found in the target folder by UID, so its body and
                                                    // the mail row are removed locally.
                                                    mailBodyBLL.DeleteByMailId(item.Id, false);
                                                    mailBLL.Delete(item.Id, false);
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes in two directions: mail marked deleted locally is flagged Deleted on the server,
        /// and mail missing from the server is dropped locally.
        /// </summary>
        public static void DeleteMailSynchronous(CustomImapClient customImapClient, IMailFolder serverFolder, int folderId, int currentFolderId, List<uint> serverUidList, List<uint> localUidList)
        {
            MailBLL mailBLL = BusinessFactory.GetInstance<MailBLL>();
            MailBodyBLL mailBodyBLL = BusinessFactory.GetInstance<MailBodyBLL>();
            AttachmentListBLL attachmentListBLL = BusinessFactory.GetInstance<AttachmentListBLL>();


            // The UIDs of these rows are stored as strings and are converted to uint for the IMAP
            // call.
            List<MailInfo> localDeleteMailList = BusinessFactory.GetInstance<MailBLL>().GetAllUidByDeleteFlag(folderId, true);
            if (localDeleteMailList != null && localDeleteMailList.Count > 0)
            {
                List<uint> deleteUidList = localDeleteMailList.Select(r => r.Uid).Select(a => System.Convert.ToUInt32(a)).ToList();
                // SetMailFlag expunges the folder after setting Deleted, and on success
                // MailFlagHandler removes the matching rows locally.
                SetMailFlag(customImapClient, serverFolder, folderId, currentFolderId, deleteUidList, false, MessageFlags.Deleted, false);
            }

            // Local UIDs the server no longer lists; for local {1,2,3} and server {2,3,4} the
            // result is {1}.
            List<uint> deleteServerMailList = localUidList.Except(serverUidList).ToList();
            var accountModel = CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == customImapClient.MailAccount);
            // Local removal of mail deleted on the server happens only when the account's
            // IsLocalKeep setting equals 1, or when no matching account is loaded, the mail stays.
            if (deleteServerMailList.Count > 0 && accountModel?.IsLocalKeep == 1)
            {
                List<string> deleteServerUidList = deleteServerMailList.Select(t => t.ToString()).ToList();
                foreach (string str in deleteServerUidList)
                {
                    // Attachments and bodies are removed per mail before the mail rows, because
                    // they are found by the mail's Id, which is read from the row.
                    MailInfo info = mailBLL.GetByUid(folderId, str);
                    attachmentListBLL.DeleteByMailId(info.Id);
                    mailBodyBLL.DeleteByMailId(info.Id, false);
                }
                mailBLL.DeleteListByUids(folderId, deleteServerUidList);
                Dictionary<int, List<uint>> dic = new Dictionary<int, List<uint>>();
                dic.Add(folderId, deleteServerMailList);
                // The deletion notice is sent only when the folder is the one on screen.
                if (currentFolderId == folderId)
                {
                    MessagingCenter.Send(new object(), "MailSynchronousDelete", dic);
                }
            }
        }

        /// <summary>
        /// Pushes locally changed read states to the server: Seen is removed for mail marked unread
        /// and added for mail marked read.
        /// </summary>
        static void MailReadMailSynchronous(CustomImapClient customImapClient, IMailFolder serverFolder, int folderId, int currentFolderId)
        {
            MailBLL mailBLL = BusinessFactory.GetInstance<MailBLL>();

            List<string> list = mailBLL.GetAllUidBySoftReadFlag(folderId, false);
            if (list.Count > 0)
            {
                // Stored UIDs are strings; each must convert to uint or the conversion throws.
                List<uint> UnReadUidList = list.Select(a => System.Convert.ToUInt32(a)).ToList();
                SetMailFlag(customImapClient, serverFolder, folderId, currentFolderId, UnReadUidList, false, MessageFlags.Seen, true);
            }

            List<string> readlist = mailBLL.GetAllUidBySoftReadFlag(folderId, true);
            if (readlist.Count > 0)
            {
                List<uint> ReadUidList = readlist.Select(a => System.Convert.ToUInt32(a)).ToList();
                SetMailFlag(customImapClient, serverFolder, folderId, currentFolderId, ReadUidList, false, MessageFlags.Seen, false);
            }
        }

        /// <summary>
        /// Pulls the server's read state. Nothing is done when the server reports no unread mail
        /// after the date and no mail of the folder is stored here.
        /// </summary>
        static void ServerMailReadStatusSynchronous(string mailAccount, CustomImapClient customImapClient, IMailFolder serverFolder, int folderId, int currentFolderId, List<uint> localUidList, SearchQuery query)
        {
            MailBLL mailBLL = BusinessFactory.GetInstance<MailBLL>();

            // Server UIDs of unread mail delivered after the date, searched through the client
            // wrapper with its shared cancellation token.
            List<UniqueId> allUnReadUids = customImapClient.Search(serverFolder, query.And(SearchQuery.NotSeen), customImapClient.TokenSource.Token).ToList();
            if (allUnReadUids.Count > 0 || localUidList.Count > 0)
            {
                // Only server unread mail that also exists locally is compared, so mail not yet
                // downloaded is ignored.
                var serverUnReadUidLocalList = allUnReadUids.ToList().Select(t => t.Id).ToList().Intersect(localUidList).ToList();

                List<uint> localUnReadUidList = mailBLL.GetAllUnreadUid(folderId).Select(a => System.Convert.ToUInt32(a)).ToList();

                // Local unread UIDs the server does not report as unread become read here; with
                // server unread {5,7,9}, local UIDs {5,7,8} and local unread {7,8}, the matched
                // set is {5,7} and UID 8 becomes read.
                List<uint> localReadUidList = localUnReadUidList.Except(serverUnReadUidLocalList).ToList();
                // Server unread UIDs that are read locally become unread here; in the same example
                // UID 5 becomes unread.
                List<uint> serverReadUidList = serverUnReadUidLocalList.Except(localUnReadUidList).ToList();

                bool isChange = false;

                //统计需要在本地变成已读的邮件
                if (localReadUidList.Count > 0)
                {
                    isChange = true;
                    List<string> listReadUid = localReadUidList.Select(t => t.ToString()).ToList();

                    if (mailBLL.UpdateReadStatusByUids(folderId, listReadUid, MailReadStatus.Read))
                    {
                        Dictionary<int, List<string>> dicRead = new Dictionary<int, List<string>>();
                        dicRead.Add(folderId, listReadUid);
                        if (folderId == currentFolderId)
                        {
                            MessagingCenter.Send(new object(), "MailFlagsRead", dicRead);
                        }
                    }
                }

                //统计需要在本地变成未读的邮件
                if (serverReadUidList.Count > 0)
                {
                    isChange = true;
                    List<string> listUnReadUid = serverReadUidList.Select(t => t.ToString()).ToList();

                    if (mailBLL.UpdateReadStatusByUids(folderId, listUnReadUid, MailReadStatus.UnRead))
                    {
                        Dictionary<int, List<string>> dicUnRead = new Dictionary<int, List<string>>();
                        dicUnRead.Add(folderId, listUnReadUid);
                        if (folderId == currentFolderId)
                        {
                            MessagingCenter.Send(new object(), "MailFlagsUnRead", dicUnRead);
                        }
                    }
                }
                // The folder count message is sent once, after both updates, and only for the
                // folder on screen.
                if (isChange && folderId == currentFolderId)
                {
                    MessagingCenter.Send(new object(), "FolderMailCountChange", mailAccount);
                }
            }
        }

        /// <summary>
        /// Pushes local star changes: mail starred locally gets Flagged added, and mail unstarred
        /// locally has it removed.
        /// </summary>
        static void MailStarSynchronous(CustomImapClient customImapClient, IMailFolder serverFolder, int folderId, int currentFolderId, List<uint> localUidList, DateSearchQuery query)
        {
            MailBLL mailBLL = BusinessFactory.GetInstance<MailBLL>();

            List<string> liststarList = mailBLL.GetAllUidBySoftStarFlag(folderId, true);
            if (liststarList.Count > 0)
            {
                List<uint> starUidList = liststarList.Select(a => System.Convert.ToUInt32(a)).ToList();
                SetMailFlag(customImapClient, serverFolder, folderId, currentFolderId, starUidList, false, MessageFlags.Flagged, false);
            }

            List<string> listUnstarList = mailBLL.GetAllUidBySoftStarFlag(folderId, false);
            if (listUnstarList.Count > 0)
            {
                List<uint> unStarUidList = listUnstarList.Select(a => System.Convert.ToUInt32(a)).ToList();
                SetMailFlag(customImapClient, serverFolder, folderId, currentFolderId, unStarUidList, false, MessageFlags.Flagged, true);
            }
        }

        static void ServerMailStarSynchronous(string mailAccount, CustomImapClient customImapClient, IMailFolder serverFolder, int folderId, int currentFolderId, List<uint> localUidList, DateSearchQuery query, MailProtocolType mailProtocolType)
        {
            // Gathers the server UIDs that count as starred, by a different rule for Exchange
            // servers.
            List<UniqueId> starUids = new List<UniqueId>();
            //Exchange邮箱星标为分类星标才需要外层遍历Server端的邮件，再通过Fetch从Email中获取是否分类星标
            if (mailProtocolType == MailProtocolType.ExchangeServer)
            {
                List<UniqueId> serverAllUids = customImapClient.Search(serverFolder, query, customImapClient.TokenSource.Token).ToList();
                var headers = new HashSet<string> { "X-Message-Flag" };
                // UIDs are fetched in batches of 500; with 1234 UIDs, loopCount is 2 and the
                // remainder is 234, so ranges 1000–1233, then 500–999, then 0–499 are fetched.
                int loopCount = serverAllUids.Count / 500;
                int loopReminder = serverAllUids.Count % 500;

                if (loopReminder > 0)
                {
                    // Only the UID and the X-Message-Flag header are requested, which keeps each
                    // fetch small.
                    GetExchangeStarUids(customImapClient.Fetch(serverFolder, serverAllUids.GetRange(loopCount * 500, loopReminder), MessageSummaryItems.UniqueId, headers, customImapClient.TokenSource.Token), ref starUids);
                }
                // Full batches are taken from the last one backwards, after the remainder batch.
                for (int i = loopCount - 1; i >= 0; i--)
                {
                    GetExchangeStarUids(customImapClient.Fetch(serverFolder, serverAllUids.GetRange(i * 500, 500), MessageSummaryItems.UniqueId, headers, customImapClient.TokenSource.Token), ref starUids);
                }
            }
            else
            {
                IList<UniqueId> serverStarUids = customImapClient.Search(serverFolder, query.And(SearchQuery.Flagged), customImapClient.TokenSource.Token);
                if (serverStarUids != null)
                {
                    starUids = serverStarUids.ToList();
                }
            }

            if (starUids != null)
            {
                MailBLL mailBLL = BusinessFactory.GetInstance<MailBLL>();

                // Starred server UIDs are limited to mail that exists locally before comparing.
                var serverStarUidLocalList = starUids.Select(t => t.Id).ToList().Intersect(localUidList).ToList();

                List<uint> localStarUidList = mailBLL.GetAllUidWithStarFlag(folderId).Select(a => System.Convert.ToUInt32(a)).ToList();

                // Starred on the server but not locally; these become starred in the database.
                List<uint> localNotStarUidList = serverStarUidLocalList.Except(localStarUidList).ToList();
                // Starred locally but not on the server; these lose their star in the database.
                List<uint> serverStarUidList = localStarUidList.Except(serverStarUidLocalList).ToList();

                bool isChange = false;

                //统计需要在本地变成星标的邮件
                if (localNotStarUidList.Count > 0)
                {
                    isChange = true;
                    List<string> listNotStarUid = localNotStarUidList.Select(t => t.ToString()).ToList();

                    if (mailBLL.UpdateStarStatusByUids(folderId, listNotStarUid, MailStarStatus.Star))
                    {
                        Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>();
                        dic.Add(folderId, listNotStarUid);
                        if (folderId == currentFolderId)
                        {
                            MessagingCenter.Send(new object(), "StarMailStatus", dic);
                        }
                    }
                }

                //统计需要在本地变成未加星的邮件
                if (serverStarUidList.Count > 0)
                {
                    isChange = true;
                    List<string> listStarUid = serverStarUidList.Select(t => t.ToString()).ToList();

                    if (mailBLL.UpdateStarStatusByUids(folderId, listStarUid, MailStarStatus.UnStar))
                    {
                        Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>();
                        dic.Add(folderId, listStarUid);
                        if (folderId == currentFolderId)
                        {
                            MessagingCenter.Send(new object(), "UnStarMailStatus", dic);
                        }
                    }
                }
                // One count message per pass, only when something changed in the folder on screen.
                if (isChange && folderId == currentFolderId)
                {
                    MessagingCenter.Send(new object(), "FolderMailCountChange", mailAccount);
                }
            }
        }

        /// <summary>
        /// 从FETCH下来的邮件中，检索出有分类星标的邮件，并添加到待操作的邮件列表中
        /// </summary>
        /// <param name="messageSummaryList">拉取下来的邮件</param>
        private static void GetExchangeStarUids(IList<IMessageSummary> messageSummaryList, ref List<UniqueId> list)
        {
            // Adds to the caller's list through ref; a null or empty fetch result leaves it
            // unchanged.
            if (messageSummaryList != null && messageSummaryList.Count > 0)
            {
                // A message counts as starred when the header is present at all, whatever its
                // value.
                IEnumerable<IMessageSummary> starArray = messageSummaryList.Where(t => t.Headers["X-Message-Flag"] != null);
                if (starArray != null)
                {
                    List<UniqueId> starIndexs = starArray.Select(t => t.UniqueId).ToList();

                    if (starIndexs.Count > 0)
                    {
                        list.AddRange(starIndexs);
                    }
                }
            }
        }

        /// <summary>
        /// Sets or removes one flag on the server and, only if that succeeds, applies the same
        /// change to the local rows; any exception is caught and leaves the database untouched.
        /// </summary>
        static void SetMailFlag(CustomImapClient customImapClient, IMailFolder serverFolder, int folderId, int currentFolderId, List<uint> uidlist, bool silent, MessageFlags mailFlags, bool isRemoveFlag)
        {
            bool isSuccessFlag = false;

            try
            {
                // Opened writable through the client wrapper, since flags cannot be stored on a
                // read-only folder.
                customImapClient.Open(serverFolder, FolderAccess.ReadWrite, customImapClient.TokenSource.Token);
                // Nothing is sent when the folder does not accept the flag, and isSuccessFlag
                // stays false.
                if (serverFolder.AcceptedFlags.HasFlag(mailFlags))
                {
                    List<UniqueId> uniqueIdlist = uidlist.Select(t => new UniqueId(t)).ToList();
                    if (isRemoveFlag)
                    {
                        customImapClient.RemoveFlags(serverFolder, uniqueIdlist, mailFlags, silent, customImapClient.TokenSource.Token);
                    }
                    else
                    {
                        customImapClient.AddFlags(serverFolder, uniqueIdlist, mailFlags, silent, customImapClient.TokenSource.Token);
                    }
                    // Expunge permanently removes every message in the folder that carries the
                    // Deleted flag, including those just flagged by the delete step.
                    serverFolder.Expunge();
                    isSuccessFlag = true;
                    if (serverFolder.IsOpen)
                    {
                        // Closed without a second expunge.
                        customImapClient.Close(serverFolder, false, customImapClient.TokenSource.Token);
                    }
                    // Reopened read-only, so the later search and fetch steps of the pass find the
                    // folder open.
                    customImapClient.Open(serverFolder, FolderAccess.ReadOnly);
                }
            }
            catch (Exception)
            {
            }

            // A failed or skipped server change ends here, so the database never runs ahead of the
            // server.
            if (!isSuccessFlag)
            {
                return;
            }
            //服务器端设置标记成功，修改本地数据库相关邮件

            MailFlagHandler(folderId, currentFolderId, uidlist, mailFlags, isRemoveFlag);
        }

        /// <summary>
        /// Overload that works on the folder object directly and passes folderId as the current
        /// folder, so the change notices are always sent; the folder is left closed afterwards.
        /// </summary>
        public static void SetMailFlag(IMailFolder serverFolder, List<uint> uidlist, int folderId, MessageFlags mailFlags, bool isRemoveFlag, bool silent)
        {
            if (serverFolder != null)
            {
                bool isSuccessFlag = false;

                try
                {
                    serverFolder.Open(FolderAccess.ReadWrite);
                    if (serverFolder.AcceptedFlags.HasFlag(mailFlags))
                    {
                        List<UniqueId> uniqueIdlist = uidlist.Select(t => new UniqueId(t)).ToList();
                        if (isRemoveFlag)
                        {
                            serverFolder.RemoveFlags(uniqueIdlist, mailFlags, silent);
                        }
                        else
                        {
                            serverFolder.AddFlags(uniqueIdlist, mailFlags, silent);
                        }
                        // As in the other overload, every message carrying the Deleted flag is
                        // removed from the folder.
                        serverFolder.Expunge();
                        isSuccessFlag = true;
                        if (serverFolder.IsOpen)
                        {
                            serverFolder.Close();
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (!isSuccessFlag)
                {
                    return;
                }
                //服务器端设置标记成功，修改本地数据库相关邮件

                MailFlagHandler(folderId, folderId, uidlist, mailFlags, isRemoveFlag);
            }
        }

        /// <summary>
        /// Applies a flag change already made on the server to the local rows of the given UIDs
        /// and, for the folder on screen, notifies the screen; any exception is caught.
        /// </summary>
        private static void MailFlagHandler(int folderId, int currentFolderId, List<uint> uidlist, MessageFlags mailFlags, bool isRemoveFlag)
        {
            try
            {
                List<string> list = uidlist.Select(t => t.ToString()).ToList();
                MailBLL mailBLL = BusinessFactory.GetInstance<MailBLL>();
                Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>();
                dic.Add(folderId, list);
                bool isSuccess = false;

                switch (mailFlags)
                {
                    //已读/未读
                    case MessageFlags.Seen:
                        if (!isRemoveFlag)
                        {
                            // Marking read also passes the current UTC time along with the read
                            // status.
                            isSuccess = mailBLL.UpdateReadStatusByUids(folderId, list, MailReadStatus.Read, DateTime.UtcNow);
                        }
                        else
                        {
                            isSuccess = mailBLL.UpdateReadStatusByUids(folderId, list, MailReadStatus.UnRead);
                        }

                        // Notices and read receipts only go out when the folder is the one on
                        // screen.
                        if (isSuccess && currentFolderId == folderId)
                        {
                            MessagingCenter.Send(new object(), isRemoveFlag ? "MailFlagsUnRead" : "MailFlagsRead", dic);

                            //发送回执
                            if (!isRemoveFlag)
                            {
                                // Receipts are considered only when mail becomes read, never when
                                // it becomes unread.
                                HandleReadReceipt(folderId, list, mailBLL);
                            }
                        }
                        break;

                    //星标/取消星标
                    case MessageFlags.Flagged:
                        // Star and unstar share one update call; the status and the message name
                        // both follow isRemoveFlag.
                        isSuccess = mailBLL.UpdateStarStatusByUids(folderId, list, isRemoveFlag ? MailStarStatus.UnStar : MailStarStatus.Star);

                        if (isSuccess && currentFolderId == folderId)
                        {
                            MessagingCenter.Send(new object(), isRemoveFlag ? "UnStarMailStatus" : "StarMailStatus", dic);
                        }
                        break;

                    //删除
                    case MessageFlags.Deleted:
                        // For Deleted only the mail rows are removed by UID and no message is
                        // sent; removing the flag needs no case here.
                        mailBLL.DeleteListByUids(folderId, list);
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sends a read receipt for each mail, looked up by UID, that asks for a disposition
        /// notification; the first exception stops the remaining UIDs.
        /// </summary>
        private static void HandleReadReceipt(int folderId, List<string> readMailUids, MailBLL mailBLL)
        {
            try
            {
                foreach (var uid in readMailUids)
                {
                    MailInfo mailInfo = mailBLL.GetByUid(folderId, uid);
                    if (mailInfo != null && mailInfo.HasDispositionNotificationTo)
                    {
                        // FirstReadTime must lie more than one day after DateTime.MinValue, so a
                        // default, unset time never triggers a receipt.
                        if (mailInfo.FirstReadTime > DateTime.MinValue.AddDays(1))
                        {
                            ReadReceiptMailHelper.SendReadReceiptMail(mailInfo, mailBLL);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
