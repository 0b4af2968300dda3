/*
 * Request for the Login/GetClientPageFlag service with no fields of its own; Validate adds nothing
 * beyond the base random check.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Login
{
    public class LoginLinkSaveRequest : BaseRequest<LoginLinkSaveResponse>
    {
        public LoginLinkSaveRequest() : base("Login", "GetClientPageFlag")
        {
        }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
        }
    }
}
