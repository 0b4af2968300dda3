
/*
 * Sends a SendMailModel as "Email" and "EmailSendNew" with base validation only. The response's
 * IsSend starts false and stays false unless the reply sets it.
 */
namespace Rentetra.SDK.Request.Email
{
    public class EmailSendNewRequest : BaseRequest<EmailSendNewResponse>
    {
        public EmailSendNewRequest() : base("Email", "EmailSendNew")
        {
        }

        public SendMailModel RequestModel { get; set; }

        public override void Validate()
        {
            base.Validate();
        }
    }

    public class EmailSendNewResponse : BaseResponse
    {
        public bool IsSend { set; get; } = false;
    }
}
