namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Kind of an address, stored as an int; same values as ContactType.
    /// </summary>
    public enum MailAddressTypeEnum
    {
        GROUP = 4
    }
}
