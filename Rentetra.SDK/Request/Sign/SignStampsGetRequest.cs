/*
 * Calls the GetSignStamps action, which sends no fields of its own, and returns a
 * SignStampsGetResult; Validate adds no checks beyond the base.
 */
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class SignStampsGetRequest : BaseRequest<SignStampsGetResponse>
    {
        public SignStampsGetRequest() : base("Sign", "GetSignStamps") { }




        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignStampsGetResponse : BaseResponse
    {
        public SignStampsGetResult Result { get; set; }
    }
}
