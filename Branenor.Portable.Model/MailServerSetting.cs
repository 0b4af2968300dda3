/*
 * Pairs a server domain with an email address; both start as empty strings.
 */
namespace Branenor.Portable.Model
{
    public class MailServerSetting : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        public string ServerDomain { get; set; } = string.Empty;

        public string Email { get; set; } = string.Empty;
    }
}
