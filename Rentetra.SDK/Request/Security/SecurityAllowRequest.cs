/*
 * Request for the Security/Allow service, with no fields beyond those in the base request.
 */
using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Request.Security
{
    /// <summary>
    /// 黑名单验证Request
    /// </summary>
    public class SecurityAllowRequest : BaseRequest<SecurityAllowResponse>
    {
        public SecurityAllowRequest() : base("Security", "Allow")
        {
        }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // After the random check, the Connect object itself must be non-null.
            Validator.Required(nameof(Connect), Connect);
        }
    }
}
