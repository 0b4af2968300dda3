/*
 * Cancels an identity process as "Identity" and "CancelIdentity" using an IdentityCancelModel.
 * Only the base validation runs, so Model is not checked here.
 */
using Rentetra.SDK.Model.Identity;

namespace Rentetra.SDK.Request.Identity
{
    public class IdentityCancelRequest : BaseRequest<IdentityCancelResponse>
    {
        public IdentityCancelRequest() : base("Identity", "CancelIdentity")
        {
        }

        public IdentityCancelModel Model { set; get; }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
