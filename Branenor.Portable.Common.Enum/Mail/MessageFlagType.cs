/*
 * Lists message flags, each with its negation in adjacent values 1 to 8, then Recent and
 * UserDefined.
 */
using System;
namespace Branenor.Portable.Common.Enum.Mail
{
    public enum MessageFlagType
    {
        None = 0,
        Seen = 1,
        NotSeen = 2,
        Answered = 3,
        NotAnswered = 4,
        Flagged = 5,
        NotFlagged = 6,
        Deleted = 7,
        Draft = 8,
        Recent = 9,
        UserDefined = 10,
    }
}
