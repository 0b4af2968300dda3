using System;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// 用户上传下载最后记录
    /// </summary>
    public class ContactUploadInfo : BaseModel
    {
        /// <summary>
        /// 自增长主键
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// 账户
        /// </summary>
        public string MailAccount { get; set; } = string.Empty;
        /// <summary>
        /// 类型（0 个人，1 政府，2 企业）
        /// </summary>
        public string UpOrDownType { get; set; } = string.Empty;
        /// <summary>
        /// No initializer. Like the other dates here, it reads as DateTime.MinValue until it is
        /// set, which lets callers tell a row that never recorded that event.
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 合作伙伴最后更新时间
        /// </summary>
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// 最后上传时间
        /// </summary>
        public DateTime UploadTime { get; set; }

        /// <summary>
        /// 最后下载时间
        /// </summary>
        public DateTime DownloadTime { get; set; }
        
        /// <summary>
        /// 最后一次更新所有的系统级黑名单的时间
        /// </summary>
       public DateTime LastUpdateBlackList { get; set; }
    }
}
