using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 群成员信息
    /// </summary>
    [Serializable]
    public class GroupMemberInfoModel
    {
        /// <summary>
        /// 群成组群组ID，唯一对应socket32K群信息的_id值，一个组群ID由组临时公钥和群ID组成
        /// </summary>
        public string MailGroupId { get; set; }
        /// <summary>
        /// 群成员昵称
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 群成员邮箱账户
        /// </summary>
        public string MailAddress { get; set; }
        /// <summary>
        /// 当前记录更新时间
        /// </summary>
        public DateTime LastUpdate { get; set; }
        /// <summary>
        /// 服务器端附加信息（服务器协议中默认存放客户端操作群信息的属性内容，用于服务器端验证）
        /// <remarks>已由MailGroupId替代</remarks>
        /// </summary>
        public string ServerData { get; set; }
        /// <summary>
        /// 状态 0表示未确定 1表示确认 2表示申请加入 3表示删除 4表示拒绝加入 5表示已加入 6表示申请删除
        /// <remarks>已由服务器端维护，用于表示群成员确认状态</remarks>
        /// </summary>
        public int Status { get; set; }
    }
}
