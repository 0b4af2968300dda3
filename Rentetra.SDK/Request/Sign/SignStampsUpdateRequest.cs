/*
 * Sends a SignStampsUpdate model to the UpdateSignStamps action and receives a
 * SignStampsUpdateResult, in contrast to the Status-only responses of the other update and upload
 * requests here.
 */
using Rentetra.SDK.Model.RequestModel.Sign;
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class SignStampsUpdateRequest : BaseRequest<SignStampsUpdateResponse>
    {
        public SignStampsUpdateRequest() : base("Sign", "UpdateSignStamps") { }


        public SignStampsUpdate RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignStampsUpdateResponse : BaseResponse
    {
        public SignStampsUpdateResult Result { get; set; }
    }
}
