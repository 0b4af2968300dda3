namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Kind of a contact row, stored as an int; same values as ContactType.
    /// </summary>
    public enum ContactInfoType
    {
        Group = 4,
        ExchangeGroup = 2
    }
}
