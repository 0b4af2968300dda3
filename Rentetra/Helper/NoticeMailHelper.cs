/*
 * Sends a one-time notice mail from the sender's account to recipients of an encrypted message who
 * have not yet been notified, then records it. SendNotice is the entry point. It exits when the
 * account's IsAutoSendNoticeMail is 0, builds the recipient list from the distinct certificate
 * addresses, renders an HTML body and sends it over SMTP. Only when the reported status equals the
 * success value does it store a Sent copy and mark each recipient as notified, so later calls skip
 * them. Helper failures are swallowed, and SendNotice logs whatever exception reaches it.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Dependencies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rentetra.Helper
{
    public class NoticeMailHelper
    {
        /// <summary>
        /// mailAccountModel is read before the try block, so it must not be null. A null or empty
        /// receiver list gives no recipients and sends nothing.
        /// </summary>
        public static void SendNotice(MailAccountModel mailAccountModel, List<CertPublicKeyInfo> preIssuedRecievers)
        {
            if (mailAccountModel.IsAutoSendNoticeMail == 0)
            {
                return;
            }
            try
            {
                ContactBLL bllContact = BusinessFactory.GetInstance<ContactBLL>();
                List<ContactInfo> recipientList = GetRecipientList(mailAccountModel, preIssuedRecievers, bllContact);
                if (recipientList.Count <= 0)
                {
                    return;
                }
                // The display name falls back to the account address when NickName is null or
                // empty.
                string showName = string.IsNullOrEmpty(mailAccountModel.NickName) ? mailAccountModel.MailAccount : mailAccountModel.NickName;
                string subject = AppResource.您将收到一封加密邮件;
                string mailContent = GetMailContent(showName);
                MimeKit.MimeMessage message = SmtpHelper.CreateMimeMessage(subject, mailContent,
                    mailAccountModel, recipientList, null, null, null, null, true, false);
                // sendStatus starts at the success value and is passed by ref. Only a different
                // value written by SendEmail skips the Sent copy and the notified flags.
                SmtpSendStatus sendStatus = SmtpSendStatus.密信发送成功;
                MailSendHelper.SendEmail(mailAccountModel, Rentetra.Dependencies.MSMailServer.GetInstance(), message, ref sendStatus);//需要获取发送状态
                if (sendStatus == SmtpSendStatus.密信发送成功)
                {
                    AppendToSentFolder(mailAccountModel, message, recipientList, SecurityType.未签名加密);
                    ChangeContactsNotify(recipientList, bllContact);
                }
            }
            catch (Exception ex)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("NoticeMailHelper.SendNotice错误信息:" + ex.Message + "，堆栈信息：" + ex.StackTrace);
            }
        }

        #region 私有函数
        /// <summary>
        /// 获取通知邮件收件人
        /// </summary>
        private static List<ContactInfo> GetRecipientList(MailAccountModel mailAccountModel, List<CertPublicKeyInfo> preIssuedRecievers, ContactBLL bllContact)
        {
            List<ContactInfo> list = new List<ContactInfo>();
            try
            {
                // Duplicates are removed with ordinary case-sensitive string equality, so each
                // exact address gets one entry.
                List<string> recipients = (from t in preIssuedRecievers select t.CerEmail).Distinct().ToList();
                foreach (string recipient in recipients)
                {
                    // Known contacts already flagged IsNotified are skipped. Unknown addresses get
                    // a ContactInfo built in memory, with the address used as the nickname.
                    ContactInfo contact = bllContact.GetByMailAddress(mailAccountModel.MailAccount, recipient);
                    if (contact != null)
                    {
                        if (!contact.IsNotified)
                        {
                            list.Add(contact);
                        }
                    }
                    else
                    {
                        list.Add(new ContactInfo()
                        {
                            NickName = recipient,
                            MailAddress = recipient,
                            MailAccount = mailAccountModel.MailAccount
                        });
                    }
                }
            }
            catch
            {
            }
            // If a lookup throws, the loop stops and the contacts gathered so far are returned,
            // possibly none.
            return list;
        }

        /// <summary>
        /// 判断当前语言类型
        /// </summary>
        /// <returns></returns>
        private static bool IsOnlyEnglish()
        {
            // A null or empty culture counts as English-only. So does any code outside these 14
            // exact, case-sensitive entries, such as "en-US" or "en-GB".
            if (string.IsNullOrEmpty(CurrentApp.CultureCode))
            {
                return true;
            }
            List<string> otherLang = new List<string>()
            {
                "zh-CN", "zh-TW", "es-ES", "hi-IN", "pt-BR", "ru-RU", "ja-JP", "de-DE", "vi-VN", "ko-KR", "fr-FR", "tr-TR", "it-IT", "pl-PL"
            };
            if (otherLang.FirstOrDefault(t => t == CurrentApp.CultureCode) == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Assembles the header, the resource body, the optional English body and the closing, then
        /// appends the sender's name. Every {0} in the whole string then receives an anchor to
        /// BuySite plus "/zh-cn/" or "/en-us/", so both bodies get the same link.
        /// </summary>
        private static string GetMailContent(string showName)
        {
            StringBuilder contentCollection = AppendContent(AppResource.通知邮件标题, AppResource.通知邮件内容, AppResource.通知邮件结尾, IsOnlyEnglish() ? string.Empty : NoticeMailContent.EnUsContent);
            contentCollection.Append(showName);
            string content = contentCollection.ToString();
            string lang = CurrentApp.IsChineseLang() ? "/zh-cn/" : "/en-us/";
            content = string.Format(content, "<a href=" + Branenor.Server.Common.Client.BuySite + lang + ">" + Branenor.Server.Common.Client.BuySite + "</a>");
            return "<html><head><meta http-equiv=\"content-type\" content=\"text/html;charset=utf-8\"></ head><body><br/>" + content + "</body></html>";
        }

        /// <summary>
        /// Lays out the header, two breaks, the content, an optional break plus the second content,
        /// two breaks, the tail and two breaks. It returns the builder so the caller can append
        /// more.
        /// </summary>
        private static StringBuilder AppendContent(string header, string content, string tail, string secondContent)
        {
            StringBuilder strmail = new StringBuilder();
            strmail.Append(header);
            strmail.Append("<br/><br/>");
            strmail.Append(content);
            if (!string.IsNullOrEmpty(secondContent))
            {
                strmail.Append("<br/>");
                strmail.Append(secondContent);
            }
            strmail.Append("<br/><br/>");
            strmail.Append(tail);
            strmail.Append("<br/><br/>");
            return strmail;
        }

        /// <summary>
        /// For IMAP accounts the Sent record gets a fresh GUID as its Uid; other protocols get "0".
        /// The record is saved locally first. If the account has an entry in MailHelperDic, the
        /// MIME message is also appended to the server's Sent folder. Failures are ignored, so a
        /// mail can be sent without any stored copy.
        /// </summary>
        private static void AppendToSentFolder(MailAccountModel accountModel, MimeKit.MimeMessage message, List<ContactInfo> mailTo, SecurityType securityType)
        {
            try
            {
                MailInfo mailModel = new MailInfo()
                {
                    Uid = accountModel.ReceiveMailServer.ServerType == MailProtocolType.IMAP ? Guid.NewGuid().ToString() : "0",
                    OMThumbPrint = string.Empty,
                    Id = 0
                };
                mailModel = MailHelper.CreateMailDrafModel(mailModel, accountModel, message.Subject,
                    MailSendStatus.Sent, mailTo, null, null, securityType, FolderAttributeType.Sent, string.Empty);
                BusinessFactory.GetInstance<MailBLL>().Add(mailModel, false);
                if (Comm.CurrentApp.MailHelperDic.ContainsKey(accountModel.MailAccount))
                {
                    Comm.CurrentApp.MailHelperDic[accountModel.MailAccount].AppendMessageToSentFolder(accountModel, mailModel, message);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// If an update throws, the loop stops. The remaining recipients stay unflagged and can be
        /// notified again on a later call.
        /// </summary>
        private static void ChangeContactsNotify(List<ContactInfo> recipientList, ContactBLL bllContact)
        {
            try
            {
                foreach (ContactInfo contact in recipientList)
                {
                    bllContact.UpdateNotified(contact.MailAccount, contact.MailAddress, true, false);
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
