using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 查询登录状态返回结果
    /// </summary>
    public class QueryStatusResult
    {
        /// <summary>
        /// 用户当前的状态
        /// </summary>
        public LoginStatusEnum status { get; set; }
    }
}
