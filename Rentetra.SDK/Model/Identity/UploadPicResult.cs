/*
 * Upload outcome that pairs an UploadStatus with a message text.
 */
using Rentetra.SDK.Model.Identity;

namespace Rentetra.SDK.Model.Identity
{
    public class UploadPicResult
    {
        public UploadStatus Status { get; set; }
        public string Message { get; set; }
    }
}
