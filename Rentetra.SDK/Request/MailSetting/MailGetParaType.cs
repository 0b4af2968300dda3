/*
 * Three get-parameter types valued 0 to 2, where zero, the default, is InApp.
 */
namespace Rentetra.SDK.Request.MailSetting
{
    public enum MailGetParaType
    {
        InApp = 0,
        UserConf =1,
        Auth = 2
    }
}
