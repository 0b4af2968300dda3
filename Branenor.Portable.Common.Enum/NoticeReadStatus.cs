namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Read state of a notice.
    /// </summary>
    public enum NoticeReadStatus
    {
        UNREAD = 0,
        未读通知 = UNREAD,
        Already = 1,
        已读通知 = Already
    }
}
