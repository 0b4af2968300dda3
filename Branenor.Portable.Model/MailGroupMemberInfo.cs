/*
 * Lists one member of a mail group by nickname and address.
 */
namespace Branenor.Portable.Model
{
    public class MailGroupMemberInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Indexed int, the same type as MailGroupInfo.Id.
        /// </summary>
        [SQLite.Net.Attributes.Indexed]
        public int MailGroupId { get; set; }
        public string NickName { get; set; } = string.Empty;
        public string MailAddress { get; set; } = string.Empty;
    }
}
