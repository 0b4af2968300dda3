using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 卡面信息实体
    /// <remarks>用于企业购买Mixin Pay时，微信充值卡信息</remarks>
    /// </summary>
    public class WeChatCardModel
    {
        /// <summary>
        /// 充值卡ID
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double money { get; set; }
        /// <summary>
        /// 充值卡名称
        /// </summary>
        public string product { get; set; }
        /// <summary>
        /// 货币编码
        /// </summary>
        public string currency { get; set; } = "CNY";
        /// <summary>
        /// 该充值卡添加后，充值到指定账户邮箱
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 充值月份，目前只能是1
        /// </summary>
        public int Month { get; set; }
        /// <summary>
        /// 该充值卡描述
        /// </summary>
        public string Explain { get; set; }
    }
}
