namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Answer of a member to a group invitation, stored as an int.
    /// </summary>
    public enum BranenorGroupAllowStatus
    {
        INVITE = 0,
        ALLOW = 1,
        REFUSE = 2
    }
}
