using System;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// IP or domain blacklist entry. MailAccount is optional here, unlike BlackEmaillist.
    /// </summary>
    public class BlackIPList : BaseModel
    {
        /// <summary>
        /// Both Status and isDelete record removal, so a change to one should be checked against
        /// the other.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// 该字段是非必须的
        /// </summary>
        public string MailAccount { get; set; } = string.Empty;
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 域名
        /// </summary>
        public string Domain { get; set; }
        /// <summary>
        /// 0 : 其他用户 ， 1：用户本身
        /// </summary>
        public int Oneself { get; set; }
        /// <summary>
        /// 所属情况：
        /// 0：表示非法IP；1 ：域名非法;3：同时非法
        /// </summary>
        public int Situation { get; set; }
        /// <summary>
        /// 解除黑名单为  0 ，加入黑名单为1 
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 上传的时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 类型：0.IP和Domain，1.Sytem
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 1表示删除 0表示 添加
        /// </summary>
        public int isDelete { get; set; }
        /// <summary>
        /// 类型：0.标准，1.本地
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 该条黑名单是否上传到服务器（防止服务器黑名单很多，上传服务器失败）
        /// </summary>
        public int IsUpload { get; set; }
    }
}
