using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// When an account last synchronized one kind of data.
    /// </summary>
    public class SyncTimeInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public SyncType Type { get; set; }
        public DateTime SyncTime { get; set; }
        public DateTime CheckTime { get; set; }
    }
}
