/*
 * Pages through public keys as "Cert" and "GetPublicKeys" by email, email list or groups, using
 * LastUpdate together with SkipNum and TakeNum. Validate filters the email list before it checks
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rentetra.SDK.Request.Cert
{
    public class CertPublicKeysGetRequest : BaseRequest<CertPublicKeysGetResponse>
    {
        public CertPublicKeysGetRequest() : base("Cert", "GetPublicKeys")
        {
        }
        private string _email;
        public string Email
        {
            // Reads back trimmed and lowercased, so " AbC " gives "abc". Null or empty values stay
            // as they are.
            get => !string.IsNullOrEmpty(_email) ? _email.Trim().ToLower() : _email;
            set => _email = value;
        }

        /// <summary>
        /// 邮箱地址数组，多个请用逗号隔开
        /// </summary>
        public IList<string> Emails { get; set; }

        public List<string> groups { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime LastUpdate { get; set; }

        /// <summary>
        ///  跳过条数
        /// </summary>
        public int SkipNum { get; set; }

        /// <summary>
        /// 获取条数
        /// </summary>
        public int TakeNum { get; set; }

        public override void Validate()
        {
            base.Validate();

            // Drops null and malformed entries and lowercases the rest before MatchEmails runs.
            // For example, a list of one valid mixed-case address, a null and one malformed string
            // becomes a single lowercased address. A null or empty list is left untouched.
            if (Emails != null && Emails.Count > 0)
                Emails = Emails.Where(t => t != null && Validator.IsEmail(t)).Select(t => t.ToLower()).ToList();

            ////获取邮箱
            Validator.MatchEmail("Email", Email);
            //获取多个邮箱
            Validator.MatchEmails("Emails", Emails);
        }
    }
}
