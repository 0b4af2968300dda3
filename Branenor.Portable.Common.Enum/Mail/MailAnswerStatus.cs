/*
 * Reply, ReplyAll and Forward use 1, 2 and 4; Send equals Reply.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum MailAnswerStatus
    {
        None = 0,
        Reply = 1,
        ReplyAll = 2,
        Forward = 4,
        Unanswered = None,
        Send = Reply
    }
}
