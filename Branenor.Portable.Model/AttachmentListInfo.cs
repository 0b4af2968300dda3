using System;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// One locally stored attachment, tied to an account, a mail and a folder. String fields
    /// default to empty so new rows do not write null there. ContentId, Bytes, Key and Iv have no
    /// default and stay null until set.
    /// </summary>
    public class AttachmentListInfo : BaseModel
    {
        /// <summary>
        /// Local row id only. Mails and folders are linked through MailId and MailFolderId, not
        /// through this key.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Has no default, unlike the other strings, so it may be null for an attachment that was
        /// never given one.
        /// </summary>
        public string ContentId { get; set; }

        /// <summary>
        /// 邮箱的账户
        /// </summary>
        [SQLite.NotNull,SQLite.Net.Attributes.Indexed]
        public string Account { get; set; } = string.Empty;

        /// <summary>
        /// 邮件的uid（唯一id）邮件的唯一识别码
        /// </summary>
        public string Uid { get; set; } = string.Empty;

        /// <summary>
        /// 邮箱Id （服务器上的唯一识别码）
        /// </summary>
        public int MailId { get; set; }

        /// <summary>
        /// 邮箱文件夹Id 
        /// </summary>
        public int MailFolderId { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 文件名（真实文件名）
        /// </summary>
        public string FileName { get; set; } = string.Empty;

        /// <summary>
        /// 文件临时文件名（添加时间 缓存文件名）
        /// </summary>
        public string TempFileName { get; set; } = string.Empty;

        /// <summary>
        /// 附件临时路径
        /// </summary>
        public string TempFullFilePath { get; set; } = string.Empty;

        /// <summary>
        /// 添加的日期（本地日期）
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 接受到的时间
        /// </summary>
        public DateTime MailDate { get; set; }

        /// <summary>
        ///  通过序列号查找附件
        /// </summary>
        public string SerialNumber { get; set; } = string.Empty;

        /// <summary>
        /// 当前阅读的邮件发送方
        /// </summary>
        public string MailSender { get; set; } = string.Empty;

        /// <summary>
        /// 附件大小的二进制数
        /// </summary>
        public byte[] Bytes { get; set; }

        /// <summary>
        /// 对称密钥
        /// </summary>
        public byte[] Key { get; set; }

        /// <summary>
        /// 加密向量
        /// </summary>
        public byte[] Iv { get; set; }

        /// <summary>
        /// 附件是否加密
        /// </summary>
        public bool IsEncrypt { get; set; }

        //附件是否是安全附件
        public bool IsSecured { get; set; }

        /// <summary>
        /// 附件扩展名
        /// </summary>
        public string ExtensionName { get; set; } = string.Empty;

        /// <summary>
        /// 附件哈希值
        /// </summary>
        public string Hash { get; set; } = string.Empty;

        /// <summary>
        /// Kept as an int, like isDelete, so more than the two values of a bool fit in the column.
        /// </summary>
        public int IsScanning { get; set; }

        /// <summary>
        /// 附件是否已经删除
        /// </summary>
        public int isDelete { get; set; }
    }
}
