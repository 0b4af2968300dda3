/*
 * Detects, for one mail account, whether today's sent folder holds more than one copy of the same
 * message body under a given subject, and stores the verdict on the account. CheckAppendEmail is
 * the entry point. CheckNeedAppend gates it, and PullMailHeaders marks the account busy, then
 * searches and fetches summaries. FilterMail hashes each matching body into emailBodieslist, and
 * CheckList groups those hashes and writes the result. Both lists are static and shared by every
 * call, which is why the finally block removes only this account's entries.
 */
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;
using MailKit.Search;
using MimeKit;
using MimeKit.Cryptography;
using MimeKit.Utils;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Encoding = System.Text.Encoding;
using Branenor.Portable.Business;

namespace Branenor.Portable.Helper
{
    public class AppendForIMAP
    {
        /// <summary>
        /// Hashes from every running check; FromEmail lets each call remove only its own account's
        /// rows.
        /// </summary>
        private static List<EmailBody> emailBodieslist = new List<EmailBody>();

        /// <summary>
        /// Accounts whose check is under way; CheckNeedAppend turns away a second call for the same
        /// account until the first call's finally block removes the mark.
        /// </summary>
        private static List<string> listAccout = new List<string>();
        /// <summary>
        /// Checks whether today's sent folder holds the same message body twice for this subject
        /// and records the outcome on the account. Errors are swallowed, and the finally block
        /// always closes the folder and, when this call ran the check, clears this account's entries.
        /// </summary>
        public static void CheckAppendEmail(MailAccountModel mailAccountModel, MailFolderInfo sentFolderInfo, IMailFolder sentFolder, string subject)
        {
            var ownsCheck = false;
            try
            {
                if (!CheckNeedAppend(mailAccountModel, sentFolderInfo))
                {
                    return;
                }
                // Set only after the gate passes, so a call turned away because another check for
                // this account is running does not clear that check's hashes or busy mark in the
                // finally block.
                ownsCheck = true;
                PullMailHeaders(mailAccountModel, sentFolderInfo, sentFolder, subject);
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (sentFolder != null)
                {
                    if (sentFolder.IsOpen)
                    {
                        sentFolder.Close();
                    }
                }

                var fout = (from t in emailBodieslist where t.FromEmail == mailAccountModel.MailAccount select t).ToList();
                if (ownsCheck && fout != null)
                {
                    foreach (var item in fout)
                    {
                        emailBodieslist.Remove(item);
                    }
                }
                // Releases this call's in-progress mark even when the check failed or returned early.
                if (ownsCheck && listAccout.Contains(mailAccountModel.MailAccount))
                {
                    listAccout.Remove(mailAccountModel.MailAccount);
                }
            }
        }

        /// <summary>
        /// 检查是否需要Append(可不要收件箱)
        /// </summary>
        /// <param name="mailAccountModel"></param>
        /// <param name="sentFolderInfo"></param>
        /// <returns></returns>
        private static bool CheckNeedAppend(MailAccountModel mailAccountModel, MailFolderInfo sentFolderInfo)
        {
            if (sentFolderInfo.FolderType != FolderType.SentFolder)
            {
                return false;
            }
            // 3 is the value CheckList stores when duplicate bodies were found, so once an account
            // is marked that way no later call checks it again; a stored 2 does not stop the
            // check.
            if (mailAccountModel.IsAppend == 3)
            {
                return false;
            }
            if (listAccout.Contains(mailAccountModel.MailAccount))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取邮件头
        /// </summary>
        /// <param name="mailAccountModel"></param>
        /// <param name="sentFolder"></param>
        /// <returns></returns>

        private static void PullMailHeaders(MailAccountModel mailAccountModel, MailFolderInfo sentFolderInfo, IMailFolder sentFolder, string subject)
        {
            // Added before any early return, so the finally block in CheckAppendEmail finds a mark
            // to remove whichever step ends the check.
            listAccout.Add(mailAccountModel.MailAccount);
            if (!sentFolder.IsOpen)
            {
                sentFolder.Open(FolderAccess.ReadOnly);
            }
            if (!sentFolder.IsOpen)
            {
                return;
            }

            // Restricts the search to messages whose server delivery date is today's local date or
            // later, so older sent copies with the same subject are not compared.
            var uids = sentFolder.Search(SearchQuery.DeliveredAfter(DateTime.Now.Date));

            if (uids.Count <= 0)
            {
                return;
            }

            var fields = new HashSet<string> { "Message-ID", HeaderId.From.ToHeaderName(), HeaderId.Subject.ToHeaderName(), HeaderId.Date.ToHeaderName() };
            var messageSumList = sentFolder.Fetch(uids, MessageSummaryItems.Envelope | MessageSummaryItems.Flags | MessageSummaryItems.UniqueId | MessageSummaryItems.InternalDate, fields);
            // Keeps, newest first, only summaries with a From header whose Subject header equals
            // subject exactly; any difference in case or spacing leaves the message out.
            var fout = messageSumList.OrderByDescending(t => t.InternalDate).Where(t => t != null && t.Headers["From"] != null && t?.Headers["Subject"] == subject).ToList();

            if (fout.Count <= 0)
            {
                return;
            }

            FilterMail(sentFolder, fout, mailAccountModel.MailAccount, subject);
            CheckList(mailAccountModel, subject);
        }

        private static void FilterMail(IMailFolder sentFolder, List<IMessageSummary> messageSumList, string mailAccount, string subject)
        {
            foreach (var item in messageSumList)
            {
                if (item.Headers != null)
                {
                    var fromMail = StringFormatHelper.GetEmailAddress(item.Headers["From"], true);
                    if (mailAccount != fromMail)
                    {
                        continue;
                    }
                    var mm = sentFolder.GetMessage(item.UniqueId);
                    if (mm==null)
                    {
                        continue;
                    }

                    ////获取邮件的正文
                    var goEmailBody = new EmailBody();
                    if (!string.IsNullOrEmpty(mm.HtmlBody) || !string.IsNullOrEmpty(mm.TextBody))
                    {
                        // HTML is preferred: when both parts exist only the HTML is hashed, and
                        // plain text is trimmed before hashing so surrounding whitespace does not
                        // change the result.
                        if (!string.IsNullOrEmpty(mm.HtmlBody))
                        {
                            goEmailBody.bodyMD5 = PKIHelper.ComputeHash(mm.HtmlBody, "sha_256");
                        }
                        else
                        {
                            goEmailBody.bodyMD5 = PKIHelper.ComputeHash(mm.TextBody.Trim(), "sha_256");
                        }
                    }
                    else
                    {
                        //尝试正文不在HTML里去寻找纯文本
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // The cast needs a single-part body; a multipart body with neither
                            // HTML nor text throws here, and the catch in CheckAppendEmail then
                            // ends the whole check. The decoded bytes are turned into Base64 text
                            // so the string-based hash call can take them.
                            MimePart mp = (MimePart)mm.Body;
                            if (mp?.Content!=null)
                            {
                                mp.Content.DecodeTo(ms);
                                var base64ContentInner = Convert.ToBase64String(ms.ToArray());
                                goEmailBody.bodyMD5 = PKIHelper.ComputeHash(base64ContentInner, "sha_256");
                            }
                        }
                    }

                    // An entry whose body gave no hash keeps a null bodyMD5 and is still added, so
                    // such entries group together in CheckList.
                    goEmailBody.subject = subject;
                    goEmailBody.FromEmail = mailAccount;
                    emailBodieslist.Add(goEmailBody);
                }
            }
        }
        private static void CheckList(MailAccountModel mailAccountModel,string subject)
        {
            if (emailBodieslist.Count <= 0)
            {
                return;
            }
            var mailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
            // getMoreThanOnceRepeated yields every entry after the first in each hash group, for
            // example hashes A, A, B give one A, so any result means at least two entries in the
            // shared list have the same hash; the subject filter then keeps only entries for this
            // subject.
            var repeatedBodies = emailBodieslist.getMoreThanOnceRepeated(z => z.bodyMD5).ToList().Where(a => a.subject == subject);//查询具有重复值得实体对象
            var result = 0;//region 0:正常; 1:文件夹/附件丢失;2:数据不符合邮箱规范;3:数据被恶意篡改;
            if (repeatedBodies != null && repeatedBodies.Count() > 0)
            {
                result = 3;
                mailAccountBLL.UpdateAppend(mailAccountModel.MailAccount, 3);
            }
            else
            {
                result = 2;
                mailAccountBLL.UpdateAppend(mailAccountModel.MailAccount, 2);
            }
            mailAccountModel.IsAppend = result;
        }

        /// <summary>
        /// 获取指定路径的邮件夹
        /// </summary>
        /// <returns></returns>
        private static IMailFolder GetServerFolder(ImapClient imapClient, string folderFullName)
        {
            try
            {
                return imapClient.GetFolder(folderFullName);
            }
            catch (Exception)
            {
                // On failure the first personal namespace is listed so the client knows its
                // folders, then the lookup is tried once more; a second failure goes to the
                // caller, and an account with no personal namespace throws on the index.
                imapClient.GetFolders(imapClient.PersonalNamespaces[0]).ToList();
                return imapClient.GetFolder(folderFullName);
            }
        }

    }

    public static class Extention
    {
        /// <summary>
        /// Returns the surplus of each group, every member except the first: for keys A, A, A, B
        /// the result is two A entries and no B.
        /// </summary>
        public static IEnumerable<T> getMoreThanOnceRepeated<T>(this IEnumerable<T> extList, Func<T, object> groupProps) where T : class =>
extList.GroupBy(groupProps).SelectMany(z => z.Skip(1));

        /// <summary>
        /// Returns whole groups that have more than one member, first included: for keys A, A, A, B
        /// the result is all three A entries.
        /// </summary>
        public static IEnumerable<T> getAllRepeated<T>(this IEnumerable<T> extList, Func<T, object> groupProps) where T : class =>
            extList.GroupBy(groupProps).Where(z => z.Count() > 1).SelectMany(z => z);


    }
    public class EmailBody
    {
        public string subject { get; set; }

        public string body { get; set; }

        public string bodyMD5 { get; set; }

        public string FromEmail { get; set; }
    }
}
