namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Why a mail list page is loaded.
    /// </summary>
    public enum MailLoadType
    {
        FirstLogin = 0,
        LoadMore = 1
    }
}
