/*
 * Carries only the parse Status of an upload and has no result payload of its own.
 */
using Model = Rentetra.SDK.Model;
using Rentetra.SDK.Model.Result.File;

namespace Rentetra.SDK.Request.File
{
    public class AttachmentUploadResponse : BaseResponse
    {
        /// <summary>
        /// 解析状态，-1：解析中；0：解析成功
        /// </summary>
        public int Status { get; set; }
    }
}
