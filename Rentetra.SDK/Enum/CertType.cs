using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 用户证书类型
    /// </summary>
    public enum CertType
    {
        /// <summary>
        /// 加密证书
        /// </summary>
        Encrypt = 0,
        RsaEncryptCert = Encrypt,
        /// <summary>
        /// 签名证书 Ukey
        /// </summary>
        Sign = 1,
        RsaSignCert = Sign,

        /// <summary>
        /// V5证书
        /// </summary>
        V5=2,
        V5StandardCert = V5
       
        
    }
}
