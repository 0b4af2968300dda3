/*
 * Fetches signing orders by sending a SignOrdersGetByOrderIds model to the GetSignOrdersByOrderIds
 * action. It returns the same SignOrdersGetResult type as SignOrdersGetRequest, so both lookups
 * are read the same way.
 */
using Rentetra.SDK.Model.RequestModel.Sign;
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class SignOrdersGetByOrderIdsRequest : BaseRequest<SignOrdersGetByOrderIdsResponse>
    {
        public SignOrdersGetByOrderIdsRequest() : base("Sign", "GetSignOrdersByOrderIds") { }


        public SignOrdersGetByOrderIds RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignOrdersGetByOrderIdsResponse : BaseResponse
    {
        public SignOrdersGetResult Result { get; set; }
    }
}
