/*
 * Sends a MailRuleSaveModel to the SaveMailRule action and receives a MailRuleSaveResult; unlike
 * most requests here, it does not override Validate.
 */
using Rentetra.SDK.Model.Result;

namespace Rentetra.SDK.Request.MailSetting
{
    public class MailRuleSaveRequest : BaseRequest<MailRuleSaveResponse>
    {
        public MailRuleSaveRequest() : base("MailSetting", "SaveMailRule") { }

        public MailRuleSaveModel SaveModel { get; set; }
    }

    public class MailRuleSaveResponse : BaseResponse
    {
        public MailRuleSaveResult Result { get; set; }
    }
}
