namespace Branenor.Portable.Model
{
    /// <summary>
    /// OAuth sign-in of an account.
    /// </summary>
    public class OAuthInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        public string MailAccount { get; set; } = string.Empty;
    }
}
