namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 证书取回验证方式
    /// </summary>
    public class ServiceCertificateVerifyTypeModel
    {
        /// <summary>
        /// 邮箱验证
        /// </summary>
        public bool EmailVerify { get; set; }
        /// <summary>
        /// 当使用邮箱验证取回时，此值有用
        /// </summary>
        public string VerifyEmailAccount { get; set; }
        /// <summary>
        /// 证书取回密码
        /// </summary>
        public bool CerBackPassWordVerify { get; set; }
    }
}
