using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// Values skip 3 and 5, so an integer range check would accept numbers that name nothing.
    /// </summary>
    public enum MailSendStatus
    {
        None = 0,
        WaitSend = 1,
        SendIng = 2,
        NoNetWorkSendFailed = 4,
        MaliciousAttachment = 6,
    }
}
