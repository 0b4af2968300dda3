/*
 * Holds the POP, IMAP and SMTP server names and ports for a domain matched by MX record, along
 * with an update time. Each protocol has a plain, an SSL and a Start port.
 */
using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 按MX记录匹配的邮箱服务器配置
    /// </summary>
    public class ConfigMXModel
    {
        public string Domain { set; get; }

        public DateTime UpdateTime { set; get; }

        public string PopServer { set; get; } = string.Empty;
        /// <summary>
        /// Every port starts at -1 and every server name at an empty string, so a new instance has
        /// no usable endpoint until its fields are filled.
        /// </summary>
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
