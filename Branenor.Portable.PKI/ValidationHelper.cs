/*
 * Decides how far an X.509 certificate is trusted. It checks the validity window, then walks
 * upward through the attached chains and a root list held by CommCasheHelper. The top it reaches
 * must be one of those roots or be trusted by the platform store. Client certificates use the
 * client roots plus an optional extra issuer, with results cached by the SHA-256 of the DER;
 * server certificates use the SSL roots and must also match the host name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Common.Enum;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
    /// <summary>
    /// 证书校验：有效期、由 chains 与内置根证书(CommCasheHelper)建链、链顶是否为内置根或系统信任，服务器证书还校验域名。
    /// 在线(CCSP)吊销查询的服务不可得，要求在线验证时按验证失败处理，只降低级别
    /// </summary>
    public class ValidationHelper
    {
        private readonly X509Certificate certificate;
        private readonly string ccspUrl;
        private readonly bool fromCache;

        /// <summary>
        /// 证书自带的中间证书(如签名中的证书)
        /// </summary>
        public IList<X509Certificate> chains;

        public ValidationHelper()
        {
        }

        public ValidationHelper(byte[] raw, string ccspUrl, bool fromCache)
            : this(new X509CertificateParser().ReadCertificate(raw), ccspUrl, fromCache)
        {
        }

        public ValidationHelper(X509Certificate certificate, string ccspUrl, bool fromCache)
        {
            this.certificate = certificate;
            this.ccspUrl = ccspUrl;
            this.fromCache = fromCache;
        }

        public ValidationHelper(X509Certificate certificate, string ccspUrl, bool fromCache, CardReaderType cardReaderType)
            : this(certificate, ccspUrl, fromCache)
        {
        }

        /// <summary>
        /// 校验客户端(邮件签名/加密)证书；fromCache 时先取缓存的结果
        /// </summary>
        public ValidationResult ValidateClientCertificate(bool isOnline)
        {
            // Cache key is the lowercase hex of the SHA-256 of the certificate's DER, so equal
            // certificates share one entry whatever object carries them.
            var hash = Hex.ToHexString(PKIHelper.ComputeHash(certificate.GetEncoded(), SecurityAlgorithm.Sha256));
            ValidationResult result;
            if (fromCache && CommCasheHelper.CertificateCache.TryGetValue(hash, out result))
            {
                return result;
            }
            // A copy, so adding the extra issuer never changes the shared root list.
            var roots = new List<X509Certificate>(CommCasheHelper.TrustedClientRootsByBranenor);
            if (CommCasheHelper.V5Issuer != null)
            {
                roots.Add(CommCasheHelper.V5Issuer);
            }
            result = ValidateChain(roots);
            // The fresh result is stored even when fromCache is false, so a later cached call sees
            // it.
            CommCasheHelper.AddCertCache(hash, result);
            return result;
        }

        /// <summary>
        /// 校验邮件服务器证书与域名。通过时要求在线验证则返回 VerifyUcrlFailed，certLevel 为 1
        /// </summary>
        public ValidationResult ValidateMailServer(string host, ref int certLevel, bool isOnline)
        {
            // Only a full pass is downgraded when online checking is asked for; any failure is
            // returned as is and certLevel is left untouched.
            var result = ValidateServer(host);
            if (result == ValidationResult.Pass && isOnline)
            {
                certLevel = 1;
                return ValidationResult.VerifyUcrlFailed;
            }
            return result;
        }

        /// <summary>
        /// 校验本应用API服务器的证书与域名，通过为 ChainTrusted
        /// </summary>
        public ValidationResult ValidateBranenorServer(string host, bool allowUnknownVerisign)
        {
            var result = ValidateServer(host);
            return result == ValidationResult.Pass ? ValidationResult.ChainTrusted : result;
        }

        /// <summary>
        /// 为证书(PEM或Base64)找中级证书与根证书(PEM)，找到签发者时返回 true
        /// </summary>
        public bool GetCertificateChains(string certText, ref string issuer, ref string root)
        {
            var chain = CertificateBuider.Buider(PKIHelper.ReadCertificate(certText), false);
            var parser = new X509CertificateParser();
            if (chain.Issuer != null)
            {
                issuer = PKIHelper.PemWriter(parser.ReadCertificate(chain.Issuer));
            }
            if (chain.Root != null)
            {
                root = PKIHelper.PemWriter(parser.ReadCertificate(chain.Root));
            }
            // True when either certificate was found, including when only a root came back; the
            // ref values stay unchanged for any part not found.
            return chain.Issuer != null || chain.Root != null;
        }

        private ValidationResult ValidateServer(string host)
        {
            var result = ValidateChain(CommCasheHelper.TrustedSSLRootsByBranenor);
            if (result != ValidationResult.Good)
            {
                return result;
            }
            return MatchesHost(certificate, host) ? ValidationResult.Pass : ValidationResult.EndUserCertOrServerNameInvalid;
        }

        private ValidationResult ValidateChain(IList<X509Certificate> roots)
        {
            var now = DateTime.UtcNow;
            // The leaf is checked against both ends of its validity window; issuers found later
            // are checked only for expiry.
            if (certificate.NotAfter.ToUniversalTime() < now)
            {
                return ValidationResult.Expired;
            }
            if (certificate.NotBefore.ToUniversalTime() > now)
            {
                return ValidationResult.NotYetValid;
            }
            // Attached chain certificates come before the roots, so FirstOrDefault below prefers
            // an issuer from chains when both would fit.
            var pool = (chains ?? new List<X509Certificate>()).Concat(roots).ToList();
            var current = certificate;
            // At most eight upward steps, stopping early at a listed root or a self-signed
            // certificate. Example: leaf, intermediate, listed root: step 0 moves to the
            // intermediate, step 1 to the root, then roots.Contains ends the loop and the result
            // is Good.
            for (int depth = 0; depth < 8 && !roots.Contains(current) && !CertificateBuider.IsSelfSigned(current); depth++)
            {
                var parent = pool.FirstOrDefault(p => PKIHelper.ValidateUsingParent(p, current));
                if (parent == null)
                {
                    // No issuer in the pool: the walk stops, and the certificate reached so far is
                    // still offered to the system store.
                    break;
                }
                if (parent.NotAfter.ToUniversalTime() < now)
                {
                    return ValidationResult.Expired;
                }
                current = parent;
            }
            if (roots.Contains(current) || TrustedBySystem(current))
            {
                return ValidationResult.Good;
            }
            return ValidationResult.Untrust;
        }

        /// <summary>
        /// Any exception from the platform lookup counts as not trusted; the isApple flag it sets
        /// is not read.
        /// </summary>
        private static bool TrustedBySystem(X509Certificate top)
        {
            try
            {
                bool isApple = false;
                return new LookupInCertificateStore().CheckCertIsTrustBySystem(top, ref isApple);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 域名与证书的 DNS 备用名称或 CN 相符(支持左起一级通配符)
        /// </summary>
        private static bool MatchesHost(X509Certificate cert, string host)
        {
            var names = new List<string>();
            var altNames = cert.GetSubjectAlternativeNames();
            if (altNames != null)
            {
                // Each alternative name is a pair of type and value; only DNS-type entries are
                // kept.
                names.AddRange(altNames.Where(n => Convert.ToInt32(n[0]) == GeneralName.DnsName).Select(n => n[1].ToString()));
            }
            if (names.Count == 0)
            {
                names.AddRange(cert.SubjectDN.GetValueList(X509Name.CN));
            }
            // A null host becomes empty, which matches no wildcard because the wildcard test needs
            // a dot after at least one character.
            host = (host ?? "").Trim().ToLowerInvariant();
            foreach (var name in names.Select(n => n.ToLowerInvariant()))
            {
                // A wildcard covers exactly one left label: for *.example.com, mail.example.com
                // gives suffix .example.com and matches, while example.com gives .com and
                // a.b.example.com gives .b.example.com, and neither matches.
                if (name == host || name.StartsWith("*.") && host.IndexOf('.') > 0 && host.Substring(host.IndexOf('.')) == name.Substring(1))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
