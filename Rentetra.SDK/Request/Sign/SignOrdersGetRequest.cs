/*
 * Sends a SignOrdersGet model to the GetSignOrders action and returns a SignOrdersGetResult, the
 * same result type that the by-order-ids lookup uses.
 */
using Rentetra.SDK.Model.RequestModel.Sign;
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class SignOrdersGetRequest : BaseRequest<SignOrdersGetResponse>
    {
        public SignOrdersGetRequest() : base("Sign", "GetSignOrders") { }


        public SignOrdersGet RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignOrdersGetResponse : BaseResponse
    {
        public SignOrdersGetResult Result { get; set; }
    }
}
