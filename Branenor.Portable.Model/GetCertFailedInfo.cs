/*
 * Keeps three counters with a mail account: IP failures, email failures and email sends.
 */
namespace Branenor.Portable.Model
{
    public class GetCertFailedInfo:BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        public string MailAccount { get; set; }

        public int IPFailedCount { get; set; }

        public int EmailFailedCount { get; set; }

        public int EmailSendCount { get; set; }
    }
}
