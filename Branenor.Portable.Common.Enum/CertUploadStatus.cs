namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Whether a certificate is uploaded, stored as an int.
    /// </summary>
    public enum CertUploadStatus
    {
        Uploaded = 1
    }
}
