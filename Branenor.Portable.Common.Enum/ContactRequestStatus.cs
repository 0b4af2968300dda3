namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// State of a contact request, stored as an int.
    /// </summary>
    public enum ContactRequestStatus
    {
        None = 0
    }
}
