namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 操作手机页面返回结果
    /// </summary>
    public class OperationSignPwdResult
    {
        /// <summary>
        /// 操作状态
        /// </summary>
        public int status { get; set; }
    }
}
