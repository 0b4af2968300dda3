namespace Rentetra.SDK.Request
{
    /// <summary>
    /// status defaults to 0 when the server leaves it out.
    /// </summary>
    public class BaseModelResponse
    {
        /// <summary>
        /// 错误code值
        /// </summary>
        public int errorcode { get; set; }

        /// <summary>
        /// 运行状态
        /// </summary>
        public int status { get; set; } = 0;

        /// <summary>
        /// 消息提示
        /// </summary>
        public string msg { get; set; }

    }
}
