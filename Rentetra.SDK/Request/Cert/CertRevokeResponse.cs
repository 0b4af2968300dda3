/*
 * Returns the revocation outcome as a RevokeCertStatus value.
 */
using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Request.Cert
{
    public class CertRevokeResponse : BaseResponse
    {
        public RevokeCertStatus RevokeStatus { get; set; }
    }
}
