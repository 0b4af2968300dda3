namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// What the key of a blacklist row is.
    /// </summary>
    public enum BlackKeyType
    {
        EmailAddress = 0,
        地址 = EmailAddress,
        Domain = 1,
        域名 = Domain,
        IP = 2,
        Keyword = 3,
        邮件关键字 = Keyword
    }
}
