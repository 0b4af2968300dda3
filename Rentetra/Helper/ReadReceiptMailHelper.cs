/*
 * Sends a read receipt for a received mail back to the address that asked for one, then clears the
 * mail's receipt request. SendReadReceiptMail finds the receiving account, turns the receipt
 * address into a contact, builds an HTML body and subject, and sends through the shared mail
 * sender. The helpers only build data: a contact record and the body markup listing recipient,
 * subject, send time and read time.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Helper;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.ViewModel;
using Branenor.Portable.ComConst;
using Branenor.Portable.PKI;
using Branenor.Portable.Model;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using MimeKit.Cryptography;
using Rentetra.Dependencies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rentetra.Helper
{
    public class ReadReceiptMailHelper
    {
        /// <summary>
        /// Failures of any step are logged rather than thrown, so the caller never sees an
        /// exception from here.
        /// </summary>
        public static void SendReadReceiptMail(MailInfo mailInfo, MailBLL bllMail)
        {
            try
            {
                // The sending account is the one in the loaded account collection whose address
                // matches the mail's owning account.
                var account = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == mailInfo.MailAccount);
                var recipientContact = GetRecipientList(account.MailAccount, mailInfo.ReadReceiptAddress);
                // The display name falls back to the account address only when NickName is null;
                // an empty nickname is used as it is.
                string mailBody = GetMailContent(mailInfo, account.NickName ?? account.MailAccount, account.MailAccount);
                // Subject is the localized "read" word, a colon, then the original subject.
                string subject = Branenor.Portable.Res.AppResource.已读 + ":" + mailInfo.Subject;

                var builder = new BodyBuilder();
                builder.HtmlBody = mailBody;
                MimeMessage message = SmtpHelper.CreateMimeMessage(subject, mailBody, account, new List<ContactInfo> { recipientContact }, null, null, null, null, true, false);
                SmtpSendStatus sendResult = SmtpSendStatus.Normal;
                // sendResult is passed by ref and reports the outcome; it starts as Normal.
                MailSendHelper.SendEmail(account, Dependencies.MSMailServer.GetInstance(), message, ref sendResult);
                // The receipt request is cleared and saved only after a Normal send, so a failed
                // send keeps the request set on the stored mail.
                if (sendResult == SmtpSendStatus.Normal)
                {
                    mailInfo.HasDispositionNotificationTo = false;
                    bllMail.Update(mailInfo, false);
                }
            }
            catch (Exception ex)
            {
                // The log text holds the message and stack trace of the exception.
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("ReadReceiptMailHelper.SendReadReceiptMail错误信息:" + ex.Message + "，堆栈信息：" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Prefers a saved contact for this account and address; otherwise a new, unsaved contact
        /// is built that uses the address as its name.
        /// </summary>
        private static ContactInfo GetRecipientList(string mailAccount, string mailAddress)
        {
            var contact = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(mailAccount, mailAddress);
            if (contact == null)
            {
                contact = new ContactInfo()
                {
                    NickName = mailAddress,
                    MailAddress = mailAddress,
                    MailAccount = mailAccount
                };
            }
            // A saved contact with an empty name also gets the address, so the recipient always
            // has a display name.
            if (string.IsNullOrEmpty(contact.NickName))
                contact.NickName = mailAddress;
            return contact;
        }

        /// <summary>
        /// The body is wrapped in a full HTML document declaring UTF-8.
        /// </summary>
        private static string GetMailContent(MailInfo mailInfo, string name, string emailAddress)
        {
            StringBuilder contentBuilder = AppendContent(mailInfo, name, emailAddress);

            return "<html><head><meta http-equiv=\"content-type\" content=\"text/html;charset=utf-8\"></head>"
                + string.Format("<body>{0}</body></html>", contentBuilder);
        }

        /// <summary>
        /// Builds one paragraph: an intro line, then indented recipient, subject and send-time
        /// lines, then the read time.
        /// </summary>
        private static StringBuilder AppendContent(MailInfo mailInfo, string name, string emailAddress)
        {
            StringBuilder contentBuilder = new StringBuilder();
            contentBuilder.Append("<p><font size=\"2\">");

            contentBuilder.Append(Branenor.Portable.Res.AppResource.您的邮件);
            contentBuilder.Append("<br/><br/>");
            contentBuilder.Append("&nbsp;&nbsp;&nbsp;");
            contentBuilder.Append(Branenor.Portable.Res.AppResource.收件人);
            contentBuilder.Append(":&nbsp;");
            contentBuilder.Append(name);
            // The address is wrapped in escaped angle brackets so it shows as "name<address>" and
            // is not read as a tag.
            contentBuilder.Append("&lt;");
            contentBuilder.Append(emailAddress);
            contentBuilder.Append("&gt;");
            contentBuilder.Append("<br/>");

            contentBuilder.Append("&nbsp;&nbsp;&nbsp; ");
            contentBuilder.Append(Branenor.Portable.Res.AppResource.主题);
            contentBuilder.Append(":&nbsp;");
            contentBuilder.Append(mailInfo.Subject ?? string.Empty);
            contentBuilder.Append("<br/>");

            contentBuilder.Append("&nbsp;&nbsp;&nbsp; ");
            contentBuilder.Append(Branenor.Portable.Res.AppResource.发送时间);
            contentBuilder.Append(":&nbsp;");
            // Both times are converted to local time and then formatted by the current culture.
            contentBuilder.Append(mailInfo.MailDate.ToLocalTime());
            contentBuilder.Append("<br/><br/>");

            contentBuilder.Append(Branenor.Portable.Res.AppResource.阅读时间);
            contentBuilder.Append("&nbsp;");
            contentBuilder.Append(mailInfo.FirstReadTime.ToLocalTime());

            contentBuilder.Append("</font></p><br/>");
            return contentBuilder;
        }
    }
}
