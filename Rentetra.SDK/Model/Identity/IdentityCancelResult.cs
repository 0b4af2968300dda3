namespace Rentetra.SDK.Model.Identity
{
    /// <summary>
    /// 实名证书取消执行返回结果对象
    /// </summary>
    public class IdentityCancelResult
    {
        /// <summary>
        /// 执行结果
        /// </summary>
        public string Status { get; set; }
    }
}
