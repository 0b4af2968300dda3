/*
 * Adds whitelist entries for one mail account as "Email" and "AddWhiteMailAndIP".
 */
using Rentetra.SDK.Model;
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Email
{
    public class WhiteAddRequest : BaseRequest<WhiteAddResponse>
    {
        public WhiteAddRequest() : base("Email", "AddWhiteMailAndIP")
        {
        }

        public string MailAccount { get; set; }
        public List<WhiteModel> allowlist { get; set; }

        public override void Validate()
        {
            base.Validate();
            Validator.Required("MailAccount", MailAccount);
            Validator.MatchEmail("MailAccount", MailAccount);
            // Normalizes the account to trimmed lowercase after the checks run, so the value sent
            // can differ from the one the caller set. The allowlist itself is not checked.
            MailAccount = MailAccount.Trim().ToLower();
        }
    }
}
