/*
 * Returns the fetched attachment data as an AttachmentGetResult.
 */
using Model = Rentetra.SDK.Model;
using Rentetra.SDK.Model.Result.File;

namespace Rentetra.SDK.Request.File
{
    public class AttachmentGetResponse : BaseResponse
    {
        public AttachmentGetResult result { set; get; }
    }
}
