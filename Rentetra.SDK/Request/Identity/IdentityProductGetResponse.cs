/*
 * Returns the product list as an IdentityProductGetResult.
 */
using Rentetra.SDK.Model.Identity;

namespace Rentetra.SDK.Request.Identity
{
    public class IdentityProductGetResponse : BaseResponse
    {
        public IdentityProductGetResult Result { set; get; }
    }
}
