/*
 * Obtains server-issued identity certificates for a mail account and makes the highest-level one
 * the default signing certificate. CheckIdentityCert drives everything, in order: it verifies the
 * account's identity status, reconciles the local identity-cert records with the server's list,
 * then loads the default sign cert. InstallIdentityCert generates key pairs and CSRs for records
 * not yet installed and sends them in a request signed with that cert's key. It merges each
 * returned certificate with its private key into a PKCS#12, imports it and marks the record
 * installed. ChangeDefaultSignCert then swaps the default. A static account list guarded by a lock
 * is shared across all instances.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Server.Service.Identity;
using Rentetra.Dependencies;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Enum.Identity;
using Rentetra.SDK.Model.Identity;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rentetra.Helper
{
    public class InitIdentityCertHelper
    {
        #region 锁定账号
        /// <summary>
        /// Accounts currently inside CheckIdentityCert. The list is static, so every instance
        /// shares it, and each access goes through _objLock.
        /// </summary>
        private static List<string> _accountList = new List<string>();
        private static object _objLock = new object();
        /// <summary>
        /// Returns true for any non-empty account, whether it was newly added or already listed, so
        /// only null or empty input makes CheckIdentityCert stop early.
        /// </summary>
        private static bool AddToAccountList(string mailAccount)
        {
            if (string.IsNullOrEmpty(mailAccount)) return false;
            lock (_objLock)
            {
                if (!_accountList.Contains(mailAccount))
                {
                    _accountList.Add(mailAccount);
                }
                return true;
            }
        }

        private static void RemoveFromAccountList(string mailAccount)
        {
            if (string.IsNullOrEmpty(mailAccount)) return;
            lock (_objLock)
            {
                if (_accountList.Contains(mailAccount))
                {
                    _accountList.Remove(mailAccount);
                }
            }
        }
        #endregion

        /// <summary>
        /// Any exception from the steps below, including null dereferences or dictionary lookups
        /// inside InstallIdentityCert, becomes false. The finally block removes the account from
        /// the list on every path that got past AddToAccountList.
        /// </summary>
        public bool CheckIdentityCert(string mailAccount)
        {
            if (!AddToAccountList(mailAccount)) return false;
            try
            {
                if (!CheckIdentityInfo(mailAccount)) return false;

                var identityCertCheckResult = IdentityService.CheckIdentityCert(mailAccount);
                if (identityCertCheckResult != null && identityCertCheckResult.Status == IdentityCertCheckStatus.有证书 && identityCertCheckResult.ListCertInfo != null)
                {
                    //检查是否有认证证书
                    SaveIdentityCert(mailAccount, identityCertCheckResult.ListCertInfo);
                }
                #region 写死，目前无法in house
                // Runs even when the service reported no certificates. With no default sign cert
                // nothing can be signed, so the method fails instead of installing.
                var defaultSignCert = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultSignCert(mailAccount, CertAlgType.CA_1024SHA256);
                if (defaultSignCert == null)
                {
                    return false;
                }

                InstallIdentityCert(mailAccount, defaultSignCert);
                #endregion
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                RemoveFromAccountList(mailAccount);
            }
        }

        private bool CheckIdentityInfo(string mailAccount)
        {
            var result = IdentityService.GetIdentity(mailAccount);
            if (result == null || result.IdentityInfo == null)
                return false;
            var identityInfo = result.IdentityInfo;
            // A null ApplicantInfo throws here, and the caller's catch turns that into false.
            // Level equal to UserSign is enough, while any higher level also needs StaffInfo.
            if (identityInfo.ApplicantInfo.Status == ValidStatus.Approved.ToString()) //身份信息已通过
            {
                if (identityInfo.Level == (int)Branenor.Portable.Common.Enum.CertUsableType.UserSign)
                    return true;
                if (identityInfo.Level > (int)Branenor.Portable.Common.Enum.CertUsableType.UserSign && identityInfo.StaffInfo != null) //身份信息已通过
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reconciles local records with the server list by the ValidationID and Level pair. Local
        /// records absent from the server are deleted, and server entries absent locally are added.
        /// Pairs present on both sides are left untouched. Example: local {A1, B2} and server {B2,
        /// C3} delete A1, add C3 and keep B2.
        /// </summary>
        private void SaveIdentityCert(string mailAccount, List<IdentityCertModel> identityCertModels)
        {
            var items = BusinessFactory.GetInstance<IdentityCertBLL>();
            var identityCerts = items.GetCertsByAccount(mailAccount, CertAlgType.CA_1024SHA256);
            if (identityCerts != null && identityCerts.Count > 0)
            {
                foreach (var item in identityCerts)
                {
                    if (identityCertModels.FirstOrDefault(o => o.ValidationID == item.ValidationID && o.Level == item.Level) == null)
                    {
                        items.Delete(item.Id);
                    }
                }
                foreach (var item in identityCertModels)
                {
                    if (identityCerts.FirstOrDefault(o => o.ValidationID == item.ValidationID && o.Level == item.Level) == null)
                    {
                        items.Add(CreateIdentityCertInfo(mailAccount, item));
                    }
                }
            }
            else
            {
                foreach (var item in identityCertModels)
                {
                    items.Add(CreateIdentityCertInfo(mailAccount, item));
                }
            }
        }

        /// <summary>
        /// A null Location or OrgLocation leaves the matching address fields null. Installed starts
        /// false so InstallIdentityCert treats the record as pending, and it is set true only after
        /// a successful import.
        /// </summary>
        private IdentityCertInfo CreateIdentityCertInfo(string mailAccount, IdentityCertModel item)
        {
            return new IdentityCertInfo
            {
                MailAccount = mailAccount,
                Level = item.Level,
                ValidationID = item.ValidationID,

                CardType = item.CardType,
                FirstName = item.FirstName,
                LastName = item.LastName,
                CountryCode = item.Location?.CountryCode,
                State = item.Location?.State,
                City = item.Location?.City,
                Street = item.Location?.Street,
                Zip = item.Location?.Zip,

                OrgLegalName = item.OrgName,
                OrgPhone = item.OrgPhone,
                OrgRegistID = item.OrgRegistID,
                OrgCountryCode = item.OrgLocation?.CountryCode,
                OrgState = item.OrgLocation?.State,
                OrgCity = item.OrgLocation?.City,
                OrgStreet = item.OrgLocation?.Street,
                OrgZip = item.OrgLocation?.Zip,

                Installed = false,
            };
        }

        private void InstallIdentityCert(string mailAccount, CertificateInfo defaultSignCert)
        {
            var identityCertBLL = BusinessFactory.GetInstance<IdentityCertBLL>();
            var identityCerts = identityCertBLL.GetNoInstalledCertsByAccount(mailAccount, CertAlgType.CA_1024SHA256);
            if (identityCerts == null || identityCerts.Count == 0)
                return;
            // Keyed by ValidationID concatenated with Level as text, for example "V7" and level 2
            // give "V72". The same key is rebuilt when the server's certificates come back, to
            // find the matching private key.
            var privateKey = new Dictionary<string, string>();
            var cpt = new X509CertificateParser();
            var signSubject = CertificateUtil.GetSubjectKeyID(cpt.ReadCertificate(defaultSignCert.Raw));
            // Starts as the stored SubjectName and is passed by ref, so GetPfxCertBytes may
            // replace it before AnalysisKey uses it to open the PFX. The imports further down
            // store each PKCS#12 password in SubjectName in the same way.
            var keyPassWord = defaultSignCert.SubjectName;
            // Signs the sign cert's subject key ID followed by the mail account with
            // SHA256WITHRSA, using the default sign cert's private key. The request carries that
            // signature and serial number.
            var signature = Convert.ToBase64String(Signer.GenerateSignature(InstallP12Helper.AnalysisKey(CertificatePCL.GetPfxCertBytes(defaultSignCert.CertAccount, defaultSignCert.SerialNumber, defaultSignCert.SubjectNumber, ref keyPassWord), keyPassWord), signSubject + mailAccount, "SHA256WITHRSA"));
            var mailAccountInfo = BusinessFactory.GetInstance<MailAccountBLL>().GetByAccount(mailAccount);
            if (mailAccountInfo == null)
                return;
            var certRequest = new IdentityCertGetModel
            {
                Sign = signature,
                SignSN = defaultSignCert.SerialNumber,
                algorithm = mailAccountInfo.AlgType == CertAlgType.CA_SM2 ? "sm2" : "rsa", //ca类型
                ListCertInfo = new List<IdentityCertInfoRequest>()
            };
            foreach (var item in identityCerts)
            {
                var privateKeyInfo = "";
                var publicPkcs8Key = "";
                var csr = "";
                // If key generation fails, csr stays empty and the request still lists the entry,
                // but no private key is stored for it. A certificate returned for that entry then
                // makes the dictionary lookup throw, and CheckIdentityCert returns false.
                // Dictionary.Add also throws on a repeated key.
                if (KeyPairGenerater.GenerateKeyPair(ref privateKeyInfo, ref publicPkcs8Key, ref csr))
                {
                    item.CSR = csr;
                    privateKey.Add(item.ValidationID + item.Level.ToString(), privateKeyInfo);
                }
                certRequest.ListCertInfo.Add(new IdentityCertInfoRequest
                {
                    Level = item.Level,
                    ValidationID = item.ValidationID,
                    CSR = csr
                });
            }
            var getIdentityCertResult = IdentityService.GetIdentityCert(mailAccount, certRequest);
            //结果处理
            if (getIdentityCertResult == null || getIdentityCertResult.Status != IdentityCertGetStatus.获取成功)
                return;
            if (getIdentityCertResult.ListCert == null || getIdentityCertResult.ListCert.Count == 0)
                return;
            var resultCerts = new List<CertificateInfo>();
            foreach (var item in getIdentityCertResult.ListCert)
            {
                // Both values are SHA-256 hashes of fresh GUIDs. pwd protects the merged PKCS#12
                // and ends up in SubjectName, and subject ends up in SubjectNumber.
                var subject = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");
                var pwd = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");
                var validation = new ValidationHelper();
                var interCert = string.Empty;
                var rootCert = string.Empty;
                // The chain starts with the issued certificate. The intermediate and root are
                // appended only when GetCertificateChains finds them.
                var rootAndInterCert = new List<string>() { item.Content };
                if (validation.GetCertificateChains(item.Content, ref interCert, ref rootCert))
                {
                    rootAndInterCert.Add(interCert); rootAndInterCert.Add(rootCert);
                }
                var raw = PKIHelper.MergePkcs12ForServer(privateKey[item.ValidationID + item.Level.ToString()], rootAndInterCert, mailAccount, pwd);
                var certificateInfo = new CertificateInfo
                {
                    CertAccount = mailAccount.ToLowerInvariant(),
                    CertSoucreType = CertSourceType.TordaTraID,
                    IsMatchMail = true,
                    CertOptionUseType = CertUsableType.UserSign,
                    CertLevel = item.Level
                };
                // A failed import returns at once. Certificates imported earlier in the loop stay
                // registered and their records stay marked installed, but ChangeDefaultSignCert is
                // skipped.
                if (!CertificatePCL.ImportCertificateForServer(raw, subject, pwd, ref certificateInfo))
                    return;
                certificateInfo.Raw = raw;
                certificateInfo.SubjectNumber = subject;
                certificateInfo.SubjectName = pwd;
                ResolveCertificateHelper.Instance.AddResolveCertificate(certificateInfo.CertAccount, certificateInfo);
                resultCerts.Add(certificateInfo);

                // Clears the CSR, marks the record installed and records the new serial, so later
                // runs no longer select it as pending.
                var identityCert = identityCerts.FirstOrDefault(o => o.Level == item.Level && o.ValidationID == item.ValidationID);
                if (identityCert != null)
                {
                    identityCert.CSR = "";
                    identityCert.Installed = true;
                    identityCert.SerialNumber = certificateInfo.SerialNumber;
                    identityCertBLL.Update(identityCert);
                }
            }
            #region 变更默认签名证书
            ChangeDefaultSignCert(mailAccount, resultCerts);
            #endregion
        }

        private void ChangeDefaultSignCert(string mailAccount, List<CertificateInfo> identityCerts)
        {
            // Picks the highest CertLevel among the new certificates, and on ties the first one
            // wins. The swap happens only when the current default has a lower level and a
            // different serial, compared case-insensitively.
            if (identityCerts.Count == 0) return;
            var certificateBLL = BusinessFactory.GetInstance<CertificateBLL>();
            //用户非认证签名证书
            var userCert = certificateBLL.GetLocalDefaultSignCert(mailAccount, CertAlgType.CA_1024SHA256);
            if (userCert == null) return;
            CertificateInfo bigCert = null;
            foreach (var item in identityCerts)
            {
                if (bigCert == null)
                    bigCert = item;
                else
                {
                    if (item.CertLevel > bigCert.CertLevel)
                        bigCert = item;
                }
            }
            var newIdentityDefaultSignCert = certificateBLL.GetBySerialNum(mailAccount, bigCert.SerialNumber);
            if (newIdentityDefaultSignCert == null) return;
            if (userCert.CertLevel < newIdentityDefaultSignCert.CertLevel && userCert.SerialNumber.ToUpperInvariant() != newIdentityDefaultSignCert.SerialNumber.ToUpperInvariant())
            {
                // The old cert keeps decryption if it had Both, otherwise it loses all use, and
                // the new cert gains signing alongside any decryption it had. Example: old Both
                // with new UserDecrypt gives old UserDecrypt and new Both, while old UserSign with
                // new None gives old None and new UserSign.
                userCert.CertUse = userCert.CertUse == CertUsableType.Both ? CertUsableType.UserDecrypt : CertUsableType.None;
                newIdentityDefaultSignCert.CertUse = newIdentityDefaultSignCert.CertUse == CertUsableType.UserDecrypt ? CertUsableType.Both : CertUsableType.UserSign;
                certificateBLL.ChangeDefaultCertificate(userCert, newIdentityDefaultSignCert);
            }
        }
    }
}
