/*
 * Requests signing certificates as "Cert" and "GetCertSign". It carries business, mode, user and
 * authorization data, a signing CSR, a certificate password and the algorithm, which is RSA by
 * default.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using System;

namespace Rentetra.SDK.Request.Cert
{
    public class CertSignGetRequest : BaseRequest<CertSignGetResponse>
    {
        public CertSignGetRequest() : base("Cert", "GetCertSign")
        {
        }
        public string BusinessId { get; set; }
        public string Mode { get; set; }
        public string UserId { get; set; }

        private string email;

        public string Email
        {
            // Reads back trimmed and lowercased while the field keeps the raw text, so Validate
            // checks the normalized form. Null or empty values pass through unchanged.
            get => !string.IsNullOrEmpty(email) ? email.Trim().ToLower() : email;
            set => email = value;
        }
        public UserModel User { get; set; }

        public string AuthCode { get; set; }
        /// <summary>
        /// 加密算法
        /// </summary>
        public EncryptionAlgorithm EncryptionAlgorithm { get; set; } = EncryptionAlgorithm.RSA;
        public string SignCSR { get; set; }

   

        //[6-20]字母和数字 带证书密码
        public string CertPassword { get; set; }
        /// <summary>
        /// Only Email is format-checked. CertPassword, SignCSR and the other fields are not checked
        /// here.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            Validator.MatchEmail("Email", Email);
        }
    }
}
