/*
 * Encrypts short contact texts to a certificate and decrypts them with the matching private key,
 * exchanging Base64 text both ways. Any EC key takes the SM2 public-key encryption path, and every
 * other key uses a CMS envelope. The shared Decrypt helper tries each recipient of an envelope, so
 * it serves both the contact texts and the stream-based P7EnvelopDecrypt.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
    /// <summary>
    /// 数字信封：用证书加密、用私钥解密。RSA证书用 PKCS#7 EnvelopedData(AES-256)，SM2证书用 SM2 公钥加密
    /// </summary>
    public static class Encypter
    {
        /// <summary>
        /// 用证书(PEM或Base64)加密联系人字段，返回Base64；空值原样返回
        /// </summary>
        public static string EncryptByCertificateForContacts(string certificate, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var cert = PKIHelper.ReadCertificate(certificate);
            var data = Encoding.UTF8.GetBytes(text);
            var publicKey = cert.GetPublicKey();
            // The output here is raw SM2 ciphertext, not a CMS structure, so decryption has to
            // branch on the key type in the same way.
            if (publicKey is ECPublicKeyParameters)
            {
                var engine = new SM2Engine();
                engine.Init(true, new ParametersWithRandom(publicKey, new SecureRandom()));
                return Convert.ToBase64String(engine.ProcessBlock(data, 0, data.Length));
            }
            var generator = new CmsEnvelopedDataGenerator();
            generator.AddKeyTransRecipient(cert);
            // The envelope encrypts the data with a random AES-256-CBC content key and wraps that
            // key for the one recipient certificate.
            return Convert.ToBase64String(generator.Generate(new CmsProcessableByteArray(data), CmsEnvelopedGenerator.Aes256Cbc).GetEncoded());
        }

        /// <summary>
        /// 用私钥解密联系人字段；空值原样返回，解不开时抛出异常
        /// </summary>
        public static string DecryptByCertificateForContacts(AsymmetricKeyParameter privateKey, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var data = Convert.FromBase64String(text);
            byte[] plain;
            // The branch follows the private key type, mirroring the encrypt side. Text that is
            // not valid Base64 throws before either branch is reached.
            if (privateKey is ECPrivateKeyParameters)
            {
                var engine = new SM2Engine();
                engine.Init(false, privateKey);
                plain = engine.ProcessBlock(data, 0, data.Length);
            }
            else
            {
                plain = Decrypt(privateKey, new CmsEnvelopedData(data));
            }
            // strict UTF-8: a wrong RSA key can unwrap a random content key, whose output is refused here
            return new UTF8Encoding(false, true).GetString(plain, 0, plain.Length);
        }

        /// <summary>
        /// 同上，解不开(如未加密的旧数据)时原样返回
        /// </summary>
        public static string DecryptByCertificateForContactsTry(AsymmetricKeyParameter privateKey, string text)
        {
            try
            {
                return DecryptByCertificateForContacts(privateKey, text);
            }
            catch (Exception)
            {
                // Any failure, including text that is not Base64, returns the input unchanged, so
                // the caller cannot tell plaintext from a value that failed to decrypt.
                return text;
            }
        }

        /// <summary>
        /// 解开 PKCS#7 EnvelopedData；失败返回 null，error 为原因
        /// </summary>
        public static MemoryStream P7EnvelopDecrypt(AsymmetricKeyParameter privateKey, Stream stream, ref string error)
        {
            try
            {
                return new MemoryStream(Decrypt(privateKey, new CmsEnvelopedData(stream)));
            }
            catch (Exception ex)
            {
                // error is written only on failure; on success it keeps whatever value the caller
                // passed in.
                error = ex.Message;
                return null;
            }
        }

        private static byte[] Decrypt(AsymmetricKeyParameter privateKey, CmsEnvelopedData envelopedData)
        {
            var recipients = envelopedData.GetRecipientInfos().GetRecipients();
            // Set up front so that an envelope with no recipients throws with this message instead
            // of falling through.
            Exception last = new CmsException("no recipient");
            foreach (var recipient in recipients)
            {
                try
                {
                    // The first recipient whose key unwrapping succeeds with this key wins; if
                    // none succeeds, the last failure is rethrown.
                    return recipient.GetContent(privateKey);
                }
                catch (Exception ex)
                {
                    last = ex;
                }
            }
            throw last;
        }
    }
}
