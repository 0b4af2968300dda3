using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
    /// <summary>
    /// Generates and checks certificates bound to a device ID.
    /// </summary>
    public interface IDeviceCertificateProvider
    {
        /// <summary>
        /// 生成设备证书
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="privateKey"></param>
        /// <param name="publicKey"></param>
        /// <param name="error"></param>
        /// <returns>可能为null，需要异常处理</returns>
        X509Certificate GenerateDeviceCertificate(string deviceID, ref AsymmetricKeyParameter privateKey,ref AsymmetricKeyParameter publicKey, ref GenerateCertificateError error);

        /// <summary>
        /// 验证设备ID是否合法
        /// </summary>
        /// <param name="deviceCertificate"></param>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        bool VerifyDeviceCertificate(X509Certificate deviceCertificate, string deviceID);

    }
}
