/*
 * Maps a notice to a SQLite row whose Id primary key is auto-incremented on insert; account, title
 * and content default to empty strings, and read status, type and time are plain columns.
 */
using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// A notice shown to an account.
    /// </summary>
    public class NoticeInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public string MsgTitle { get; set; } = string.Empty;
        public string MsgContent { get; set; } = string.Empty;
        public NoticeReadStatus MsgReadStatus { get; set; }
        public NoticeType MsgType { get; set; }
        public DateTime MsgTime { get; set; }
    }
}
