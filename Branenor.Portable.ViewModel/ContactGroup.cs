/*
 * A flat holder with settable properties and no logic. It puts one group contact's values
 * (address, names with pinyin forms, phone, remarks, type, status) beside its group's name and the
 * account that created the group.
 */
namespace Branenor.Portable.ViewModel
{
    /// <summary>
    /// A group contact joined with its group (ContactInfo.RelationId = BranenorGroupInfo.Id).
    /// </summary>
    public class ContactGroup
    {
        public string MailAccount { get; set; }
        public string MailAddress { get; set; }
        public string GroupName { get; set; }
        public string GroupCreateMailAccount { get; set; }
        public string PhoneNumber { get; set; }
        public string Remarks { get; set; }
        public string NamePinYin { get; set; }
        public string NameInitials { get; set; }
        public string NameFirstLetter { get; set; }
        public int Type { get; set; }
        public string RelationId { get; set; }
        public int Status { get; set; }
    }
}
