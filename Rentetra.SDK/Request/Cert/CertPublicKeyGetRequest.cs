/*
 * Requests public key certificates as "Cert" and "GetCertPublicKey" for one email, a list of
 * emails or custom groups. It uses RSA by default and includes preset contacts unless HasPreset is
 * cleared.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Cert
{
    public class CertPublicKeyGetRequest : BaseRequest<CertPublicKeyGetResponse>
    {
        public CertPublicKeyGetRequest() : base("Cert", "GetCertPublicKey")
        {
        }
        /// <summary>
        /// 加密算法
        /// </summary>
        public EncryptionAlgorithm EncryptionAlgorithm { get; set; } = EncryptionAlgorithm.RSA;
        /// <summary>
        /// 是否返回预设联系⼈的证书
        /// </summary>
        public bool HasPreset { get; set; } = true;

        private string _email;
        /// <summary>
        /// 邮箱地址
        /// </summary>
        public string Email
        {
            // The getter trims and lowercases, so " AbC " reads back as "abc". Null and empty
            // values come back unchanged, and the field itself keeps the raw value.
            get => !string.IsNullOrEmpty(_email) ? _email.Trim().ToLower() : _email;
            set => _email = value;
        }
        /// <summary>
        /// 邮箱地址数组，多个请用逗号隔开
        /// </summary>
        public IList<string> Emails { get; set; }

        /// <summary>
        /// 自定义分组
        /// </summary>
        public List<string> Groups { get; set; }

        /// <summary>
        /// Only the normalized Email is format-checked here, and Emails and Groups are sent as they
        /// are given.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            //获取邮箱
            Validator.MatchEmail("Email", Email);
        }


    }
}
