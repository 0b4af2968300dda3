namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// What a cached domain address serves.
    /// </summary>
    public enum DomainIPType
    {
        Unknow = 0,
        MailServer = 1,
        WebApi = 2,
        CA = 3
    }
}
