/*
 * Encrypts and decrypts with AES in CBC mode. The byte overloads create a fresh Aes object per
 * call, set only its key and pass the IV straight to EncryptCbc or DecryptCbc. The string
 * overloads wrap them with the UTF-8 and Base64 conversions, so the two string methods are each
 * other's inverse.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.CryptoPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ICrypto of this machine: AES-CBC with PKCS#7 padding; strings are UTF-8 in and Base64 out.
    /// </summary>
    public class CryptoPlatform : ICrypto
    {
        public byte[] AESEncrypt(byte[] raws, byte[] key, byte[] iv)
        {
            using (var aes = Aes.Create())
            {
                // The key length picks the AES variant (16, 24 or 32 bytes); any other length
                // makes the setter throw.
                aes.Key = key;
                // The IV must be one 16-byte block; with PKCS#7 a 16-byte input grows to 32 bytes,
                // because a full padding block is added.
                return aes.EncryptCbc(raws, iv);
            }
        }

        public string AESEncrypt(string text, byte[] key, byte[] iv)
        {
            return Convert.ToBase64String(AESEncrypt(Encoding.UTF8.GetBytes(text), key, iv));
        }

        public string AESDecrypt(string text, byte[] key, byte[] iv)
        {
            return Encoding.UTF8.GetString(AESDecrypt(Convert.FromBase64String(text), key, iv));
        }

        public byte[] AESDecrypt(byte[] raws, byte[] key, byte[] iv)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                // A wrong key or IV usually shows up here as invalid padding, which throws a
                // CryptographicException.
                return aes.DecryptCbc(raws, iv);
            }
        }
    }
}
