/*
 * Maps one sent verification message to a SQLite row with an auto-incremented Id. It records the
 * account, the certificate message id, which server sent it, whether sending succeeded, and when.
 */
using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// A certificate verification message sent for an account.
    /// </summary>
    public class VerificationMessageInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public string CertMessageId { get; set; } = string.Empty;
        public MailServerType SendServerType { get; set; }
        public bool SendSuccess { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
