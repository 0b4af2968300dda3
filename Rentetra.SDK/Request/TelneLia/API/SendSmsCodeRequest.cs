namespace Rentetra.SDK.Request.TelneLia.API
{
    /// <summary>
    /// nonce is meant to stop a captured request from being replayed.
    /// </summary>
    public class SendSmsCodeRequest : TelneLiaBaseRequest
    {
        /// <summary>
        /// 个人REST面里为token
        /// 对应签名者唯一ID，后续需要使用sealtoken做证书的预先申请，PDF签署都需要这个值
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 个人REST问题为phonenum
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 个人REST接口 为randomnum
        /// 加密用的 随机数 代码通过前面一个固定值获取，防止数据包被重放
        /// </summary>
        public string nonce { get; set; }
    }

    /// <summary>
    /// The reply has no fields of its own, so success is read only from status.
    /// </summary>
    public class SendSmsCodeResponse : TelneLiaBaseResponse
    {

    }
}
