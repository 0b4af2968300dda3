/*
 * Static helpers read fields and extensions from BouncyCastle X.509 certificates: SAN domain
 * matching, CRL, OCSP, AIA and TSA locations, key identifiers, policy-based levels, a subject
 * attribute map and key-usage classification. Most extension readers call GetExtensionValue, which
 * strips the extension's OCTET STRING wrapper and parses the inner ASN.1 value.
 * GetStringFromGeneralName then turns an implicitly tagged GeneralName into UTF-8 text.
 * CheckSSLContainsDomainInSAN builds on GetSAN, and AnalysisCertificateSubject feeds
 * AddCertSubjectDic. Many readers return null when an extension is absent and an empty string when
 * parsing throws. No state is kept between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Branenor.Portable.Common.Enum;
using MimeKit.Cryptography;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.PKI
{
    /// <summary>
    /// 证书核心类
    /// </summary>
    public static class CertificateUtil
    {
        /// <summary>
        /// 检查SSL证书的SAN中是否包含该域名
        /// </summary>
        /// <param name="baseCert"></param>
        /// <param name="currentServerDomain"></param>
        /// <returns></returns>
        public static bool CheckSSLContainsDomainInSAN(X509Certificate baseCert, string currentServerDomain)
        {
            // GetSAN lowercases every entry and returns an empty list when the extension is
            // missing or unreadable, so the loop then finds nothing and the result is false.
            var listSan = GetSAN(baseCert);
            bool IsContains = false;
            foreach (string item in listSan)
            {
                // A wildcard entry is decided only by the suffix test below; when that test fails,
                // continue skips the exact comparison, so "*.example.com" is never compared to the
                // domain literally.
                if (item.Contains("*."))
                {
                    int astInt = item.IndexOf("*.");
                    // Keeps the text after the first "*.", e.g. "*.example.com" gives
                    // "example.com".
                    string san = item.Substring(astInt + 2, item.Length - (astInt + 2));

                    // The domain must be longer than ".suffix", end with it and add exactly one
                    // label. "a.example.com" matches, while "x.y.example.com" and "example.com" do not.
                    if (currentServerDomain.Length > san.Length + 1 && currentServerDomain.Substring(currentServerDomain.Length - san.Length - 1, san.Length + 1) == "." + san
                        && currentServerDomain.IndexOf('.') == currentServerDomain.Length - san.Length - 1)
                    {
                        IsContains = true;
                        break;
                    }
                    else
                        continue;
                }

                // A non-wildcard entry must equal the domain string exactly as it was passed; the
                // SAN side is already lowercase.
                if (item == currentServerDomain)
                {
                    IsContains = true;
                    break;
                }
            }

            return IsContains;
        }

        public static bool IsSM2(byte[] certRaw)
        {
            // Parses the raw bytes with BouncyCastle and hands the result to the certificate
            // overload below.
            X509CertificateParser _parser = new X509CertificateParser();
            X509Certificate _cert = _parser.ReadCertificate(certRaw);
            return IsSM2(_cert);
        }

        public static bool IsSM2(X509Certificate cert)
        {
            // The comparison is an exact match on the signature algorithm OID string, so the key
            // type is not inspected; no certificate (a mail not signed) is not SM2.
            return cert?.SigAlgOid == "1.2.156.10197.1.501";
        }

        public static bool IsVP(byte[] certRaw)
        {
            X509CertificateParser _parser = new X509CertificateParser();
            X509Certificate _cert = _parser.ReadCertificate(certRaw);
            // A null parse result counts as not matching.
            if (_cert == null)
            {
                return false;
            }
            // IssuerName stays empty when the issuer has no CN, so such certificates return false;
            // otherwise only the first CN value is compared, exactly and case-sensitively.
            string IssuerName = "";
            if (_cert.IssuerDN != null)
            {
                var names = _cert.IssuerDN.GetValueList(X509Name.CN);
                if (names != null && names.Count > 0)
                    IssuerName = names[0].ToString();
            }
            return IssuerName == "BraneNor Secure Email CA  [Run by the Issuer]";
        }

        /// <summary>
        /// Gets the CRLURL.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns></returns>
        public static string GetCRLURL(X509Certificate certificate)
        {
            try
            {
                Asn1Object obj;
                // The returned value is already the parsed CRLDistributionPoints sequence, or null
                // when the extension is absent or unreadable.
                obj = GetExtensionValue(certificate, X509Extensions.CrlDistributionPoints.Id);
                if (obj == null)
                {
                    return null;
                }
                CrlDistPoint dist = CrlDistPoint.GetInstance(obj);
                DistributionPoint[] dists = dist.GetDistributionPoints();

                foreach (DistributionPoint p in dists)
                {
                    DistributionPointName distributionPointName = p.DistributionPointName;
                    // Points named relative to the issuer carry no full GeneralNames to search, so
                    // they are skipped.
                    if (distributionPointName.PointType != DistributionPointName.FullName)
                    {
                        continue;
                    }
                    GeneralNames generalNames = (GeneralNames)distributionPointName.Name;
                    GeneralName[] names = generalNames.GetNames();

                    foreach (var item in names)
                    {
                        // The first URI of the first full-name point is returned; other name
                        // kinds, such as directory names, are ignored.
                        if (item.TagNo == GeneralName.UniformResourceIdentifier)
                        {
                            DerIA5String s = DerIA5String.GetInstance((Asn1TaggedObject)item.ToAsn1Object(), false);
                            return s.GetString();
                        }
                    }
                }
            }
            catch
            {
                // A parse error gives an empty string, which callers can tell apart from null for
                // an absent extension or no URI.
                return string.Empty;
            }
            return null;
        }

        /// <summary>
        /// 获取证书透明度(CT)扩展
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static byte[] GetCT(X509Certificate certificate)
        {
            // Returns the DER encoding of the extension's inner value rather than the wrapping
            // OCTET STRING, or null when the extension is absent or unreadable.
            Asn1Object obj = GetExtensionValue(certificate, "1.3.6.1.4.1.11129.2.4.2");

            if (obj != null)
                return obj.GetEncoded();

            return null;
        }

        public static string GetAIAURL(X509Certificate certificate)
        {
            string url = null;
            try
            {
                Asn1Object obj;
                obj = GetExtensionValue(certificate, X509Extensions.AuthorityInfoAccess.Id);

                if (obj == null)
                {
                    return null;
                }
                // A malformed AIA sequence makes GetInstance throw, and the catch turns that into
                // an empty string.
                AuthorityInformationAccess aia = AuthorityInformationAccess.GetInstance(obj);
                AccessDescription[] Descriptions = aia.GetAccessDescriptions();

                foreach (var item in Descriptions)
                {
                    // Takes the first caIssuers access description; for a URI location, Name is a
                    // string type, so ToString yields the URL text.
                    if (item.AccessMethod.Id == "1.3.6.1.5.5.7.48.2")
                    {
                        url = item.AccessLocation.Name.ToString();
                        break;
                    }
                }
                // Without a caIssuers entry the result falls back to the hex of the whole encoded
                // Authority Key Identifier extension, so callers may receive an identifier string
                // rather than a URL; if that lookup fails, the catch returns an empty string.
                if (url == null)
                {
                    string authorityKey = Hex.ToHexString(certificate.GetExtensionValue(X509Extensions.AuthorityKeyIdentifier).GetEncoded());
                    url = authorityKey;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }

            return url;
        }

        /// <summary>
        /// Gets the OCSPURL.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns></returns>
        public static string GetOCSPURL(X509Certificate certificate)
        {
            try
            {
                Asn1Object obj;
                obj = GetExtensionValue(certificate, X509Extensions.AuthorityInfoAccess.Id);

                if (obj == null)
                {
                    return null;
                }
                // Walks the AIA SEQUENCE by hand rather than through AuthorityInformationAccess;
                // if the value is not a sequence, the cast throws and the result is an empty
                // string.
                Asn1Sequence accessDescriptions = (Asn1Sequence)obj;
                for (int i = 0; i < accessDescriptions.Count; i++)
                {
                    Asn1Sequence accessDescription = (Asn1Sequence)accessDescriptions[i];
                    // Only two-element pairs whose method OID is id-ad-ocsp are used, and the
                    // first match returns at once, so later OCSP entries are never read.
                    if (accessDescription.Count != 2 || !(accessDescription[0] is DerObjectIdentifier) || !((DerObjectIdentifier)accessDescription[0]).Id.Equals("1.3.6.1.5.5.7.48.1"))
                    {
                        continue;
                    }
                    // The location is read as an implicitly tagged GeneralName, so a URI's bytes
                    // come back as plain text.
                    string stringFromGeneralName = GetStringFromGeneralName((Asn1Object)accessDescription[1]);
                    if (stringFromGeneralName == null)
                    {
                        return "";
                    }
                    return stringFromGeneralName;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return null;
        }

        /// <summary>
        /// 获取颁发机构密钥标识符 aki
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static string GetAuthrityKeyID(X509Certificate certificate)
        {
            try
            {
                // Hexes the DER of the extension's OCTET STRING, headers included, and keeps the
                // last 40 hex digits (20 bytes). A key-ID-only AKI, 04 18 30 16 80 14 followed by
                // a 20-byte key, is 26 bytes or 52 digits, so its last 40 digits are exactly the
                // key ID.
                string extensionHex = Hex.ToHexString(certificate.GetExtensionValue(X509Extensions.AuthorityKeyIdentifier).GetEncoded());
                // Encodings longer than 64 digits (32 bytes), such as ones that also carry an
                // issuer name and serial, give an empty string; those of 40 digits or fewer are
                // returned whole.
                if (extensionHex.Length > 64)
                {
                    return string.Empty;
                }
                if (extensionHex.Length <= 40)
                {
                    return extensionHex;
                }
                return extensionHex.Substring(extensionHex.Length - 40, 40);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取颁发机构密钥标识符 aki
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static string GetAuthrityKey(X509Certificate certificate, ref int keytype)
        {
            try
            {
                Asn1OctetString os;
                os = certificate.GetExtensionValue(X509Extensions.AuthorityKeyIdentifier);
                if (os == null)
                {
                    return string.Empty;
                }
                // The extension octets hold the AuthorityKeyIdentifier SEQUENCE, which is parsed
                // here into its three optional fields.
                AuthorityKeyIdentifier authorityKey = AuthorityKeyIdentifier.GetInstance(Asn1Sequence.GetInstance(os.GetOctets()));

                byte[] keyId = authorityKey.GetKeyIdentifier();
                GeneralNames authorityCertIssuer = authorityKey.AuthorityCertIssuer;
                BigInteger authorityCertSerialNumber = authorityKey.AuthorityCertSerialNumber;

                // Precedence is key ID (keytype 1), then serial number (3), then issuer name (2).
                // keytype is written only on these branches, so an absent extension, an empty
                // identifier or an exception before the assignment leaves the caller's value
                // unchanged.
                if (keyId != null)
                {
                    keytype = 1;
                    return Hex.ToHexString(keyId);
                }
                else if (authorityCertSerialNumber != null)
                {
                    keytype = 3;
                    // BigInteger.ToByteArray is two's complement, so serial 255 comes out as
                    // "00ff".
                    return Hex.ToHexString(authorityCertSerialNumber.ToByteArray());
                }
                else if (authorityCertIssuer != null)
                {
                    keytype = 2;
                    // Only the first GeneralName is read, and it is cast as a directory name; if
                    // it is any other kind, the catch returns null with keytype already set to 2.
                    X509Name x509name = (X509Name)authorityCertIssuer.GetNames()[0].Name;
                    var oids = x509name.GetOidList();
                    var values = x509name.GetValueList();
                    string organization = string.Empty;
                    for (int i = 0; i < oids.Count; i++)
                    {
                        if (oids[i].ToString() == "2.5.4.3")
                        {
                            return values[i].ToString();
                        }
                        if (oids[i].ToString() == "2.5.4.10")
                        {
                            organization = values[i].ToString();
                        }
                    }
                    if (!string.IsNullOrEmpty(organization))
                    {
                        return organization;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取使用者密钥标识符 ski
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static string GetSubjectKeyID(X509Certificate certificate)
        {
            try
            {
                // Uses the same trimming as GetAuthrityKeyID: a 20-byte SKI is 04 16 04 14
                // followed by the key, 24 bytes or 48 digits, and its last 40 digits are the key
                // itself.
                string extensionHex = Hex.ToHexString(certificate.GetExtensionValue(X509Extensions.SubjectKeyIdentifier).GetEncoded());
                if (extensionHex.Length > 64)
                {
                    return string.Empty;
                }
                if (extensionHex.Length <= 40)
                {
                    return extensionHex;
                }
                return extensionHex.Substring(extensionHex.Length - 40, 40);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取TSAURL
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static string GetTSAURL(X509Certificate certificate)
        {
            // Reads the raw extension octets directly rather than through GetExtensionValue, so an
            // absent extension returns null before any parsing.
            Asn1OctetString extensionValue = certificate.GetExtensionValue(new DerObjectIdentifier("1.2.840.113583.1.1.9.1"));
            if (extensionValue == null)
            {
                return null;
            }

            byte[] bytes = extensionValue.GetOctets();
            if (bytes == null)
            {
                return null;
            }

            try
            {
                Asn1Object value = Asn1Object.FromByteArray(bytes);
                // An extra OCTET STRING layer, if present, is peeled off once, so the wrapped and
                // unwrapped forms parse the same way.
                if (value is DerOctetString)
                {
                    value = Asn1Object.FromByteArray(((DerOctetString)value).GetOctets());
                }
                // Element 1 of the SEQUENCE is read as an implicitly tagged GeneralName and
                // element 0 is not used; any parse error returns an empty string.
                return GetStringFromGeneralName(Asn1Sequence.GetInstance(value)[1].ToAsn1Object());
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取证书附加信息
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static List<string> GetSAN(X509Certificate certificate)
        {
            List<string> san = new List<string>();

            try
            {
                // Casting a null result leaves derValue null, so a missing extension throws on
                // Count and the catch returns the empty list.
                Asn1Sequence derValue = (Asn1Sequence)GetExtensionValue(certificate, X509Extensions.SubjectAlternativeName.Id);

                for (int i = 0; i < derValue.Count; i++)
                {
                    Asn1Object item = derValue[i].ToAsn1Object();
                    // Each GeneralName's content bytes are decoded as UTF-8 and lowercased; an
                    // entry that cannot be read ends the loop, and only the entries added before
                    // it are kept.
                    san.Add(GetStringFromGeneralName(item).ToLowerInvariant());
                }
            }
            catch { }

            return san;
        }

        /// <summary>
        /// The certificate hands back the extension as an OCTET STRING, which is DER-encoded, read
        /// back and unwrapped, and its octets are parsed as one ASN.1 object. A missing extension
        /// or any parse error gives null, which the public readers treat as not present.
        /// </summary>
        private static Asn1Object GetExtensionValue(X509Certificate cert, string oid)
        {
            try
            {
                var octs = cert.GetExtensionValue(new DerObjectIdentifier(oid)).GetDerEncoded();
                if (octs == null)
                {
                    return null;
                }

                Asn1InputStream aIn1 = new Asn1InputStream(new MemoryStream(octs));
                Asn1InputStream aIn2 = new Asn1InputStream(new MemoryStream(((Asn1OctetString)aIn1.ReadObject()).GetOctets()));
                Asn1Object result = aIn2.ReadObject();
                return result;
            }
            catch { return null; }
        }

        /// <summary>
        /// Treats the GeneralName as an implicitly tagged object and reads its content octets, so
        /// for IA5String forms (DNS name, URI, email) the bytes decode directly to the text; the
        /// cast throws for anything that is not a tagged object.
        /// </summary>
        private static string GetStringFromGeneralName(Asn1Object names)
        {
            var octs = Asn1OctetString.GetInstance((Asn1TaggedObject)names, false).GetOctets();
            return Encoding.UTF8.GetString(octs, 0, octs.Length);
        }

        public static string GetCertificatePolicyId(X509Certificate cert, int certificatePolicyPos, int policyIdentifierPos)
        {
            try
            {
                // Get all extension values.
                byte[] values = cert.GetExtensionValue(X509Extensions.CertificatePolicies).GetOctets();

                if (values == null)
                {
                    return string.Empty;
                }

                // seq is the Certificate Policies SEQUENCE, with one PolicyInformation per
                // element.
                Asn1Sequence seq = (Asn1Sequence)new Asn1InputStream(new MemoryStream(values)).ReadObject();

                // Check if request certificate policy position is present.
                if (seq.Count <= certificatePolicyPos)
                {
                    return string.Empty;
                }

                // The selected PolicyInformation is wrapped on its own, so the array below has one
                // element and only policyIdentifierPos 0 yields an OID; e.g. positions 1 and 0
                // return the second policy's OID.
                CertificatePolicies certificatePolicies = new CertificatePolicies(PolicyInformation.GetInstance(seq[certificatePolicyPos]));

                // Check if request policy identifier position is present.
                if (certificatePolicies.GetPolicyInformation().Length <= policyIdentifierPos)
                {
                    return string.Empty;
                }

                return certificatePolicies.GetPolicyInformation()[policyIdentifierPos].PolicyIdentifier.Id;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取标准证书级别,需要根据证书算法类型判断证书级别
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static int GetBraneNorLevel(X509Certificate cert, out CertAlgType certAlgType)
        {
            // certAlgType changes only when a matching policy OID is found, so the level 5 and
            // level 1 outcomes keep RSA_Certificate.
            certAlgType = CertAlgType.RSA_Certificate;
            // The two lists run in parallel: the suffixes .11 to .14 map to levels 1 to 4 in both.
            string[] braneNorOidsSign = new string[]
            {
                "1.3.6.1.4.1.50775.11",
                "1.3.6.1.4.1.50775.12",
                "1.3.6.1.4.1.50775.13",
                "1.3.6.1.4.1.50775.14"
            };

            string[] BraneNorOidsEncryt = new string[]
            {
                "1.2.156.150570.11",
                "1.2.156.150570.12",
                "1.2.156.150570.13",
                "1.2.156.150570.14"
            };

            try
            {
                // The issuer-name and parent-signature test runs first and returns 5 whatever the
                // policies say; an exception inside it falls into the catch and yields 1.
                if (cert.IssuerDN.ToString().Contains("BraneNor Secure Email CA") && PKIHelper.ValidateUsingParent(CommCasheHelper.V5Issuer, cert))
                {
                    return 5;
                }

                // Get all extension values.
                byte[] values = cert.GetExtensionValue(X509Extensions.CertificatePolicies).GetOctets();
                if (values == null)
                {
                    return 1;
                }

                Asn1Sequence seq = (Asn1Sequence)new Asn1InputStream(new MemoryStream(values)).ReadObject();
                // Check if request certificate policy position is present.
                if (seq.Count == 0)
                {
                    return 1;
                }

                // Each element is one PolicyInformation wrapped on its own, so the inner loop runs
                // once per policy; policies are checked in certificate order, and the first one
                // found in either list decides.
                foreach (var cp in seq)
                {
                    CertificatePolicies certificatePolicies = new CertificatePolicies(PolicyInformation.GetInstance(cp));
                    if (certificatePolicies.GetPolicyInformation().Length == 0)
                    {
                        continue;
                    }
                    foreach (PolicyInformation content in certificatePolicies.GetPolicyInformation())
                    {
                        string oid = content.PolicyIdentifier.Id;
                        if (braneNorOidsSign.Contains(oid) || BraneNorOidsEncryt.Contains(oid))
                        {
                            int CertLevel = 1;
                            // OIDs from the first list set RSA_Sign_Certificate and OIDs from the
                            // second set SM2_Sign_Certificate; e.g. 1.2.156.150570.13 gives level
                            // 3 with SM2_Sign_Certificate.
                            switch (oid)
                            {
                                case "1.2.156.150570.11":
                                    certAlgType = CertAlgType.SM2_Sign_Certificate;
                                    CertLevel = 1;
                                    break;
                                case "1.3.6.1.4.1.50775.11":
                                    certAlgType = CertAlgType.RSA_Sign_Certificate;
                                    CertLevel = 1;
                                    break;
                                case "1.2.156.150570.12":
                                    certAlgType = CertAlgType.SM2_Sign_Certificate;
                                    CertLevel = 2;
                                    break;
                                case "1.3.6.1.4.1.50775.12":
                                    certAlgType = CertAlgType.RSA_Sign_Certificate;
                                    CertLevel = 2;
                                    break;
                                case "1.2.156.150570.13":
                                    certAlgType = CertAlgType.SM2_Sign_Certificate;
                                    CertLevel = 3;
                                    break;
                                case "1.3.6.1.4.1.50775.13":
                                    certAlgType = CertAlgType.RSA_Sign_Certificate;
                                    CertLevel = 3;
                                    break;
                                case "1.2.156.150570.14":
                                    certAlgType = CertAlgType.SM2_Sign_Certificate;
                                    CertLevel = 4;
                                    break;
                                case "1.3.6.1.4.1.50775.14":
                                    certAlgType = CertAlgType.RSA_Sign_Certificate;
                                    CertLevel = 4;
                                    break;
                                default:
                                    certAlgType = CertAlgType.RSA_Certificate;
                                    CertLevel = 1;
                                    break;
                            }
                            return CertLevel;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // A missing or empty policies extension, no matching OID or any error all give the
                // lowest level, 1.
                return 1;
            }

            return 1;
        }

        /// <summary>
        /// 获取SSL证书级别--EV是最高级
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static int GetSSLLevel(X509Certificate cert)
        {
            // The array order matches the levels assigned below: 2.23.140.1.2.1 is 1,
            // 2.23.140.1.2.3 is 2, 2.23.140.1.2.2 is 3, and 2.23.140.1.1 is 4, the highest.
            string[] sslOids = new string[]
            {
                "2.23.140.1.2.1",
                "2.23.140.1.2.3",
                "2.23.140.1.2.2",
                "2.23.140.1.1"
            };

            try
            {
                // Get all extension values.
                byte[] values = cert.GetExtensionValue(X509Extensions.CertificatePolicies).GetOctets();

                if (values == null)
                {
                    return -1;
                }

                Asn1Sequence seq = (Asn1Sequence)new Asn1InputStream(new MemoryStream(values)).ReadObject();
                // Check if request certificate policy position is present.
                if (seq.Count == 0)
                {
                    return -1;
                }

                // The first policy found in the table decides, not the highest level present; e.g.
                // policies [an unlisted OID, 2.23.140.1.2.2, 2.23.140.1.1] give 3.
                foreach (var cp in seq)
                {
                    CertificatePolicies certificatePolicies = new CertificatePolicies(PolicyInformation.GetInstance(cp));
                    if (certificatePolicies.GetPolicyInformation().Length == 0)
                    {
                        continue;
                    }
                    foreach (PolicyInformation content in certificatePolicies.GetPolicyInformation())
                    {
                        string oid = content.PolicyIdentifier.Id;
                        if (sslOids.Contains(oid))
                        {
                            int SSL_Level = -1;
                            switch (oid)
                            {
                                case "2.23.140.1.2.1": SSL_Level = 1;
                                    break;
                                case "2.23.140.1.2.3": SSL_Level = 2;
                                    break;
                                case "2.23.140.1.2.2": SSL_Level = 3;
                                    break;
                                case "2.23.140.1.1": SSL_Level = 4;
                                    break;
                                default:
                                    SSL_Level = -1;
                                    break;
                            }
                            return SSL_Level;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // -1 means no policies extension, no recognised policy or a parse error.
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// 从X509证书中解析出需要的cert
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static Dictionary<string, string> AnalysisCertificateSubject(X509Certificate cert)
        {
            var subjects = new Dictionary<string, string>();
            // The OID and value lists run in parallel, in the order the attributes appear in the
            // subject name.
            var oids = cert.CertificateStructure.Subject.GetOidList();
            var values = cert.CertificateStructure.Subject.GetValueList();
            for (int i = 0; i < oids.Count; i++)
            {
                DerObjectIdentifier objectIdentifier = new DerObjectIdentifier(oids[i].ToString());
                bool hasFind = false;
                foreach (var item in X509Name.DefaultLookup)
                {
                    string key = item.Key.ToString();
                    string oidStr = item.Value.ToString();
                    if (oids[i].ToString() == oidStr)
                    {
                        AddCertSubjectDic(key.ToUpperInvariant(), values[i].ToString(), subjects);
                        hasFind = true;
                        break;
                    }
                }

                // OIDs missing from the lookup are keyed by their dotted string.
                if (!hasFind)
                {
                    AddCertSubjectDic(oids[i].ToString(), values[i].ToString(), subjects);
                }
            }
            return subjects;
        }
        /// <summary>
        /// 向dic中补充具体信息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="subjects"></param>
        /// 修改说明:由于一般国外的证书一般都会这样，一个机构可能颁发两种证书，ssl证书和身份证书，这个单位的名字是一样的，但是证书的使用目的是不同的，
        /// 一般ssl证书放置在subject的后面,身份证书的放置在cacert的前面，但是当时选择公用已有的身份证书进行签发的时候就认为身份证书是正确的，但是这样做是不全面的
        /// 所以改为dic体系，当后面出现相同字符的字段时直接添加到之前的字段前面，最终使得dic中保留的是从前到后的记录，这样可以尽量全面地获取被签发者信息
        private static void AddCertSubjectDic(string key, string value, Dictionary<string, string> subjects)
        {
            // Repeated keys keep every value with the newest first: OU=A followed by OU=B stores
            // "B,A".
            if (!subjects.ContainsKey(key))
            {
                subjects.Add(key, value);
            }
            else
            {
                subjects[key] = value + "," + subjects[key];
            }
        }

        public static CertUsableType GetCertificateUsableType(X509Certificate certificate)
        {
            // The key usage flags come from MimeKit's extension method on the BouncyCastle
            // certificate.
            X509KeyUsageFlags keyUsageFlags = certificate.GetKeyUsageFlags();
            var certUsableType = CertUsableType.None;
            if (keyUsageFlags == X509KeyUsageFlags.None)
            {
                return certUsableType;
            }
            else if (keyUsageFlags.HasFlag(X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DigitalSignature))
            {
                certUsableType = CertUsableType.ALL;
            }
            else if (keyUsageFlags.HasFlag(X509KeyUsageFlags.KeyEncipherment))
            {
                certUsableType = CertUsableType.Encipher;
            }
            else if (keyUsageFlags.HasFlag(X509KeyUsageFlags.DigitalSignature))
            {
                certUsableType = CertUsableType.Signature;
            }
            return certUsableType;
        }
    }
}
