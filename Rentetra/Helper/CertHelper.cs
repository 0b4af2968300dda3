/*
 * Keeps a local store of other people's public encryption certificates in step with a certificate
 * server, and resolves which certificates apply when mail is opened or sent. EncryptCertOperation
 * runs at most once every 30 minutes. Each run downloads changed public keys for known contacts,
 * re-validates stored certificates online, uploads pending local certificates, then records the
 * run time in app settings. Other methods load and decrypt the user's own signing certificate,
 * import certificates into the local tables, and look up recipient certificates locally first,
 * then on the server in parallel batches of 20. GetCertHasNoCert is a background loop that polls
 * every 5 seconds for contacts still lacking certificates.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Server.Common;
using Branenor.Server.Service;
using Rentetra.Certificate.KM;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using MimeKit.Cryptography;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using PkValidateResult = Branenor.Portable.Common.Enum.PkValidateResult;

namespace Rentetra.Helper
{
    /// <summary>
    /// All members are static, and all persistent state lives in the business-layer stores, app
    /// settings and CurrentApp. The one field here is a lock object.
    /// </summary>
    public class CertHelper
    {
        /// <summary>
        /// Guards the shared results list in GetServerRecipientsCers. The ActionBlock there runs up
        /// to five delegates at once, and List&lt;T&gt;.Add is not safe under concurrent calls.
        /// </summary>
        static object lockActionBlock = new object();

        #region 证书公钥交换

        /// <summary>
        /// Any exception from the settings store or from the three steps is caught and discarded.
        /// The timestamp is written only after all three steps finish, so a failed run is retried
        /// on the next call instead of waiting 30 minutes.
        /// </summary>
        public static void EncryptCertOperation()
        {
            try
            {
                bool isRunning = false;

                AppSettingsBLL appSettingsBLL = BusinessFactory.GetInstance<AppSettingsBLL>();
                AppSettingsInfo lastUpTime = appSettingsBLL.GetBySettingType(AppSettingsType.EncryptCertOperation);
                string datetime = "";
                if (lastUpTime != null)
                {
                    datetime = lastUpTime.ItemValue;
                }
                DateTime lastCertOperationTime = new DateTime();
                bool result = false;
                // A missing or unparseable stored time leaves result false, and that forces a run.
                if (!string.IsNullOrEmpty(datetime))
                {
                    result = DateTime.TryParse(datetime, out lastCertOperationTime);
                }              

                if (result)
                {
                    // Example: last run stored as 10:00. A call at 10:29 gives 29 minutes and
                    // skips; a call at 10:30 gives 30 and runs.
                    if ((DateTime.Now - lastCertOperationTime).TotalMinutes >= 30)
                    {
                        isRunning = true;
                    }
                }
                else
                {
                    isRunning = true;
                }

                if (isRunning)
                {
                    // Downloading first means that the verification and upload steps in the same
                    // run already see the rows the download wrote.
                    CertDownLoad();
                    VerifyPubicKey();
                    CertUpload();

                    if (lastUpTime == null)
                    {
                        lastUpTime = new AppSettingsInfo();
                        lastUpTime.ItemText = AppSettingsType.EncryptCertOperation;
                        // DateTime.Now.ToString() uses the current culture, and TryParse reads it
                        // back the same way. If a stored value no longer parses, it only causes an
                        // extra run.
                        lastUpTime.ItemValue = DateTime.Now.ToString();
                        appSettingsBLL.Add(lastUpTime);
                    }
                    else
                    {
                        lastUpTime.ItemValue = DateTime.Now.ToString();
                        appSettingsBLL.Update(lastUpTime);
                    }
                    // Cleared only after a run that reached this point without throwing.
                    CurrentApp.SyncContact = false;
                }
            }
            catch (Exception e)
            {

            }
        }

        // 验证证书
        static void VerifyPubicKey()
        {
            // Each certificate returned by GetNeedVerifyCert is parsed from its DER bytes and
            // checked online against CCSPServerAddress. The outcome is pushed into the CCSP result
            // cache and mapped onto the stored status. The finally block writes the row back
            // whether validation succeeded or threw. An exception from Update itself ends the loop
            // and lands in EncryptCertOperation's catch.
            CertPublicKeyBLL certPublicKeyBLL = BusinessFactory.GetInstance<CertPublicKeyBLL>();
            List<CertPublicKeyInfo> mailCerts = certPublicKeyBLL.GetNeedVerifyCert();
            foreach (var certInfo in mailCerts)
            {
                try
                {
                    X509Certificate x509Cert = new X509CertificateParser().ReadCertificate(new MemoryStream(certInfo.Raw));
                    var certValidationResult = ValidationResult.Error;

                    ValidationHelper validationHelper = new ValidationHelper(x509Cert, CurrentApp.CCSPServerAddress, false, CardReaderType.None);

                    bool isFromCache = false;
                    certValidationResult = validationHelper.ValidateClientCertificate(true);
                    // isFromCache is always false: the result comes from the online check just made.
                    ResolveMailHelper.AddCCSPResult((VerifyCertCachResult)certValidationResult, x509Cert.GetEncoded(),isFromCache);
                    // Revoked maps to NoTrust and TrustedCertificateStore maps to Trust. Every
                    // other result, including the initial Error, maps to Fail. Only trusted
                    // certificates get their CerEmail refreshed through GetNewestContactAddress.
                    switch (certValidationResult)
                    {
                        case ValidationResult.Revoked:
                            certInfo.ValidateResult = PkValidateResult.NoTrust;
                            break;
                        case ValidationResult.TrustedCertificateStore:
                            certInfo.ValidateResult = PkValidateResult.Trust;
                            certInfo.CerEmail = EncryptCommHelper.GetNewestContactAddress(certInfo.CerEmail, CurrentApp.DefaultAccountModel.MailAccount,certInfo.AlgType);
                            break;
                        default:
                            certInfo.ValidateResult = PkValidateResult.Fail;
                            break;
                    }
                }
                catch (Exception)
                {
                    // A parse or validation exception marks the certificate undecided rather than
                    // failed.
                    certInfo.ValidateResult = PkValidateResult.WaitingSure;
                }
                finally
                {
                    certPublicKeyBLL.Update(certInfo);
                }
            }
        }

        //获取证书   
        static void CertDownLoad()
        {
            // Downloads public keys changed since a stored watermark, for every distinct contact
            // address. Addresses go in chunks of 50. Within each chunk, results are paged 100 at a
            // time using SkipNum and TakeNum.
            AppSettingsBLL appSettingsBLL = BusinessFactory.GetInstance<AppSettingsBLL>();
            ContactBLL contactBLL = BusinessFactory.GetInstance<ContactBLL>();
            CertPublicKeyBLL certPublicKeyBLL = BusinessFactory.GetInstance<CertPublicKeyBLL>();

            AppSettingsInfo downLoadDate = appSettingsBLL.GetBySettingType(AppSettingsType.DownEncryptCertLastDate);

            string datetime = "";
            if (downLoadDate != null)
            {
                datetime = downLoadDate.ItemValue;
            }
            DateTime lastDownloadDate;
            lastDownloadDate = new DateTime();
            bool result = false;
            if (!string.IsNullOrEmpty(datetime))
            {
                result = DateTime.TryParse(datetime, out lastDownloadDate);
            }

            if (!result)
            {
                // With no usable watermark, the request starts from DateTime.MinValue, which asks
                // for every key.
                lastDownloadDate = new DateTime();
            }
            else
            {
                // Moves the watermark one second past the saved time. A server filter that
                // includes its boundary then does not resend the newest key already stored. The
                // saved value is whole seconds, because ToString drops fractions.
                lastDownloadDate = lastDownloadDate.AddSeconds(1.0);
            }

            DateTime maxDate = new DateTime();
            List<string> emailList = contactBLL.GetDistinctEmail();
            int allCount = emailList.Count;

            const int per = 50;
            int currentCount = 0;
            int rangeCount = per;

            if (emailList != null && emailList.Count > 0)
            {
                do
                {
                    // Example with 120 addresses: the chunks are 50, 50 and 20, and currentCount
                    // goes 0, 50, 100, 150, where the do-while stops.
                    rangeCount = allCount - currentCount > per ? per : allCount - currentCount;
                    List<string> currentEmailList = emailList.GetRange(currentCount, rangeCount);

                    int skip = 0;
                    while (true)
                    {
                        CertPublicKeyRequset request = new CertPublicKeyRequset();
                        request.email = CurrentApp.DefaultAccountModel.MailAccount;
                        request.RequestEmail = currentEmailList;
                        request.LastUpdate = lastDownloadDate;
                        request.SkipNum = skip;
                        request.TakeNum = 100;
                        List<string> emptyCertEmails = new List<string>();
                        List<PublicKeyModel> publicKeyList = CertService.GetPublicKey(request, out emptyCertEmails);
                        // Captured before the Pre-source filter below. Paging is therefore decided
                        // on the server's raw page size, not on how many entries survive
                        // filtering.
                        int pageCount = publicKeyList?.Count ?? 0;

                        if (publicKeyList != null && publicKeyList.Count > 0)
                        {
                            // Drops entries whose source is Pre and sorts the rest newest first,
                            // so index 0 holds this page's latest UpdateTime.
                            publicKeyList = (from a in publicKeyList
                                             where a.certSourceType != CertSourceType.Pre
                                             orderby a.UpdateTime descending
                                             select a
                                        ).ToList();
                            if (publicKeyList != null && publicKeyList.Count > 0)
                            {
                                // Overwritten on every non-empty page. The value left after all
                                // chunks and pages is the one saved as the new watermark.
                                maxDate = publicKeyList[0].UpdateTime;
                            }

                            foreach (var mod in publicKeyList)
                            {
                                try
                                {
                                    // A revoked entry deletes local copies keyed by lowercase
                                    // thumbprint. When no thumbprint is given, the lowercase
                                    // serial number is used instead.
                                    if (mod.IsRevoke)
                                    {
                                        if (!string.IsNullOrEmpty(mod.ThumbPrint))
                                        {
                                            certPublicKeyBLL.DeleteByThumbPrint(mod.ThumbPrint.ToLowerInvariant());
                                        }
                                        else if (!string.IsNullOrEmpty(mod.SerailNo))
                                        {
                                            certPublicKeyBLL.DeleteBySN(mod.SerailNo.ToLowerInvariant());
                                        }
                                    }

                                    // Strips the PEM armour lines. Convert.FromBase64String
                                    // ignores the remaining whitespace and line breaks.
                                    mod.PublicKey = mod.PublicKey.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "");
                                    byte[] filebyte = System.Convert.FromBase64String(mod.PublicKey);

                                    X509Certificate certificate = new X509CertificateParser().ReadCertificate(filebyte);
                                    // Skipped only when both subject and issuer look pre-issued. A
                                    // pre-issued subject with another issuer is still stored.
                                    if (MailCertHelper.IsPreIssued(certificate.SubjectDN?.ToString()))
                                    {
                                        if (MailCertHelper.IsPreIssued(certificate.IssuerDN?.ToString()))
                                        {
                                            //预发 不保存
                                            continue;
                                        }
                                    }


                                    // The MD5 of the DER bytes is passed as the content key.
                                    // Serial, email, thumbprint and key id are lowercased to match
                                    // the lowercase keys used by the deletes above. New rows start
                                    // as WaitingSure, the same status VerifyPubicKey gives when
                                    // validation cannot finish.
                                    string md5 = StringFormatHelper.GetMD5(filebyte);
                                    var thumbPrint = certificate.GetFingerprint();
                                    MailCertHelper.AddEncryptCert(md5, filebyte, mod.SerailNo?.ToLowerInvariant(), mod.Email?.ToLowerInvariant(), mod.NotAfter, mod.MailDate, thumbPrint?.ToLowerInvariant(), mod.SubjectKeyId?.ToLowerInvariant(), (int)PkValidateResult.WaitingSure, false, mod.certSourceType, PrivateKmCertHelper.IsKM(mod.KmMode), PrivateKmCertHelper.IsEnable(mod.Enable));                                   
                                }
                                catch (Exception e)
                                {
                                }
                            }
                        }

                        // The server lists addresses that have no certificate at all. Every local
                        // certificate for those addresses is removed.
                        if (emptyCertEmails != null && emptyCertEmails.Count > 0)
                        {
                            foreach (string email in emptyCertEmails)
                            {
                                certPublicKeyBLL.DeleteAllByCertEmail(email?.ToLowerInvariant());
                            }
                        }

                        //服务器返回的数据等于null或者数据小于客户端要求的数据 下载完成
                        if (publicKeyList == null || pageCount < 100)
                        {
                            break;
                        }

                        // Example: pages of 100, 100 and 37 use skip values 0, 100 and 200, and
                        // the 37-entry page ends the loop.
                        skip = skip + 100;
                    }

                    currentCount = currentCount + per;
                } while (currentCount < allCount);

                // On the first run the record is created even if maxDate is still the default.
                // That stored minimum parses next time and again asks for everything. Later runs
                // only move the watermark when some key was seen.
                if (downLoadDate == null)
                {
                    downLoadDate = new AppSettingsInfo();
                    downLoadDate.ItemText = AppSettingsType.DownEncryptCertLastDate;
                    downLoadDate.ItemValue = maxDate.ToString();
                    appSettingsBLL.Add(downLoadDate);
                }
                else
                {
                    if (maxDate != default(DateTime))
                    {
                        downLoadDate.ItemValue = maxDate.ToString();
                        appSettingsBLL.Update(downLoadDate);
                    }
                }
            }
            else
            {
                // With no contacts, nothing is requested and no watermark is written.
                return;
            }
        }

        //上传证书
        static void CertUpload()
        {
            // One batch number per run. Every row fetched in this run is stamped with it whatever
            // the outcome, and the loop ends when a fetch returns no rows.
            string batchNo = Guid.NewGuid().ToString();
            CertPublicKeyBLL certPublicKeyBLL = BusinessFactory.GetInstance<CertPublicKeyBLL>();

            while (true)
            {
                List<CertPublicKeyInfo> uploadCertInfoList = certPublicKeyBLL.GetNeedUploadCert(100, batchNo);

                if (uploadCertInfoList == null || uploadCertInfoList.Count <= 0)
                {
                    break;
                }

                // An exception still stamps this batch with the batch number, so the loop does
                // not fetch the same rows again.
                try
                {
                    // Serial numbers are sent uppercase, while thumbprint and subject key id are
                    // sent lowercase. The validation status is cast between the two
                    // PkValidateResult enums by integer value. A null SerialNumber throws here and
                    // goes to the catch branch.
                    List<PublicKeyModel> postMob = uploadCertInfoList.Select(a => new PublicKeyModel
                    {
                        Email = a.CerEmail,
                        MailDate = a.MailDate,
                        NotAfter = a.AfterDate,
                        PublicKey = Convert.ToBase64String(a.Raw),
                        SerailNo = a.SerialNumber.ToUpperInvariant(),
                        ThumbPrint = a.ThumbPrint?.ToLowerInvariant(),
                        SubjectKeyId = a.SubjectKeyId?.ToLowerInvariant(),
                        ValidateResult = (Rentetra.SDK.Enum.PkValidateResult)a.ValidateResult
                    }).ToList();

                    // On success the rows become Uploaded. On failure they are only stamped, so
                    // they stay pending and are offered again in a later run with a new batch
                    // number.
                    if (CertService.AddPublicKey(CurrentApp.DefaultAccountModel.MailAccount, postMob))
                    {
                        foreach (var a in uploadCertInfoList)
                        {
                            a.UploadStatus = (int)CertUploadStatus.Uploaded;
                            a.BatchNo = batchNo;
                            certPublicKeyBLL.Update(a);
                        }
                    }
                    else
                    {
                        foreach (var a in uploadCertInfoList)
                        {
                            a.BatchNo = batchNo;
                            certPublicKeyBLL.Update(a);
                        }
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        foreach (var a in uploadCertInfoList)
                        {
                            a.BatchNo = batchNo;
                            certPublicKeyBLL.Update(a);
                        }
                    }
                    catch
                    {
                        // If even stamping fails, the loop stops rather than fetching the same
                        // unstamped rows again.
                        break;
                    }
                }
            }
        }
        #endregion

        #region 获取证书        

        /// <summary>
        /// 获取签名证书
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public static CertificateInfo GetSignCert(string mailAccount, CertAlgType algType)
        {
            // Returns the local default signing certificate for the account and algorithm, with
            // its private key material decrypted in place by HandleCertPfxRaw. It returns null
            // when none exists or when the lookup throws.
            try
            {
                CertificateBLL certificateBLL = BusinessFactory.GetInstance<CertificateBLL>();
                MailAccountBLL MailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();

                CertificateInfo certInfo = certificateBLL.GetLocalDefaultSignCert(mailAccount, algType);

                if (certInfo == null)
                {
                    return null;
                }
                HandleCertPfxRaw(certInfo);
                return certInfo;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Same as GetSignCert, with the algorithm fixed to RSA.
        /// </summary>
        public static CertificateInfo GetSignCertRSA(string mailAccount)
        {
            try
            {
                CertificateBLL certificateBLL = BusinessFactory.GetInstance<CertificateBLL>();
                MailAccountBLL MailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();

                MailAccountInfo mailAccountInfo = MailAccountBLL.GetByAccount(mailAccount);

                CertificateInfo certInfo = certificateBLL.GetLocalDefaultSignCert(mailAccount, CertAlgType.RSA);

                if (certInfo == null)
                {
                    return null;
                }

                HandleCertPfxRaw(certInfo);

                return certInfo;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the default signing certificate from GetDefaultSignCert rather than the local
        /// lookup. The key material is prepared only when SubjectNumber is present.
        /// </summary>
        public static CertificateInfo GetServerSignCert(string mailAccount
            , CertAlgType algType)
        {
            CertificateInfo certInfo = null;

            try
            {
                CertificateBLL certificateBLL = BusinessFactory.GetInstance<CertificateBLL>();
                certInfo = certificateBLL.GetDefaultSignCert(mailAccount, algType);

                if (!string.IsNullOrEmpty(certInfo?.SubjectNumber))
                {
                    string subjectName = certInfo.SubjectName;
                   
                    // SM2 key material is stored AES-encrypted and decrypted directly. Other
                    // algorithms rebuild the PFX bytes through GetPfxCertBytes, which can also
                    // replace subjectName through ref.
                    if (certInfo.AlgType == CertAlgType.SM2)
                    {                        
                        certInfo.PfxRaw = Crypto.GetInstance().AesDecrypt(certInfo.PfxRaw);
                    }
                    else
                    {
                        certInfo.PfxRaw = CertificatePCL.GetPfxCertBytes(certInfo.CertAccount, certInfo.SerialNumber, certInfo.SubjectNumber, ref subjectName);
                    }

                    // Unlike HandleCertPfxRaw, the subject name is AES-decrypted after
                    // GetPfxCertBytes on every branch.
                    certInfo.SubjectName = Crypto.GetInstance().AesDecrypt(subjectName);
                }
            }
            catch (Exception e)
            {

            }

            // If a step throws, the partly processed object is still returned. It is null only
            // when no certificate was found.
            return certInfo;
        }

        /// <summary>
        /// 设置证书私钥
        /// </summary>
        /// <param name="certInfo"></param>
        public static void HandleCertPfxRaw(CertificateInfo certInfo)
        {
            // Mutates certInfo in place. SM2 certificates always have SubjectName and PfxRaw
            // AES-decrypted. Other algorithms are processed only with a SubjectNumber, and take
            // the subject name exactly as GetPfxCertBytes returns it. Exceptions, including a null
            // certInfo, are swallowed, which can leave the object half processed.
            try
            {
                if (certInfo.AlgType == CertAlgType.SM2)
                {
                    certInfo.SubjectName = Crypto.GetInstance().AesDecrypt(certInfo.SubjectName);
                    certInfo.PfxRaw = Crypto.GetInstance().AesDecrypt(certInfo.PfxRaw);
                }
                else if (!string.IsNullOrEmpty(certInfo.SubjectNumber))
                {
                    string subjectName = certInfo.SubjectName;
                    var result = CertificatePCL.GetPfxCertBytes(certInfo.CertAccount, certInfo.SerialNumber, certInfo.SubjectNumber, ref subjectName);
                    certInfo.SubjectName = subjectName;
                    certInfo.PfxRaw = result;
                }
            }
            catch  { }
        }


        #endregion

        #region 导入证书          

        /// <summary>
        /// SubjectName and SubjectNumber are AES-encrypted in the caller's own object, the inverse
        /// of the decryption in HandleCertPfxRaw and GetServerSignCert. The caller therefore sees
        /// encrypted values afterwards.
        /// </summary>
        public static bool SavePKCS12(CertificateInfo certInfo, byte[] pfxBytes, bool isCheckCcsp = false, bool isKm = false)
        {
            bool result = false;

            try
            {
                CertificateBLL certBLL = BusinessFactory.GetInstance<CertificateBLL>();

                certInfo.SubjectName = Crypto.GetInstance().AesEncrypt(certInfo.SubjectName);
                certInfo.SubjectNumber = Crypto.GetInstance().AesEncrypt(certInfo.SubjectNumber);
                certInfo.Raw = pfxBytes;

                // The import level is looked up only when asked and the network is up.
                if (isCheckCcsp && CurrentApp.IsNetworkConnected)
                {
                    InstallP12Helper.GetImportCertLevel(certInfo, false);
                }

                // Upsert keyed by account and serial number. An existing row has only
                // SubjectNumber, SubjectName, PfxRaw and Status overwritten.
                CertificateInfo localCertInfo = certBLL.GetBySerialNum(certInfo.CertAccount, certInfo.SerialNumber);
                if (localCertInfo == null)
                {
                    result = certBLL.Add(certInfo);
                }
                else
                {
                    localCertInfo.SubjectNumber = certInfo.SubjectNumber;
                    localCertInfo.SubjectName = certInfo.SubjectName;
                    localCertInfo.PfxRaw = certInfo.PfxRaw;
                    localCertInfo.Status = certInfo.Status;

                    result = certBLL.Update(localCertInfo);
                }

                // The public parts also go into the encryption and signing certificate stores.
                // These calls catch their own errors, so their results do not change the return
                // value.
                SaveImportPublicCert(certInfo, isKm);
                SaveImportPublicSignCert(certInfo);
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Stores Raw as a recipient encryption certificate, but only for Encrypt or EncryptAndSign
        /// usage. It returns false for other usages, for pre-issued certificates and on any
        /// exception.
        /// </summary>
        public static bool SaveImportPublicCert(CertificateInfo certInfo, bool isKm = false)
        {
            try
            {
                if (certInfo.CertOptionUseType == CertUsableType.Encrypt ||
                    certInfo.CertOptionUseType == CertUsableType.EncryptAndSign)
                {
                    byte[] filebyte = certInfo.Raw;
                    string md5 = StringFormatHelper.GetMD5(filebyte);
                    X509Certificate certificate = new X509CertificateParser().ReadCertificate(filebyte);

                    //判读是否为预发证书
                    CertSourceType certSourceType = CertSourceType.External;
                    if(MailCertHelper.IsPreIssued(certificate.SubjectDN?.ToString()))
                    {
                        if (MailCertHelper.IsPreIssued(certificate.IssuerDN?.ToString()))
                        {
                            certSourceType = CertSourceType.Pre;

                            return false;
                        }
                    }                   

                    // The extension value is a DER OCTET STRING that wraps the key id, so the last
                    // 40 hex characters are the 20-byte identifier. Example: octets 04 14 plus 20
                    // bytes give 44 hex characters, and the result is Substring(4, 40). An
                    // identifier shorter than 20 bytes makes Substring throw, and the method
                    // returns false.
                    string subjectKeyId = Hex.ToHexString(certificate.GetExtensionValue(X509Extensions.SubjectKeyIdentifier)?.GetOctets() ?? new byte[0]);
                    if (!string.IsNullOrEmpty(subjectKeyId))
                    {
                        subjectKeyId = subjectKeyId.Substring(subjectKeyId.Length - 40, 40).ToLowerInvariant();
                    }
                    var thumbPrint = certificate.GetFingerprint();
                    // The row is stored with DateTime.Now as its mail date and with status
                    // WaitingSure.
                    return MailCertHelper.AddEncryptCert(md5, filebyte, certInfo.SerialNumber
                                                            , certInfo.CertAccount, certificate.NotAfter
                                                            , DateTime.Now, thumbPrint
                                                            , subjectKeyId, (int)PkValidateResult.WaitingSure, true, certSourceType, isKm, true);
                }
            }
            catch
            {
            }
            return false;
        }


        /// <summary>
        /// For SignSelf or EncryptAndSign usage, parses Raw and records it as a signing
        /// certificate, stamped with UTC time and the certificate's level. It returns false
        /// otherwise or on exception.
        /// </summary>
        public static bool SaveImportPublicSignCert(CertificateInfo certInfo)
        {
            try
            {
                if (certInfo.CertOptionUseType == CertUsableType.SignSelf ||
                    certInfo.CertOptionUseType == CertUsableType.EncryptAndSign)
                {
                    byte[] filebyte = certInfo.Raw;
                    X509Certificate certificate = new X509CertificateParser().ReadCertificate(filebyte);

                    return MailCertHelper.SaveCertSignFromEmail(certificate, DateTime.UtcNow, certInfo.CertLevel,certInfo.CertAccount);
                }
            }
            catch
            {
            }
            return false;
        }

        #endregion

        #region 获取接收人证书
        /// <summary>
        /// 保存服务器端获取的证书
        /// </summary>
        /// <param name="mod"></param>
        /// <returns></returns>
        public static bool SaveCertPKFromSever(Branenor.Server.Service.PublicKeyinfo mod)
        {
            // A missing serial number counts as success with nothing stored. The result of
            // AddEncryptCert is ignored, so true only means that nothing threw.
            bool result = true;
            try
            {
                if (string.IsNullOrEmpty(mod.SerialNo))
                {
                    return true;
                }

                // Written back into mod, so the caller's object is changed too. A null
                // RequestEmail throws, and the method returns false.
                mod.RequestEmail = mod.RequestEmail.ToLowerInvariant().Trim();

                byte[] filebyte = Convert.FromBase64String(mod.FilterCertContent());
                string md5 = StringFormatHelper.GetMD5(filebyte);
                X509Certificate certificate = new X509CertificateParser().ReadCertificate(filebyte);
                string subjectKeyId = Hex.ToHexString(certificate.GetExtensionValue(X509Extensions.SubjectKeyIdentifier)?.GetOctets() ?? new byte[0]);
                if (!string.IsNullOrEmpty(subjectKeyId))
                {
                    subjectKeyId = subjectKeyId.Substring(subjectKeyId.Length - 40, 40).ToLowerInvariant();
                }
                var thumbPrint = certificate.GetFingerprint();
                MailCertHelper.AddEncryptCert(md5, filebyte, mod.SerialNo,
                                             mod.RequestEmail, certificate.NotAfter,
                                             DateTime.Now, thumbPrint, subjectKeyId, (int)PkValidateResult.WaitingSure, true, mod.IsPre ? CertSourceType.Pre : CertSourceType.External, mod.IsPrivateKM, mod.Enable);
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 获取（本地安全通讯录有记录）的接收人证书
        /// </summary>
        /// <param name="dicMailAccount"></param>
        /// <param name="localNoCersList"></param>
        /// <returns></returns>
        public static List<CertPublicKeyInfo> GetLocalRecipientsCers(Dictionary<string, string> dicMailAccount, string oMThumbPrint, CertAlgType certAlgType, out Dictionary<string, string> localNoCersList)
        {
            // With a thumbprint, the owner of that certificate is looked up. If the owner is among
            // the recipients, all of the owner's certificates are added first, whatever their
            // algorithm or expiry.
            CertPublicKeyBLL certPublicKeyBLL = BusinessFactory.GetInstance<CertPublicKeyBLL>();

            List<CertPublicKeyInfo> localCertList = new List<CertPublicKeyInfo>();//列表返回值
            localNoCersList = new Dictionary<string, string>();
            Dictionary<string, string> noSelMailAccount = new Dictionary<string, string>();
            if (!string.IsNullOrWhiteSpace(oMThumbPrint))
            {
                foreach (var variable in dicMailAccount)
                {
                    noSelMailAccount.Add(variable.Key, variable.Value);
                }
                string mailAddress = BusinessFactory.GetInstance<CertPublicKeyBLL>().GetByThumbPrint(oMThumbPrint.ToLowerInvariant())?.CerEmail?.ToLowerInvariant();
                if (!string.IsNullOrEmpty(mailAddress) && noSelMailAccount.ContainsKey(mailAddress))
                {
                    List<CertPublicKeyInfo> omList = certPublicKeyBLL.GetAllCertByEmail(mailAddress);
                    if (omList?.Count > 0)
                        localCertList.AddRange(omList);
                }
            }
            else
                noSelMailAccount = dicMailAccount;

            foreach (var variable in noSelMailAccount)
            {
                List<CertPublicKeyInfo> certList = certPublicKeyBLL.GetAllCertByEmail(variable.Key.ToLowerInvariant());
                if (certList == null || certList.Count <= 0)
                {
                    if (!localNoCersList.ContainsKey(variable.Key))
                        localNoCersList.Add(variable.Key, variable.Value);
                    continue;
                }
                // A recipient counts as covered only with at least one unexpired RSA certificate.
                // Once covered, every unexpired certificate of any algorithm is returned. Example:
                // a recipient holding only an unexpired SM2 certificate goes to localNoCersList.
                var cert = certList.Where(t => t.AlgType == CertAlgType.RSA && t.AfterDate > DateTime.UtcNow).ToList();
                if (cert.Count == 0)
                {
                    if (!localNoCersList.ContainsKey(variable.Key))
                        localNoCersList.Add(variable.Key, variable.Value);
                    continue;
                }
                var resultCertList = certList.Where(t => t.AfterDate > DateTime.UtcNow).ToList();

                localCertList.AddRange(resultCertList);
            }

            if (localCertList.Count > 0)
            {
                // Newest MailDate first.
                localCertList = localCertList.Distinct().OrderByDescending(t => t.MailDate).ToList();
            }

            return localCertList;
        }

        /// <summary>
        /// 获取（本地安全通讯录没有记录）的接收人证书
        /// </summary>
        /// <param name="dicMailAccountLocalNoCert"></param>
        /// <param name="noCersList"></param>
        /// <returns></returns>
        public static List<CertPublicKeyInfo> GetServerRecipientsCers(Dictionary<string, string> dicMailAccountLocalNoCert, out Dictionary<string, string> noCersList)
        {
            // Blank and malformed addresses are dropped. They end up neither in the returned list
            // nor in noCersList.
            dicMailAccountLocalNoCert = (from t in dicMailAccountLocalNoCert
                                         where !string.IsNullOrEmpty(t.Key)
                                               && StringFormatHelper.IsEmailAddress(t.Key)
                                         select t).ToDictionary(t => t.Key, t => t.Value);

            List<CertPublicKeyInfo> serverCertList = new List<CertPublicKeyInfo>();
            noCersList = new Dictionary<string, string>();
            List<CertPublicKeyResponse> results = new List<CertPublicKeyResponse>();

            List<string> mailAddressList = new List<string>();

            try
            {
                foreach (var variable in dicMailAccountLocalNoCert)
                {
                    mailAddressList.Add(variable.Key.ToLowerInvariant().Trim());
                }

                // Example with 45 addresses: nCount is 3, and the batches cover items 0 to 19, 20
                // to 39 and 40 to 44. Up to 20 addresses go in a single request.
                if (dicMailAccountLocalNoCert.Count > 20)
                {
                    int nCount = mailAddressList.Count % 20 == 0 ? mailAddressList.Count / 20 : mailAddressList.Count / 20 + 1;
                    int nSkip = 0;
                    
                    // At most five server requests run at once. Each response is appended under
                    // lockActionBlock.
                    ActionBlock<List<string>> getPemAction = new ActionBlock<List<string>>
                        (
                        (alist) =>
                         {
                             CertPublicKeyResponse cpr = ServiceCertHelper.GetPEMbyEmailNew(alist, true);

                             lock (lockActionBlock)
                             {
                                 results.Add(cpr);
                             }
                         }, new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = 5 }
                        );
                    
                    do
                    {
                        List<string> list = mailAddressList.Skip(nSkip).Take(20).ToList();

                        nCount--;
                        nSkip = nSkip == 0 ? 20 : nSkip + 20;
                        getPemAction.Post(list);
                    }
                    while (nCount > 0) ;

                    getPemAction.Complete();
                    // Blocks until every posted batch is done. A throwing delegate faults the
                    // block, Wait rethrows as AggregateException, and control reaches the catch
                    // and then the finally.
                    getPemAction.Completion.Wait();
                }
                else
                {
                    var cpr = ServiceCertHelper.GetPEMbyEmailNew(mailAddressList, true);

                    results.Add(cpr);
                }

                if (results.Count <= 0)
                {
                    return serverCertList;
                }

                foreach (var cpr in results)
                {
                    List<PublicKeyinfo> cprInfo = cpr.data;

                    if (cprInfo.Count > 0)
                    {
                        // When a response has status 1, each returned key is converted and added
                        // to the results, and its address is removed from the pending list. It is
                        // persisted unless some response lists that address in CloseMails. When a
                        // response has data but another status, every input address is reported as
                        // having no certificate.
                        if (cpr.status == 1)
                        {
                            if (cprInfo.Count > 0)
                            {
                                foreach (PublicKeyinfo publicKeyinfo in cprInfo)
                                {
                                    CertPublicKeyInfo certificateInfo = new CertPublicKeyInfo()
                                    {
                                        CerEmail = publicKeyinfo.RequestEmail.ToLowerInvariant(),
                                        SerialNumber = publicKeyinfo.SerialNo?.ToUpperInvariant(),
                                        Raw = Convert.FromBase64String(publicKeyinfo.FilterCertContent()),
                                        CertSourceType = publicKeyinfo.IsPre ? CertSourceType.Pre : CertSourceType.External,
                                        MailDate = DateTime.Now
                                    };

                                    certificateInfo.AlgType = GetCertAlgType(certificateInfo.Raw);
                                    serverCertList.Add(certificateInfo);
                                    // Remove matches the exact string, and the pending list holds
                                    // lowercased, trimmed addresses.
                                    mailAddressList.Remove(publicKeyinfo.RequestEmail);
                                    if (!(results.Where(t => t.CloseMails != null && t.CloseMails.Contains(certificateInfo.CerEmail)).ToList().Count > 0))
                                    {
                                        SaveCertPKFromSever(publicKeyinfo);
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (var variable in dicMailAccountLocalNoCert)
                            {
                                if (!noCersList.ContainsKey(variable.Key))
                                    noCersList.Add(variable.Key, variable.Value);
                            }
                        }
                    }
                }
                return serverCertList;
            }
            catch (Exception e)
            {

            }
            finally
            {
                // Runs on both success and failure. Every address still pending is reported in
                // noCersList, with the nickname looked up by the lowercased address. If an
                // exception interrupted the work, that covers all remaining addresses.
                if (mailAddressList.Count > 0)
                {
                    foreach (string mailAddress in mailAddressList)
                    {
                        string nickName;
                        dicMailAccountLocalNoCert.TryGetValue(mailAddress, out nickName);
                        if (!noCersList.ContainsKey(mailAddress))
                            noCersList.Add(mailAddress, nickName);
                    }
                }
            }
            // Reached only after an exception was swallowed. Returns whatever was collected before
            // it.
            return serverCertList;
        }

        /// <summary>
        /// Builds an address-to-nickname map of the sender and all recipients, expands group
        /// addresses into their members, and then hands the map to the background lookup. Failures,
        /// such as no mail helper for the default account, are silently ignored.
        /// </summary>
        public static void GetCertificatesOnOpenMail(ContactInfo FromInfo
            , List<ContactInfo> ToList, List<ContactInfo> CcList, List<ContactInfo> BccList, CertAlgType algType)
        {
            try
            {
                Dictionary<string, string> dicMailAccount = new Dictionary<string, string>();
                List<ContactInfo> lstContactInfo = new List<ContactInfo>();

                List<ContactInfo> allTo = ToList.Union(CcList).Union(BccList).Distinct().ToList();
                // The sender goes in first. Recipients whose address is already present are
                // skipped, so the first nickname wins.
                dicMailAccount.Add(FromInfo.MailAddress, FromInfo.NickName);
                foreach (ContactInfo c in allTo)
                {
                    if (!dicMailAccount.ContainsKey(c.MailAddress))
                    {
                        dicMailAccount.Add(c.MailAddress, c.NickName);
                    }
                }
                IMailHelper mailHelper = CurrentApp.MailHelperDic[CurrentApp.DefaultAccountModel.MailAccount];
                Dictionary<string, string> exchangeGroup = new Dictionary<string, string>();
                Dictionary<string, string> groups = new Dictionary<string, string>();

                GetLocalContactInfos(allTo, out exchangeGroup, out groups);

                if (groups.Count > 0)
                {
                    // Local groups are replaced in the map by their members.
                    GetGroupInfo(groups, ref dicMailAccount);
                }
                // Exchange and enterprise groups are expanded only when the default account uses
                // the Exchange protocol.
                if (mailHelper.MailProtocolType == MailProtocolType.Exchange && exchangeGroup.Count > 0)
                {
                    MailSendHelper.GetExchangeGroupMember(CurrentApp.DefaultAccountModel.MailAccount, dicMailAccount, exchangeGroup);
                }

                GetCertificatesOnOpenMail(dicMailAccount, algType);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns immediately and does the lookups on a thread-pool task. The only lasting effect
        /// is certificates saved by the server lookup, because both result lists are discarded.
        /// </summary>
        public static void GetCertificatesOnOpenMail(Dictionary<string, string> dicMailAccount, CertAlgType algType)
        {
            if (dicMailAccount == null)
            {
                return;
            }

            if (dicMailAccount.Count == 0)
            {
                return;
            }

            Task.Run(() =>
            {
                try
                {
                    Dictionary<string, string> noLocalCersList = new Dictionary<string, string>();
                    Dictionary<string, string> noCersList = new Dictionary<string, string>();

                    GetLocalRecipientsCers(dicMailAccount, string.Empty, algType, out noLocalCersList);

                    if (noLocalCersList.Count > 0)
                    {
                        GetServerRecipientsCers(noLocalCersList, out noCersList);
                    }
                }
                catch
                {
                }

                return;
            });
        }

        /// <summary>
        /// Plain contacts are looked up in the store to learn their stored type, because a stored
        /// record may mark the address as a group. Group entries are collected once per address,
        /// compared case-insensitively. Exchange and enterprise groups are mapped address to
        /// address. Branenor groups are mapped address to RelationId.
        /// </summary>
        static void GetLocalContactInfos(List<ContactInfo> contactInfos, out Dictionary<string, string> exchangeGroup, out Dictionary<string, string> groups)
        {
            ContactBLL contactBLL = BusinessFactory.GetInstance<ContactBLL>();
            List<ContactInfo> contactInfoList = new List<ContactInfo>();
            exchangeGroup = new Dictionary<string, string>();
            groups = new Dictionary<string, string>();

            foreach (ContactInfo contactInfo in contactInfos)
            {
                ContactInfo tp = contactInfo;
                if (contactInfo.Type == (int)ContactType.Contact)
                {
                    tp = contactBLL.GetByMailAddress(CurrentApp.DefaultAccountModel.MailAccount, contactInfo.MailAddress.ToLower()) ?? contactInfo;
                }

                if (tp.Type == (int)ContactType.ExchangeEmailGroup || tp.Type == (int)ContactType.EnterpriseEmailGroup || tp.Type == (int)ContactType.BranenorEmailGroup)
                {
                    if (contactInfoList.FirstOrDefault(t => t.MailAddress.ToLower() == contactInfo.MailAddress.ToLower()) == null)
                    {
                        contactInfoList.Add(tp);
                    }
                }
            }

            if (contactInfoList.Count > 0)
            {
                foreach (ContactInfo groupInfo in contactInfoList)
                {
                    if (!exchangeGroup.ContainsKey(groupInfo.MailAddress))
                    {
                        if (groupInfo.Type == (int)ContactType.ExchangeEmailGroup || groupInfo.Type == (int)ContactType.EnterpriseEmailGroup)
                        {
                            exchangeGroup.Add(groupInfo.MailAddress, groupInfo.MailAddress);
                        }
                    }

                    if (!groups.ContainsKey(groupInfo.MailAddress) && groupInfo.Type == (int)ContactType.BranenorEmailGroup)
                    {
                        groups.Add(groupInfo.MailAddress, groupInfo.RelationId);
                    }
                }
            }
        }

        /// <summary>
        /// A group with members has its own address removed from alllist, and each member not
        /// already present is added. A group with no stored members keeps its address unchanged.
        /// </summary>
        static void GetGroupInfo(Dictionary<string, string> groups, ref Dictionary<string, string> alllist)
        {
            BranenorGroupMemberBLL branenorGroupMemberBLL = BusinessFactory.GetInstance<BranenorGroupMemberBLL>();
            foreach (var group in groups.Keys)
            {
                List<BranenorGroupMemberInfo> list = branenorGroupMemberBLL.GetByGroupId(groups[group]);
                if (list.Count == 0)
                {
                    continue;
                }

                if (alllist.ContainsKey(group))
                {
                    alllist.Remove(group);
                }

                foreach (BranenorGroupMemberInfo member in list)
                {
                    if (!alllist.ContainsKey(member.MailAddress))
                    {
                        alllist.Add(member.MailAddress, member.NickName);
                    }
                }
            }
        }

        #endregion

        #region 公共函数

        /// <summary>
        /// Returns the level computed by CertificateUtil. The algorithm it also reports is
        /// discarded.
        /// </summary>
        public static int GetCertLevel(X509Certificate cert)
        {
            CertAlgType certAlg;
            return CertificateUtil.GetBraneNorLevel(cert, out certAlg);
        }

        //相当于2.0中的MailGet类（启动开启5秒循环一次异步内没证书）
        public static async void GetCertHasNoCert()
        {
            // The catch sits outside the while loop, so the first exception is logged and ends
            // polling for the rest of the process. The loop waits until a download watermark
            // exists and the account has a default RSA signing certificate.
            try
            {
                while (true)
                {
                    await Task.Delay(5000);

                    string account = CurrentApp.DefaultAccountModel.MailAccount;
                    AppSettingsBLL appSettingsBLL = BusinessFactory.GetInstance<AppSettingsBLL>();
                    CertPublicKeyBLL publicKeyBLL = BusinessFactory.GetInstance<CertPublicKeyBLL>();
                    ContactBLL contactBLL = BusinessFactory.GetInstance<ContactBLL>();
                    CertificateBLL certificateBLL = BusinessFactory.GetInstance<CertificateBLL>();

                    AppSettingsInfo lastDownLoadTime = appSettingsBLL.GetBySettingType(AppSettingsType.DownEncryptCertLastDate);

                    if (lastDownLoadTime == null )
                    {
                        continue;
                    }

                    CertificateInfo localCertInfo = certificateBLL.GetDefaultSignCert(account, CertAlgType.RSA);

                    if (localCertInfo == null)
                    {
                        continue;
                    }

                    // Contacts from GetContactsByHasCert(account, false) that already have a local
                    // public key are marked HasAutoPulled. The rest are collected and requested
                    // from the server.
                    List<ContactInfo> hasCertList = contactBLL.GetContactsByHasCert(account, false);
                    List<string> noCertEmail = new List<string>();
                    foreach (var contact in hasCertList)
                    {
                        if (publicKeyBLL.GetPublicKeyInfoCount(contact.MailAddress) > 0)
                        {
                            contact.HasAutoPulled = true;
                            contactBLL.Update(contact);
                        }
                        else
                        {
                            noCertEmail.Add(contact.MailAddress);
                        }
                    }

                    if (noCertEmail == null || noCertEmail.Count <= 0)
                    {
                        continue;
                    }

                    noCertEmail = noCertEmail.Distinct().ToList();

                    #region 获取服务器上证书

                    CertPublicKeyRequset request = new CertPublicKeyRequset();
                    request.email = account;
                    request.RequestEmail = noCertEmail;
                    string error = string.Empty;
                    // This overload reports a server error string, which is logged. The loop
                    // continues with whatever keys came back.
                    List<PublicKeyModel> publicKeyList = CertService.GetPublicKey(request, out error);

                    if (!string.IsNullOrWhiteSpace(error))
                    {
                        BusinessFactory.GetInstance<LogBLL>().AddErrorLog(error);
                    }

                    if (publicKeyList == null || publicKeyList.Count <= 0)
                    {
                        continue;
                    }

                    // Unlike CertDownLoad, there is no paging, no Pre-source filter and no
                    // pre-issued check. Every returned key is stored as WaitingSure.
                    foreach (var model in publicKeyList)
                    {
                        model.PublicKey = model.PublicKey.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "");

                        byte[] filebyte = System.Convert.FromBase64String(model.PublicKey);

                        MailCertHelper.AddEncryptCert(StringFormatHelper.GetMD5(filebyte), filebyte, model.SerailNo?.ToLower(), model.Email?.ToLower(),
                                                      model.NotAfter, model.MailDate, model.ThumbPrint?.ToLower(), model.SubjectKeyId?.ToLower(),
                                                      (int)PkValidateResult.WaitingSure, false, model.certSourceType, PrivateKmCertHelper.IsKM(model.KmMode), PrivateKmCertHelper.IsEnable(model.Enable));
                    }

                    // Only contacts whose address appears in the response are marked as pulled.
                    // The address is used as the server returned it.
                    List<string> emails = publicKeyList.Select(a => a.Email).ToList().Distinct().ToList();

                    //更改安全通讯录证书获取状态
                    foreach (var email in emails)
                    {
                        ContactInfo contact = contactBLL.GetByMailAddress(account, email);

                        if (contact == null)
                        {
                            continue;
                        }

                        contact.HasAutoPulled = true;
                        contactBLL.Update(contact);
                    }
                    #endregion

                }
            }
            catch (Exception e)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("【5秒获取证书异常】" + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// 获取证书算法
        /// </summary>
        /// <param name="certRaw"></param>
        /// <returns></returns>
        private static CertAlgType GetCertAlgType(byte[] certRaw)
        {
            // Any certificate that is not SM2 is reported as RSA. If the check throws, Unkown is
            // returned.
            try
            {
                if (CertificateUtil.IsSM2(certRaw))
                {
                    return CertAlgType.SM2;
                }
                else
                {
                    return CertAlgType.RSA;
                }
            }
            catch (Exception e)
            {
                return CertAlgType.Unkown;
            }
        }

        public static bool IsSignCert(CertificateInfo r)
        {
            // A null certificate returns false. Otherwise it returns true when either CertUse or
            // CertOptionUseType is SignSelf or EncryptAndSign.
            if(r == null)
            {
                return false;
            }

            return r.CertUse == CertUsableType.SignSelf
                   || r.CertUse == CertUsableType.EncryptAndSign
                   || r.CertOptionUseType == CertUsableType.SignSelf
                   || r.CertOptionUseType == CertUsableType.EncryptAndSign;
        }

       

        #endregion
    }
}
