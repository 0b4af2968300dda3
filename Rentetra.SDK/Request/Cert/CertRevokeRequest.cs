
/*
 * Requests revocation of the certificate named by KeyId as "Cert" and "RevokeCert". Nothing here
 * checks KeyId beyond the base validation.
 */
namespace Rentetra.SDK.Request.Cert
{
    public class CertRevokeRequest : BaseRequest<CertRevokeResponse>
    {
        public CertRevokeRequest() : base("Cert", "RevokeCert")
        {
        }
        /// <summary>
        /// 吊销证书KeyID
        /// </summary>
        public string KeyId { get; set; }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
