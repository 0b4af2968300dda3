/*
 * Adds blacklist entries for one mail account as "Email" and "AddBlackMailAndIP".
 */
using System;
using System.Collections.Generic;
using Model = Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Email
{
    public class BlackAddRequest : BaseRequest<BlackAddResponse>
    {
        public BlackAddRequest() : base("Email", "AddBlackMailAndIP")
        {
        }

        public string MailAccount { get; set; }
        public List<Model.BlackModel> blocklist { get; set; }

        public override void Validate()
        {
            base.Validate();
            Validator.Required("MailAccount", MailAccount);
            Validator.MatchEmail("MailAccount", MailAccount);
            // Normalizes the account to trimmed lowercase after the checks run, so the value sent
            // can differ from the one the caller set. The blocklist itself is not checked.
            MailAccount = MailAccount.Trim().ToLower();
        }
    }
}
