/*
 * Maps one contact or group row of an account. Type holds a ContactType value and Status a
 * ContactStatus value. String columns start as empty strings, so a new row stores "" rather than
 * null.
 */
using System;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// One contact (or group) of an account; Type and Status are ContactType and ContactStatus values.
    /// </summary>
    public class ContactInfo : BaseModel
    {
        /// <summary>
        /// The key is assigned by the database on insert, so Id stays 0 until the row is saved.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// The index attribute is from the SQLite.Net namespace, while the key attributes above are
        /// from sqlite-net's SQLite namespace.
        /// </summary>
        [SQLite.Net.Attributes.Indexed]
        public string MailAccount { get; set; } = string.Empty;
        public string MailAddress { get; set; } = string.Empty;
        public string NickName { get; set; } = string.Empty;
        public string PhoneNumber { get; set; } = string.Empty;
        public string Remarks { get; set; } = string.Empty;
        public string NamePinYin { get; set; } = string.Empty;
        public string NameInitials { get; set; } = string.Empty;
        public string NameFirstLetter { get; set; } = string.Empty;
        public bool IsModify { get; set; }
        public bool HasAutoPulled { get; set; }
        /// <summary>
        /// Stored as an int: for example, 4 is a group (ContactType.Group) and 2 an exchange group.
        /// </summary>
        public int Type { get; set; }
        public bool IsDisplay { get; set; }
        /// <summary>
        /// A text link to another record, kept apart from the numeric Id.
        /// </summary>
        public string RelationId { get; set; } = string.Empty;
        /// <summary>
        /// -1 marks a deleted row, and an unset row is 0, ContactStatus.Normal.
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// Left unset, this is DateTime.MinValue, which sorts before any real update.
        /// </summary>
        public DateTime UpdateTime { get; set; }
        public string ServerData { get; set; } = string.Empty;
        public string Company { get; set; } = string.Empty;
        public string Department { get; set; } = string.Empty;
        public string Job { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string ZipCode { get; set; } = string.Empty;
        public string Website { get; set; } = string.Empty;
        public string PersonWebsite { get; set; } = string.Empty;
        /// <summary>
        /// Like UpdateTime, this is DateTime.MinValue until it is set.
        /// </summary>
        public DateTime RegTime { get; set; }
        public bool IsDownload { get; set; }
        public bool IsNotified { get; set; }
        /// <summary>
        /// 对方支持的加密算法(EncryptionAlgorithm 名称,以 | 分隔)
        /// </summary>
        public string SupportEncryptionAlgorithmStrs { get; set; } = string.Empty;
    }
}
