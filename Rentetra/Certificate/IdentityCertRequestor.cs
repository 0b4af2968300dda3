/*
 * Decides whether a mail account may hold identity certificates and, if so, brings the local
 * identity-certificate records in line with the server and installs any that are missing.
 * CheckIdentityCert drives the flow. It claims the account in a shared in-progress list, verifies
 * the identity info, then fetches the server's certificate list. SaveIdentityCert reconciles the
 * local records against that list, and InstallIdentityCert generates key pairs and requests and
 * installs the certificates. ChangeDefaultSignCert may then promote the highest-level new
 * certificate to default. For RSA, the save and install steps run again for SM2 when a default SM2
 * encryption certificate exists locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetra.SDK.Enum.Identity;
using Rentetra.SDK.Model.Identity;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Branenor.Portable.Business;
using Rentetra.SDK.Enum;
using Xamarin.Forms;
using Branenor.Server.Service.Identity;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.PKI;

namespace Rentetra.Certificate
{
    public class IdentityCertRequestor
    {
        /// <summary>
        /// Accounts currently being checked, shared by every instance and guarded by _objLock, so
        /// the same account is never processed by two calls at once.
        /// </summary>
        private static List<string> _accountList = new List<string>();
        private static object _objLock = new object();
        private string _mailAccount;
        private Branenor.Portable.Common.Enum.CertAlgType _algType;
        private Branenor.Portable.Model.CertificateInfo _v1RsaSignCert;

        //将账号加入正在处理的列表，已存在则返回false
        private static bool AddToAccountList(string mailAccount)
        {
            // A null or empty account can never be claimed, so CheckIdentityCert returns false for
            // it.
            if (string.IsNullOrEmpty(mailAccount))
                return false;
            // The membership test and the insert share one lock, so only one concurrent caller
            // gets true for a given account.
            lock (_objLock)
            {
                if (!_accountList.Contains(mailAccount))
                {
                    _accountList.Add(mailAccount);
                    return true;
                }
                return false;
            }
        }

        //将账号从正在处理的列表中移除
        private static void RemoveFromAccountList(string mailAccount)
        {
            if (string.IsNullOrEmpty(mailAccount))
                return;
            lock (_objLock)
            {
                // Remove on an absent account would also be harmless; this only runs after a claim
                // by the same instance.
                if (_accountList.Contains(mailAccount))
                    _accountList.Remove(mailAccount);
            }
        }

        /// <summary>
        /// 获取身份证书请求者实例对象
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="algType"></param>
        /// <param name="v1RsaSignCert"></param>
        public IdentityCertRequestor(string mailAccount,CertAlgType algType,CertificateInfo v1RsaSignCert)
        {
            _mailAccount = mailAccount;
            // None is treated as RSA, so a None request also gets the SM2 follow-up in
            // CheckIdentityCert.
            _algType = algType == CertAlgType.None ? CertAlgType.RSA : algType;
            if (v1RsaSignCert == null)
            {
                // Falls back to the local default RSA sign certificate; if that is also null,
                // CheckIdentityCert returns false without contacting the server.
                v1RsaSignCert = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultSignCert(mailAccount, CertAlgType.RSA);
            }
            _v1RsaSignCert = v1RsaSignCert;
        }

        /// <summary>
        /// 检测用户是否已有身份证书，如果没有则请求服务器尝试获取
        /// </summary>
        public bool CheckIdentityCert()
        {
            var mailAccount = _mailAccount;
            var algType = _algType;
            // A second concurrent call for the same account returns false at once instead of
            // waiting; it returns before the try, so its finally cannot release the first caller's
            // claim.
            if (!AddToAccountList(mailAccount))
                return false;
            try
            {
                //获取本地默认签名证书失败
                if (_v1RsaSignCert == null)
                    return false;
                //检测身份信息
                if (!CheckIdentityInfo(mailAccount))
                    return false;
                //向服务器检测身份证书
                var result = IdentityService.CheckIdentityCert(mailAccount);
                // The save step is skipped when the server reply is missing or unsuccessful, but
                // previously saved records that are still uninstalled are installed anyway.
                if (result != null && result.Status == IdentityCertCheckStatus.Success && result.ListCertInfo != null)
                {
                    //保存身份证书
                    SaveIdentityCert(mailAccount, algType, result.ListCertInfo, result.ValidSerialNos);
                }
                //安装尚未安装的证书
                InstallIdentityCert(mailAccount, _algType, _v1RsaSignCert);

                // The SM2 pass runs only when the effective type is RSA, including the None-mapped
                // case.
                if (algType == CertAlgType.RSA)
                {
                    //检测国密证书
                    var encryResult = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultEncryCert(mailAccount, CertAlgType.SM2);
                    // Without a local default SM2 encryption certificate the SM2 pass is skipped
                    // and the check still counts as successful.
                    if (encryResult == null)
                        return true;
                    // The same server reply is reused, so the SM2 records mirror the RSA list.
                    if (result != null && result.Status == IdentityCertCheckStatus.Success && result.ListCertInfo != null)
                    {
                        //保存身份证书
                        SaveIdentityCert(mailAccount, CertAlgType.SM2, result.ListCertInfo, result.ValidSerialNos);
                    }
                    //安装尚未安装的证书
                    InstallIdentityCert(mailAccount, CertAlgType.SM2, _v1RsaSignCert);
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure, including duplicate or missing private-key lookups during install,
                // ends as false, the same result as an ineligible account.
                return false;
            }
            finally
            {
                // Releases the claim on every path after a successful claim, so later checks for
                // the account can run.
                RemoveFromAccountList(_mailAccount);
            }
        }

        //检测用户身份信息
        private bool CheckIdentityInfo(string mailAccount)
        {
            var getResult = IdentityService.GetIdentity(mailAccount);
            if (getResult == null || getResult.IdentityInfo == null)
                return false;
            var identityInfo = getResult.IdentityInfo;
            // The applicant status is compared as a string against the enum name. Level 2
            // qualifies on its own, levels above 2 need staff info, and lower levels never
            // qualify.
            if (identityInfo.ApplicantInfo.Status == ValidStatus.Success.ToString())
            {
                if (identityInfo.Level == 2)
                    return true;
                else if (identityInfo.Level > 2 && identityInfo.StaffInfo != null)
                    return true;
            }
            return false;
        }

        //保存身份证书
        private void SaveIdentityCert(string mailAccount, CertAlgType algType, List<IdentityCertModel> identityCertModels, List<string> validCertsSN)
        {
            var identityCertBLL = BusinessFactory.GetInstance<IdentityCertBLL>();
            var certBLL = BusinessFactory.GetInstance<CertificateBLL>();
            // Existing local records for this account and algorithm only; other algorithms are
            // reconciled in their own call.
            var localIdtySNs = identityCertBLL.GetCertsByAccount(mailAccount, algType);
            if (localIdtySNs != null && localIdtySNs.Count > 0)
            {
                var deleteLocalIdtys = new List<IdentityCertInfo>();
                foreach (var item in localIdtySNs)
                {
                    // A local record whose ValidationID and Level pair no longer appears on the
                    // server loses only its record; no certificate is removed.
                    if (identityCertModels.FirstOrDefault(o => o.ValidationID == item.ValidationID && o.Level == item.Level) == null)
                    {
                        identityCertBLL.Delete(item.Id, false);
                    }
                    else if (!string.IsNullOrEmpty(item.SerialNumber) && !validCertsSN.Contains(item.SerialNumber.ToUpperInvariant()))
                    {
                        // The record's serial is missing from the server's valid list, compared in
                        // upper case. Both the record and the stored certificate are deleted, and
                        // the record is queued for removal from the platform store.
                        identityCertBLL.Delete(item.Id, false);
                        deleteLocalIdtys.Add(item);
                        var cert = certBLL.GetBySerialNum(mailAccount, item.SerialNumber);
                        if (cert != null)
                            certBLL.Delete(cert.Id, false);
                    }
                }
                // Dropping these from the local list lets the loop below re-add a fresh
                // uninstalled record for the same ValidationID and Level, so a replacement is
                // requested.
                foreach (var deleteLocalIdty in deleteLocalIdtys)
                {
                    localIdtySNs.Remove(deleteLocalIdty);
                    try
                    {
                        string message = "";
                        CertificatePCL.DeleteCertificate(deleteLocalIdty.Id, deleteLocalIdty.SerialNumber, ref message);
                    }
                    catch (Exception)
                    {
                        // A failed store deletion is ignored so the remaining cleanup still runs.
                        continue;
                    }
                }
                // Example: the server lists A/2 and B/3, and local A/2 has a revoked serial. A/2
                // is removed above, so new uninstalled records are added here for both A/2 and
                // B/3.
                foreach (var item in identityCertModels)
                {
                    if (localIdtySNs.FirstOrDefault(o => o.ValidationID == item.ValidationID && o.Level == item.Level) == null)
                    {
                        identityCertBLL.Add(CreateIdentityCertInfo(mailAccount, algType, item), false);
                    }
                }
            }
            else
            {
                // With no local records, every server entry becomes a new uninstalled record.
                foreach (var item in identityCertModels)
                {
                    identityCertBLL.Add(CreateIdentityCertInfo(mailAccount, algType, item), false);
                }
            }
        }

        //创建身份证书实体
        private IdentityCertInfo CreateIdentityCertInfo(string mailAccount, CertAlgType algType, IdentityCertModel item)
        {
            // Records start uninstalled with no serial or CSR, which is what InstallIdentityCert
            // later selects on.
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
                AlgType = algType
            };
        }

        //安装身份证书
        private void InstallIdentityCert(string mailAccount, CertAlgType algType, CertificateInfo defaultSignCert)
        {
            var identityCertBLL = BusinessFactory.GetInstance<IdentityCertBLL>();
            var notInstalIdentitys = identityCertBLL.GetNoInstalledCertsByAccount(mailAccount, algType);
            if (notInstalIdentitys == null || notInstalIdentitys.Count == 0)
                return;
            var prikeyDict = new Dictionary<string, string>();
            // The request is signed with the default RSA sign certificate even when SM2
            // certificates are being requested.
            var signData = ServerCertUtil.GenerateSignData(mailAccount, defaultSignCert);
            var getModel = new IdentityCertGetModel
            {
                Sign = signData,
                SignSN = defaultSignCert.SerialNumber,
                algorithm = algType == CertAlgType.SM2 ? "sm2" : "rsa",
                ListCertInfo = new List<IdentityCertInfoRequest>()
            };
            var encryptionAg = algType == CertAlgType.SM2 ? EncryptionAg.SM2 : EncryptionAg.RSA2048;
            foreach (var item in notInstalIdentitys)
            {
                var privateKey = "";
                var publicKey = "";
                var csr = "";
                //　RSA和GM不兼容
                if (PKIHelper.GenerateKeyPair(ref privateKey, ref publicKey, ref csr, encryptionAg))
                {
                    item.CSR = csr;
                    // The key is ValidationID followed by Level, for example "ID7" and 2 give
                    // "ID72". A repeated pair makes Add throw.
                    prikeyDict.Add(item.ValidationID + item.Level.ToString(), privateKey);
                }
                getModel.ListCertInfo.Add(new IdentityCertInfoRequest { Level = item.Level, ValidationID = item.ValidationID, CSR = csr });
            }
            var getResult = IdentityService.GetIdentityCert(mailAccount, getModel);
            if (getResult == null || getResult.Status != IdentityCertGetStatus.Success)
            {
                return;
            }
            if (getResult.ListCert == null || getResult.ListCert.Count == 0)
                return;
            var needChangeDefault = new List<CertificateInfo>();
            foreach (var item in getResult.ListCert)
            {
                // Each certificate gets its own random PFX password, a SHA-256 hash of a fresh
                // GUID.
                var pfxPassword = PKIHelper.ComputeHash(Guid.NewGuid().ToString(), "sha_256");
                // The indexer throws if the server returns an entry with no stored private key,
                // which aborts the remaining installs.
                var prikey = prikeyDict[item.ValidationID + item.Level.ToString()];
                var cert = ServerCertInstaller.InstallIdentityCert(mailAccount, item.Content, pfxPassword, prikey, item.Level, algType);
                if (cert != null)
                {
                    needChangeDefault.Add(cert);
                    // The matching record is marked installed, its CSR is cleared and the serial
                    // is stored. Later runs skip it, and SaveIdentityCert can check the serial
                    // against the server.
                    var updateItem = notInstalIdentitys.FirstOrDefault(o => o.Level == item.Level && o.ValidationID == item.ValidationID);
                    if (updateItem != null)
                    {
                        updateItem.CSR = "";
                        updateItem.Installed = true;
                        updateItem.SerialNumber = cert.SerialNumber;
                        identityCertBLL.Update(updateItem, false);
                    }
                }
            }
            // The success message is sent even when no certificate installed, since only a failed
            // or empty server reply returns early.
            ChangeDefaultSignCert(mailAccount,algType, needChangeDefault);
            //通知证书安装成功
            MessagingCenter.Send<object, CertAlgType>(new object(), "CertInstallSuccess", algType);
        }

        //判断需要是否切换默认证书
        private void ChangeDefaultSignCert(string mailAccount, CertAlgType algType, List<CertificateInfo> identityCerts)
        {
            if (identityCerts.Count == 0)
                return;
            var certBLL = BusinessFactory.GetInstance<CertificateBLL>();
            CertificateInfo maxCert = null;
            // Picks the highest CertLevel; on a tie the earliest certificate is kept.
            foreach (var item in identityCerts)
            {
                if (maxCert == null)
                    maxCert = item;
                else if (item.CertLevel > maxCert.CertLevel)
                    maxCert = item;
            }
            var maxSignCert = certBLL.GetBySerialNum(mailAccount, maxCert.SerialNumber);
            var defaultSignCert = certBLL.GetLocalDefaultSignCert(mailAccount,algType);
            // With no current default, the best certificate is promoted: SignUsable becomes
            // DefaultSign and any other use becomes DefaultEncry.
            if (defaultSignCert == null && maxSignCert != null)
            {
                maxSignCert.CertUse = maxSignCert.CertUse == CertUsableType.SignUsable ? CertUsableType.DefaultSign : CertUsableType.DefaultEncry;
                certBLL.Update(maxSignCert, false);
                return;
            }
            // A default from the RMP source is never replaced by an identity certificate.
            if (defaultSignCert.CertSoucreType == CertSourceType.RMP)//远程签名代理证书,与身份证书无关
                return;
            // Switching happens only when the new certificate has a strictly higher level and a
            // different serial, compared case-insensitively.
            if (maxSignCert == null || defaultSignCert.CertLevel >= maxSignCert.CertLevel || defaultSignCert.SerialNumber.ToUpperInvariant() == maxSignCert.SerialNumber.ToUpperInvariant())
                return;
            //证书优先级大于已本地有默认证书，则切换证书
            defaultSignCert.CertUse = defaultSignCert.CertUse == CertUsableType.DefaultSign ? CertUsableType.SignUsable : CertUsableType.Usable;
            maxSignCert.CertUse = maxSignCert.CertUse == CertUsableType.SignUsable ? CertUsableType.DefaultSign : CertUsableType.DefaultEncry;

            // The old default is demoted (DefaultSign becomes SignUsable, anything else Usable)
            // and both changes are persisted in one call.
            certBLL.ChangeDefaultCertificate(defaultSignCert, maxSignCert);
        }
    }
}
