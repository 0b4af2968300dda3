/*
 * Builds a CMS signer for a local signing certificate. The PFX is fetched with the certificate's
 * subject name as the starting password, which the call may replace through ref before the key and
 * certificates are read. If the PFX holds a single certificate, the issuer, cross and root
 * certificates that CertificateBuider returns for it are parsed and appended in that order,
 * skipping any that are null. The signer uses SHA-256.
 */
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using MimeKit.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;

namespace Rentetra.Sectigo
{
    /// <summary>
    /// 由本机证书库中签名证书的 PFX 得到签名者；证书链补上V5签发者与内置根证书
    /// </summary>
    public static class SectigoAdapter
    {
        public static CmsSigner GetSignerWithV5(CertificateInfo signCertificateInfo)
        {
            var password = signCertificateInfo.SubjectName;
            var pfx = CertificatePCL.GetPfxCertBytes(signCertificateInfo.CertAccount, signCertificateInfo.SerialNumber, signCertificateInfo.SubjectNumber, ref password);
            AsymmetricKeyParameter key;
            List<X509CertificateEntry> entries;
            if (!PKIHelper.GetKeyPairFromP12(pfx, password, out key, out entries))
            {
                throw new System.InvalidOperationException("the signing certificate's key cannot be read");
            }
            var chain = entries.Select(e => e.Certificate).ToList();
            if (chain.Count == 1)
            {
                var built = CertificateBuider.Buider(chain[0], false);
                var parser = new X509CertificateParser();
                foreach (var raw in new[] { built.Issuer, built.Cross, built.Root }.Where(r => r != null))
                {
                    chain.Add(parser.ReadCertificate(raw));
                }
            }
            return new CmsSigner(chain, key) { DigestAlgorithm = DigestAlgorithm.Sha256 };
        }
    }
}
