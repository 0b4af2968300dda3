/*
 * Plain data holders for a certificate chain: the internal class carries strings for the subject
 * ID and the cross, issuer and root entries, and the public class holds the same links as raw byte
 * arrays.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.IO;

namespace Branenor.Portable.PKI
{
    internal class CertificateChain
    {
        public string IssuerSubjectID { set; get; }

        public string Cross { set; get; }

        public string Issuer { set; get; }

        public string Root { set; get; }
    }

    /// <summary>
    /// 证书链
    /// </summary>
    public class CertChains
    {
        public byte[] Certificate { set; get; }

        public byte[] Cross { set; get; }

        public byte[] Issuer { set; get; }

        public byte[] Root { set; get; }
    }
}
