using System.Collections.Generic;

namespace Rentetra.SDK.Model.Identity
{
    /// <summary>
    /// 个人实名证书状态查询结果
    /// </summary>
    public class IdentityCertCheckResult
    {
        /// <summary>
        /// Overall result of the check; Message holds ok on success or the reason on failure.
        /// </summary>
        public IdentityCertCheckStatus Status { get; set; }
        /// <summary>
        /// Mixin服务器请求签发证书提示信息，如果成功，该值为ok，如果失败，则返回具体原因；
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 个人身份信息集合
        /// </summary>
        public List<IdentityCertModel> ListCertInfo { get; set; }
        /// <summary>
        /// 个人身份信息验证状态集合
        /// </summary>
        public List<string> ValidSerialNos { get; set; }
    }
}
