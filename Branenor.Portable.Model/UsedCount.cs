using System;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// One use of a counted action by an account.
    /// </summary>
    public class UsedCount : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public int ActionType { get; set; }
        public DateTime ActionTime { get; set; }
    }
}
