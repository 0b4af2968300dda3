/*
 * Builds a File service request named UploadAttachment that carries its payload in model, and its
 * Validate requires Connect in addition to the base checks.
 */
using Model = Rentetra.SDK.Model;
using Rentetra.SDK.Model.RequestModel.File;

namespace Rentetra.SDK.Request.File
{
    /// <summary>
    /// Requires Connect, as the attachment download does.
    /// </summary>
    public class AttachmentUploadRequest : BaseRequest<AttachmentUploadResponse>
    {
        public AttachmentUploadRequest() : base("File", "UploadAttachment")
        {
        }
        public UploadAttachmentModel model { set; get; }

        public override void Validate()
        {
            base.Validate();
            // Only Connect is checked here; model is not required, so Validate passes when it is
            // unset.
            Validator.Required("Connect", Connect);
        }
    }
}
