using System.Collections.Generic;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// Result of an incremental sync of trusted root certificates.
    /// </summary>
    public class TrustRootSynDataResult
    {
        /// <summary>
        /// 根证书客户端对象集合
        /// </summary>
        public List<TrustRootModel> trustRoots { get; set; }
        /// <summary>
        /// 服务端记录的最后增量更新时间戳
        /// </summary>
        public string syndate { get; set; }
    }

    /// <summary>
    /// Rentetra CA中心根证书返回模型
    /// </summary>
    public class TrustRootModel
    {
        /// <summary>
        /// pem证书(base64)
        /// </summary>
        public string Pem { get; set; }
        /// <summary>
        /// 颁发者
        /// </summary>
        public string Issuer { get; set; }
        /// <summary>
        /// 主题密钥ID(hash)
        /// </summary>
        public string SubjectKeyID { get; set; }
        /// <summary>
        /// 主题
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// 过期时间
        /// </summary>
        public string NotAfterDate { get; set; }
        /// <summary>
        /// 起始时间
        /// </summary>
        public string NotBeforeDate { get; set; }
        /// <summary>
        /// 指纹(hash)
        /// </summary>
        public string Fingerprint { get; set; }
    }
}
