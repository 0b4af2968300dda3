/*
 * Fetches the whitelist for one mail account as "Email" and "GetWhiteList", sending the last
 * server update time.
 */
using Rentetra.SDK.Model;
using System;

namespace Rentetra.SDK.Request.Email
{
    public class WhiteGetRequest : BaseRequest<WhiteGetResponse>
    {
        public WhiteGetRequest() : base("Email", "GetWhiteList")
        {
        }

        public string MailAccount { get; set; }
        /// <summary>
        /// 服务器最后更新时间
        /// </summary>
        public long LastUpdateTime { get; set; }

        public override void Validate()
        {
            base.Validate();
            Validator.Required("MailAccount", MailAccount);
            Validator.MatchEmail("MailAccount", MailAccount);
            // Unlike BlackGetRequest, this request checks the account format and then lowercases
            // the account once the checks have run.
            MailAccount = MailAccount.Trim().ToLower();
        }
    }
}
