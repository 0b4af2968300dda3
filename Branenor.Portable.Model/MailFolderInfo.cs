/*
 * Stores one folder of a mail account: its display name, full path, type and attributes, plus a
 * ChangeId and ChangeKey pair.
 */
using Branenor.Portable.Common.Enum.Mail;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// 邮件文件夹 Model类，用来保存某个账户邮箱下的文件夹列表
    /// </summary>
    public class MailFolderInfo : BaseModel
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The account may not be null in the table and is indexed for lookups by account; the
        /// empty default keeps new objects non-null.
        /// </summary>
        [SQLite.NotNull, SQLite.Net.Attributes.Indexed]
        public string MailAccount { get; set; } = string.Empty;

        /// <summary>
        /// 文件夹名称（用于显示）
        /// </summary>
        public string FolderName { get; set; } = string.Empty;

        /// <summary>
        /// 文件夹全路径
        /// </summary>
        public string FullName { get; set; } = string.Empty;

        /// <summary>
        /// 文件夹类型
        /// </summary>
        public FolderType FolderType { get; set; }

        /// <summary>
        /// 文件夹属性
        /// </summary>
        public FolderAttributeType FolderAttribute { get; set; }

        public string ChangeId { get; set; } = string.Empty;

        public string ChangeKey { get; set; } = string.Empty;

    }
}
