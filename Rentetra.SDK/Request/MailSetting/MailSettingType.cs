/*
 * Exchange is 0, IMAP 1, POP3 2 and SMTP 3; ServiceMailProtocol uses other numbers for these.
 */
namespace Rentetra.SDK.Request.MailSetting
{
    public enum MailSettingType
    {
        Exchange = 0,
        IMAP =1,
        POP3 =2,
        SMTP = 3
    }
}
