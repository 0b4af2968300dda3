/*
 * Numbers mail protocols 0 to 4; every other member aliases one of them, EWS and EAS both meaning
 * ExChange (2).
 */
using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum MailProtocolType
    {
        POP3=0,
        IMAP = 1,
        ExChange = 2,
        SMTP= 3,
        GOOGLEEM = 4,
        Pop3 = POP3,
        POP = POP3,
        Imap = IMAP,
        Exchange = ExChange,
        EXCHANGE = ExChange,
        ExchangeServer = ExChange,
        EWS = ExChange,
        EAS = ExChange,
        Smtp = SMTP
    }
}
