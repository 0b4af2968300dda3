/*
 * Sends a PKI email as "Email" and "EmailSendPKI", with validation that also normalizes the sender
 * address.
 */
using Rentetra.SDK.Model;
using System;

namespace Rentetra.SDK.Request.Server
{
    public class EmailSendPKIRequest : BaseRequest<EmailSendPKIResponse>
    {
        public EmailSendPKIRequest() : base("Email", "EmailSendPKI")
        {
        }

        /// <summary>
        /// PKI邮件内容
        /// </summary>
        public PKIEmail PKIEmail { set; get; }

        public override void Validate()
        {
            base.Validate();
            Validator.Required("PKIEmail", PKIEmail);
            // MessageId must match the GUID format. The sender address is then lowercased, while
            // null or empty addresses are left unchanged.
            Validator.MatchGuid("MessageId", PKIEmail.MessageId);
            if (PKIEmail != null && !string.IsNullOrEmpty(PKIEmail.Email))
                PKIEmail.Email = PKIEmail.Email.ToLower();
        }
    }
}
