/*
 * Holds the send state of a queued mail. Values run 0 to 15 but skip 3 and 5, so casting either
 * gives a value with no name.
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum MailSendStatus
    {
        None = 0,
        WaitSend = 1,
        SendIng = 2,
        NoNetWorkSendFailed = 4,
        MaliciousAttachment = 6,
        SendSucced = 7,
        FailButWaitingForSend = 8,
        CertExpired = 9,
        Draft = 10,
        Learing = 11,
        Error = 12,
        Cancel = 13,
        NoReceive = 14,
        MergerIn = 15,

        // The helpers and pages name the same states in their own words.
        Waiting = WaitSend, Send = WaitSend, TO_BE_SEND = WaitSend,
        Sending = SendIng, TO_BE_SEND_WAIT = SendIng, Sending_waiting = SendIng,
        FailOn550 = NoNetWorkSendFailed, NoNetwork = NoNetWorkSendFailed, SEND_FAILED_NATIVE = NoNetWorkSendFailed,
        FailOnMalicious = MaliciousAttachment, MailDeleteSuggestion = MaliciousAttachment,
        /// <summary>
        /// Sent and Sended mean SendSucced (7).
        /// </summary>
        SEND_SUCCESS = SendSucced, Successed = SendSucced, Sended = SendSucced, Sent = SendSucced,
        /// <summary>
        /// Failed, SEND_FAILED and AuthenticationFailed all equal FailButWaitingForSend (8), apart
        /// from NoNetWorkSendFailed (4) and Error (12).
        /// </summary>
        Failed = FailButWaitingForSend, SEND_FAILED = FailButWaitingForSend, OtherFailed = FailButWaitingForSend,
        AuthenticationFailed = FailButWaitingForSend,
    }
}
