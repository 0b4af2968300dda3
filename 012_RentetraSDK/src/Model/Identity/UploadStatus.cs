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
        CantLiveCheck = 3
    }
}
