namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Status of a mail rule, stored as an int.
    /// </summary>
    public enum RuleStatus
    {
        Enable = 0,
        Delete = 1
    }
}
