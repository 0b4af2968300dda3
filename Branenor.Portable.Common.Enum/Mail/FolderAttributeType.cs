using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// Each folder carries exactly one of these values. They are plain numbers 0 to 13, not bit
    /// flags. Unread and Star sit among the real folder kinds. Normal is 0, so an unset attribute
    /// reads as Normal.
    /// </summary>
    public enum FolderAttributeType
    {
        //// <summary>
        //// Normal folder.
        //// </summary>
        Normal = 0,

        ////  <summary>
        ////  Inbox
        ////  </summary>
        Inbox = 1,

        ////  <summary>
        ////  Unread
        ////  </summary>
        Unread = 2,
        ////  <summary>
        ////  Star
        ////  </summary>
        Star = 3,

        ////  <summary>
        ////  Drafts folder (Exchange only)
        ////  </summary>
        Drafts = 4,

        ////  <summary>
        ////  Outbox.
        ////  </summary>
        Outbox = 5,

        ////  <summary>
        ////  Sent mail
        ////  </summary>
        Sent = 6,

        ////  <summary>
        ////  Trash / Deleted items.
        ////  </summary>
        Trash = 7,

        ////  <summary>
        ////  Spam / Junk.
        ////  </summary>
        Spam = 8,

        ////  <summary>
        ////  Archive
        ////  </summary>
        Ma = 9,

        ////  <summary>
        ////  Malicious mail (the local MalMail folder).
        ////  </summary>
        UnSafe = 10,

        ////  <summary>
        ////  All mail (a server's \All folder).
        ////  </summary>
        All = 11,

        ////  <summary>
        ////  Big mails kept aside.
        ////  </summary>
        BigEmail = 12,

        ////  <summary>
        ////  Verification mails.
        ////  </summary>
        VerificationMail = 13,

        INBOX = Inbox,
        收件箱 = Inbox,
        Starred = Star,
        Flagged = Star,
        Draft = Drafts,
        Draf = Drafts,
        drafts = Drafts,
        SAL_DRAFTS = Drafts,
        TempSave = Drafts,
        WaitReceive = Outbox,
        outbox = Outbox,
        MAL_OUTBOX = Outbox,
        Default = Outbox,
        WaitSend = Sent,
        SENT = Sent,
        Sended = Sent,
        DeletedItems = Trash,
        Delete = Trash,
        Recycled = Trash,
        Junk = Spam,
        JunkEmail = Spam,
        Same = UnSafe,
        MAL_MAIL = UnSafe,
        PreBackUp = BigEmail,
        Storage = BigEmail
    }
}
