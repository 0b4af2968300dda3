/*
 * Pairs a request for the Identity area's GetIdentity action with a response whose IdentityResult
 * holds the returned identity data; it sends no fields of its own.
 */
using Rentetra.SDK.Model.Identity;

namespace Rentetra.SDK.Request.Identity
{
    public class ApplyIdentityGetRequest : BaseRequest<ApplyIdentityGetResponse>
    {
        public ApplyIdentityGetRequest() : base("Identity", "GetIdentity") { }

        public override void Validate()
        {
            base.Validate();
        }
    }

    public class ApplyIdentityGetResponse : BaseResponse
    {
        public IdentityGetResult IdentityResult { get; set; }
    }
}
