/*
 * Returns the fetched certificate data as an IdentityCertGetResult.
 */
using Rentetra.SDK.Model.Identity;

namespace Rentetra.SDK.Request.Identity
{
    public class IdentityCertGetResponse : BaseResponse
    {
        public IdentityCertGetResult Result { set; get; }
    }
}
