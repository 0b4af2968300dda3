using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// One blacklist entry per account and key. IsGlobal, Status and isUpload are plain ints, so
    /// their meaning comes only from the values written elsewhere, as listed in their summaries.
    /// </summary>
    public class BlackEmaillist : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// NotNull and indexed: lookups filter by account, and a null account is rejected on
        /// insert. The empty default keeps new objects valid.
        /// </summary>
        [SQLite.NotNull, SQLite.Net.Attributes.Indexed]
        public string MailAccount { get; set; } = string.Empty;

        /// <summary>
        /// 值
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 值的类型
        /// </summary>
        public BlackKeyType KeyType { get; set; }

        /// <summary>
        /// 央队标准黑名单为-1 ，本地黑名单 ： 0 ，央队操作黑名单 ：1 
        /// </summary>
        public int IsGlobal { get; set; }

        /// <summary>
        /// 解除黑名单 ： 0 ，加入黑名单 ：1
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 加入黑名单的股则话题名，不同的话题名体现在客户端，命名不同
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// 无效的或者不受认可的数字证书 ： 0 不支持转发或者不支持发给非密 ： 2 ，不支持转发 ：3，不支持发给非密 ： 1 
        /// </summary>
        public ConstraintType Type { get; set; }

        /// <summary>
        /// 用户对当前黑名单的操作标记（什么时候操作）
        /// </summary>
        public DateTime AddTime { get; set; }

        //每条加入黑名单的记录都记录是够上传服务器
        /// <summary>
        /// 默认0  上传了位1 
        /// </summary>
        public int isUpload { get; set; }

        /// <summary>
        /// 上传时间 （每次添加的时候都会把时间变成服务器的时间）
        /// </summary>
        public DateTime UpdateServiceTime { get; set; }

        /// <summary>
        /// 获取黑名单的最后一次更新服务器时间 （UT +0）
        /// </summary>
        public long GlobalTime { get; set; }

        /// <summary>
        /// 客户端最后一次请求服务器黑名单的时间
        /// </summary>
        public long LoaclTime { get; set; }
    }
}
