namespace Rentetra.SDK.Model
{
    /// <summary>
    /// RentetraAPI 调用文件管理返回结果实体
    /// </summary>
    public class WeChatResultModel
    {
        /// <summary>
        /// 状态
        /// </summary>
        public SubmitOrderResultEnum Status { get; set; }
        /// <summary>
        /// JSON数据（返回Mixin Pay）
        /// </summary>
        public string Data { get; set; }
        /// <summary>
        /// 调用支付返回的数据
        /// </summary>
        public string ResponseBody { get; set; }
        /// <summary>
        /// 调用支付订单号
        /// </summary>
        public string PayID { get; set; }
    }
}
