/*
 * Reads X.509 certificates with BouncyCastle and turns them into strings the app uses. These are
 * single fields from a subject DN, the address a certificate is issued for, subject fields chosen
 * by a certificate level, a private key as PEM text, and display rows for stored public
 * certificates. The three Extract*FromDN methods share ExtractCommonNameFromDN, which splits the
 * DN on commas and returns the first match of a look-behind pattern. GetCertificateEmail,
 * ServerCertInfo and GetCertPublicKeyModelList swallow errors. The DN extractors throw on a null
 * or empty DN, and AnalysisKey catches nothing.
 */
using Branenor.Portable.PKI;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Branenor.Portable.Business;
using System.Collections;
using Branenor.Portable.ViewModel;
using MimeKit.Cryptography;
using Branenor.Portable.Res;

namespace Branenor.Portable.Helper
{
    /// <summary>
    /// 证书相关操作
    /// </summary>
    public class CertificateHelper
    {
        /// <summary> 
        /// 从用户证书的信息格式（如，CN=name,OU=unit,O=org,L=city,ST=state,C=CN）中提取CN 
        /// </summary> 
        /// <param name="subjectDN">待解析字符串</param> 
        /// <returns></returns> 
        public static string ExtractCNFromDN(string subjectDN)
        {
            // The look-behind keeps the CN= prefix out of the match in either letter case, and
            // (.*) takes the rest of the comma-split segment; for "CN=name,OU=unit" the result is
            // "name".
            var reg = new Regex(@"(?<=[Cc][Nn]=)(.*)");
            return ExtractCommonNameFromDN(subjectDN, reg);
        }

        /// <summary>
        /// 从证书的信息包中获取给定邮件地址对应该的公钥证书
        /// </summary>
        /// <param name="certificate"></param>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public static string GetCertificateEmail(X509Certificate certificate, string mailAccount)
        {
            var certEmail = string.Empty;
            try
            {
                // Each entry of the returned collection is itself a collection whose items are
                // compared after lower-casing, so mailAccount must already be lower case to match;
                // the break leaves only the inner loop.
                var subAltNames = certificate.GetSubjectAlternativeNames();

                //to have a successful match - 1 of 2 scenario must occur: (since alt names will null the SN, it's one or the other)
                //1. A subject alt is equal to the email
                //2. The CN is equal to the email
                if (subAltNames != null)
                {
                    foreach (var subjectAltName in subAltNames)
                    {
                        var altNameList = subjectAltName as ICollection;
                        if (altNameList != null)
                        {
                            foreach (var item in altNameList)
                            {
                                if (item.ToString().ToLowerInvariant() == mailAccount)
                                {
                                    certEmail = mailAccount;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (string.IsNullOrEmpty(certEmail))
                {
                    // Fallback when no alternative name matched: the E= field of the subject DN.
                    // An empty DN makes ExtractEmailFromDN throw, which the catch below turns into
                    // an empty result.
                    var certEmailString = CertificateHelper.ExtractEmailFromDN(certificate.SubjectDN.ToString());
                    if (certEmailString != null && !string.IsNullOrEmpty(certificate.SubjectDN.ToString()) &&
                        certEmailString.ToLowerInvariant() == mailAccount)
                    {
                        certEmail = mailAccount;
                    }
                }
            }
            catch (Exception)
            {
                certEmail = string.Empty;
            }
            // On a match this returns mailAccount itself, not the certificate's own spelling of
            // the address; otherwise it returns an empty string.
            return certEmail;
        }

        public static string ExtractEmailFromDN(string subjectDN)
        {
            var reg = new Regex(@"(?<=[Ee]=)(.*)");
            return ExtractCommonNameFromDN(subjectDN, reg);
        }

        public static string ExtractCFromDN(string subjectDN)
        {
            var reg = new Regex(@"(?<=[Cc]=)(.*)");
            return ExtractCommonNameFromDN(subjectDN, reg);
        }

        private static string ExtractCommonNameFromDN(string subjectDN, Regex reg)
        {
            // Null and empty input both throw ArgumentNullException, so callers must guard or
            // catch.
            if (string.IsNullOrEmpty(subjectDN))
            {
                throw new ArgumentNullException("subjectDN");
            }

            string likelySubstring = "";

            // Segments are tried in DN order and the first one the pattern matches wins; with no
            // match the result is an empty string. A space left after a comma stays in the segment
            // but does not stop the unanchored pattern from matching.
            foreach (string substrings in subjectDN.Split(','))
            {
                var reged = reg.Matches(substrings);
                if (reged.Count > 0)
                {
                    likelySubstring = reged[0].Value;
                    break;
                }
            }

            return likelySubstring;
        }

        /// <summary>
        /// 获取证书信息
        /// </summary>
        /// <param name="certbuff"></param>
        /// <param name="level"></param>
        /// <param name="certO"></param>
        /// <param name="certCN"></param>
        /// <param name="OU"></param>
        /// <param name="orgType"></param>
        /// <param name="regNo"></param>
        public static void ServerCertInfo(byte[] certbuff, int level, ref string certO, ref string certCN, ref string OU, ref string orgType, ref string regNo)
        {
            if (certbuff == null)
            {
                return;
            }
            try
            {
                var certParser = new X509CertificateParser();
                var cert = certParser.ReadCertificate(certbuff);

                // Turns the certificate subject into a field-name dictionary that the switch reads
                // through GetCertFieldValue.
                var certObject = CertificateUtil.AnalysisCertificateSubject(cert);

                // Only levels 2, 3 and 4 set anything, each writing its own subset of the ref
                // outputs and leaving the rest as the caller passed them; any other level changes
                // nothing.
                switch (level)
                {
                    case 4:
                        certO = GetCertFieldValue(certObject, "O");
                        orgType = GetCertFieldValue(certObject, "BUSINESSCATEGORY");
                        regNo = GetCertFieldValue(certObject, "SERIALNUMBER");
                        break;
                    case 3:
                        ////如果是3级证书，那么只有2中情况：1.为个人证书，那么CN=邮箱，如果为SAN中的邮箱地址则实质上是公共邮箱；2.为组织证书，那么CN=组织名称
                        certO = GetCertFieldValue(certObject, "O");
                        break;
                    case 2:
                        var cgEMAILADDRESS = GetCertFieldValue(certObject, "EMAILADDRESS");
                        var cgCN = GetCertFieldValue(certObject, "CN");
                        // CN is reported only when it differs from the email address field; when
                        // both hold the same text, certCN keeps its incoming value.
                        if (cgCN != cgEMAILADDRESS)
                        {
                            certCN = cgCN;
                        }
                        break;
                }
            }
            catch
            {
                // A parse or lookup failure leaves the ref outputs as they stood when it happened,
                // so level 4 can return with only some fields set.
                return;
            }
        }
        public static string GetCertFieldValue(Dictionary<String, String> names, string field)
        {
            // A missing key yields an empty string, so callers cannot tell an absent field from an
            // empty one.
            if (names.ContainsKey(field))
            {
                return names[field];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 解析密钥对的私钥
        /// </summary>
        /// <param name="bytePfx"></param>
        /// <param name="passWord"></param>
        /// <returns></returns>
        public static string AnalysisKey(byte[] bytePfx, string passWord)
        {
            var ms = new MemoryStream(bytePfx);
            Pkcs12Store pkcs = PKIHelper.LoadPkcs12(ms, passWord);
            var keyName = "";
            // Takes the first alias, in the store's enumeration order, that is a key entry holding
            // a private key; entries with only a certificate or a public key are skipped.
            foreach (string name in pkcs.Aliases)
            {
                if (pkcs.IsKeyEntry(name) && pkcs.GetKey(name).Key.IsPrivate)
                {
                    keyName = name;
                    break;
                }
            }
            return PKIHelper.PemWriter(pkcs.GetKey(keyName).Key);
        }

        /// <summary>
        /// 获取根据MLA账号获取该邮箱下所有的已下载的公钥证书和对应的私钥KEY
        /// </summary>
        /// <param name="mailAddress"></param>
        /// <returns></returns>
        public static List<CertPublicKeyModel> GetCertPublicKeyModelList(string mailAddress)
        {
            var certPublicKeyModelList = new List<CertPublicKeyModel>();
            try
            {
                // A null result from the data layer is treated the same as an empty list.
                var certPublicKeyListSource = BusinessFactory.GetInstance<CertPublicKeyBLL>().GetAllCertByEmail(mailAddress) ?? new List<Model.CertPublicKeyInfo>();
                if (certPublicKeyListSource.Count <= 0)
                {
                    return certPublicKeyModelList;
                }

                foreach (var item in certPublicKeyListSource)
                {
                    //转化数据到界面显示Model中
                    var x509Certificate = (new X509CertificateParser()).ReadCertificate(item.Raw);
                    var thumbPrint = x509Certificate.GetFingerprint() ?? string.Empty;
                    var issuer = x509Certificate.IssuerDN.ToString() ?? string.Empty;
                    var subject = x509Certificate.SubjectDN.ToString() ?? string.Empty;
                    var endDate = x509Certificate.NotAfter.ToString() ?? string.Empty;
                    var san = CertificateUtil.GetSAN(x509Certificate);
                    var strSan = string.Empty;
                    if (san != null)
                    {
                        strSan = string.Join(",", san);
                    }
                    // Every display string carries a localized label prefix, and KmImage names an
                    // icon only for entries flagged IsPrivateKM.
                    certPublicKeyModelList.Add(new CertPublicKeyModel
                    {
                        CerEmail = item.CerEmail,
                        Raw = item.Raw,
                        ThumbPrint = $"{AppResource.指纹}: {thumbPrint}",
                        Subject = $"{AppResource.主题}: {subject}",
                        Issuer = $"{AppResource.颁发者}: {issuer}",
                        AfterDate = $"{AppResource.到期日}: {endDate}",
                        SAN = $"SAN: {strSan}",
                        KmImage = item.IsPrivateKM ? "ekms.png" : "",
                    });
                }
            }
            catch (Exception)
            {

            }
            return certPublicKeyModelList;
        }
    }
}
