namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// How an account is uploaded, stored as an int.
    /// </summary>
    public enum UploadAccountType
    {
        Mix = 0
    }
}
