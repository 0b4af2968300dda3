namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Whether a row is uploaded, stored as an int.
    /// </summary>
    public enum IsUploadEnum
    {
        NOT_UPLOADED = 0,
        UPLOADED = 1
    }
}
