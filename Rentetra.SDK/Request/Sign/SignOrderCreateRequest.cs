/*
 * Creates a signing order by sending a SignOrderCreate model to the CreateSignOrder action; the
 * created order's data comes back as a SignOrderCreateResult, and Validate adds no checks.
 */
using Rentetra.SDK.Model.RequestModel.Sign;
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class SignOrderCreateRequest : BaseRequest<SignOrderCreateResponse>
    {
        public SignOrderCreateRequest() : base("Sign", "CreateSignOrder") { }


        public SignOrderCreate RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignOrderCreateResponse : BaseResponse
    {
        public SignOrderCreateResult Result { get; set; }
    }
}
