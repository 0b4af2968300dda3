/*
 * Sends a SignOrderUpdate model to the UpdateSignOrder action; the response carries only an
 * integer Status, which stays 0 unless the service sets it.
 */
using Rentetra.SDK.Model.RequestModel.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class SignOrderUpdateRequest : BaseRequest<SignOrderUpdateResponse>
    {
        public SignOrderUpdateRequest() : base("Sign", "UpdateSignOrder") { }


        public SignOrderUpdate RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignOrderUpdateResponse : BaseResponse
    {
        public int Status { get; set; }
    }
}
