namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Status of a contact or group row, stored as an int; deleted is -1, as the pages and the
    /// sync write it (a group member who joined is 1, BranenorGroupAllowStatus.ALLOW).
    /// </summary>
    public enum ContactStatus
    {
        Normal = 0,
        Deleted = -1,
        AdministratorNormal = 2
    }
}
