
/*
 * Requests a private key by PrivateID as "Cert" and "GetCertPrivateKey". Validate runs only the
 * base checks, so PrivateID is never checked here.
 */
namespace Rentetra.SDK.Request.Cert
{
    public class CertPrivateKeyGetRequest : BaseRequest<CertPrivateKeyGetResponse>
    {
        public CertPrivateKeyGetRequest() : base("Cert", "GetCertPrivateKey")
        {
        }
        /// <summary>
        /// 获取SM2私有云证书的KEY
        /// </summary>
        public string PrivateID { get; set; }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
