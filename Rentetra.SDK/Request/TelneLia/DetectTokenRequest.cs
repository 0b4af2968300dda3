namespace Rentetra.SDK.Request.TelneLia
{
    /// <summary>
    /// 验证授权是否有效
    /// </summary>
    public class DetectTokenRequest : TelneLiaBaseRequest
    {
        /// <summary>
        /// 设备号
        /// </summary>
        public string deviceNo { get; set; }
        /// <summary>
        /// 短信验证码
        /// </summary>
        public string token { get; set; }
    }

    /// <summary>
    /// The reply adds no fields, so callers read only errorcode, msg and status.
    /// </summary>
    public class DetectTokenResponse : TelneLiaBaseResponse
    {
    }
}
