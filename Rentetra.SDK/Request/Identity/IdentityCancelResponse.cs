/*
 * Returns the outcome of the cancellation as an IdentityCancelResult.
 */
using Rentetra.SDK.Model.Identity;

namespace Rentetra.SDK.Request.Identity
{
    public class IdentityCancelResponse : BaseResponse
    {
        public IdentityCancelResult Result { set; get; }
    }
}
