/*
 * Request carrying a single public key string for a UKey application.
 */
namespace Rentetra.SDK.Model.RequestModel.Sign
{
    public class SignUKeyApply
    {
        /// <summary>
        /// 公钥
        /// </summary>
        public string PublicKey { get; set; }
    }
}
