/*
 * Holds one contact of a mail account: its address, names with pinyin forms, phone, company and
 * web details, display and edit flags, and two timestamps. The class is marked Serializable, and
 * all of its fields are strings, booleans, integers or DateTime values.
 */
using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 联系人信息
    /// </summary>
    [Serializable]
    public class ContactInfoModel
    {
        public string MailAccount { set; get; }
        public string MailAddress { set; get; }
        public string NickName { set; get; }
        public string RemarkName { set; get; }
        public string PhoneNumber { set; get; }
        public string Remarks { set; get; }
        /// <summary>
        /// NamePinYin, NameInitials and NameFirstLetter are stored strings, and nothing here
        /// derives them from the names, so code that changes a name must also update these three
        /// fields.
        /// </summary>
        public string NamePinYin { set; get; }
        public string NameInitials { set; get; }
        public string NameFirstLetter { set; get; }
        public bool IsModify { set; get; }
        public bool HasAutoPulled { set; get; }
        public int Type { set; get; }
        public bool IsDisplay { set; get; }
        public string RelationId { set; get; }
        public int Status { set; get; }
        public DateTime UpdateTime { set; get; }
        public string ServerData { set; get; }
        public string Company { set; get; }
        public string Department { set; get; }
        public string Job { set; get; }
        public string Address { set; get; }
        public string ZipCode { set; get; }
        public string Website { set; get; }
        public string PersonWebite { set; get; }
        public string LogoImage { set; get; }
        public DateTime RegTime { set; get; }
    }
}
