using Rentetra.SDK.Model;
using System;

namespace Rentetra.SDK
{
    /// <summary>
    /// Base class for every response. It carries the error fields, the HTTP status, the raw body
    /// and the connection echoed back.
    /// </summary>
    public abstract class BaseResponse
    {
        /// <summary>
        /// 异常错误码
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// 异常信息
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// 状态码
        /// </summary>
        public int StatusCode { get; set; }

        /// <summary>
        /// BODY返回正文
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Success means both error fields are empty. StatusCode is not checked.
        /// </summary>
        public bool IsSuccess
        {
            get => string.IsNullOrEmpty(ErrorCode) && string.IsNullOrEmpty(ErrorMessage);
        }

        /// <summary>
        /// 服务名
        /// </summary>
        public string ServicePath { get; set; }

        /// <summary>
        /// 连接
        /// </summary>
        public Connect Connect { get; set; } = new Connect();

        /// <summary>
        /// 是否成功执行Execute
        /// </summary>
        public bool IsSuccessExecute { get; set; } = false;

        /// <summary>
        /// Api客户端结束执行的时间
        /// </summary>
        public DateTime ClientEndTime { get; set; } = DateTime.Now;
    }
}
