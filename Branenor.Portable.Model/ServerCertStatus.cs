using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// What the server told about an account's certificates.
    /// </summary>
    public class ServerCertStatus : BaseModel
    {
        [SQLite.PrimaryKey]
        public string MailAccount { get; set; } = string.Empty;
        public GetCertType GetCertType { get; set; }
        public bool HasProtectPassword { get; set; }
        public bool HasSendNotice { get; set; }
    }
}
