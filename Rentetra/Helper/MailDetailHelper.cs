/*
 * Turns the attachment entities of a parsed MIME message into AttachmentModel entries backed by
 * cached files, can store them for the mail, and opens a chosen attachment based on its extension.
 * ResolveAttachmentEntities decodes each entity to bytes and picks a name from the subject, the
 * file name, the Content-Type header or an ATTnnnnn fallback. It writes each one into the shared
 * temp cache folder as ContentId plus extension and fills the caller's list. Under a static lock
 * it then marks the mail's attachments as saved, and for drafts it stores them through
 * AttachmentListBLL. ShowAttachment sends embedded messages and p7m parts to a new MailDetailPage,
 * pfx/p12 parts to a certificate password dialog, and opens any other file directly, posting UI
 * work to the main thread.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MimeKit;
using MimeKit.Cryptography;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Branenor.Portable.Dependencies;
using Rentetra.Views;
using Rentetra.Dependencies;
using Xamarin.Forms;
using Rentetra.SDK.Enum;

namespace Rentetra.Helper
{
    /// <summary>   保存附件，显示附件名称    </summary>
    public class MailDetailHelper
    {
        /// <summary>
        /// Makes the read-then-update of a mail's isSaveAttach flag one step across all calls and
        /// threads, so two resolves of the same mail cannot both see the flag unset.
        /// </summary>
        private static readonly object LocakObj = new object();


        #region 保存/显示附件名称

        /// <summary>
        /// 保存附件，显示附件名称
        /// </summary>
        /// <param name="attachmentEntityList">附件</param>
        public static void ResolveAttachmentEntities(List<MimeEntity> attachmentEntityList, MailDetailModel mailDetailModel, List<AttachmentModel> attachmentModelList, bool isDraftsFolder = false, bool isShowMailAttach = true)
        {
            // Null or empty input returns before the temp folder is touched, so nothing is deleted
            // or written.
            if (attachmentEntityList == null || attachmentEntityList.Count < 1)
            {
                return;
            }
            // Every call shares this one cache folder; files are kept apart only by their GUID
            // names.
            string directoryPath = FileOperate.GetCachePath("BraneNor/Temp");

            //是否是邮件内容查看附件，如果是：删除temp文件夹，(目的是为了，查看完附件之后自动删除，不进行任何操作)
            if (!isShowMailAttach)
            {
                // Clears the whole temp folder, including files cached by earlier calls, before
                // this batch is written.
                FileOperate.DeleteFolder(directoryPath);
            }

            // Counter for fallback names. It only advances when a fallback is used, so two unnamed
            // parts become ATT00001 and ATT00002 even when named parts sit between them.
            int i = 1;
            foreach (var entity in attachmentEntityList)
            {
                byte[] bytes = null;
                //创建缓存附件名称Id
                var cacheAttachmentName = Guid.NewGuid().ToString();
                // The same GUID is set on the entity and on the model, and later names the cached
                // file, so the file on disk does not depend on the sender's file name.
                entity.ContentId = cacheAttachmentName;
                var currentAttachment = new AttachmentModel()
                {
                    //备份附件名称ID
                    ContentId = cacheAttachmentName
                };
                // Embedded messages are serialized whole rather than decoded, so the bytes can be
                // parsed again as an .eml file.
                if (entity is MessagePart)
                {
                    var mimeMessage = (MessagePart)entity;
                    if (mimeMessage == null)
                    {
                        continue;
                    }
                    using (MemoryStream steam = new MemoryStream())
                    {
                        // When the part holds a parsed Message, only that message is written;
                        // otherwise the part itself, with its own headers, is written.
                        if (mimeMessage.Message != null)
                        {
                            mimeMessage.Message.WriteTo(steam);
                        }
                        else
                        {
                            mimeMessage.WriteTo(steam);
                        }
                        bytes = steam.ToArray();
                    }
                    // Naming order for embedded messages: the cleaned subject plus ".eml", then
                    // the Content-Type name parameter as it is, then ATTnnnnn.eml. Example: the
                    // subject "a/b" gives "a_b.eml".
                    var subject = ReplaceInvalidFileNameChars(mimeMessage.Message?.Subject);
                    if (string.IsNullOrEmpty(subject))
                    {
                        subject = mimeMessage.ContentType?.Name;
                    }
                    else
                    {
                        subject += ".eml";
                    }
                    if (string.IsNullOrEmpty(subject))
                    {
                        subject = "ATT" + i.ToString("00000") + ".eml";
                        i++;
                    }
                    currentAttachment.AttachmentName = subject;
                    // The extension is fixed to "eml" whatever the name, which routes the
                    // attachment to OpenMessage in ShowAttachment.
                    currentAttachment.AttachmentExtension = "eml";
                }
                else
                {
                    // Any other entity is handled as a MimePart. DecodeTo removes the transfer
                    // encoding (such as base64), so the bytes are the raw file. A part without
                    // Content leaves bytes null and is skipped below.
                    var mimePart = (MimePart)entity;
                    if (mimePart != null && mimePart.Content != null)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            mimePart.Content.DecodeTo(stream);
                            bytes = stream.ToArray();
                        }
                        var attachmentName = mimePart.FileName ?? mimePart.ContentType.Name;
                        // For S/MIME parts the cleaned name gets ".p7m" added unless
                        // ImageFormatHelper finds an extension in it. The extension is always
                        // "p7m", so ShowAttachment wraps the part in a message for viewing.
                        if (mimePart is ApplicationPkcs7Mime)
                        {
                            var pkcs7FileName = ReplaceInvalidFileNameChars(attachmentName);
                            var imageExtensionName = ImageFormatHelper.GetFileExtension(pkcs7FileName);
                            currentAttachment.AttachmentName = string.IsNullOrEmpty(imageExtensionName) ? pkcs7FileName + ".p7m" : pkcs7FileName;//建立p7m扩展名，查看附件预览
                            currentAttachment.AttachmentExtension = "p7m";
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(attachmentName))
                            {
                                if (mimePart.Headers != null)
                                {
                                    // With no file name, the raw Content-Type header text is
                                    // scanned for a tab-separated name= parameter.
                                    attachmentName = GetFileName(mimePart.Headers[HeaderId.ContentType]);
                                }
                            }
                            if (!string.IsNullOrEmpty(attachmentName))
                            {
                                currentAttachment.AttachmentName = ReplaceInvalidFileNameChars(attachmentName);
                                currentAttachment.AttachmentExtension = ImageFormatHelper.GetFileExtension(currentAttachment.AttachmentName);
                            }
                            else
                            {
                                // The fallback name ends with a dot. Text parts get "txt", as in
                                // "ATT00003.txt". Other parts stay as "ATT00003." with an empty
                                // extension.
                                var fileName = "ATT" + i.ToString("00000") + ".";
                                if (mimePart is TextPart)
                                {
                                    currentAttachment.AttachmentName = fileName + "txt";
                                    currentAttachment.AttachmentExtension = "txt";
                                }
                                else
                                {
                                    currentAttachment.AttachmentName = fileName;
                                    currentAttachment.AttachmentExtension = string.Empty;
                                }
                                i++;
                            }
                        }
                    }
                }
                // Only entities that produced bytes and were written to disk reach the list. The
                // cached name is "<guid>.pdf", for example, or "<guid>." when the extension is
                // empty.
                if (bytes != null)
                {
                    //附件后缀
                    var attachCutName = currentAttachment.ContentId + "." + currentAttachment.AttachmentExtension;
                    if (FileOperate.CreateFile(directoryPath, attachCutName, bytes))
                    {
                        currentAttachment.Size = bytes.Length;
                        currentAttachment.AbsolutePath = Path.Combine(directoryPath, attachCutName);
                        currentAttachment.Bytes = bytes;
                        // Names that contain "p7s" anywhere are cached on disk but left out of the
                        // list. Because this is a substring test, "notes-p7s.txt" is also left
                        // out.
                        if (!currentAttachment.AttachmentName.Contains("p7s"))
                        {
                            attachmentModelList.Add(currentAttachment);
                        }
                    }
                }
            }
            //保存附件信息
            try
            {
                lock (LocakObj)
                {
                    var model = BusinessFactory.GetInstance<MailBLL>().Get(mailDetailModel.Id);
                    // A missing mail record, or one already marked as saved, ends the call, so
                    // attachments are stored at most once for each mail.
                    if (model == null || model.isSaveAttach)
                    {
                        return;
                    }
                    //是否是草稿箱文件
                    if (isDraftsFolder)
                    {
                        // Only the drafts folder copies attachments into the store. For other
                        // folders the flag is still set below, so a later drafts call for the same
                        // mail stores nothing.
                        AddAttachments(mailDetailModel, attachmentModelList);
                    }
                    if (!model.isSaveAttach)
                    {
                        BusinessFactory.GetInstance<MailBLL>().UpdateSaveAttach(model.Id);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取文件名称
        /// </summary>
        /// <param name="contentType"></param>
        /// <returns></returns>
        private static string GetFileName(string contentType)
        {
            // Example: the header text "application/pdf;\tname=\"a.pdf\"" splits on tab. The
            // segment "name=\"a.pdf\"" matches, and the text between its first and second '='
            // gives "\"a.pdf\"". If several segments match, the last one wins.
            var fileName = "";
            var keyValueList = contentType.Split('\t');
            if (keyValueList != null)
            {
                foreach (var keyValue in keyValueList)
                {
                    if (keyValue != null && keyValue.ToLowerInvariant().StartsWith("name"))
                    {
                        var keyArray = keyValue.Split('=');
                        if (keyArray != null && keyArray.Length > 1)
                        {
                            fileName = keyArray[1];
                        }
                    }
                }
            }
            // The surrounding quotes are trimmed. When nothing matched, the result is empty, which
            // the caller treats as having no name.
            return fileName.TrimStart('"').TrimEnd('"');
        }

        /// <summary>
        /// 替换字符串中的特殊字符，依照FileName规范-https://msdn.microsoft.com/en-us/library/windows/desktop/aa365247(v=vs.85).aspx
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private static string ReplaceInvalidFileNameChars(string content)
        {
            // Null or empty input gives an empty string, so the callers' IsNullOrEmpty checks fall
            // through to their next name choice.
            if (string.IsNullOrEmpty(content))
            {
                return string.Empty;
            }
            // The invalid set depends on the platform. Each invalid character becomes '_', so the
            // length stays the same.
            var invalidCharList = Path.GetInvalidFileNameChars();
            foreach (char invalidChar in invalidCharList)
            {
                content = content.Replace(invalidChar, '_');
            }

            return content;
        }
        /// <summary>
        /// 添加附件到数据库
        /// </summary>
        /// <param name="mailDetailModel"></param>
        /// <param name="attachmentModelList"></param>
        private static void AddAttachments(MailDetailModel mailDetailModel, List<AttachmentModel> attachmentModelList)
        {
            // Any exception is swallowed. A failure partway through leaves the entries that were
            // already added in place.
            try
            {
                if (attachmentModelList != null && attachmentModelList.Count > 0)
                {
                    foreach (var currentAttachment in attachmentModelList)
                    {
                        var attachmentBll = BusinessFactory.GetInstance<AttachmentListBLL>();
                        // A zero Id or an already-saved mail ends the whole loop on its first
                        // item, so nothing is added.
                        if (mailDetailModel.Id == 0)
                        {
                            return;
                        }
                        if (mailDetailModel.isSaveAttach)
                        {
                            return;
                        }

                        // Signature, certificate, encrypted and "mime" attachments are never
                        // stored here. The extension is compared in lowercase, so "PFX" is
                        // excluded too.
                        if (currentAttachment.AttachmentExtension.ToLowerInvariant() != "p7s" && currentAttachment.AttachmentExtension.ToLowerInvariant() != "pfx" && currentAttachment.AttachmentExtension.ToLowerInvariant() != "p7m" && currentAttachment.AttachmentExtension.ToLowerInvariant() != "mime")
                        {


                            var filePath = FileOperate.GetDocumentsPath("MSAttachFile");
                            //文件重命名为guid+文件名,解决搜索记录时文件列表包含多个相同名称附件的问题
                            var fileName = Guid.NewGuid().ToString() + "_" + currentAttachment.AttachmentName;
                            var bytes = currentAttachment.Bytes;
                            var aasKeyList = (byte[])null;
                            var aasIVList = (byte[])null;
                            // TempFullFilePath receives the full path, while TempFileName receives
                            // only the folder. MailSender below is trimmed and stripped of CRLF,
                            // and a null MailFrom would throw into the swallowing catch.
                            var fileFullName = Path.Combine(filePath, fileName);
                            var attachmentInfo = new AttachmentListInfo()
                            {
                                Account = mailDetailModel.MailAccount,
                                AddTime = System.DateTime.Now,
                                FileName = currentAttachment.AttachmentName,
                                TempFullFilePath = fileFullName,
                                TempFileName = filePath,
                                FileSize = currentAttachment.Size,
                                MailId = mailDetailModel.Id,
                                MailFolderId = mailDetailModel.MailFolderId,
                                Uid = mailDetailModel.Uid,
                                MailDate = mailDetailModel.MailDate,
                                MailSender = mailDetailModel.MailFrom.Trim().Replace("\r\n", ""),
                                ExtensionName = currentAttachment.AttachmentExtension,
                                Bytes = currentAttachment.Bytes,
                                Key = aasKeyList,
                                Iv = aasIVList,
                                IsEncrypt = true
                            };
                            attachmentBll.Add(attachmentInfo, false);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region 显示附件内容

        /// <summary>
        /// 显示附件内容
        /// </summary>
        /// <param name="attachmentmodel"></param>
        /// <param name="mimeEntity"></param>
        /// <param name="page"></param>
        /// <param name="bytes"></param>
        public static void ShowAttachment(AttachmentModel attachmentmodel, MimeEntity mimeEntity, Page page, byte[] bytes, string mailAccount, bool isFromMailDetail = false)
        {
            // Matching is on exact lowercase strings; any other value, including "EML", takes the
            // default branch.
            switch (attachmentmodel.AttachmentExtension)
            {
                case "mime":
                case "eml":
                    OpenMessage(attachmentmodel, mimeEntity, page, mailAccount, bytes);
                    break;
                case "p7m":
                    // The p7m entity is wrapped in a new message that has no sender, recipients or
                    // subject headers, so the detail page can render it like any other mail body.
                    var wrapperMessage = new MimeMessage();
                    wrapperMessage.Body = mimeEntity;
                    ShowMimeMessageAttachment(wrapperMessage, mimeEntity, page, mailAccount);
                    break;
                case "pfx":
                case "p12":
                    {
                        // Bytes supplied by the caller are used first; otherwise the certificate
                        // is decoded from the entity.
                        if (bytes != null)
                        {
                            ShowInstallPfxDialog(attachmentmodel.AttachmentName, bytes, page);
                        }
                        else
                        {
                            ShowInstallPfxDialog(attachmentmodel.AttachmentName, mimeEntity, page);
                        }
                        break;
                    }
                default:
                    {
                        // With isFromMailDetail the file opens on the calling thread; otherwise
                        // the open is posted to the main thread.
                        if (isFromMailDetail)
                        {
                            FileOperate.OpenFile(attachmentmodel.AttachmentName, attachmentmodel.AbsolutePath);
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                FileOperate.OpenFile(attachmentmodel.AttachmentName, attachmentmodel.AbsolutePath);
                            });
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 显示附件内容
        /// </summary>
        /// <param name="attachmentmodel"></param>
        /// <param name="page"></param>
        /// <param name="bytes"></param>
        public static void ShowAttachment(AttachmentModel attachmentmodel, Page page, byte[] bytes)
        {
            // Message, p7m and certificate types do nothing in this overload; only plain files are
            // opened.
            switch (attachmentmodel.AttachmentExtension)
            {
                case "mime":
                case "eml":
                case "p7m":
                case "pfx":
                case "p12":
                    {
                        break;
                    }
                default:
                    {
                        //获取下载文件附件名称
                        var attachmentName = attachmentmodel.AttachmentName;
                        //获取下载文件附件路径
                        var attachmentFullPath = attachmentmodel.AbsolutePath;
                        // On iOS the file is written again from the model's Bytes under its
                        // display name, so the opened file has the real name instead of the GUID
                        // cache name.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            attachmentFullPath = string.Empty;
                            try
                            {
                                var directoryPath = FileOperate.GetCachePath("BraneNor/Temp");
                                //移除temp文件夹
                                FileOperate.DeleteFile(directoryPath);
                                // If the write fails or throws, the path stays empty, a failure
                                // message is shown, and nothing is opened.
                                if (FileOperate.CreateFile(directoryPath, attachmentName, attachmentmodel.Bytes))
                                {
                                    attachmentFullPath = Path.Combine(directoryPath, attachmentName);
                                }
                                else
                                {
                                    HUD.Instance.Show(AppResource.操作失败, false);
                                }
                            }
                            catch (Exception)
                            {
                                HUD.Instance.Show(AppResource.操作失败, false);
                            }

                        }
                        // On other platforms the cached AbsolutePath is opened as it is.
                        if (!string.IsNullOrEmpty(attachmentFullPath))
                        {
                            FileOperate.OpenFile(attachmentName, attachmentFullPath);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 打开附件(.eml格式附件打开)
        /// </summary>
        /// <param name="attachmentmodel"></param>
        /// <param name="mimeEntity"></param>
        /// <param name="page"></param>
        private static void OpenMessage(AttachmentModel attachmentmodel, MimeEntity mimeEntity, Page page, string mailAccount, byte[] bytes)
        {
            try
            {
                // An entity that still holds a parsed message is shown directly, with no parsing.
                var messagePart = mimeEntity as MessagePart;
                if (messagePart?.Message != null)
                {
                    ShowMimeMessageAttachment(messagePart.Message, mimeEntity, page, mailAccount);
                }
                else
                {
                    // Without bytes from the caller, the file is read back from AbsolutePath. A
                    // missing file returns without any message.
                    if (bytes == null)
                    {
                        bytes = FileOperate.GetFileBytes(attachmentmodel.AbsolutePath);
                        if (bytes == null)
                        {
                            return;
                        }
                    }
                    MimeMessage mimeMessage;
                    using (var stream = new MemoryStream(bytes))
                    {
                        var parser = new MimeParser(stream);
                        mimeMessage = parser.ParseMessage();
                    }
                    // If the parsed message's body is itself a single embedded message, the inner
                    // message is shown together with the original entity. Otherwise the outer
                    // message and its body are shown.
                    if (mimeMessage.Body is MessagePart)
                    {
                        ShowMimeMessageAttachment(((MessagePart)mimeMessage.Body).Message, mimeEntity, page, mailAccount);
                    }
                    else
                    {
                        ShowMimeMessageAttachment(mimeMessage, mimeMessage.Body, page, mailAccount);
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 详情界面显示
        /// </summary>
        /// <param name="mimeMessage"></param>
        /// <param name="mimeEntry"></param>
        /// <param name="page"></param>
        private static void ShowMimeMessageAttachment(MimeMessage mimeMessage, MimeEntity mimeEntry, Page page, string mailAccount)
        {
            // Each address list is joined with ";" from the mailboxes' text form, and an absent
            // list gives "". The date is converted to local time.
            var mailDetailModel = new MailDetailModel()
            {
                MailFrom = mimeMessage.From != null ? string.Join(";", mimeMessage.From.Mailboxes.Select(aa => aa).ToList()) : "",
                MailTo = mimeMessage.To != null ? string.Join(";", mimeMessage.To.Mailboxes.Select(aa => aa).ToList()) : "",
                MailCc = mimeMessage.Cc != null ? string.Join(";", mimeMessage.Cc.Mailboxes.Select(aa => aa).ToList()) : "",
                ReplyTo = mimeMessage.ReplyTo != null ? string.Join(";", mimeMessage.ReplyTo.Mailboxes.Select(aa => aa).ToList()) : "",
                MailDate = mimeMessage.Date.LocalDateTime,
                MailAccount = mailAccount
            };
            //标题用原始的s/mine解码方式
            try
            {
                // The subject is decoded from the raw header with the app's default charset. A
                // missing header or a decode error falls back to MimeKit's Subject, and then to
                // empty.
                var value = mimeMessage.Headers.GetHeader(HeaderId.Subject).GetValue(System.Text.Encoding.GetEncoding(CustomEncoding.GetDefault()));
                mailDetailModel.Subject = value ?? string.Empty;
            }
            catch (Exception)
            {
                mailDetailModel.Subject = mimeMessage.Subject ?? string.Empty;
            }
            // Page navigation must run on the main thread, and this method can be reached from
            // OpenMessage, which does no thread switching.
            Device.BeginInvokeOnMainThread(() =>
            {
                PageNavigationHelper.PushAsync(new MailDetailPage(mailDetailModel, mimeEntry), page.Navigation);
            });
        }

        /// <summary>
        /// 弹出安装证书弹框
        /// </summary>
        /// <param name="attachmentName"></param>
        /// <param name="bytes"></param>
        /// <param name="page"></param>
        private static void ShowInstallPfxDialog(string attachmentName, byte[] bytes, Page page)
        {
            // Any block type other than None stops the import with a message before the dialog
            // opens.
            if (Comm.CurrentApp.DefaultAccountModel.BlackType != BlacklistBlockType.None)
            {
                HUD.Instance.ShowSuccess(AppResource.不能导入证书);
                return;
            }


            //获取下载解压数据
            var pubpfxArray = bytes;
            // The dialog's confirm and cancel actions are the helper's InstallPfx and
            // CancelInstallPfx, bound to this page and these bytes.
            var installP12 = new InstallP12Helper(page, "", pubpfxArray, "");
            Device.BeginInvokeOnMainThread(() =>
            {
                //弹框
                CustomAlertDialog.Instance.ShowTextEntryDialog(installP12.InstallPfx, installP12.CancelInstallPfx, AppResource.安装证书, attachmentName, AppResource.请输入证书保护密码, AppResource.安装, AppResource.取消);
            });
        }

        /// <summary>
        /// 弹出安装证书弹框
        /// </summary>
        /// <param name="attachmentName"></param>
        /// <param name="mimeEntity"></param>
        /// <param name="page"></param>
        public static void ShowInstallPfxDialog(string attachmentName, MimeEntity mimeEntity, Page page)
        {
            if (Comm.CurrentApp.DefaultAccountModel.BlackType != BlacklistBlockType.None)
            {
                HUD.Instance.ShowSuccess(AppResource.不能导入证书);
                return;
            }

            // The content is decoded the same way as in ResolveAttachmentEntities. A non-MimePart,
            // or a part without content, opens no dialog.
            var mimePart = mimeEntity as MimePart;
            if (mimePart != null && mimePart.Content != null)
            {
                byte[] bytes = null;
                using (MemoryStream stream = new MemoryStream())
                {
                    mimePart.Content.DecodeTo(stream);
                    bytes = stream.ToArray();

                    //获取下载解压数据
                    var pubpfxArray = bytes;
                    var installP12 = new InstallP12Helper(page, "", pubpfxArray, "");

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        //弹框
                        CustomAlertDialog.Instance.ShowTextEntryDialog(installP12.InstallPfx, installP12.CancelInstallPfx, AppResource.安装证书, attachmentName, AppResource.请输入证书保护密码, AppResource.安装, AppResource.取消);
                    });
                }

            }
        }

        #endregion
    }
}
