/*
 * Fetches signing log documents through the GetSignLogsDoc action by sending a SignLogsGet model
 * and receiving a SignLogsGetResult; Validate adds no checks beyond the base.
 */
using Rentetra.SDK.Model.RequestModel.Sign;
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class SignLogsDocGetRequest : BaseRequest<SignLogsDocGetResponse>
    {
        public SignLogsDocGetRequest() : base("Sign", "GetSignLogsDoc") { }

        
        public SignLogsGet requestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignLogsDocGetResponse : BaseResponse
    {
        public SignLogsGetResult result { get; set; }
    }
}
