/*
 * Submits a SignUKeyApply model to the ApplySignUKey action; the response carries only an integer
 * Status, which stays 0 unless the service sets it.
 */
using Rentetra.SDK.Model.RequestModel.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class SignUKeyApplyRequest : BaseRequest<SignUKeyApplyResponse>
    {
        public SignUKeyApplyRequest() : base("Sign", "ApplySignUKey") { }


        public SignUKeyApply RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignUKeyApplyResponse : BaseResponse
    {
        public int Status { get; set; }
    }
}
