/*
 * Reports an SMTP send's result as 0 to 10, where Success is 9 rather than 0, so None (0) means no
 * result yet, not success.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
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
        MaliciousAttachment = 8,
        Success = 9,
        CertExpired = 10,

        // The helpers and pages name the same states in their own words.
        OK = Success, SuccessfulExecution = Success, Normal = Success, 密信发送成功 = Success,
        ConnectServerFail = NetWorkError, NO_NETWORK = NetWorkError,
        IsNotAuthenticated = AccountOrPasswordError,
        /// <summary>
        /// BeyondSendLimit is reported as ServerError (3).
        /// </summary>
        BeyondSendLimit = ServerError,
        SmtpCommandException = SmtpCommandError,
        ThirdParty = NullReference,
        Unknown = OtherError, UnknowError = OtherError, SendExcepiont = OtherError,
        GetCertificateFail = FailedGetCert, NO_SMIME_CER = FailedGetCert,
        /// <summary>
        /// AttachmentDNE and FILEVIRUS equal MaliciousAttachment (8), while
        /// MailSendStatus.MaliciousAttachment is 6.
        /// </summary>
        AttachmentDNE = MaliciousAttachment, FILEVIRUS = MaliciousAttachment,
    }
}
