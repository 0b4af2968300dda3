namespace Rentetra.SDK.Request.MailSetting
{
    public enum MailServerType
    {
        /// <summary>
        /// Default 0 is the unset value.
        /// </summary>
        Default = 0, 
        Google=1,
        MicroSoft=2,
        Yahoo=3,
        Yandex=4
    }
}
