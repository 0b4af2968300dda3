using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// One whitelist entry of an account.
    /// </summary>
    public class WhiteList : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public string WhiteName { get; set; } = string.Empty;
        public WhiteEnum whiteEnum { get; set; }
        public int Status { get; set; }
        public DateTime AddTime { get; set; }
        public DateTime UploadTime { get; set; }
    }
}
