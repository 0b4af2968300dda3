/*
 * Holds a mail's star state, server values 0 and 1 apart from local marks 2 and 3; WaitForTwins
 * equals LocalMarkStar.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum MailStarStatus
    {
        None = 0,
        Star = 1,
        LocalMarkCancelStar = 2,
        LocalMarkStar = 3,
        Starred = Star,
        UnStar = None,
        // The pages' names.
        Normal = None,
        unstarmail = None,
        starmail = Star,
        starmailLocal = LocalMarkStar,
        WaitForTwins = LocalMarkStar
    }
}
