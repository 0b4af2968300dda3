namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Kind of a contact row, stored as an int. A group of this app (BranenorGroupInfo) is 4.
    /// </summary>
    public enum ContactType
    {
        personal = 0,
        Contact = personal,
        Group = 4,
        group = Group,
        BranenorEmailGroup = Group,
        exchangeGroup = 2,
        ExchangeEmailGroup = exchangeGroup,
        EnterpriseEmailGroup = 3,
        CompanyMember = 1,
        PlatformMember = 5,
        interFour = 6,
        Mailbox = 7,
        NotCompletePublicKeyContact = 8,
        // The contacts page's names (RecipientType).
        ExchangeMail = exchangeGroup,
        BranenorGroup = Group
    }
}
