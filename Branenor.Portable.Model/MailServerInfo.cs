using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// A receive or send server of an account; an account has one row per ServerType.
    /// </summary>
    public class MailServerInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        [SQLite.Net.Attributes.Indexed]
        public string MailAccount { get; set; } = string.Empty;
        public MailProtocolType ServerType { get; set; }
        public string ServerName { get; set; } = string.Empty;
        public int ServerPort { get; set; }
        public bool IsSSL { get; set; }
        public SSLTypeEnum SecOption { get; set; }
        public byte[] ServerCertificate { get; set; }
        public int CertLevel { get; set; }
        public string ServerExchangeVersion { get; set; } = string.Empty;
    }
}
