/*
 * Records a scan verdict for an attachment: account and mail it came from, its name and hash,
 * whether it was judged safe, a time and a remark.
 */
using System;

namespace Branenor.Portable.Model
{
    public class AttachmentsScanInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The column may not be null and is indexed for lookups by account; the empty-string
        /// default keeps new objects valid.
        /// </summary>
        [SQLite.NotNull, SQLite.Net.Attributes.Indexed]
        public string Account { get; set; } = string.Empty;

        public int MailId { get; set; }

        public string AttachmentName { get; set; }

        public string AttachmentHash { get; set; }

        public bool IsSafety { get; set; }

        public DateTime CreteTime { get; set; }

        public string Remark { get; set; }
    }
}
