/*
 * Request for the User/GetGroupCerts service carrying a password string and a list of group
 * certificate models. It adds no checks, so only the base random check applies.
 */
using Rentetra.SDK.Model.Group;
using System.Collections.Generic;

namespace Rentetra.SDK.Request
{
    /// <summary>
    /// 获取群组证书请求参数
    /// </summary>
    public class GroupCertRequest : BaseRequest<GroupCertResponse>
    {
        public GroupCertRequest() : base("User", "GetGroupCerts")
        {

        }

        /// <summary>
        /// 安全密码
        /// </summary>
        public string pfxpwd { get; set; }

        /// <summary>
        /// 证书信息
        /// </summary>
        public List<GroupCertModel> certInfos { get; set; }
    }
}
