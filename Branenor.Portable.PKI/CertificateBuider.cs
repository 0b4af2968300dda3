/*
 * Keeps the PEM issuer certificate for authorized-seal certificates, makes a throwaway self-signed
 * ECDSA one on first read if none was set, and checks certificates against it. Buider starts at a
 * certificate and climbs through a pool made of that issuer and the trusted client roots.
 * PKIHelper.ValidateUsingParent matches each step. It records the first intermediate and the
 * self-signed root it reaches.
 */
using System.Collections.Generic;
using System.Linq;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
    /// <summary>
    /// 授权签章(V5)证书的签发者，和由它与内置根证书组成的证书链
    /// </summary>
    public static class CertificateBuider
    {
        private static string v5Issuer;

        /// <summary>
        /// V5签发者证书(PEM)。厂商的签发者证书不在代码中：未设置时为本机生成的一张不签发任何证书的自签证书，
        /// 宿主可将其设为所用API服务的签发者证书
        /// </summary>
        public static string V5Issuer
        {
            get
            {
                // Generated once and then cached; assigning null makes the next read generate a
                // new one. The empty password is the one passed to GetKeyPairFromP12 to open the
                // PKCS#12.
                if (v5Issuer == null)
                {
                    byte[] pfx = null;
                    string serial = null;
                    var error = GenerateCertificateError.None;
                    PKIHelper.GenerateDeviceCertificate("V5 Issuer (not configured)", "", ref pfx, ref serial, ref error, EncryptionAg.ECDSA);
                    v5Issuer = PKIHelper.PemWriter(PKIHelper.GetKeyPairFromP12(pfx, "").Certificate);
                }
                return v5Issuer;
            }
            set
            {
                v5Issuer = value;
            }
        }

        /// <summary>
        /// 是否为V5签发者签发的授权签章证书；verifySignature 为 true 时还须通过签名验证
        /// </summary>
        public static bool IsBuider(X509Certificate cert, bool verifySignature)
        {
            var issuer = (X509Certificate)PKIHelper.PemReader(V5Issuer);
            if (!verifySignature)
            {
                // This check looks only at names: a certificate that names the issuer's subject
                // passes even if some other key signed it.
                return cert.IssuerDN.Equivalent(issuer.SubjectDN);
            }
            return PKIHelper.ValidateUsingParent(issuer, cert);
        }

        /// <summary>
        /// 由V5签发者及内置的客户端根证书为证书建链：Issuer 为签发它的中级证书，Root 为链顶的自签根证书。
        /// 代码中没有交叉证书，Cross 始终为空
        /// </summary>
        public static CertChains Buider(X509Certificate cert, bool searchCross)
        {
            var pool = new List<X509Certificate> { (X509Certificate)PKIHelper.PemReader(V5Issuer) };
            pool.AddRange(CommCasheHelper.TrustedClientRootsByBranenor);
            var chains = new CertChains { Certificate = cert.GetEncoded() };
            var current = cert;
            // The walk stops at a self-signed certificate, at a step with no matching parent, or
            // after eight steps. For example, user → issuer → root sets Issuer at step 0 and Root
            // at step 1, and then ends because the root is self-signed. A self-signed input leaves
            // both unset.
            for (int depth = 0; depth < 8 && !IsSelfSigned(current); depth++)
            {
                var parent = pool.FirstOrDefault(p => PKIHelper.ValidateUsingParent(p, current));
                if (parent == null)
                {
                    break;
                }
                if (IsSelfSigned(parent))
                {
                    chains.Root = parent.GetEncoded();
                }
                else if (chains.Issuer == null)
                {
                    chains.Issuer = parent.GetEncoded();
                }
                current = parent;
            }
            return chains;
        }

        internal static bool IsSelfSigned(X509Certificate cert)
        {
            return PKIHelper.ValidateUsingParent(cert, cert);
        }
    }
}
