using Rentetra.SDK;

namespace Branenor.Server.Service
{
    ///<summary>
    /// 请求对象
    ///</summary>
    public class ExecuteRequestModel
    {
        /// <summary>
        /// 是否真实做http  request.
        /// 如果传入值为true,就做Http  request.
        /// 如果传入值为false,则不做真实的http  request.
        /// </summary>
        public bool IsReallyRequested = true;
    }
}
