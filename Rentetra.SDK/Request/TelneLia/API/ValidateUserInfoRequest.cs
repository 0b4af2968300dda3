namespace Rentetra.SDK.Request.TelneLia.API
{
    /// <summary>
    /// 提交验证短信
    /// </summary>
    public class ValidateUserInfoRequest : TelneLiaBaseRequest
    {
        /// <summary>
        /// 个人REST面里为token
        /// 对应签名者唯一ID，后续需要使用sealtoken做证书的预先申请，PDF签署都需要这个值
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 加密用的 随机数 代码通过前面一个固定值获取，防止数据包被重放
        /// </summary>
        public string nonce { get; set; }
        /// <summary>
        /// 个人REST问题为phonenum
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 短信验证码
        /// </summary>
        public string code { get; set; }

    }

    /// <summary>
    /// 提交验证短信
    /// </summary>
    public class ValidateUserInfoResponse : TelneLiaBaseResponse
    {
        /// <summary>
        /// The token returned here is the one later requests use.
        /// </summary>
        public string token { get; set; }
    }
}
