/*
 * Derives a security key from a random value, a device number and a platform fixed at
 * construction. Generate hashes the three together and returns hex text, so the same inputs always
 * give the same key.
 */
using System.Security.Cryptography;
using System.Text;
using Rentetra.SDK.Enum;

namespace Branenor.Server.Common
{
    /// <summary>
    /// 客户端对随机数生成的KEY值 (Connect.SecurityKey)
    /// </summary>
    public class TokenGenerater
    {
        readonly string random;
        readonly string deviceNo;
        readonly Platform platform;

        public TokenGenerater(string random, string deviceNo, Platform platform)
        {
            this.random = random;
            this.deviceNo = deviceNo;
            this.platform = platform;
        }

        /// <summary>
        /// SHA256 over "random|deviceNo|platform number", as uppercase hex.
        /// </summary>
        public string Generate()
        {
            using (var sha = SHA256.Create())
            {
                // The platform enters as its numeric value: random "r", device "d" and platform 2
                // are hashed as "r|d|2".
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(random + "|" + deviceNo + "|" + (int)platform));
                var sb = new StringBuilder();
                foreach (var b in hash)
                {
                    // Two uppercase hex digits per hash byte give a 64-character key.
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
