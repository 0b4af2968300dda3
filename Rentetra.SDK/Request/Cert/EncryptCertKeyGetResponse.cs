/*
 * Wraps one EncryptKeyResult, which holds a status code, the public key text, its key ID and a
 * start date.
 */
using System;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Cert
{
    public class EncryptCertKeyGetResponse : BaseResponse
    {
        public EncryptKeyResult Result { get; set; }
    }

    /// <summary>
    /// Carries the same key, key ID and date as EncryptCertKeyModel, but under PascalCase names and
    /// with an added Status.
    /// </summary>
    public class EncryptKeyResult
    {
        /// <summary>
        /// 0没有证书，1以前显示，2最新
        /// </summary>
        public int Status { set; get; }

        /// <summary>
        /// 公钥
        /// </summary>
        public String Key { set; get; }

        /// <summary>
        /// 公钥ID
        /// </summary>
        public String Kid { set; get; }

        /// <summary>
        /// 启动时间
        /// </summary>
        public DateTime Date { set; get; }
    }
}
