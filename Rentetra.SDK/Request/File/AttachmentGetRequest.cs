/*
 * Requests an attachment as "File" and "GetAttachment" using a GetAttachmentModel. Validate
 * requires Connect to be set but does not check the model.
 */
using Model = Rentetra.SDK.Model;
using Rentetra.SDK.Model.RequestModel.File;

namespace Rentetra.SDK.Request.File
{
    public class AttachmentGetRequest : BaseRequest<AttachmentGetResponse>
    {
        public AttachmentGetRequest() : base("File", "GetAttachment")
        {
        }
        public GetAttachmentModel model { set; get; }

        public override void Validate()
        {
            base.Validate();
            Validator.Required("Connect", Connect);
        }
    }
}
