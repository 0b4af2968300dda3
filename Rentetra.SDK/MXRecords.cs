namespace Rentetra.SDK
{
    /// <summary>
    /// 邮件MX记录结果集实体。
    /// </summary>
    public class MXRecords
    {
        /// <summary>
        /// 域名
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// mx记录
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// 网站
        /// </summary>
        public string Website { get; set; }

        /// <summary>
        /// POP服务器域名
        /// </summary>
        public string POP3Server { get; set; }

        /// <summary>
        /// POP服务器https端口
        /// </summary>
        public string POP3PortHttps { get; set; }

        /// <summary>
        /// POP服务器http端口
        /// </summary>
        public string POP3PortHttp { get; set; }

        /// <summary>
        /// IMAP服务器域名
        /// </summary>
        public string IMAPServer { get; set; }

        /// <summary>
        /// IMAP服务器https端口
        /// </summary>
        public string IMAPPortHttps { get; set; }

        /// <summary>
        /// IMAP服务器http端口
        /// </summary>
        public string IMAPPortHttp { get; set; }

        /// <summary>
        /// SMTP服务器域名
        /// </summary>
        public string SMTPServer { get; set; }

        /// <summary>
        /// SMTP服务器https端口
        /// </summary>
        public string SMTPPortHttps { get; set; }

        /// <summary>
        /// SMTP服务器http端口
        /// </summary>
        public string SMTPPortHttp { get; set; }

        /// <summary>
        /// 微软exchange服务器域名
        /// </summary>
        public string ExChangeServer { get; set; }

        /// <summary>
        /// 微软exchange服务器https端口
        /// </summary>
        public string ExChangePortHttps { get; set; }

        /// <summary>
        /// 微软exchange服务器http端口
        /// </summary>
        public string ExChangePortHttp { get; set; }
    }
}
