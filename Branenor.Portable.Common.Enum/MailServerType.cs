namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Which server sent a verification message.
    /// </summary>
    public enum MailServerType
    {
        Local = 0
    }
}
