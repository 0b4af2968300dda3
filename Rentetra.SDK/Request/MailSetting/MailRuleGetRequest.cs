/*
 * Sends a MailRuleGetModel to the GetMailRule action and receives a MailRuleGetResult; unlike most
 * requests here, it does not override Validate.
 */
using Rentetra.SDK.Model.Result;

namespace Rentetra.SDK.Request.MailSetting
{
    public class MailRuleGetRequest : BaseRequest<MailRuleGetResponse>
    {
        public MailRuleGetRequest() : base("MailSetting", "GetMailRule") { }

        public MailRuleGetModel GetModel { get; set; }
    }

    public class MailRuleGetResponse : BaseResponse
    {
        public MailRuleGetResult Result { get; set; }
    }
}
