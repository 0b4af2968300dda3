/*
 * Fetches notices through the GetNotice action by sending a SynDate and receiving a list of
 * NoticeModel; SynDate is DateTime.MinValue unless the caller sets it.
 */
using Rentetra.SDK.Model;
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.MailSetting
{
    public class NoticeGetRequest : BaseRequest<NoticeGetResponse>
    {
        public NoticeGetRequest() : base("MailSetting", "GetNotice") { }

        public DateTime SynDate { get; set; }
        public override void Validate()
        {
            base.Validate();
        }
    }

    public class NoticeGetResponse : BaseResponse
    {
        public List<NoticeModel> Result { get; set; }
    }
}
