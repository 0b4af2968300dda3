/*
 * Encrypts and decrypts either byte arrays or other objects as text, using CipherStreamProvider
 * with a key and IV. Encryptobj and Decryptobj first call GetObj, which loads a key pair from the
 * P12 data and password held in GlobaVariable, then pass its key and IV to Encrypt or Decrypt. A
 * byte[] input gives a byte[] result; any other input goes through ToString and UTF-8, and its
 * ciphertext is carried as Base64.
 */
using System;
using System.Text;
using Branenor.Portable.PKI;
using Branenor.Portable.ComConst;

namespace Branenor.Portable.Crypto
{
    public class CryptoEncrypt
    {
        static void GetObj(out byte[] key,out byte[] iv)
        {
			string password = GlobaVariable.Password;
            byte[] newP12 = GlobaVariable.P12;

            Org.BouncyCastle.Crypto.AsymmetricKeyParameter pubKey = null;
            Org.BouncyCastle.Crypto.AsymmetricKeyParameter pk = null;

            Branenor.Portable.PKI.PKIHelper.GetKeyPairFromP12(newP12, password, ref pk, ref pubKey);

            key = null;
            iv = null;
        }

        public static object Encrypt(object dataText,byte[] key,byte[] iv)
        {
            bool isByte = false;
            byte[] dataBytes = null;
            // Exact type check: only byte[] itself takes the binary path, and any other object,
            // numbers included, is encrypted as the UTF-8 bytes of its ToString.
            if (dataText.GetType() == typeof(byte[]))
            {
                isByte = true;
                dataBytes = (byte[])dataText;
            }
            else
            {
                dataBytes = Encoding.UTF8.GetBytes(dataText.ToString());
            }

            var enc = CipherStreamProvider.InitCipher(true, key, iv);
            var data = CipherStreamProvider.EncryptByRead(dataBytes, enc);

            if (isByte) return data;

            return Convert.ToBase64String(data);
        }

        static object Decrypt(object dataText, byte[] key, byte[] iv)
        {
            if (dataText == null) return null;
            bool isByte = false;
            byte[] dataBytes = null;
            if (dataText.GetType() == typeof(byte[]))
            {
                isByte = true;
                dataBytes = (byte[])dataText;
            }
            else
            {
                // Non-byte input must be Base64 text of the kind Encrypt returns, or
                // FromBase64String throws.
                dataBytes = Convert.FromBase64String(dataText.ToString());
            }

            var data = CipherStreamProvider.decryptOnRead(dataBytes, key, iv);

            if (isByte) return data;

            return Encoding.UTF8.GetString(data, 0, data.Length);
        }

        public static object Encryptobj(object obj)
        {
            try
            {
                byte[] key, iv;
                GetObj(out key, out iv);
                return Encrypt(obj, key, iv);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static object Decryptobj(object obj)
        {
            try
            {
                byte[] key, iv;
                GetObj(out key, out iv);
                return Decrypt(obj, key, iv);
            }
            catch (Exception)
            {
                // Any failure, such as input that is not Base64 or does not decrypt, returns the
                // input unchanged instead of throwing, unlike Encryptobj, which rethrows.
                return obj;
            }
        }
    }
}
