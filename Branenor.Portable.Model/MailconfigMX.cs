/*
 * Holds, like MailConfig, server names and ports per domain for POP, IMAP, SMTP and Exchange, with
 * creation and update times but no save type.
 */
using Branenor.Portable.Common.Enum.Mail;
using System;

namespace Branenor.Portable.Model
{
    public class MailConfigMX : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        public string Domain { get; set; }

        /// <summary>
        /// Unlike in MailConfig, ExchangeServer starts as an empty string rather than null.
        /// </summary>
        public string ExchangeServer { get; set; } = string.Empty;

        public string PopServer { get; set; } = string.Empty;

        /// <summary>
        /// Ports start at -1; the two times start at the UTC time of construction.
        /// </summary>
        public int PopPort { get; set; } = -1;

        public int PopPortSSL { get; set; } = -1;

        public int PopPortStart { get; set; } = -1;

        public string ImapServer { get; set; } = string.Empty;

        public int ImapPort { get; set; } = -1;

        public int ImapPortSSL { get; set; } = -1;

        public int ImapPortStart { get; set; } = -1;

        public string SmtpServer { get; set; } = string.Empty;

        public int SmtpPort { get; set; } = -1;

        public int SmtpPortSSL { get; set; } = -1;

        public int SmtpPortStart { get; set; } = -1;

        public DateTime CreateTime { get; set; } = DateTime.UtcNow;

        public DateTime UpdateTime { get; set; } = DateTime.UtcNow;
    }
}
