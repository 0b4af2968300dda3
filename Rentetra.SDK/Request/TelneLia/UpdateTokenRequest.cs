namespace Rentetra.SDK.Request.TelneLia
{
    /// <summary>
    /// 更新授权码
    /// </summary>
    public class UpdateTokenRequest : TelneLiaBaseRequest
    {
        /// <summary>
        /// 设备号
        /// </summary>
        public string deviceNo { get; set; }
    }

    /// <summary>
    /// token carries the value returned by the update.
    /// </summary>
    public class UpdateTokenResponse : TelneLiaBaseResponse
    {
        /// <summary>
        /// 设备号
        /// </summary>
        public string token { get; set; }
    }
}
