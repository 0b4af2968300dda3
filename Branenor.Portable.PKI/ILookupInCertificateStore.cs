using Branenor.Portable.Model;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
    /// <summary>
    /// 验证信任链的缓存，证书缓存，中级证书缓存，CRL缓存，log记录
    /// </summary>
    public interface ILookupInCertificateStore
    {
        /// <summary>
        /// ocsp验证默认值
        /// </summary>
        /// <param name="intermediaCert"></param>
        /// <param name="isApple"></param>
        /// <returns></returns>
        bool CheckCertIsTrustBySystem(X509Certificate intermediaCert, ref bool isApple);

        /// <summary>
        /// 由system验证的以及ios上信任根的特殊根
        /// </summary>
        /// <param name="intermediaCert"></param>
        /// <param name="root"></param>
        /// <returns></returns>
        bool CheckRootCertIsTrusted(X509Certificate intermediaCert, X509Certificate root);

        /// <summary>
        /// 保存验证完成之后的结果信息到CertCache
        /// </summary>
        /// <param name="result"></param>
        /// <param name="hash"></param>
        /// <returns></returns>
        bool UpdateCertCacheToDB(ValidationResult result, string hash);

        /// <summary>
        /// 先在内存中查询缓存中是否有该中级证书否则直接更新。返回ture则更新成功。返回false则需要继续验证是否为合法签名
        /// </summary>
        /// <param name="aiaPath"></param>
        /// <param name="trusType"></param>
        /// <param name="certRaw"></param>
        /// <returns></returns>
        bool UpdateIntermediaCacheToDB(string aiaPath, TrustEnum trusType, byte[] certRaw);

        /// <summary>
        /// 更新CRL信息
        /// </summary>
        /// <param name="crlPath"></param>
        /// <param name="Raw"></param>
        /// <returns></returns>
        bool UpdateCRLCacheToDB(string crlPath, byte[] Raw);

        /// <summary>
        /// 添加验证异常报错信息
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        bool AddValidationLog(string content);

        /// <summary>
        /// 根据加密算法ECDSA、RSA
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="algType"></param>
        /// <param name="isSign"></param>
        /// <returns></returns>
        CertificateInfo GetDefaultCertificate(string mailAccount, EncryptionAg algType, bool isSign);

    }
}
