/*
 * Returns the upload outcome as an UploadPicResult.
 */
using Rentetra.SDK.Model.Identity;

namespace Rentetra.SDK.Request.Identity
{
    public class UpLoadIdentityPicResponse : BaseResponse
    {
        public UploadPicResult Result { set; get; }
    }
}
