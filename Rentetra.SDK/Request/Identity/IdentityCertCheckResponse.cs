/*
 * Returns the certificate check outcome as an IdentityCertCheckResult.
 */
using Rentetra.SDK.Model.Identity;

namespace Rentetra.SDK.Request.Identity
{
    public class IdentityCertCheckResponse : BaseResponse
    {
        public IdentityCertCheckResult Result { set; get; }
    }
}
