/*
 * Request for the User/OperationSignPwd service carrying an operation model; only the base random
 * check validates it.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    public class SignpwdOperationRequest : BaseRequest<SignpwdOperationResponse>
    {
        public SignpwdOperationRequest() : base("User", "OperationSignPwd")
        {

        }
        /// <summary>
        /// Model
        /// </summary>
        public Model.OperationSignPwdModel request { get; set; }
    }
}
