/*
 * Stores a mail body as raw bytes, tied to an account and a MailId.
 */
namespace Branenor.Portable.Model
{
    public class MailBodyInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        public string MailAccount { get; set; }

        public int MailId { get; set; }

        public byte[] BodyContent { get; set; }
    }
}
