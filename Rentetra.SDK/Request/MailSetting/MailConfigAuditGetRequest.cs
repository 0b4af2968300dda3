/*
 * Looks up the mail server settings for one MailAccount through the GetMailConfigAudit action; the
 * response returns them as a MailServerSettingModel, and Validate adds no checks.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.MailSetting
{
    public class MailConfigAuditGetRequest : BaseRequest<MailConfigAuditGetResponse>
    {
        public MailConfigAuditGetRequest() : base("MailSetting", "GetMailConfigAudit") { }

        public string MailAccount { get; set; }

        public override void Validate()
        {
            base.Validate();
        }
    }

    public class MailConfigAuditGetResponse : BaseResponse
    {
        public MailServerSettingModel mailServerSettingModel { get; set; }
    }
}
