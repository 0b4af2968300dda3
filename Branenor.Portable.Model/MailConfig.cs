/*
 * Holds POP, IMAP and SMTP server names and ports for a domain, with an Exchange server name, a
 * save type and creation and update times.
 */
using Branenor.Portable.Common.Enum.Mail;
using System;

namespace Branenor.Portable.Model
{
    public class MailConfig : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        public string Domain { get; set; }

        public string ExchangeServer { get; set; }

        public string PopServer { get; set; } = string.Empty;

        /// <summary>
        /// Every port starts at -1 on new objects, a value no real port takes, until a port is
        /// assigned.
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

        /// <summary>
        /// CreateTime and UpdateTime take the UTC time at construction.
        /// </summary>
        public DateTime CreateTime { get; set; } = DateTime.UtcNow;

        public DateTime UpdateTime { get; set; } = DateTime.UtcNow;
       
        public int SaveType { get; set; }

    }
}
