using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// The numbers differ from MailSendStatus. MaliciousAttachment is 8 here and 6 there, so map
    /// between them by name.
    /// </summary>
    public enum SmtpSendStatus
    {
        None = 0,
        NetWorkError = 1,
        AccountOrPasswordError = 2,
        ServerError = 3,
        SmtpCommandError = 4,
        NullReference = 5,
        OtherError = 6,
        FailedGetCert = 7,
        MaliciousAttachment = 8
    }
}
