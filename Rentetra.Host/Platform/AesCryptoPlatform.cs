/*
 * Registered with the Xamarin.Forms dependency service as the IAesCrypto implementation. It
 * encrypts and decrypts both bytes and text with one key and IV derived from the device id, so its
 * output depends on that id.
 */
using Branenor.Portable.Crypto;
using Branenor.Portable.PKI;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.AesCryptoPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IAesCrypto of this machine: AES with the key and IV that PasswordGenerator derives from the device id.
    /// </summary>
    public class AesCryptoPlatform : IAesCrypto
    {
        /// <summary>
        /// The key and IV are computed once, when the instance is built, and reused by all four
        /// methods.
        /// </summary>
        private readonly CryptoPlatform aes = new CryptoPlatform();
        private readonly PasswordGenerator keys = new PasswordGenerator(DeviceInfo.GetDeviceId());

        public byte[] Encrypt(byte[] raws)
        {
            return aes.AESEncrypt(raws, keys.GlobalKey, keys.GlobalIV);
        }

        public string Encrypt(string text)
        {
            return aes.AESEncrypt(text, keys.GlobalKey, keys.GlobalIV);
        }

        public string Decrypt(string text)
        {
            return aes.AESDecrypt(text, keys.GlobalKey, keys.GlobalIV);
        }

        public byte[] Decrypt(byte[] raws)
        {
            return aes.AESDecrypt(raws, keys.GlobalKey, keys.GlobalIV);
        }
    }
}
