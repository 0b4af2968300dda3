using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// POP3 is 0, so a default value reads as POP3 and not as "no protocol".
    /// </summary>
    public enum MailProtocolType
    {
        POP3=0,
        IMAP = 1,
        ExChange = 2,
        EXCHANGE = ExChange,
        SMTP= 3
    }
}
