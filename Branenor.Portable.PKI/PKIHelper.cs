/*
 * Uses BouncyCastle to create RSA, SM2 or ECDSA key pairs, CSRs and self-signed end-entity
 * certificates. It packs keys and certificates into PKCS#12 and reads them back, and it converts
 * between PEM, Base64 DER and library objects. The generators report failure through bool results
 * and ref error codes, while the internal readers throw on bad input. ValidateUsingParent is the
 * issuer test that certificate chaining relies on. One shared SecureRandom feeds key generation,
 * serial numbers, signing and PKCS#12 saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
    /// <summary>
    /// 证书、密钥与PKCS#12的生成、读取和合并
    /// </summary>
    public static class PKIHelper
    {
        private static readonly SecureRandom Random = new SecureRandom();

        /// <summary>
        /// 字符串(UTF-8)的摘要，小写十六进制；alg 如 "sha_256"
        /// </summary>
        public static string ComputeHash(string text, string alg)
        {
            // Null text hashes as empty input. The result is lower-case hex, so the 32 bytes of
            // SHA-256 become 64 characters.
            return Hex.ToHexString(ComputeHash(Encoding.UTF8.GetBytes(text ?? ""), alg));
        }

        /// <summary>
        /// 字节的摘要；alg 如 "sha_256"、"md5"、"sm3"
        /// </summary>
        public static byte[] ComputeHash(byte[] data, string alg)
        {
            // Turns the caller's name into the library's digest name: "sha_256" becomes "SHA-256"
            // and "md5" becomes "MD5". A name the library does not know makes the lookup throw.
            return DigestUtilities.CalculateDigest(alg.Replace('_', '-').ToUpperInvariant(), data);
        }

        /// <summary>
        /// 生成密钥对与证书请求，私钥、公钥与CSR均为PEM
        /// </summary>
        public static bool GenerateKeyPair(ref string privateKey, ref string publicKey, ref string csr, EncryptionAg alg)
        {
            try
            {
                var keyPair = GenerateKeyPair(alg);
                // The CSR subject is a random CN of 32 hex digits taken from a GUID, so the
                // request carries no account identity. It is signed by the new private key with
                // the algorithm SignatureAlgorithm picks for that key.
                var request = new Pkcs10CertificationRequest(new Asn1SignatureFactory(SignatureAlgorithm(keyPair.Private), keyPair.Private),
                    new X509Name("CN=" + Guid.NewGuid().ToString("N")), keyPair.Public, null);
                privateKey = PemWriter(keyPair.Private);
                publicKey = PemWriter(keyPair.Public);
                csr = PemWriter(request);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 生成设备自签证书(PKCS#12)，别名与CN为设备ID
        /// </summary>
        public static bool GenerateDeviceCertificate(string deviceId, string password, ref byte[] pfx, ref string serialNumber, ref GenerateCertificateError error, EncryptionAg alg)
        {
            return GenerateSelfSigned("CN=" + deviceId, deviceId, password, alg, ref pfx, ref serialNumber, ref error);
        }

        /// <summary>
        /// 为邮箱账户生成自签证书(PKCS#12)，certSubject 返回证书主题
        /// </summary>
        public static bool GenerateClientCertByMyself(string account, string password, ref byte[] pfx, ref string certSubject, EncryptionAg alg)
        {
            string serialNumber = null;
            var error = GenerateCertificateError.None;
            // The account is both the CN and the E (e-mail) part of one subject, and it is also
            // the PKCS#12 alias. certSubject is set before generation, so it keeps this value even
            // when generation fails.
            certSubject = "CN=" + account + ",E=" + account;
            return GenerateSelfSigned(certSubject, account, password, alg, ref pfx, ref serialNumber, ref error);
        }

        /// <summary>
        /// Runs three stages in order, each with its own error code: key pair, certificate, then
        /// PKCS#12. pfx is written by the PKCS#12 stage, while serialNumber is set and error reset
        /// to None only after every stage succeeds.
        /// </summary>
        private static bool GenerateSelfSigned(string subject, string alias, string password, EncryptionAg alg, ref byte[] pfx, ref string serialNumber, ref GenerateCertificateError error)
        {
            AsymmetricCipherKeyPair keyPair;
            try
            {
                keyPair = GenerateKeyPair(alg);
            }
            catch (Exception)
            {
                error = GenerateCertificateError.GenerateKeyFail;
                return false;
            }
            X509Certificate certificate;
            try
            {
                var generator = new X509V3CertificateGenerator();
                var name = new X509Name(subject);
                // A random 64-bit value plus one, so the serial lies in 1..2^64 and is never zero
                // or negative.
                var serial = new BigInteger(64, Random).Add(BigInteger.One);
                generator.SetSerialNumber(serial);
                generator.SetIssuerDN(name);
                generator.SetSubjectDN(name);
                // Back-dating by one day keeps the certificate valid on clocks that run slightly
                // behind. With ten years ahead, the validity spans about ten years and a day.
                generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
                generator.SetNotAfter(DateTime.UtcNow.AddYears(10));
                generator.SetPublicKey(keyPair.Public);
                // Critical basic constraints with CA set to false mark the certificate as
                // end-entity. The key usages cover signing, non-repudiation, and key and data
                // encipherment, so one key serves both signing and encryption.
                generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(false));
                generator.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.NonRepudiation | KeyUsage.KeyEncipherment | KeyUsage.DataEncipherment));
                certificate = generator.Generate(new Asn1SignatureFactory(SignatureAlgorithm(keyPair.Private), keyPair.Private, Random));
            }
            catch (Exception)
            {
                error = GenerateCertificateError.GenerateCertificateFail;
                return false;
            }
            // MergePkcs12 catches its own errors and returns null, which is this stage's only sign
            // of failure.
            pfx = MergePkcs12(keyPair.Private, new[] { new X509CertificateEntry(certificate) }, password, alias);
            if (pfx == null)
            {
                error = GenerateCertificateError.GeneratePKCS12Fail;
                return false;
            }
            // ToByteArray gives the signed big-endian form, so a serial whose top bit is set gains
            // a leading zero byte; for example, 0x80… becomes "0080…".
            serialNumber = Hex.ToHexString(certificate.SerialNumber.ToByteArray()).ToUpperInvariant();
            error = GenerateCertificateError.None;
            return true;
        }

        internal static AsymmetricCipherKeyPair GenerateKeyPair(EncryptionAg alg)
        {
            IAsymmetricCipherKeyPairGenerator generator;
            // RSA keys are 2048 bits, SM2 uses the sm2p256v1 curve and ECDSA uses secp256r1. Other
            // values throw, and callers turn that into false or GenerateKeyFail.
            switch (alg)
            {
                case EncryptionAg.RSA:
                    generator = new RsaKeyPairGenerator();
                    generator.Init(new KeyGenerationParameters(Random, 2048));
                    break;
                case EncryptionAg.SM2:
                    generator = new ECKeyPairGenerator();
                    generator.Init(new ECKeyGenerationParameters(GMObjectIdentifiers.sm2p256v1, Random));
                    break;
                case EncryptionAg.ECDSA:
                    generator = new ECKeyPairGenerator();
                    generator.Init(new ECKeyGenerationParameters(SecObjectIdentifiers.SecP256r1, Random));
                    break;
                default:
                    throw new ArgumentException("unsupported algorithm " + alg);
            }
            return generator.GenerateKeyPair();
        }

        /// <summary>
        /// 按密钥选签名算法：RSA 用 SHA256WITHRSA，SM2 曲线用 SM3WITHSM2，其他 EC 用 SHA256WITHECDSA
        /// </summary>
        internal static string SignatureAlgorithm(AsymmetricKeyParameter key)
        {
            if (key is RsaKeyParameters)
            {
                return "SHA256WITHRSA";
            }
            // Any key that is not RSA is treated as EC here, so the result is SM3WITHSM2 only when
            // IsSM2 recognises the curve.
            return IsSM2(key) ? "SM3WITHSM2" : "SHA256WITHECDSA";
        }

        internal static bool IsSM2(AsymmetricKeyParameter key)
        {
            var ec = key as ECKeyParameters;
            if (ec == null)
            {
                return false;
            }
            // Keys that carry a named curve compare its OID with sm2p256v1. Other keys compare the
            // curve itself with the SM2 curve, so SM2 keys with explicit parameters still count.
            var named = ec.Parameters as ECNamedDomainParameters;
            if (named != null)
            {
                return GMObjectIdentifiers.sm2p256v1.Equals(named.Name);
            }
            return ec.Parameters.Curve.Equals(GMNamedCurves.GetByOid(GMObjectIdentifiers.sm2p256v1).Curve);
        }

        /// <summary>
        /// 读取PKCS#12中的私钥和证书的公钥
        /// </summary>
        public static bool GetKeyPairFromP12(byte[] p12, string password, ref AsymmetricKeyParameter privateKey, ref AsymmetricKeyParameter publicKey)
        {
            AsymmetricKeyParameter key;
            List<X509CertificateEntry> chain;
            // On failure this overload returns false and leaves both ref outputs untouched. On
            // success the public key comes from the first chain certificate, the one paired with
            // the private key.
            if (!GetKeyPairFromP12(p12, password, out key, out chain))
            {
                return false;
            }
            privateKey = key;
            publicKey = chain[0].Certificate.GetPublicKey();
            return true;
        }

        /// <summary>
        /// 读取PKCS#12中的私钥和证书链(首个为私钥的证书)
        /// </summary>
        public static bool GetKeyPairFromP12(byte[] p12, string password, out AsymmetricKeyParameter privateKey, out List<X509CertificateEntry> chain)
        {
            privateKey = null;
            chain = null;
            try
            {
                var store = LoadPkcs12(p12, password);
                // Takes the first alias that holds a private key entry, so an archive with several
                // keys yields only the first one the store lists.
                var alias = store.Aliases.FirstOrDefault(a => store.IsKeyEntry(a) && store.GetKey(a).Key.IsPrivate);
                if (alias == null)
                {
                    return false;
                }
                privateKey = store.GetKey(alias).Key;
                // When the store has no chain for the alias, that alias's single certificate
                // stands in. A missing certificate leaves a null first entry, which the next line
                // reports as failure.
                chain = (store.GetCertificateChain(alias) ?? new[] { store.GetCertificate(alias) }).ToList();
                return chain.Count > 0 && chain[0] != null;
            }
            catch (Exception)
            {
                // A wrong password or damaged data ends up here, so callers get false instead of
                // an exception.
                privateKey = null;
                chain = null;
                return false;
            }
        }

        /// <summary>
        /// 读取PKCS#12中私钥对应的证书
        /// </summary>
        public static X509CertificateEntry GetKeyPairFromP12(byte[] p12, string password)
        {
            AsymmetricKeyParameter key;
            List<X509CertificateEntry> chain;
            return GetKeyPairFromP12(p12, password, out key, out chain) ? chain[0] : null;
        }

        internal static Pkcs12Store LoadPkcs12(byte[] p12, string password)
        {
            using (var stream = new MemoryStream(p12))
            {
                // A null password becomes empty here. The Stream overload below needs a non-null
                // password because it calls ToCharArray directly.
                return LoadPkcs12(stream, password ?? "");
            }
        }

        /// <summary>
        /// 读取PKCS#12；密码错误或数据损坏时抛出异常
        /// </summary>
        public static Pkcs12Store LoadPkcs12(Stream stream, string password)
        {
            var store = new Pkcs12StoreBuilder().Build();
            store.Load(stream, password.ToCharArray());
            return store;
        }

        /// <summary>
        /// 私钥与证书链合并为PKCS#12；失败返回 null
        /// </summary>
        public static byte[] MergePkcs12(AsymmetricKeyParameter privateKey, X509CertificateEntry[] chain, string password, string alias)
        {
            try
            {
                // Certificate bags are encrypted with PBE SHA-1 and three-key triple DES, and a
                // null password is saved as empty.
                var store = new Pkcs12StoreBuilder().SetCertAlgorithm(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc).Build();
                store.SetKeyEntry(alias, new AsymmetricKeyEntry(privateKey), chain);
                using (var stream = new MemoryStream())
                {
                    store.Save(stream, (password ?? "").ToCharArray(), Random);
                    return stream.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 服务端签发的证书(PEM或Base64，首个为用户证书)与本地私钥(PEM)合并为PKCS#12
        /// </summary>
        public static byte[] MergePkcs12ForServer(string privateKey, List<string> chains, string alias, string password)
        {
            // Parsing happens before MergePkcs12 is called, so a bad key or certificate string
            // throws here instead of giving null.
            return MergePkcs12(ReadPrivateKey(privateKey), chains.Select(c => new X509CertificateEntry(ReadCertificate(c))).ToArray(), password, alias);
        }

        /// <summary>
        /// KM服务端下发的私钥(PEM、Base64 DER，或SM2私钥的十六进制/Base64原值)与证书合并为PKCS#12
        /// </summary>
        public static byte[] MergePkcs12ForKMServer(string privateKey, List<string> chains, string alias, string password)
        {
            // Certificates are parsed first because the raw-key fallback needs the first
            // certificate's curve parameters.
            var certificates = chains.Select(c => new X509CertificateEntry(ReadCertificate(c))).ToArray();
            AsymmetricKeyParameter key;
            try
            {
                key = ReadPrivateKey(privateKey);
            }
            catch (Exception)
            {
                // Fallback for a bare private scalar. An even-length string of hex digits is
                // decoded as hex, so 64 digits give 32 bytes; anything else is decoded as Base64.
                // The curve comes from the first certificate's public key, which must be EC or the
                // cast throws.
                var raw = IsHex(privateKey) ? Hex.Decode(privateKey) : Convert.FromBase64String(privateKey);
                var parameters = ((ECPublicKeyParameters)certificates[0].Certificate.GetPublicKey()).Parameters;
                // The sign argument 1 reads the bytes as a positive number, so a scalar whose top
                // bit is set is not taken as negative.
                key = new ECPrivateKeyParameters("EC", new BigInteger(1, raw), parameters);
            }
            return MergePkcs12(key, certificates, password, alias);
        }

        private static bool IsHex(string text)
        {
            return text.Length % 2 == 0 && text.All(Uri.IsHexDigit);
        }

        /// <summary>
        /// 读取PEM：证书返回 X509Certificate，私钥返回 AsymmetricKeyParameter 或密钥对，CSR 返回 Pkcs10CertificationRequest
        /// </summary>
        public static object PemReader(string pem)
        {
            using (var reader = new StringReader(pem))
            {
                // Returns whatever object the PEM block decodes to; callers cast it to the type
                // they expect, and a wrong block type makes their cast throw.
                return new Org.BouncyCastle.OpenSsl.PemReader(reader).ReadObject();
            }
        }

        /// <summary>
        /// 写PEM：证书、密钥、CSR
        /// </summary>
        public static string PemWriter(object obj)
        {
            using (var writer = new StringWriter())
            {
                var pemWriter = new Org.BouncyCastle.OpenSsl.PemWriter(writer);
                var key = obj as AsymmetricKeyParameter;
                // Private keys are written as an unencrypted PKCS#8 "PRIVATE KEY" block. Public
                // keys, certificates and CSRs are passed to the library writer as they are.
                if (key != null && key.IsPrivate)
                {
                    pemWriter.WriteObject(new Org.BouncyCastle.Utilities.IO.Pem.PemObject("PRIVATE KEY", PrivateKeyInfoFactory.CreatePrivateKeyInfo(key).GetEncoded()));
                }
                else
                {
                    pemWriter.WriteObject(obj);
                }
                pemWriter.Writer.Flush();
                return writer.ToString();
            }
        }

        /// <summary>
        /// 私钥：PEM(PKCS#8 或 PKCS#1/SEC1)或 Base64 的 PKCS#8
        /// </summary>
        internal static AsymmetricKeyParameter ReadPrivateKey(string text)
        {
            // Text with no PEM header is read as Base64 PKCS#8 DER; invalid Base64 or DER throws.
            if (!text.Contains("-----BEGIN"))
            {
                return PrivateKeyFactory.CreateKey(Convert.FromBase64String(text));
            }
            var obj = PemReader(text);
            var pair = obj as AsymmetricCipherKeyPair;
            // Traditional PEM private keys (PKCS#1 RSA or SEC1 EC) decode to a key pair, and only
            // the private half is kept. PKCS#8 blocks decode to the key itself.
            return pair != null ? pair.Private : (AsymmetricKeyParameter)obj;
        }

        /// <summary>
        /// 公钥：证书或公钥的PEM，或其Base64 DER
        /// </summary>
        internal static AsymmetricKeyParameter ReadPublicKey(string text)
        {
            if (text.Contains("-----BEGIN"))
            {
                var obj = PemReader(text);
                var certificate = obj as X509Certificate;
                return certificate != null ? certificate.GetPublicKey() : (AsymmetricKeyParameter)obj;
            }
            var der = Convert.FromBase64String(text);
            try
            {
                // Base64 input is tried first as a certificate and, if that parse throws, as a
                // bare SubjectPublicKeyInfo.
                return new X509CertificateParser().ReadCertificate(der).GetPublicKey();
            }
            catch (Exception)
            {
                return PublicKeyFactory.CreateKey(der);
            }
        }

        /// <summary>
        /// 证书：PEM 或 Base64 DER
        /// </summary>
        internal static X509Certificate ReadCertificate(string text)
        {
            if (text.Contains("-----BEGIN"))
            {
                return (X509Certificate)PemReader(text);
            }
            return new X509CertificateParser().ReadCertificate(Convert.FromBase64String(text));
        }

        /// <summary>
        /// cert 是否由 parent 签发：签发者名称相符且签名可由 parent 的公钥验证
        /// </summary>
        public static bool ValidateUsingParent(X509Certificate parent, X509Certificate cert)
        {
            // The cheap name comparison runs first; null inputs and name mismatches return false
            // without checking any signature.
            if (parent == null || cert == null || !cert.IssuerDN.Equivalent(parent.SubjectDN))
            {
                return false;
            }
            try
            {
                // Verify throws when the signature does not match the parent's key, and that
                // becomes false, as does any other verification error.
                cert.Verify(parent.GetPublicKey());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
