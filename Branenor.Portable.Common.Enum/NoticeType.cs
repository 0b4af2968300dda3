namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Kind of a notice.
    /// </summary>
    public enum NoticeType
    {
        续费通知 = 1
    }
}
