namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 查询登录状态对象
    /// </summary>
    public class QueryStatusModel
    {
        /// <summary>
        /// Rentetra PKI提供的一个随机数，根据此编号可以查询手机不同状态（校验中，用户已登录）等
        /// </summary>
        public string pageId { get; set; }
    }
}
