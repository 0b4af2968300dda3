/*
 * Returns the private key material as a single string in PrivateModelByService.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Cert
{
    public class CertPrivateKeyGetResponse : BaseResponse
    {
        /// <summary>
        /// 密钥字符串服务整合过后
        /// </summary>
        public string PrivateModelByService { get; set; }
    }
}
