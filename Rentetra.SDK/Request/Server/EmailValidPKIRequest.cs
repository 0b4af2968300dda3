
/*
 * Validates a PKI email by business ID and authorization code as "Email" and "EmailValidPKI".
 * Validate requires both values to be present but does not check their format.
 */
namespace Rentetra.SDK.Request.Server
{
    public class EmailValidPKIRequest : BaseRequest<EmailValidPKIResponse>
    {
        public EmailValidPKIRequest() : base("Email", "EmailValidPKI")
        {
        }
        /// <summary>
        /// 业务ID
        /// </summary>
        public string BusinessId { get; set; }
        /// <summary>
        /// 授权码
        /// </summary>
        public string AuthCode { get; set; }

        public override void Validate()
        {
            base.Validate();
            Validator.Required("BusinessId", BusinessId);
            Validator.Required("AuthCode", AuthCode);
        }
    }
}
