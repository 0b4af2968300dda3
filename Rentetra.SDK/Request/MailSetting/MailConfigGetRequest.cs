/*
 * Fetches mail server configuration through the GetMailConfig action; the response returns one
 * list of ConfigModel entries and one list of ConfigMXModel entries.
 */
using Rentetra.SDK.Model;
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.MailSetting
{
    /// <summary>
    /// 邮件服务器的配置
    /// MailSrv.Redis://Domainname:port/3/config:{domainname}
    /// MailSrv.Redis://Domainname:port/3/config-mx:{domainname}
    /// </summary>
    public class MailConfigGetRequest : BaseRequest<MailConfigGetResponse>
    {
        public MailConfigGetRequest() : base("MailSetting", "GetMailConfig") { }
        /// <summary>
        /// Both timestamps are sent with the request and stay at DateTime.MinValue unless the
        /// caller sets them.
        /// </summary>
        public DateTime ConfigMXLastUpdate { get; set; }
        public DateTime ConfigLastUpdate { get; set; }
        public override void Validate()
        {
            base.Validate();
        }
    }

    public class MailConfigGetResponse : BaseResponse
    {
        public IList<ConfigModel> Config { get; set; }
        public IList<ConfigMXModel> ConfigMX { get; set; }
    }
}
