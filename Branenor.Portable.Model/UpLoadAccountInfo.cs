using System;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// An account whose settings were uploaded.
    /// </summary>
    public class UpLoadAccountInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public DateTime CreateDate { get; set; }
    }
}
