/*
 * Says why the compose page opened, numbered 1 to 10 with no zero member.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum WriteMailType
    {
        New = 1,
        Reply,
        ReplyAll,
        Forward,
        FromDraft,
        FromOutbox,
        FromContacts,
        FeedBack,
        NotificationMail,
        DocumentSign = 10,
        // The compose page's names.
        Newly = New,
        Drafts = FromDraft,
        Outbox = FromOutbox,
        /// <summary>
        /// Group equals FromContacts (7), so contact-started mail and group mail are one value.
        /// </summary>
        Group = FromContacts,
        Feedback = FeedBack,
        EmergencyNotify = NotificationMail
    }
}
