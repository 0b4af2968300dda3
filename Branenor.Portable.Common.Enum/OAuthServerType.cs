namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// OAuth provider of an account; None and Default both mean a password login.
    /// </summary>
    public enum OAuthServerType
    {
        None = 0,
        Default = None,
        Google = 1,
        Outlook = 2
    }
}
