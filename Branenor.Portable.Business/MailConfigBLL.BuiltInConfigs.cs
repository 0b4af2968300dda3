/*
 * Fills MailConfigList with built-in server settings for common mail domains. CustomMailConfig
 * names each domain's servers and AddMailConfig derives the ports from which servers and SMTP
 * modes the domain offers.
 */
using Branenor.Portable.Model;
using System;

namespace Branenor.Portable.Business
{
    public partial class MailConfigBLL
    {
        /// <summary>
        /// 内置的邮箱配置（SaveType 0），按邮箱域名保存
        /// </summary>
        private static void CustomMailConfig()
        {
            AddMailConfig("gmail.com", "imap.gmail.com", "pop.gmail.com", "smtp.gmail.com");
            // This entry and the next pass an Exchange server and smtpSsl false, so their
            // SmtpPortSSL is -1 and SMTP is left with port 587.
            AddMailConfig("outlook.com", "outlook.office365.com", "outlook.office365.com", "smtp.office365.com", "outlook.office365.com", false);
            AddMailConfig("hotmail.com", "outlook.office365.com", "outlook.office365.com", "smtp.office365.com", "outlook.office365.com", false);
            AddMailConfig("yahoo.com", "imap.mail.yahoo.com", "pop.mail.yahoo.com", "smtp.mail.yahoo.com");
            // No POP server is given, so PopPortSSL becomes -1 for this domain.
            AddMailConfig("icloud.com", "imap.mail.me.com", string.Empty, "smtp.mail.me.com");
            AddMailConfig("qq.com", "imap.qq.com", "pop.qq.com", "smtp.qq.com");
            AddMailConfig("163.com", "imap.163.com", "pop.163.com", "smtp.163.com");
        }

        /// <summary>
        /// SSL ports 993/995/465 and STARTTLS on 587 for SMTP; -1 marks a port the provider does not offer.
        /// </summary>
        private static void AddMailConfig(string domain, string imapServer, string popServer, string smtpServer, string exchangeServer = "", bool smtpSsl = true)
        {
            // Every entry gets IMAP port 993 and STARTTLS port 587; POP 995 and SMTP SSL 465
            // depend on the arguments, and both timestamps are UTC.
            MailConfigList.Add(new MailConfig()
            {
                Domain = domain,
                ExchangeServer = exchangeServer,
                PopServer = popServer,
                PopPortSSL = string.IsNullOrEmpty(popServer) ? -1 : 995,
                ImapServer = imapServer,
                ImapPortSSL = 993,
                SmtpServer = smtpServer,
                SmtpPortSSL = smtpSsl ? 465 : -1,
                SmtpPortStart = 587,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
        }
    }
}
