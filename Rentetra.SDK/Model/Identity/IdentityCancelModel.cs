namespace Rentetra.SDK.Model.Identity
{
    /// <summary>
    /// 取消实名证书申请请求模型
    /// </summary>
    public class IdentityCancelModel
    {
        /// <summary>
        /// 证书公钥的SM2hash
        /// </summary>
        public string ValidationID { get; set; }
    }
}
