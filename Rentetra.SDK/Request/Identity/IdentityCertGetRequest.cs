/*
 * Requests an identity certificate as "Identity" and "GetIdentityCert" using an
 * IdentityCertGetModel. Only the base validation runs, so the model is not checked.
 */
using Rentetra.SDK.Model.Identity;

namespace Rentetra.SDK.Request.Identity
{
    public class IdentityCertGetRequest : BaseRequest<IdentityCertGetResponse>
    {
        public IdentityCertGetRequest() : base("Identity", "GetIdentityCert")
        {
        }

        public IdentityCertGetModel IdentityCertGetModel { get; set; }
        public override void Validate()
        {
            base.Validate();
        }
    }
}
