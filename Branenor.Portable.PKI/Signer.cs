/*
 * Signs and verifies data with BouncyCastle in two forms. The first is a raw signature over the
 * UTF-8 bytes of a string, with keys read from PEM or Base64 text by PKIHelper. The second is CMS
 * SignedData that carries its signing certificate. GeneratePKCS7Signature takes the key and
 * certificate from a PKCS#12 blob and emits detached DER. The verify methods turn every parse or
 * crypto exception into false, so false does not separate a bad signature from bad input.
 */
using System;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
    /// <summary>
    /// 签名与验签：原始签名(如 SHA256WITHRSA、SM3WITHSM2)和 PKCS#7(CMS SignedData)
    /// </summary>
    public static class Signer
    {
        /// <summary>
        /// 用私钥(PEM或Base64 PKCS#8)对文本(UTF-8)签名
        /// </summary>
        public static byte[] GenerateSignature(string privateKey, string text, string algorithm)
        {
            // The algorithm name goes straight to SignerUtilities, so an unknown name throws here;
            // unlike the verify methods, signing lets every exception reach the caller.
            var signer = SignerUtilities.GetSigner(algorithm);
            signer.Init(true, PKIHelper.ReadPrivateKey(privateKey));
            var data = Encoding.UTF8.GetBytes(text);
            signer.BlockUpdate(data, 0, data.Length);
            return signer.GenerateSignature();
        }

        /// <summary>
        /// 用证书或公钥(PEM或Base64 DER)验证文本(UTF-8)的签名
        /// </summary>
        public static bool VerifySignature(string publicKey, byte[] signature, string text, string algorithm)
        {
            try
            {
                var signer = SignerUtilities.GetSigner(algorithm);
                signer.Init(false, PKIHelper.ReadPublicKey(publicKey));
                var data = Encoding.UTF8.GetBytes(text);
                signer.BlockUpdate(data, 0, data.Length);
                return signer.VerifySignature(signature);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 用PKCS#12中的私钥对数据做分离式PKCS#7签名(含签名证书)，返回DER
        /// </summary>
        public static byte[] GeneratePKCS7Signature(byte[] pfx, string password, byte[] data)
        {
            AsymmetricKeyParameter key;
            System.Collections.Generic.List<X509CertificateEntry> chain;
            // key and chain only hold usable values when this returns true; false covers both a
            // missing private key and a wrong password.
            if (!PKIHelper.GetKeyPairFromP12(pfx, password, out key, out chain))
            {
                throw new ArgumentException("PKCS#12 has no private key or wrong password");
            }
            // The first chain entry both identifies the signer and is the only certificate
            // embedded in the output.
            var certificate = chain[0].Certificate;
            var generator = new CmsSignedDataGenerator();
            generator.AddSignerInfoGenerator(new SignerInfoGeneratorBuilder()
                .Build(new Asn1SignatureFactory(PKIHelper.SignatureAlgorithm(key), key), certificate));
            generator.AddCertificate(certificate);
            // false leaves the content out of the SignedData (detached), so whoever verifies it
            // must attach the same data.
            return generator.Generate(new CmsProcessableByteArray(data), false).GetEncoded();
        }

        /// <summary>
        /// 用给定证书验证 PKCS#7 的全部签名者
        /// </summary>
        public static bool VerifyPKCS7Signature(CmsSignedData signedData, X509Certificate certificate)
        {
            try
            {
                var signers = signedData.GetSignerInfos().GetSigners();
                // The Count check matters: All over an empty signer set is true, so data with no
                // signer infos would otherwise pass.
                return signers.Count > 0 && signers.All(s => s.Verify(certificate));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 用 PKCS#7 自带的证书验证其签名(内容须在其中)
        /// </summary>
        public static bool VerifyPKCS7Signature(byte[] signature)
        {
            X509Certificate certificate = null;
            return VerifyPKCS7Signature(signature, ref certificate);
        }

        /// <summary>
        /// 用 PKCS#7 自带的证书验证其签名(内容须在其中)，certificate 返回签名证书
        /// </summary>
        public static bool VerifyPKCS7Signature(byte[] signature, ref X509Certificate certificate)
        {
            try
            {
                var signedData = new CmsSignedData(signature);
                var certificates = signedData.GetCertificates();
                var signers = signedData.GetSignerInfos().GetSigners();
                if (signers.Count == 0)
                {
                    return false;
                }
                foreach (var signer in signers)
                {
                    // Each signer must be matched by its SignerID to a certificate embedded in the
                    // same structure; one unmatched or failing signer rejects the whole message.
                    var signerCert = certificates.EnumerateMatches(signer.SignerID).FirstOrDefault();
                    if (signerCert == null || !signer.Verify(signerCert))
                    {
                        return false;
                    }
                    // certificate is overwritten for each passing signer, so on success it holds
                    // the last signer's certificate, and after a later failure it may already hold
                    // an earlier one.
                    certificate = signerCert;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
