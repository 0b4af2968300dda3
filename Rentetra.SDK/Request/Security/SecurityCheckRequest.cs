/*
 * Request for the Security/Check service carrying the list of resources to verify.
 */
using Rentetra.SDK.Model;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Security
{
    /// <summary>
    /// 安全验证请求
    /// </summary>
    public class SecurityCheckRequest : BaseRequest<SecurityCheckResponse>
    {
        public SecurityCheckRequest() : base("Security", "Check")
        {
        }

        /// <summary>
        /// 验证资源
        /// </summary>
        public IList<CheckResourceModel> Resources { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // Only a null list fails here. An empty list passes, because Required tests emptiness
            // for strings alone.
            Validator.Required(nameof(Resources), Resources);
        }
    }
}
