/*
 * Requests an encryption key as "Cert" and "GetEncryptCertKey". It has no fields, so only the base
 * validation applies.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Cert
{
    public class EncryptCertKeyGetRequest : BaseRequest<EncryptCertKeyGetResponse>
    {
        public EncryptCertKeyGetRequest() : base("Cert", "GetEncryptCertKey")
        {
        }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
