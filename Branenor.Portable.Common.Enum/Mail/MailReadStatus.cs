using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// Unread is 0. The local marks 2 and 3 are separate values from the plain states 0 and 1.
    /// </summary>
    public enum MailReadStatus
    {
        Unread = 0,
        Read = 1,
        LocalMarkUnread = 2,
        LocalMarkRead = 3,
        UnRead = Unread,
        Readed = Read,
        // The pages' names: the list's read icon shows for the two unread states (Draft,
        // AnsweredAndUnRead) and not for the read ones (Read, Answered).
        Seen = Read,
        Fresh = LocalMarkUnread,
        RecvUnread = LocalMarkUnread,
        Draft = Unread,
        AnsweredAndUnRead = LocalMarkUnread,
        Answered = LocalMarkRead
    }
}
