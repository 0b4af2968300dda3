/*
 * Mail providers are 1 to 4. Zero, also named None, is Default, and Microsoft aliases MicroSoft.
 */
namespace Rentetra.SDK.Request.MailSetting
{
    public enum MailServerType
    {
        Default = 0, 
        None = Default,
        Google=1,
        MicroSoft=2,
        Microsoft = MicroSoft,
        Yahoo=3,
        Yandex=4
    }
}
