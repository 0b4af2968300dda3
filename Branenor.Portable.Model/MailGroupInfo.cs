/*
 * Names a mail group owned by an account; SQLite assigns its int Id on insert.
 */
namespace Branenor.Portable.Model
{
    public class MailGroupInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public string MailGroupName { get; set; } = string.Empty;
    }
}
