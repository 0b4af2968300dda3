/*
 * Uploads a SignLogs model through the UploadSignLogs action; the response reports only an integer
 * Status, which stays 0 unless the service sets it.
 */
using Rentetra.SDK.Model.Sign;

namespace Rentetra.SDK.Request.Sign
{
    /// <summary>
    /// 保存签署日志
    /// </summary>
    public class SignLogsUploadRequest : BaseRequest<SignLogsUploadResponse>
    {
        public SignLogsUploadRequest() : base("Sign", "UploadSignLogs") { }
        public SignLogs requestModel { get; set; }

        public override void Validate()
        {
            base.Validate();
        }
    }

    public class SignLogsUploadResponse : BaseResponse
    {
        public int Status { get; set; }
    }
}
