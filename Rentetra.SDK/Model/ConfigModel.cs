/*
 * Holds a domain's mail server settings: an Exchange server, POP, IMAP and SMTP hosts that each
 * have plain, SSL and Start ports, and an update time.
 */
using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 邮箱服务器配置
    /// </summary>
    public class ConfigModel
    {
        public string Domain { set; get; }

        /// <summary>
        /// ExchangeServer has no initializer and stays null when unset, unlike the POP, IMAP and
        /// SMTP host names, which default to empty strings and have ports starting at -1.
        /// </summary>
        public string ExchangeServer { set; get; }

        public DateTime UpdateTime { set; get; }

        public string PopServer { set; get; } = string.Empty;
        public int PopPort { set; get; } = -1;
        public int PopPortSSL { set; get; } = -1;
        public int PopPortStart { set; get; } = -1;

        public string ImapServer { set; get; } = string.Empty;
        public int ImapPort { set; get; } = -1;
        public int ImapPortSSL { set; get; } = -1;
        public int ImapPortStart { set; get; } = -1;

        public string SmtpServer { set; get; } = string.Empty;
        public int SmtpPort { set; get; } = -1;
        public int SmtpPortSSL { set; get; } = -1;
        public int SmtpPortStart { set; get; } = -1;
    }
}
