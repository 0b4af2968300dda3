namespace Rentetra.SDK.Model.NewCert
{
    /// <summary>
    /// Certificate request built from a CSR along with its algorithm and key identifiers.
    /// </summary>
    public class NeedCertModel
    {
        /// <summary>
        /// csr类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// csr文件
        /// </summary>
        public string csr { get; set; }
        /// <summary>
        /// 使用的csr算法
        /// </summary>
        public string algorithm { get; set; }
        /// <summary>
        /// 使用的kvc
        /// </summary>
        public string keyId { get; set; }
        /// <summary>
        /// Key check value that goes with keyId.
        /// </summary>
        public string kvc { get; set; }
    }
}
