using System;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// When an account's password was last given.
    /// </summary>
    public class PwdTimeOutInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public DateTime CreateTime { get; set; }
    }
}
