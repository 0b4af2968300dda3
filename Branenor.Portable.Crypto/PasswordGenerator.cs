/*
 * Turns a device ID into a 32-byte AES key and a 16-byte IV by SHA-256, so the same ID always
 * gives the same pair.
 */
using System.Linq;
using System.Text;
using Org.BouncyCastle.Security;

namespace Branenor.Portable.Crypto
{
    /// <summary>
    /// 由设备ID导出本地存储的AES密钥(32字节)和IV(16字节)；同一设备ID总得到同一组
    /// </summary>
    public class PasswordGenerator
    {
        public byte[] GlobalKey { get; private set; }

        public byte[] GlobalIV { get; private set; }

        public PasswordGenerator(string deviceId)
        {
            var seed = Encoding.UTF8.GetBytes(deviceId ?? "");
            GlobalKey = DigestUtilities.CalculateDigest("SHA-256", seed);
            // The IV is the first 16 bytes of SHA-256 over the key followed by the ID's UTF-8
            // bytes.
            GlobalIV = DigestUtilities.CalculateDigest("SHA-256", GlobalKey.Concat(seed).ToArray()).Take(16).ToArray();
        }
    }
}
