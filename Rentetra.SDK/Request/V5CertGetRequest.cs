/*
 * Request for the Cert/GetV5Cert service carrying a request model. Validation targets the
 * connection's email instead of the model.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    /// <summary>
    /// v5证书获取Request
    /// </summary>
    public class V5CertGetRequest : BaseRequest<V5CertGetResponse>
    {
        public V5CertGetRequest() : base("Cert", "GetV5Cert")
        {
        }

        /// <summary>
        /// V5证书请求模型
        /// </summary>
        public V5CertGetModel getModel { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // Both checks report the name "connect.email". The address must be non-empty and then
            // pass IsEmail.
            Validator.Required("connect.email", Connect.Email);
            Validator.MatchEmail("connect.email", Connect.Email);
        }
    }
}
