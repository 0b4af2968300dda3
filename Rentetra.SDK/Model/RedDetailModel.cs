using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// One recipient's share of a red packet: who received it, the amount and when.
    /// </summary>
    public class RedDetailModel
    {
        /// <summary>
        /// 展示名称
        /// </summary>
        public string NickName
        {
            get;
            set;
        }
        /// <summary>
        /// 抢到的红包账户
        /// </summary>
        public string MailAccount { get; set; }
        /// <summary>
        /// 预计红包金额
        /// </summary>
        public Double Money { get; set; }
        /// <summary>
        /// 实际金额领取时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }
}
