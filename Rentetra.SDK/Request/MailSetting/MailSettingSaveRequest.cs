/*
 * Saves a MailServerSettingModel through the SaveMailSetting action; the response adds nothing to
 * the base response.
 */
using Rentetra.SDK.Model;
using System;

namespace Rentetra.SDK.Request.MailSetting
{
    public class MailSettingSaveRequest : BaseRequest<MailSettingSaveResponse>
    {
        public MailSettingSaveRequest() : base("MailSetting", "SaveMailSetting") { }

        public MailServerSettingModel MailServerSetting { get; set; }
        public override void Validate()
        {
            base.Validate();
            Validator.Required("MailServerSetting", MailServerSetting);
            if (MailServerSetting != null && !string.IsNullOrEmpty(MailServerSetting.Email))
                MailServerSetting.Email = MailServerSetting.Email.ToLower();
        }
    }

    public class MailSettingSaveResponse : BaseResponse
    {
    }
}
