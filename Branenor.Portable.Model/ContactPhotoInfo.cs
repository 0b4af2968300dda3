/*
 * Keeps big and small photo strings and a version string for a contact's mail address.
 */
namespace Branenor.Portable.Model
{
    /// <summary>
    /// 联系人头像信息
    /// </summary>
    public class ContactPhotoInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// MailAddress may not be null and is indexed for lookups by address; it starts as an empty
        /// string.
        /// </summary>
        [SQLite.NotNull, SQLite.Net.Attributes.Indexed]
        public string MailAddress { get; set; } = string.Empty;

        /// <summary>
        /// 大头像
        /// </summary>
        public string PhotoBig { get; set; } = string.Empty;
        /// <summary>
        /// 小头像
        /// </summary>
        public string PhotoSmall { get; set; } = string.Empty;

        public string Version { get; set; } = string.Empty;

    }
}
