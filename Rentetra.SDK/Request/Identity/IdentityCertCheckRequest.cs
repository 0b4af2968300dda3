
/*
 * Checks the state of an identity certificate as "Identity" and "CheckIdentityCert". It carries no
 * fields beyond those of the base request.
 */
namespace Rentetra.SDK.Request.Identity
{
    public class IdentityCertCheckRequest : BaseRequest<IdentityCertCheckResponse>
    {
        public IdentityCertCheckRequest() : base("Identity", "CheckIdentityCert")
        {
        }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
