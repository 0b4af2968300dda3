/*
 * POP3, IMAP and Exchange are 0 to 2. MailSettingType numbers them differently, so casting between
 * the two mismatches.
 */
namespace Rentetra.SDK.Model
{
    public enum ServiceMailProtocol
    {
        POP3 = 0,
        IMAP = 1,
        ExChange = 2
    }
}
