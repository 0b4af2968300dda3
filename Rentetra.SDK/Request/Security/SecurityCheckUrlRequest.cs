/*
 * Request for the Security/CheckUrl service carrying the links to verify as resource models.
 */
using Rentetra.SDK.Model;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Security
{
    public class SecurityCheckUrlRequest : BaseRequest<SecurityCheckUrlResponse>
    {
        public SecurityCheckUrlRequest() : base("Security", "CheckUrl")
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
            // Only null fails; an empty list passes, since Required checks emptiness for strings
            // alone.
            Validator.Required(nameof(Resources), Resources);
        }
    }
}
