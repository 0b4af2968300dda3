/*
 * Uploads public keys as "Cert" and "AddCertPublicKeys" and checks their email addresses during
 * validation.
 */
using Rentetra.SDK.Model;
using System.Collections.Generic;
using System.Linq;

namespace Rentetra.SDK.Request.Cert
{
    public class CertPublicKeyAddRequest : BaseRequest<CertPublicKeyAddResponse>
    {
        public CertPublicKeyAddRequest() : base("Cert", "AddCertPublicKeys")
        {
        }
        public IList<PublicKeyModel> PublicKeys { get; set; }

        public override void Validate()
        {
            base.Validate();
            // Collects every key's Email and checks them as one group. PublicKeys must not be null
            // or contain null items, or building this list throws.
            var keys = PublicKeys.Select(a => a.Email).ToList();
            Validator.MatchEmails("PublicKeys.Email", keys);
        }
    }
}
