/*
 * Returns the outcome of the notice send as an EmailSendNoticeResult.
 */
using Rentetra.SDK.Model.Result;

namespace Rentetra.SDK.Request.Email
{
    public class EmailSendNoticeResponse : BaseResponse
    {
        public EmailSendNoticeResult Result { get; set; }
    }
}
