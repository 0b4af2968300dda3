namespace Rentetra.SDK.Request
{
    /// <summary>
    /// Lower-case property names match the wire field names.
    /// </summary>
    public class BaseModelRequest
    {
        /// <summary>
        /// 签名数据
        /// </summary>
        public string signdata { get; set; }

        /// <summary>
        /// 请求业务方法
        /// </summary>
        public string action { get; set; }
    }
}
