/*
 * Request for the User/DeleteContactInfos service naming the account and the contact addresses to
 * remove. Email is read back trimmed and lower-cased.
 */
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.User
{
    public class ContactInfosDeleteRequest : BaseRequest<ContactInfosDeleteResponse>
    {
        public ContactInfosDeleteRequest() : base("User", "DeleteContactInfos")
        {
        }

        private string _email;

        /// <summary>
        /// 邮箱账号
        /// </summary>
        public string Email
        {
            get
            {
                return !string.IsNullOrEmpty(_email) ? _email.Trim().ToLower() : _email;
            }
            set
            {
                _email = value;
            }
        }

        /// <summary>
        /// 删除的邮箱账号
        /// </summary>
        public IList<string> DeleteEmails { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            // The order decides which error is reported: the random value first, then a non-null
            // DeleteEmails list, then the normalised Email. Email must be non-empty and pass
            // IsEmail. The entries of DeleteEmails are not checked.
            base.Validate();
            Validator.Required(nameof(DeleteEmails), DeleteEmails);
            Validator.MatchEmail(nameof(Email), Email);
        }
    }
}
