/*
 * Asks the MailSetting area's GetDomainIP action for the addresses of a list of domains. The
 * response nests a HostAddress list in which each DomainIPModel pairs one Domain with its list of
 * IPs.
 */
using Rentetra.SDK.Model;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.MailSetting
{
    public class DomainIPGetRequest : BaseRequest<DomainIPGetResponse>
    {
        public DomainIPGetRequest() : base("MailSetting", "GetDomainIP") { }

        public List<string> Domains { get; set; }
        /// <summary>
        /// 请求目标是否为Local地址
        /// </summary>
        public bool IsLocal { get; set; } = false;

        /// <summary>
        /// Adds no checks of its own, so Domains and IsLocal go out as set; IsLocal stays false
        /// unless the caller changes it.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
        }
    }

    public class DomainIPGetResponse : BaseResponse
    {
        public DomainIPResult Result { get; set; }
    }

    public class DomainIPResult
    {
        public List<DomainIPModel> HostAddress { get; set; }
    }
    public class DomainIPModel
    {
        /// <summary>
        /// 域名
        /// </summary>
        public string Domain { get; set; }
        /// <summary>
        /// IP数组
        /// </summary>
        public List<string> IPs { get; set; }
    }
}
