/*
 * Reply to the sign-password operation, holding its result model.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    public class SignpwdOperationResponse : BaseResponse
    {
        /// <summary>
        /// 签名密码操作结果
        /// </summary>
        public Model.OperationSignPwdResult result { get; set; }
    }
}
