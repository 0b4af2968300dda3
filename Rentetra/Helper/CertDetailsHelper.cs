/*
 * Turns a certificate into rows of title and content for the certificate details page. Each public
 * method either parses a model's Raw bytes with BouncyCastle or takes an already parsed
 * certificate, then passes it to Rows. Rows adds subject, issuer, serial number, validity,
 * signature algorithm, public key algorithm OID, e-mail addresses and SHA-1 fingerprint, in that
 * order. Add drops any row whose content is null or empty, so the list can be shorter than the
 * full set. InitCertInfo also puts the certificate account row first.
 */
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Model;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace Rentetra.Helper
{
    /// <summary>
    /// 证书详情页的行：每项为一行标题和一行内容(CertItemShowCell)
    /// </summary>
    public class CertDetailsHelper
    {
        /// <summary>
        /// 自己的证书：证书账户与证书各项
        /// </summary>
        public List<CertItemShowModel> InitCertInfo(CertificateInfo certificateInfo)
        {
            var items = new List<CertItemShowModel>();
            Add(items, "证书账户", certificateInfo.CertAccount);
            items.AddRange(Rows(Parse(certificateInfo.Raw), null));
            return items;
        }

        public List<CertItemShowModel> InitCertPKInfo(CertificateInfo certificateInfo)
        {
            return Rows(Parse(certificateInfo.Raw), null);
        }

        public List<CertItemShowModel> InitCertPKInfo(CertPublicKeyInfo certificateInfo)
        {
            return Rows(Parse(certificateInfo.Raw), null);
        }

        public List<CertItemShowModel> InitCertPKInfo(SignCertPublicKeyInfo certificateInfo)
        {
            return Rows(Parse(certificateInfo.Raw), null);
        }

        /// <summary>
        /// 邮件签名者的证书，序列号按调用方给的文本显示
        /// </summary>
        public List<CertItemShowModel> InitMailDetailCert(X509Certificate cert, string serialNumber)
        {
            return Rows(cert, serialNumber);
        }

        private static X509Certificate Parse(byte[] raw)
        {
            return new X509CertificateParser().ReadCertificate(raw);
        }

        private static List<CertItemShowModel> Rows(X509Certificate cert, string serialNumber)
        {
            var items = new List<CertItemShowModel>();
            Add(items, "使用者", cert.SubjectDN.ToString());
            Add(items, "颁发者", cert.IssuerDN.ToString());
            // A non-null serialNumber from the caller is shown as given. Otherwise the serial is
            // written as uppercase hex of its unsigned bytes, so a serial of 255 becomes FF rather
            // than 00FF.
            Add(items, "序列号", serialNumber ?? Hex.ToHexString(cert.SerialNumber.ToByteArrayUnsigned()).ToUpperInvariant());
            Add(items, "有效期", cert.NotBefore.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") + " - " + cert.NotAfter.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
            Add(items, "签名算法", cert.SigAlgName);
            Add(items, "公钥", cert.SubjectPublicKeyInfo.Algorithm.Algorithm.Id);
            // E-mail addresses come from the subject's EmailAddress attributes plus any subject
            // alternative names of type rfc822Name. Each alternative name is a list whose first
            // item is the name type and whose second item is the value.
            var emails = cert.SubjectDN.GetValueList(X509Name.EmailAddress).ToList();
            var altNames = cert.GetSubjectAlternativeNames();
            if (altNames != null)
            {
                emails.AddRange(altNames.Where(n => System.Convert.ToInt32(n[0]) == GeneralName.Rfc822Name).Select(n => n[1].ToString()));
            }
            // Distinct removes an address that appears in both the subject and the alternative
            // names.
            Add(items, "电子邮箱", string.Join(", ", emails.Distinct()));
            // The fingerprint is the SHA-1 hash of the whole encoded certificate, written as
            // uppercase hex.
            Add(items, "指纹", Hex.ToHexString(Branenor.Portable.PKI.PKIHelper.ComputeHash(cert.GetEncoded(), "sha1")).ToUpperInvariant());
            return items;
        }

        private static void Add(List<CertItemShowModel> items, string title, string content)
        {
            if (!string.IsNullOrEmpty(content))
            {
                items.Add(new CertItemShowModel { CertItemTitle = title, CertItemContent = content });
            }
        }
    }

    /// <summary>
    /// 证书详情的一行
    /// </summary>
    public class CertItemShowModel
    {
        public string CertItemTitle { get; set; }

        public string CertItemContent { get; set; }
    }
}
