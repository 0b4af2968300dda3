
/*
 * Lists identity products as "Identity" and "GetIdentityProducts". It carries no fields beyond
 * those of the base request.
 */
namespace Rentetra.SDK.Request.Identity
{
    public class IdentityProductGetRequest : BaseRequest<IdentityProductGetResponse>
    {
        public IdentityProductGetRequest() : base("Identity", "GetIdentityProducts")
        {
        }
        public override void Validate()
        {
            base.Validate();
        }
    }
}
