/*
 * Calls the GetSignOrderCount action, which sends no fields of its own, and returns a
 * SignOrderCountGetResult; Validate adds no checks beyond the base.
 */
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class SignOrderCountGetRequest : BaseRequest<SignOrderCountGetResponse>
    {
        public SignOrderCountGetRequest() : base("Sign", "GetSignOrderCount") { }




        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignOrderCountGetResponse : BaseResponse
    {
        public SignOrderCountGetResult Result { get; set; }
    }
}
