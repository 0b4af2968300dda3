/*
 * Returns a single boolean Result for the add call.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Cert
{
    public class CertPublicKeyAddResponse : BaseResponse
    {
        public bool Result { get; set; }
    }
}
