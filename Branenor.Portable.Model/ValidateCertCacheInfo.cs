using System;
using Branenor.Portable.Common.Enum.Mail;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// Cached result of a certificate validation, keyed by the certificate hash.
    /// </summary>
    public class ValidateCertCacheInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string Hash { get; set; } = string.Empty;
        public bool IsTrust { get; set; }
        public LoginStatus Result { get; set; }
        public int SelectType { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
