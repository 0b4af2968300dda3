using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 红包信息实体
    /// </summary>
    public class RedModel 
    {
        /// <summary>
        /// 红包ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 发送红包账户
        /// </summary>
        public string SenderMailAccount { get; set; }
        /// <summary>
        /// 拼手气红包总金额
        /// </summary>
        public Double TotleMoney { get; set; }
        /// <summary>
        /// 拼手气红包
        /// </summary>
        public Double MinMoney { get; set; }
        /// <summary>
        /// 拼手气红包总数量
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 抢到红包账户列表
        /// </summary>
        public List<RedAccountModel> AccoutList { get; set; }
    }
    /// <summary>
    /// 抢到红包的账户实体
    /// </summary>
    public class RedAccountModel 
    {

        /// <summary>
        /// 展示名称
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 抢到的红包账户
        /// </summary>
        public string MailAccount { get; set; }
    }
}
