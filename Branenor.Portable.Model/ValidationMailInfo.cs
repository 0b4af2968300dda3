namespace Branenor.Portable.Model
{
    /// <summary>
    /// A validation mail of an account, by the mail's Id.
    /// </summary>
    public class ValidationMailInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public int MailId { get; set; }
    }
}
