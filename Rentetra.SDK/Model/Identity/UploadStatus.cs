/*
 * Upload outcomes valued 0 to 3. Every alias on a line shares that value, so a switch cannot tell
 * them apart.
 */
namespace Rentetra.SDK.Model.Identity
{
    public enum UploadStatus
    {
        Success = 0,
        RecognitionSuccess = Success, 上传_人工通过 = Success,
        Failed = 1,
        Fail = Failed, 调用远程接口出错 = Failed,
        IsUploaded = 2,
        Uploaded = IsUploaded, 上传_待人工校验 = IsUploaded,
        CantLiveCheck = 3,
        SubmitSuccess = CantLiveCheck, 上传_校验失败 = CantLiveCheck
    }
}
