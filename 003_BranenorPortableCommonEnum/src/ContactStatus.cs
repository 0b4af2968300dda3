namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Status of a contact or group row, stored as an int.
    /// </summary>
    public enum ContactStatus
    {
        Normal = 0,
        Deleted = 1,
        AdministratorNormal = 2
    }
}
