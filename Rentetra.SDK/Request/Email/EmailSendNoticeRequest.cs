/*
 * Sends an EmailSendNoticeModel as "Email" and "EmailSendNotice". Validate adds nothing to the
 * base checks, so RequestModel is not checked here.
 */
using Rentetra.SDK.Model.Result;

namespace Rentetra.SDK.Request.Email
{
    public class EmailSendNoticeRequest : BaseRequest<EmailSendNoticeResponse>
    {
        public EmailSendNoticeRequest() : base("Email", "EmailSendNotice")
        {
        }

        public EmailSendNoticeModel RequestModel { get; set; }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
