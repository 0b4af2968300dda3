/*
 * Uploads a StampLog model through the UploadStampLogs action; the response carries only an
 * integer Status, which stays 0 unless the service sets it, and Validate adds no checks.
 */
using Rentetra.SDK.Model.Sign;

namespace Rentetra.SDK.Request.Sign
{
    /// <summary>
    /// 保存签章日志
    /// </summary>
    public class StampLogsUploadRequest : BaseRequest<StampLogsUploadResponse>
    {
        public StampLogsUploadRequest() : base("Sign", "UploadStampLogs") { }


        public StampLog RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class StampLogsUploadResponse : BaseResponse
    {
        public int Status { get; set; }
    }
}
