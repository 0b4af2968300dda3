namespace Branenor.Portable.Model
{
    /// <summary>
    /// 用于保存链条式验证的临时中间数据
    /// </summary>
    public class ValidateSuite
    {
        /// <summary>
        /// 中间证书
        /// </summary>
        public byte[] CertRaw { get; set; }
        /// <summary>
        /// 验证结果
        /// </summary>
        public TrustEnum ValidateResult { get; set; }
    }
}
