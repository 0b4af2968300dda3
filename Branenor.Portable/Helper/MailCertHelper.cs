/*
 * Stores and queries the public certificates used for mail encryption and signing, and turns
 * certificate trust levels into display text and image names. The save methods derive lookup keys
 * from each certificate: an upper-case serial, an MD5 of its encoding, a lower-case subject key
 * identifier and a thumbprint. They then pass the certificate to the AddEncryptCert overloads or
 * the signing-certificate store, which look up a record by MD5 and email before adding or updating
 * it. Static lock objects keep that lookup-then-write sequence from running concurrently within
 * this process. Encryption-algorithm helpers record what each contact's signature advertises as a
 * '|'-joined string of names, and later choose a cipher that every recipient supports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using MimeKit.Cryptography;
using EncryptionAlgorithm = MimeKit.Cryptography.EncryptionAlgorithm;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Asn1.X509;
using Rentetra.SDK.Enum;
using Org.BouncyCastle.X509.Extension;
using Org.BouncyCastle.Security;
using Branenor.Portable.Business;
using MimeKit;
using System.Net.Http.Headers;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Newtonsoft.Json.Linq;
using Branenor.Portable.Common;
using Branenor.Portable.Res;
using Newtonsoft.Json;

namespace Branenor.Portable.Helper
{
    public class MailCertHelper
    {
        /// <summary>
        /// Shared by both AddEncryptCert overloads, so a lookup and the add or update that follows
        /// it never run alongside another encryption-certificate write in this process.
        /// </summary>
        private static readonly object LockCertEncryptObj = new object();
        /// <summary>
        /// Kept separate from the encryption lock because signing certificates are stored through a
        /// different business object.
        /// </summary>
        private static readonly object LockCertSignObj = new object();

        /// <summary>
        /// Returns false for an empty email or on any exception, including one from parsing the
        /// certificate or from the store. Otherwise it returns the result of the 10-argument
        /// AddEncryptCert, which makes no change to an existing disabled record.
        /// </summary>
        public static bool SaveCertEncryptFromEmail(X509Certificate cert, DateTime dateTime, string cerEmail)
        {
            var result = false;
            try
            {
                if (string.IsNullOrEmpty(cerEmail))
                    return false;

                // BouncyCastle BigInteger.ToByteArray is two's-complement, so a serial with its
                // top bit set keeps a leading zero byte: serial 0x80 becomes bytes 00 80 and the
                // string "0080".
                var sn = Hex.ToHexString(cert.SerialNumber.ToByteArray()).ToUpper();
                var md5 = string.Empty;
                var thumbprint = string.Empty;
                var keyID = string.Empty;
                var raw = cert.GetEncoded();
                md5 = StringFormatHelper.GetMD5(raw);

                // GetExtensionValue returns the extension's octets, which still wrap the key
                // identifier in its own DER OCTET STRING. A 20-byte identifier is therefore 44 hex
                // characters starting "0414", and the last 40 characters are the identifier
                // itself.
                var extensionValue = cert.GetExtensionValue(X509Extensions.SubjectKeyIdentifier);
                keyID = extensionValue != null ? Hex.ToHexString(extensionValue.GetOctets()) : string.Empty;

                // A hex string shorter than 40 characters makes Substring throw, and the outer
                // catch then turns that into a false return.
                if (!string.IsNullOrEmpty(keyID))
                    keyID = keyID.Substring(keyID.Length - 40, 40).ToLower();
                thumbprint = cert.GetFingerprint();

                var sourceType = CertSourceType.NormalCert;
                // A failure while classifying the certificate is ignored, so the source type stays
                // NormalCert.
                try
                {
                    // The source type becomes Emport only when both the subject and the issuer
                    // pass IsPreIssued. A missing DN counts as passing, because IsPreIssued treats
                    // a null or blank string as true.
                    var isIssuedBy = IsPreIssued(cert.SubjectDN?.ToString());

                    if (isIssuedBy)
                    {
                        isIssuedBy = IsPreIssued(cert.IssuerDN?.ToString());
                        if (isIssuedBy)
                            sourceType = CertSourceType.Emport;
                    }
                }
                catch (Exception) { }

                cerEmail = cerEmail.ToLower();

                // The certificate is encoded a second time here rather than reusing raw. The
                // upload status is 0, and the enabled and key-management flags come from the
                // overload's fixed values.
                return AddEncryptCert(md5, cert.GetEncoded(), sn, cerEmail, cert.NotAfter, dateTime, thumbprint, keyID, 0, sourceType);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Looks up a record by lower-cased MD5 plus email. If none exists, it inserts a new
        /// enabled, non-key-management record. If one exists, it refreshes the record only when
        /// this mail is newer or the stored thumbprint is empty. It returns true without writing
        /// when no refresh is due or when the record is disabled.
        /// </summary>
        public static bool AddEncryptCert(string md5, byte[] raw, string sn, string certEmail, DateTime notAfter, DateTime mailDate, string thumbPrint, string subjectKeyID, int uploadStatus, CertSourceType certSourceType)
        {
            lock (LockCertEncryptObj)
            {
                md5 = md5?.ToLowerInvariant();
                var bll = BusinessFactory.GetInstance<CertPublicKeyBLL>();
                var info = bll.GetCertByMD5(md5, certEmail);
                if (info == null)
                {
                    info = new CertPublicKeyInfo
                    {
                        Raw = raw,
                        SerialNumber = sn?.ToUpperInvariant(),
                        CerEmail = certEmail.ToLowerInvariant(),
                        AfterDate = notAfter,
                        MailDate = mailDate,
                        CertSourceType = certSourceType,
                        MD5 = md5,
                        UploadStatus = uploadStatus,
                        SubjectKeyId = subjectKeyID?.ToLowerInvariant(),
                        ThumbPrint = thumbPrint?.ToLowerInvariant(),
                        Enable = true,
                        IsPrivateKM = false,
                    };

                    try
                    {
                        // If IsSM2 or IsVP throws, AlgType becomes Null and the IsVP check is
                        // skipped, so CertSourceType keeps the value passed in.
                        if (CertificateUtil.IsSM2(info.Raw))
                            info.AlgType = Common.Enum.CertAlgType.SM2;
                        else
                            info.AlgType = Common.Enum.CertAlgType.RSA;

                        if (CertificateUtil.IsVP(info.Raw))
                            info.CertSourceType = CertSourceType.VPN;
                    }
                    catch (Exception)
                    {
                        info.AlgType = Common.Enum.CertAlgType.Null;
                    }
                    return bll.Add(info, false);
                }
                else
                {
                    // For example, a stored MailDate of the 1st and a mailDate of the 3rd cause a
                    // refresh, while an older or equal mailDate with a thumbprint already stored
                    // leaves the record untouched.
                    if (info.MailDate < mailDate || string.IsNullOrEmpty(info.ThumbPrint))
                    {
                        info.MailDate = mailDate;
                        info.ThumbPrint = thumbPrint?.ToLowerInvariant();
                        // The stored source type is replaced by the caller's value before the VPN
                        // test, so only a NormalCert input can be upgraded to VPN here.
                        info.CertSourceType = certSourceType;
                        if (info.CertSourceType == CertSourceType.NormalCert)
                        {
                            if (CertificateUtil.IsVP(info.Raw))
                                info.CertSourceType = CertSourceType.VPN;
                        }
                        if (info.Enable)
                            return bll.Update(info, false);
                    }
                }
                return true;
            }

        }

        /// <summary>
        /// Does the same key derivation as SaveCertEncryptFromEmail, but calls the overload that
        /// always updates an existing record. It also passes isKM, so installed key-management
        /// certificates are flagged and are later skipped by DeletePublicKeyByAccount.
        /// </summary>
        public static bool SaveCertEncryptFromInstall(X509Certificate cert, DateTime dateTime, string cerEmail, bool isKM = false)
        {
            var result = false;
            try
            {
                if (string.IsNullOrEmpty(cerEmail))
                    return false;

                var sn = Hex.ToHexString(cert.SerialNumber.ToByteArray()).ToUpper();
                var md5 = string.Empty;
                var thumbprint = string.Empty;
                var keyID = string.Empty;
                var raw = cert.GetEncoded();
                md5 = StringFormatHelper.GetMD5(raw);

                var extensionValue = cert.GetExtensionValue(X509Extensions.SubjectKeyIdentifier);
                keyID = extensionValue != null ? Hex.ToHexString(extensionValue.GetOctets()) : string.Empty;

                if (!string.IsNullOrEmpty(keyID))
                    keyID = keyID.Substring(keyID.Length - 40, 40).ToLower();
                thumbprint = cert.GetFingerprint();
                var sourceType = CertSourceType.NormalCert;
                try
                {
                    var isIssuedBy = IsPreIssued(cert.SubjectDN?.ToString());

                    if (isIssuedBy)
                    {
                        isIssuedBy = IsPreIssued(cert.IssuerDN?.ToString());
                        if (isIssuedBy)
                            sourceType = CertSourceType.Emport;
                    }
                }
                catch (Exception) { }

                cerEmail = cerEmail.ToLower();

                return AddEncryptCert(md5, cert.GetEncoded(), sn, cerEmail, cert.NotAfter, dateTime, thumbprint, keyID, 0, true, sourceType, isKM);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns true for a null or blank DN, or when neither a CN nor an email can be extracted
        /// from it. The save methods use it on both subject and issuer to decide the Emport source
        /// type.
        /// </summary>
        public static bool IsPreIssued(string subject)
        {
            if (string.IsNullOrWhiteSpace(subject))
                return true;

            var cn = CertificateHelper.ExtractCNFromDN(subject);
            var email = CertificateHelper.ExtractEmailFromDN(subject);
            return string.IsNullOrEmpty(cn) && string.IsNullOrEmpty(email);
        }

        /// <summary>
        /// Unlike the other overload, an existing record is always written back. Its Enable,
        /// IsPrivateKM and ThumbPrint fields are overwritten with the arguments, so calling this
        /// with enable false disables a stored certificate.
        /// </summary>
        public static bool AddEncryptCert(string md5, byte[] raw, string sn, string certEmail, DateTime notAfter, DateTime mailDate, string thumbPrint, string subjectKeyID, int uploadStatus, bool isUpdate, CertSourceType certSourceType, bool isKM = false, bool enable = true)
        {
            lock (LockCertEncryptObj)
            {
                md5 = md5?.ToLowerInvariant();
                var bll = BusinessFactory.GetInstance<CertPublicKeyBLL>();
                var info = bll.GetCertByMD5(md5, certEmail);
                if (info == null)
                {
                    info = new CertPublicKeyInfo
                    {
                        Raw = raw,
                        SerialNumber = sn?.ToUpperInvariant(),
                        CerEmail = certEmail.ToLowerInvariant(),
                        AfterDate = notAfter,
                        MailDate = mailDate,
                        CertSourceType = certSourceType,
                        MD5 = md5,
                        UploadStatus = uploadStatus,
                        SubjectKeyId = subjectKeyID?.ToLowerInvariant(),
                        ThumbPrint = thumbPrint?.ToLowerInvariant(),
                        Enable = enable
                    };
                    info.IsPrivateKM = isKM;
                    try
                    {
                        if (CertificateUtil.IsSM2(info.Raw))
                            info.AlgType = Common.Enum.CertAlgType.SM2;
                        else
                            info.AlgType = Common.Enum.CertAlgType.RSA;

                        if (CertificateUtil.IsVP(info.Raw))
                            info.CertSourceType = CertSourceType.VPN;
                    }
                    catch (Exception)
                    {
                        info.AlgType = Common.Enum.CertAlgType.Null;
                    }

                    return bll.Add(info, false);
                }
                else
                {
                    // The stored source type is kept and only upgraded from NormalCert to VPN; the
                    // certSourceType argument affects new records only.
                    if (info.CertSourceType == CertSourceType.NormalCert)
                    {
                        if (CertificateUtil.IsVP(info.Raw))
                            info.CertSourceType = CertSourceType.VPN;
                    }
                    // DateTime.MinValue means "no mail date", so the stored MailDate is preserved
                    // in that case.
                    if (mailDate != DateTime.MinValue)
                        info.MailDate = mailDate;
                    info.Enable = enable;
                    info.IsPrivateKM = isKM;
                    info.ThumbPrint = thumbPrint?.ToLowerInvariant();
                    return bll.Update(info, false);
                }

            }
        }

        /// <summary>
        /// A null certificate yields RSA rather than Null, matching the RSA fallback used whenever
        /// the certificate is not SM2.
        /// </summary>
        internal static Common.Enum.CertAlgType GetCertAlgType(X509Certificate cert)
        {
            if (cert == null)
                return Common.Enum.CertAlgType.RSA;
            if (CertificateUtil.IsSM2(cert))
            {
                return Common.Enum.CertAlgType.SM2;
            }
            else
            {
                return Common.Enum.CertAlgType.RSA;
            }
        }

        /// <summary>
        /// Saves a signing certificate under its own lock and store. It returns false for an empty
        /// email, for a certificate whose NotAfter is not later than the current UTC time, or on
        /// any exception. It also returns false when an existing record is not older than dateTime,
        /// because result is then never set.
        /// </summary>
        public static bool SaveCertSignFromEmail(X509Certificate cert, DateTime dateTime, int certLevel, string cerEmail)
        {
            var result = false;
            try
            {
                if (string.IsNullOrEmpty(cerEmail))
                    return false;

                if (cert.NotAfter <= DateTime.UtcNow)
                    return false;

                var sn = Hex.ToHexString(cert.SerialNumber.ToByteArray()).ToUpperInvariant();
                var md5 = StringFormatHelper.GetMD5(cert.GetEncoded());
                var extensionValue = cert.GetExtensionValue(X509Extensions.SubjectKeyIdentifier);
                // As with encryption certificates, the trailing 40 hex characters drop the inner
                // OCTET STRING tag and length from the extension octets.
                var keyID = extensionValue != null ? Hex.ToHexString(extensionValue.GetOctets()) : string.Empty;
                if (!string.IsNullOrEmpty(keyID))
                    keyID = keyID.Substring(keyID.Length - 40, 40).ToLowerInvariant();
                var thumbprint = cert.GetFingerprint();

                cerEmail = cerEmail.ToLowerInvariant();
                lock (LockCertSignObj)
                {
                    var bll = BusinessFactory.GetInstance<SignCertPublicKeyInfoBLL>();
                    var info = bll.GetCertByMD5(md5, cerEmail);
                    if (info == null)
                    {
                        info = new SignCertPublicKeyInfo
                        {
                            Raw = cert.GetEncoded(),
                            SerialNumber = sn?.ToUpperInvariant(),
                            CerEmail = cerEmail,
                            AfterDate = cert.NotAfter,
                            MailDate = dateTime,
                            CertLevel = certLevel,
                            MD5 = md5?.ToLowerInvariant(),
                            ThumbPrint = thumbprint?.ToLowerInvariant(),
                            SubjectKeyId = keyID?.ToLowerInvariant()
                        };

                        try
                        {
                            if (CertificateUtil.IsSM2(info.Raw))
                                info.AlgType = Common.Enum.CertAlgType.SM2;
                            else
                                info.AlgType = Common.Enum.CertAlgType.RSA;
                        }
                        catch (Exception)
                        {
                            info.AlgType = Common.Enum.CertAlgType.Null;
                        }


                        result = bll.Add(info, false);
                    }
                    else
                    {
                        // A level of 0 never overwrites an existing record; the call reports
                        // success and leaves the stored level and date unchanged.
                        if (certLevel == 0)
                            return true;

                        // Level and date are replaced together, and only when this mail is newer
                        // than the one last stored.
                        if (info.MailDate < dateTime)
                        {
                            info.MailDate = dateTime;
                            info.CertLevel = certLevel;
                            result = bll.Update(info, false);
                        }
                    }


                }


            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Removes every public-key record for the account except key-management certificates,
        /// deleting them one by one. It returns true in all cases, including when there is nothing
        /// to delete.
        /// </summary>
        public static bool DeletePublicKeyByAccount(string mailAccount)
        {
            var bll = BusinessFactory.GetInstance<CertPublicKeyBLL>();
            var listPublicKey = bll.GetAllCertByEmail(mailAccount);
            if (listPublicKey == null)
                return true;

            if (listPublicKey.Count == 0)
                return true;
            foreach (var cert in listPublicKey)
            {
                if (cert.IsPrivateKM)
                    continue;
                bll.Delete(cert.Id, false);
            }


            return true;
        }


        /// <summary>
        /// Levels 2 to 4 build a text from the certificate's name fields, while the other known
        /// levels map to fixed resource strings. Any level not listed, including 0, falls to the
        /// default resource. A CN that is an email address is blanked first so it is not shown as a
        /// name.
        /// </summary>
        public static string GetCertLevelDescription(int certLevel, string certCn, string certO, string certT, string certType)
        {
            if (StringFormatHelper.IsEmailAddress(certCn))
                certCn = string.Empty;
            switch (certLevel)
            {
                case -8:
                    return AppResource.无法验证证书状态;
                case -7:
                    return AppResource.签名证书绑定邮箱不匹配;
                case -6:
                    return AppResource.无法验证证书状态;
                case -5:
                    return AppResource.无法验证证书状态;
                case -4:
                    return AppResource.邮箱已验证;
                case -3:
                    return AppResource.证书已吊销;
                case -2:
                    return AppResource.证书不可信;
                case -1:
                    return AppResource.证书已过期;
                case 1:
                    // certType is compared case-sensitively against "vp" and "sm2"; any other
                    // value, including null, gets the plain text.
                    if (certType == "vp")
                        return $"{AppResource.邮箱已验证}, {AppResource.数字签名全球信任}";
                    else if (certType == "sm2")
                        return $"{AppResource.邮箱已验证}, {AppResource.国密合规}";
                    else
                        return AppResource.邮箱已验证;
                case 2:
                    return GetCertLevelDescription(certCn, certO, certT, certType);
                case 3:
                    return GetCertLevelDescription(certCn, certO, certT, certType);
                case 4:
                    return GetCertLevelDescription(certCn, certO, certT, certType);
                case 5:
                    return AppResource.邮箱已验证 + ", " + AppResource.数字签名全球信任;
                default:
                    return AppResource.无法验证证书状态;
            }
        }

        /// <summary>
        /// Appends each non-empty field as a formatted part followed by ", ", then a trust phrase
        /// chosen by certType. For example, an empty CN, an O of "Org", an empty T and certType
        /// "sm2" give the O part, then the trust phrase, then the SM2 phrase, each separated by ",
        /// ".
        /// </summary>
        static string GetCertLevelDescription(string certCn, string certO, string certT, string certType)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(certCn))
            {
                sb.Append(string.Format(AppResource.姓名__0_, certCn));
                sb.Append(", ");
            }
            if (!string.IsNullOrEmpty(certO))
            {
                sb.Append(string.Format(AppResource.单位名称__0_, certO));
                sb.Append(", ");
            }
            if (!string.IsNullOrEmpty(certT))
            {
                sb.Append(string.Format(AppResource.职位__0_, certT));
                sb.Append(", ");
            }

            if (certType == "vp")
            {
                sb.Append(AppResource.身份真实可信_数字签名全球信任);
            }
            else if (certType == "sm2")
            {
                sb.Append($"{AppResource.身份真实可信}");
                sb.Append($", {AppResource.国密合规}");
            }
            else
            {
                sb.Append($"{AppResource.身份真实可信}");
            }


            return sb.ToString();
        }



        /// <summary>
        /// Maps a level to an image file name. All negative levels except -4 use the error image,
        /// and any unlisted level, including 0, gets lv0.png.
        /// </summary>
        public static string GetCertLevelImageInCache(int certLevel)
        {
            switch (certLevel)
            {
                case -8:
                    return "lv_Error.png";
                case -7:
                    return "lv_Error.png";
                case -6:
                    return "lv_Error.png";
                case -5:
                    return "lv_Error.png";
                case -4:
                    return "lv1.png";
                case -3:
                    return "lv_Error.png";
                case -2:
                    return "lv_Error.png";
                case -1:
                    return "lv_Error.png";
                case 1:
                    return "lv1.png";
                case 2:
                    return "lv2.png";
                case 3:
                    return "lv3.png";
                case 4:
                    return "lv4.png";
                case 5:
                    return "lvp.png";
                default:
                    return "lv0.png";
            }
        }

        /// <summary>
        /// Identical to GetCertLevelImageInCache except that levels -6 and -5 show the question
        /// image instead of the error image.
        /// </summary>
        public static string GetCertLevelImageNoCache(int certLevel)
        {
            switch (certLevel)
            {
                case -8:
                    return "lv_Error.png";
                case -7:
                    return "lv_Error.png";
                case -6:
                    return "lv_Question.png";
                case -5:
                    return "lv_Question.png";
                case -4:
                    return "lv1.png";
                case -3:
                    return "lv_Error.png";
                case -2:
                    return "lv_Error.png";
                case -1:
                    return "lv_Error.png";
                case 1:
                    return "lv1.png";
                case 2:
                    return "lv2.png";
                case 3:
                    return "lv3.png";
                case 4:
                    return "lv4.png";
                case 5:
                    return "lvp.png";
                default:
                    return "lv0.png";
            }
        }

        /// <summary>
        /// Fills the outputs from the parsed name fields that the given level displays. Level 2
        /// takes only CN, and levels 3 and 4 take O, T and CN. Every other level puts EMAILADDRESS
        /// into certCn. Any exception, such as a null dictionary, leaves the outputs as empty
        /// strings.
        /// </summary>
        public static void ResolveCertFields(Dictionary<string, string> names, int level, out string certO, out string certCn, out string T)
        {
            certO = string.Empty;
            certCn = string.Empty;
            T = string.Empty;
            try
            {
                switch (level)
                {
                    case 2:
                        certCn = GetCertFieldValue(names, "CN");
                        break;
                    case 3:
                    case 4:
                        certO = GetCertFieldValue(names, "O");
                        T = GetCertFieldValue(names, "T");
                        certCn = GetCertFieldValue(names, "CN");
                        break;
                    default:
                        certCn = GetCertFieldValue(names, "EMAILADDRESS");
                        break;
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Missing keys give an empty string rather than an exception, and lookup uses the
        /// dictionary's own key comparer.
        /// </summary>
        static string GetCertFieldValue(Dictionary<string, string> names, string field)
        {
            if (names.ContainsKey(field))
            {
                return names[field];
            }
            return string.Empty;
        }

        /// <summary>
        /// A null certificate returns the first enum value instead of a mismatch. Otherwise the
        /// extracted email must equal mailAddress exactly, using ordinal and case-sensitive string
        /// equality.
        /// </summary>
        public static Common.Enum.MatchCertEmailEnum MatchCertEmail(X509Certificate cert, string mailAddress)
        {
            if (cert == null)
                return Common.Enum.MatchCertEmailEnum.已经校验过了;

            var email = CertificateHelper.GetCertificateEmail(cert, mailAddress);

            if (email != mailAddress)
                return Common.Enum.MatchCertEmailEnum.校验不匹配;

            return Common.Enum.MatchCertEmailEnum.校验成功;
        }



        /// <summary>
        /// Looks up each recipient's stored certificate for this mailbox. It uses the subject key
        /// identifier when one is present and otherwise the upper-case serial. It returns the first
        /// certificate whose email matches mailAddress, or null if none matches or anything throws.
        /// </summary>
        public static X509Certificate GetEncryptCertForEmail(string mailAddress, ICollection recipientInformations)
        {
            try
            {
                byte[] esCertRaw = null;
                foreach (RecipientInformation rec in recipientInformations)
                {
                    X509Certificate cert;
                    if (rec.RecipientID.SubjectKeyIdentifier != null)
                    {
                        // Keys are lower-cased to match how SubjectKeyId is stored by the save
                        // methods.
                        var keyID = Hex.ToHexString(rec.RecipientID.SubjectKeyIdentifier);
                        esCertRaw = BusinessFactory.CreateInstance<CertPublicKeyBLL>().GetBySubjectKeyID(mailAddress, keyID?.ToLowerInvariant())?.Raw;
                    }
                    else if (rec.RecipientID.SerialNumber != null)
                    {
                        var sn = Hex.ToHexString(rec.RecipientID.SerialNumber.ToByteArray()).ToUpperInvariant();
                        esCertRaw = BusinessFactory.CreateInstance<CertPublicKeyBLL>().GetBySerialNum(mailAddress, sn)?.Raw;
                    }
                    if (esCertRaw != null)
                    {
                        cert = new X509CertificateParser().ReadCertificate(esCertRaw);
                        var result = MatchCertEmail(cert, mailAddress);
                        if (result == Common.Enum.MatchCertEmailEnum.校验成功)
                        {
                            return cert;
                        }
                    }

                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Matches only by serial number, comparing hex strings after upper-casing and trimming
        /// both sides. A recipient identified only by subject key identifier therefore yields null.
        /// </summary>
        public static X509Certificate GetCertificate(RecipientInformation rec, List<X509Certificate> listCerts)
        {
            try
            {
                var serialNumber = rec.RecipientID.SerialNumber != null ? Hex.ToHexString(rec.RecipientID.SerialNumber.ToByteArray()) : null;
                if (string.IsNullOrEmpty(serialNumber))
                    return null;
                return listCerts.FirstOrDefault(t => Hex.ToHexString(t.SerialNumber.ToByteArray()).ToUpperInvariant().Trim() == serialNumber.ToUpperInvariant().Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Merges the algorithms advertised in a sender's signature into the contact's stored
        /// '|'-joined list, writing only when the set grows. For example, stored "Aes256|TripleDes"
        /// plus advertised Aes256 and Aes128 gives a union of 3 entries and saves
        /// "Aes256|TripleDes|Aes128".
        /// </summary>
        public static void UpdateContactEncryptionAlgorithm(SecureMimeDigitalSignature signature, Branenor.Portable.ViewModel.ResolveMailModel resolveMailModel)
        {

            var contact = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(resolveMailModel.MailAccount, resolveMailModel.SenderMailAddress);
            if (contact == null)
                return;

            var supportEncryptionAlgorithms = signature.EncryptionAlgorithms;
            if (supportEncryptionAlgorithms == null || supportEncryptionAlgorithms.Length < 1)
                return;

            // Enum names are stored so that GetRecipientsSupportEncryptionAlgorithm can test them
            // with string Contains.
            var allEncryptionAlgorithms = new List<string>();
            foreach (var encryptionAlgorithm in supportEncryptionAlgorithms)
            {
                allEncryptionAlgorithms.Add(encryptionAlgorithm.ToString());
            }

            var serverEncryptionAlgorithmStrs = contact.SupportEncryptionAlgorithmStrs;
            if (string.IsNullOrEmpty(serverEncryptionAlgorithmStrs))
            {
                contact.SupportEncryptionAlgorithmStrs = string.Join("|", allEncryptionAlgorithms.ToArray());
                BusinessFactory.GetInstance<ContactBLL>().Update(contact, false);
            }
            else
            {
                var strs = serverEncryptionAlgorithmStrs.Split('|').ToList();
                var newStrs = strs.Union(allEncryptionAlgorithms).ToList();
                // Union also removes duplicates, so the count comparison detects new names without
                // reordering the existing ones.
                if (strs.Count != newStrs.Count)
                {
                    contact.SupportEncryptionAlgorithmStrs = string.Join("|", newStrs.ToArray());
                    BusinessFactory.GetInstance<ContactBLL>().Update(contact, false);
                }
            }


        }
        /// <summary>
        /// Returns Aes256 for an empty list. It falls back to TripleDes when no contacts are found
        /// or when any found contact has no stored list. Otherwise it picks the first algorithm, in
        /// the order Aes256, Aes192, TripleDes, Aes128, RC2128, RC264, that appears in every
        /// contact's list. Only contacts returned for the certificate emails are considered.
        /// </summary>
        public static EncryptionAlgorithm GetRecipientsSupportEncryptionAlgorithm(List<CertPublicKeyInfo> certList)
        {
            if (certList == null || certList.Count < 1)
                return EncryptionAlgorithm.Aes256;

            var contacts = BusinessFactory.GetInstance<ContactBLL>().GetByEmails(certList.Select(a => a.CerEmail).ToArray());
            if (contacts != null && contacts.Count > 0)
            {
                var nulls = contacts.Select(a => a.SupportEncryptionAlgorithmStrs).Where(a => string.IsNullOrEmpty(a)).ToList();
                if (nulls != null && nulls.Count > 0)
                {
                    return EncryptionAlgorithm.TripleDes;
                }

                var supportEncryptionAlgorithmStrs = contacts.Select(a => a.SupportEncryptionAlgorithmStrs).ToList();
                if (supportEncryptionAlgorithmStrs.Count(a => a == null || a.Length == 0) > 0)
                {
                    return EncryptionAlgorithm.TripleDes;
                }
                // Each test counts contacts whose list lacks the name, so zero means all support
                // it. For example, "Aes256|Aes128" and "Aes128|TripleDes" fail the first three
                // tests and return Aes128.
                if (supportEncryptionAlgorithmStrs.Count(a => !a.Contains(EncryptionAlgorithm.Aes256.ToString())) == 0)
                {
                    return EncryptionAlgorithm.Aes256;
                }
                if (supportEncryptionAlgorithmStrs.Count(a => !a.Contains(EncryptionAlgorithm.Aes192.ToString())) == 0)
                {
                    return EncryptionAlgorithm.Aes192;
                }
                if (supportEncryptionAlgorithmStrs.Count(a => !a.Contains(EncryptionAlgorithm.TripleDes.ToString())) == 0)
                {
                    return EncryptionAlgorithm.TripleDes;
                }
                if (supportEncryptionAlgorithmStrs.Count(a => !a.Contains(EncryptionAlgorithm.Aes128.ToString())) == 0)
                {
                    return EncryptionAlgorithm.Aes128;
                }
                if (supportEncryptionAlgorithmStrs.Count(a => !a.Contains(EncryptionAlgorithm.RC2128.ToString())) == 0)
                {
                    return EncryptionAlgorithm.RC2128;
                }
                if (supportEncryptionAlgorithmStrs.Count(a => !a.Contains(EncryptionAlgorithm.RC264.ToString())) == 0)
                {
                    return EncryptionAlgorithm.RC264;
                }
            }

            return EncryptionAlgorithm.TripleDes;
        }

        /// <summary>
        /// Maps by enum member name with Enum.Parse. A MimeKit algorithm whose name has no
        /// counterpart in the target enum throws ArgumentException instead of returning a fallback.
        /// </summary>
        public static Common.Enum.Mail.EncryptionAlgorithmType TryParseEncryptionAlgorithm(EncryptionAlgorithm encryptionAlgorithm)
        {
            return (Common.Enum.Mail.EncryptionAlgorithmType)Enum.Parse(typeof(Common.Enum.Mail.EncryptionAlgorithmType), encryptionAlgorithm.ToString());
        }
    }
}
