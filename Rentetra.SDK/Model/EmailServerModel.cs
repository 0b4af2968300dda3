namespace Rentetra.SDK.Model
{
    /// <summary>
    /// PKI邮件模板的服务器地址
    /// </summary>
    public class EmailServerModel
    {
        /// <summary>
        /// PKI邮件模板中图片地址服务器域名或IP（一线）
        /// </summary>
        public string ServerA { get; set; }

        /// <summary>
        /// PKI邮件模板中图片地址服务器域名或IP（二线）
        /// </summary>
        public string ServerB { get; set; }

        /// <summary>
        /// PKI邮件模板中图片地址服务器域名或IP（三线）
        /// </summary>
        public string ServerC { get; set; }
    }
}
