/*
 * Describes one server entry for a mail protocol: domain, host and three ports, with flags for
 * configuration success and standard versus custom domain.
 */
using Branenor.Portable.Common.Enum.Mail;

namespace Branenor.Portable.Model
{
    public class MailSetting : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 是否自动配置成功
        /// </summary>
        public bool IsUserSuccess { get; set; }

        /// <summary>
        /// true  标准域名  false 自定义域名
        /// </summary>
        public bool IsFixed { get; set; }

        public MailProtocolType ServerType { get; set; }

        public string ServerDomain { get; set; } = string.Empty;

        public string Server { get; set; } = string.Empty;

        /// <summary>
        /// The three ports start at -1 on new objects until assigned.
        /// </summary>
        public int Port { get; set; } = -1;

        public int PortSSL { get; set; } = -1;

        public int PortStart { get; set; } = -1;
    }
}
