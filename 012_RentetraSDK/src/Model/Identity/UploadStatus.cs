namespace Rentetra.SDK.Model.Identity
{
    public enum UploadStatus
    {
        /// <summary>
        /// Success is 0; IsUploaded is a separate code from Failed.
        /// </summary>
        Success = 0,
        Failed = 1,
        IsUploaded = 2,
        CantLiveCheck = 3,
        SubmitSuccess = 4,
        调用远程接口出错 = 5,
        Fail = Failed,
        Uploaded = IsUploaded,
        RecognitionSuccess = Success,
        上传_人工通过 = Success,
        上传_待人工校验 = SubmitSuccess,
        上传_校验失败 = Failed
    }
}
