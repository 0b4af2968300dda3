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
        /// <summary>
        /// 1 for an entry that holds for every account, 0 for one set by this account.
        /// </summary>
        public int IsGlobal { get; set; }
        /// <summary>
        /// 0 while a change waits to be uploaded, 1 once uploaded.
        /// </summary>
        public int isUpload { get; set; }
        public DateTime AddTime { get; set; }
        /// <summary>
        /// The server's sync point (ticks) the entry was downloaded at.
        /// </summary>
        public long UploadTime { get; set; }
    }
}
