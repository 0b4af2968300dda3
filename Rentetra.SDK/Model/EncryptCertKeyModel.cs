/*
 * Holds one encryption public key string with its key ID and a date.
 */
using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 加密证书公钥
    /// </summary>
    public class EncryptCertKeyModel
    {
        public string kid { set; get; }
        public string pubKey { set; get; }
        public DateTime date { set; get; }
    }
}
