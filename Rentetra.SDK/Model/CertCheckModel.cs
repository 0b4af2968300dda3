using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 证书类
    /// </summary>
    public class CertCheckModel
    {
        /// <summary>
        /// 证书编号
        /// </summary>
        public string SerialNo { get; set; }
        /// <summary>
        /// 加密算法
        /// </summary>
        public string algorithm { set; get; }
        /// <summary>
        /// 类型
        /// </summary>
        public CertType CType { get; set; }
        /// <summary>
        /// Status is the state of this certificate as reported by the check.
        /// </summary>
        public CertStatus Status { get; set; }

    }
}
