/*
 * Drives certificate acquisition for mail accounts. StartCheckServerCert runs CheckServerCert on a
 * background task and starts a five-minute timer that repeats the check for the default account.
 * CheckServerCert validates the login and uses a locked list to stop concurrent runs for the same
 * account. It then obtains or reuses the V1 RSA signing certificate, handles V5 requests and
 * repairs the default encrypt and sign certificates. Depending on the KM info status, it runs
 * public or private KM handling, falling back to public KM when the private path leaves no current
 * license. DecryptMsg opens PKCS#7 enveloped data with the V1 certificate's private key, and
 * outcomes are reported through UploadLog.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Rentetra.Helper;
using Xamarin.Forms;
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Rentetra.SDK.Model.Result;
using Org.BouncyCastle.Cms;
using Branenor.Portable.PKI;
using Org.BouncyCastle.Crypto;
using Branenor.Portable.Crypto;
using Rentetra.Dependencies;
using Rentetra.Certificate.KM;
using Branenor.Portable.Dependencies;
using Org.BouncyCastle.Pkcs;
using Branenor.Server.Service;
using Branenor.Server;
using Branenor.Portable.ViewModel;
using Branenor.Server.PKI;
using LogHelper = Rentetra.Helper.LogHelper;

namespace Rentetra.Certificate
{
    public class ServerCertManager
    {
       //需要获取证书的账号列表
        private static object _accountLock = new object();
        /// <summary>
        /// Accounts that currently have a CheckServerCert run in progress. It is guarded by
        /// _accountLock, so a second concurrent call for the same account returns at once.
        /// </summary>
        private static List<string> _mailAccountsGettingCert = new List<string>();

        /// <summary>
        /// Empty or null messages are dropped. Anything else is sent both to the upload helper and
        /// to the debug log, prefixed with the account.
        /// </summary>
        private static void UploadLog(string message, string mailAccount)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            UploadLogHelper.Upload(mailAccount, message);
            LogHelper.AddDebugLog(mailAccount + "," + message);
        }

        /// <summary>
        /// Returns true only when the account was newly added. A null or empty account, or one
        /// already in the list, returns false and the caller skips its run. Each successful add
        /// must be paired with RemoveFromGettingCertList.
        /// </summary>
        private static bool AddToGettingCertList(string mailAccount)
        {
            lock (_accountLock)
            {
                if (string.IsNullOrEmpty(mailAccount))
                {
                    return false;
                }
                if (_mailAccountsGettingCert.Contains(mailAccount))
                {
                    return false;
                }
                _mailAccountsGettingCert.Add(mailAccount);
                return true;
            }
        }

        /// <summary>
        /// Releases the in-progress flag for an account. Nothing happens when the account is empty
        /// or not in the list.
        /// </summary>
        public static void RemoveFromGettingCertList(string mailAccount)
        {
            lock (_accountLock)
            {
                if (string.IsNullOrEmpty(mailAccount))
                {
                    return;
                }
                if (_mailAccountsGettingCert.Contains(mailAccount))
                {
                    _mailAccountsGettingCert.Remove(mailAccount);
                }
            }
        }

        /// <summary>
        /// A single timer shared by all accounts, created lazily by StartCheckCertTimer.
        /// </summary>
        private static IUserDefinedTimer _timer = null;

        /// <summary>
        /// 启动检查服务器证书定时器
        /// </summary>
        private static void StartCheckCertTimer()
        {
            // Only the first call creates the timer, subscribes to it and starts it. Later calls
            // leave an existing timer as it is, whether it is running or stopped.
            if (_timer == null)
            {
                _timer = UserDefinedTimer.GetTimer();
                // 5 * 60 * 1000 = 300000 ms, which is five minutes.
                _timer.Interval = 5 * 60 * 1000;
                _timer.TimerElapsed += Timer_Elapsed;
                _timer.StartTimer();
            }
        }

        private static void StopCheckCertTimer()
        {
            if (_timer != null)
            {
                _timer.StopTimer();
            }
        }

        private static void Timer_Elapsed()
        {
            try
            {
                // The timer is stopped while a check runs, so a slow check does not overlap the
                // next tick. The finally block restarts it, even after an exception or when there
                // is no default account, because the return inside catch still runs finally.
                StopCheckCertTimer();
                if (Comm.CurrentApp.DefaultAccountModel != null)
                {
                    CheckServerCert(Comm.CurrentApp.DefaultAccountModel.MailAccount);
                }
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                if (_timer != null)
                {
                    _timer.StartTimer();
                }
            }
        }

        /// <summary>
        /// 启动获取服务器证书
        /// </summary>
        public static void StartCheckServerCert(string mailAccount)
        {
            // The check runs on the thread pool, and the timer is started without waiting for it
            // to finish.
            Task.Run(() =>
            {
                CheckServerCert(mailAccount);
            });
            // 开启定时检查服务器证书，5分钟检查一次
            StartCheckCertTimer();
        }

        /// <summary>
        /// 请求服务器证书
        /// </summary>
        /// <param name="mailAccount"></param>
        public static void CheckServerCert(string mailAccount)
        {
            // The model may be null if the account is not in the collection. CheckAccountLogin
            // treats null as a pass, so the flow continues.
            var accountModel = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(a => a.MailAccount == mailAccount);
            if (!CheckAccountLogin(accountModel))
            {
                return;
            }
            // This guard sits before the try, so a rejected duplicate call does not reach the
            // finally block and cannot remove the entry owned by the run in progress.
            if (!AddToGettingCertList(mailAccount))
            {
                return;
            }
            try
            {
                MailAccountBLL mailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
                MailAccountInfo accountInfo = mailAccountBLL.GetByAccount(mailAccount);
                if (accountInfo == null)
                {
                    // Returning inside the try still runs finally, which releases the account for
                    // later checks.
                    return ;
                }
                CertificateInfo v1RsaSignCert = null;
                DetectCertResult detectCertResult = new DetectCertResult();
                // IsNeedRequestCert may fill v1RsaSignCert from local data and sets the need flags
                // in detectCertResult that every later step reads.
                bool isNeedRequestCert = ServerCertDetector.IsNeedRequestCert(accountInfo, ref v1RsaSignCert, ref detectCertResult);
                //获取V1证书
                if (v1RsaSignCert == null && isNeedRequestCert)
                {
                    // A V1 certificate is fetched only when none was found locally and a request
                    // is needed.
                    GetV1RsaSignCert(accountInfo, ref v1RsaSignCert);
                }
                // Without a V1 certificate the run stops here, because the V5, KM and identity
                // steps all take it as input.
                if (v1RsaSignCert == null)
                {
                    return;
                }
                PublicKMHandler PublicKMHandler = new PublicKMHandler(detectCertResult);
                //请求V5验证码
                if (detectCertResult.HasNeedV5Captcha)
                {
                    PublicKMHandler.GetV5CertByMail(accountInfo);
                }
                //请求V5证书
                if (detectCertResult.NeedV5Cert && !detectCertResult.HasNeedV5Captcha)
                {
                    PublicKMHandler.RequestV5Cert(accountInfo, v1RsaSignCert);
                }
                // Default certificates are repaired on every run that gets this far, before the KM
                // decision.
                SetDefaultCert(mailAccount, accountInfo.AlgType);
                // When no request is needed, only the identity certificate check runs,
                // synchronously. KM info is not fetched.
                if (!isNeedRequestCert)
                {
                    IdentityCertRequestor identityCertRequestor = new IdentityCertRequestor(mailAccount, accountInfo.AlgType, v1RsaSignCert);
                    identityCertRequestor.CheckIdentityCert();
                    return;
                }
                //检查证书密码是否已过期
                if (!CheckCertPassword(mailAccount))
                {
                    return;
                }
                string error;
                bool needChangePublicKM = false;
                // Status 0 takes the public KM path and deletes private-KM certificates. Status 1
                // or 2 takes the private path, and 2 also deletes public-KM certificates. Any
                // other status skips both branches, leaving needChangePublicKM false, so only the
                // identity check runs.
                KMInfoResult kmInfoResult = KMInfoService.GetKMInfo(mailAccount, out error);
                if (kmInfoResult == null)
                {
                    UploadLog("向服务端请求KM信息失败; 账号:" + mailAccount + "，错误信息:" + error + " ", mailAccount);
                    return;
                }
                if (kmInfoResult.Status == 0)
                {
                    PublicKMHandler.Start(accountInfo, v1RsaSignCert);
                    UploadLog(PublicKMHandler.GetLog(), mailAccount);
                    PrivateKmCertHelper.DeleteByEmail(mailAccount);//删除私钥km签名证书
                }
                else if (kmInfoResult.Status == 1 || kmInfoResult.Status == 2)
                {
                    if (kmInfoResult.Status == 2)
                    {
                        PublicKmCertHelper.DeleteByEmail(mailAccount);//删除公钥km签名证书
                    }
                    if (kmInfoResult.licenses != null && kmInfoResult.licenses.Count > 0)
                    {
                        KMCacheHelper kMCacheHelper = new KMCacheHelper();
                        foreach (KMLicense license in kmInfoResult.licenses)
                        {
                            // Each license is cached, then its KmPrivateKey is replaced in place
                            // with the decrypted text, so PrivateKMHandlerNew receives the
                            // decrypted values. Only the first 30 characters before and after
                            // decryption are logged.
                            kMCacheHelper.AddCache(license.Url, license.License);
                            //解密取回来的加密的km加密私钥
                            string kmPrivateKeyLog = "获取KM信息，得到KmPrivateKey，解密前=" + GetTop30Char(license.KmPrivateKey);
                            // The V1 certificate's SubjectName is passed as the password argument.
                            // DecryptMsg AES-decrypts it, together with PfxRaw, before opening the
                            // PKCS#12 data.
                            license.KmPrivateKey = DecryptMsg(mailAccount, v1RsaSignCert.PfxRaw, v1RsaSignCert.SubjectName, license.KmPrivateKey);
                            UploadLog(kmPrivateKeyLog + "，解密后=" + GetTop30Char(license.KmPrivateKey), mailAccount);
                        }
                        PrivateKMHandlerNew privateKMHandleNew = new PrivateKMHandlerNew(detectCertResult);
                        privateKMHandleNew.Start(accountInfo, v1RsaSignCert, kmInfoResult);
                        UploadLog(privateKMHandleNew.GetLog(), mailAccount);
                        // Falls back to public KM when the result has no CurLicense after the
                        // private handler ran, yet any RSA or SM2 encrypt or sign certificate is
                        // still needed.
                        needChangePublicKM = kmInfoResult.CurLicense == null && (detectCertResult.NeedRsaEncryptCert || detectCertResult.NeedSm2EncryptCert || detectCertResult.NeedSm2SignCert || detectCertResult.NeedRsaSignCert);
                    }
                    else
                    {
                        // An empty license list ends the run without an identity check.
                        UploadLog("私有KM license为空; 账号:" + mailAccount, mailAccount);
                        return;
                    }
                }
                //私有KM获取加密证书异常
                if (needChangePublicKM)
                {
                    UploadLog("私有KM 获取私钥失败; 账号:" + mailAccount + ",切换到公有KM获取加密证书", mailAccount);
                    // The private-certificate needs are cleared, so the new PublicKMHandler built
                    // from the same detect result does not pursue them.
                    detectCertResult.NeedPrivateRsaCert = false;
                    detectCertResult.NeedPrivateSm2Cert = false;
                    PublicKMHandler = new PublicKMHandler(detectCertResult);
                    PublicKMHandler.Start(accountInfo, v1RsaSignCert);
                    UploadLog(PublicKMHandler.GetLog(), mailAccount);
                }
                //获取身份证
                else
                {
                    // The identity check runs in the background. The finally block may release the
                    // account before this task completes.
                    Task.Run(() =>
                    {
                        IdentityCertRequestor identityCertRequestor = new IdentityCertRequestor(mailAccount, accountInfo.AlgType, v1RsaSignCert);
                        identityCertRequestor.CheckIdentityCert();
                    });
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with message and stack trace and not rethrown, so the
                // timer loop keeps running.
                UploadLog("请求服务器证书出错; 账号:" + mailAccount + "; 错误信息:" + ex.Message + "; 错误堆栈:" + ex.StackTrace, mailAccount);
                return;
            }
            finally
            {
                RemoveFromGettingCertList(mailAccount);
            }

        }

        /// <summary>
        /// Returns at most the first 30 characters, and "" for null or empty input. For example, a
        /// 45-character key gives its first 30 characters, and a 12-character one is returned
        /// whole.
        /// </summary>
        private static string GetTop30Char(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                if (msg.Length >= 30)
                {
                    return msg.Substring(0, 30);
                }
                else
                {
                    return msg;
                }
            }
            return "";
        }

        /// <summary>
        /// 解密证书协商service，获取的pfx证书加密的密码及km加密私钥
        /// </summary>
        public static string DecryptMsg(string mailAccount, byte[] pfxRaw, string password, string msg)
        {
            // Stays "" unless decryption succeeds, so every failure path except invalid base64
            // returns an empty string.
            string base64Str = "";
            try
            {
                AsymmetricKeyParameter privateKeyParam = null;
                List<X509CertificateEntry> entryList = null;
                // The stored PFX bytes and password are AES-decrypted first. Only then can
                // PKIHelper read the key pair from the PKCS#12 data.
                pfxRaw = Crypto.GetInstance().AesDecrypt(pfxRaw);
                password = Crypto.GetInstance().AesDecrypt(password);
                PKIHelper.GetKeyPairFromP12(pfxRaw, password, out privateKeyParam, out entryList);
                byte[] bytesMsg = null;
                try
                {
                    bytesMsg = Convert.FromBase64String(msg);
                }
                catch (Exception ex)
                {
                    // Input that is not valid base64 is returned unchanged rather than treated as
                    // an error.
                    return msg;
                }
                using (MemoryStream memoryStream = new MemoryStream(bytesMsg))
                {
                    string error = "";
                    MemoryStream decryptMstream = Encypter.P7EnvelopDecrypt(privateKeyParam, memoryStream, ref error);
                    // A null stream means P7EnvelopDecrypt failed. Its error text is logged and ""
                    // is returned.
                    if (decryptMstream == null)
                    {
                        UploadLog("P7EnvelopDecrypt 报错:" + error, mailAccount);
                    }
                    else
                    {
                        byte[] byteArray = decryptMstream.ToArray();
                        // The decrypted envelope content is read as UTF-8 text.
                        base64Str = Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                UploadLog(string.Format("Envelop报错:{0}", ex), mailAccount);
            }
            return base64Str;
        }

        /// <summary>
        /// 设置默认证书
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="algType"></param>
        private static void SetDefaultCert(string mailAccount, CertAlgType algType)
        {
            // Any exception is swallowed, so a failure here does not stop the certificate flow in
            // CheckServerCert.
            try
            {
                CertificateBLL certificateBLL = BusinessFactory.GetInstance<CertificateBLL>();
                CertificateInfo encryptCert = certificateBLL.GetLocalDefaultEncryCert(mailAccount, algType);
                CertificateInfo signCert = certificateBLL.GetLocalDefaultSignCert(mailAccount, algType);
                // A missing or non-Normal default encrypt certificate is replaced. A non-Normal
                // one is first demoted to CertUse None.
                if (encryptCert == null || encryptCert.Status != CertStatusType.Normal)
                {
                    if (encryptCert != null && encryptCert.Status != CertStatusType.Normal)
                    {
                        encryptCert.CertUse = CertUsableType.None;
                        certificateBLL.Update(encryptCert, false);
                    }
                    CertificateInfo newEncryptCert = null;
                    // For non-Gmt algorithms, if any Normal V5 certificate exists, the V5
                    // certificate with the latest BeginDate becomes the default. The method then
                    // returns, so the sign-certificate step below is skipped on that run.
                    if (algType != CertAlgType.Gmt)
                    {
                        List<CertificateInfo> certificateInfoList = certificateBLL.GetALLV5Certs(mailAccount);
                        if (certificateInfoList != null && certificateInfoList.Where(a => a.Status == CertStatusType.Normal).Count() > 0)
                        {
                            newEncryptCert = certificateInfoList.OrderByDescending(a => a.BeginDate).First();
                            newEncryptCert.CertUse = CertUsableType.RsaDefaultV5OrGmtDefaultEncrypt;
                            certificateBLL.Update(newEncryptCert, false);
                            return;
                        }
                    }
                    // Otherwise the default encrypt certificate from the store is marked
                    // HighLevel. If there is none, no encrypt default is set.
                    newEncryptCert = certificateBLL.GetDefaultEncryCert(mailAccount, algType);
                    if (newEncryptCert != null)
                    {
                        newEncryptCert.CertUse = CertUsableType.HighLevel;
                        certificateBLL.Update(newEncryptCert, false);
                    }
                }
                // The same repair applies to signing: a non-Normal sign certificate is demoted,
                // and the high-level sign certificate is marked Sign.
                if (signCert == null || signCert.Status != CertStatusType.Normal)
                {
                    if (signCert != null && signCert.Status != CertStatusType.Normal)
                    {
                        signCert.CertUse = CertUsableType.None;
                        certificateBLL.Update(signCert, false);
                    }
                    CertificateInfo newSignCert = null;
                    newSignCert = certificateBLL.GetHighLevelSignCert(mailAccount, algType);
                    if (newSignCert != null)
                    {
                        newSignCert.CertUse = CertUsableType.Sign;
                        certificateBLL.Update(newSignCert, false);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 获取V1证书
        /// </summary>
        /// <param name="accountInfo"></param>
        /// <returns></returns>
        public static bool GetV1RsaSignCert(MailAccountInfo accountInfo, ref CertificateInfo v1RsaSignCert)
        {
            // Tries single login, then simulated login, then a local validation email, and reloads
            // the V1 certificate from the store after the first success. Only then does it fall
            // back to the counted IP and email processes. It returns false only when both failure
            // counts are 2 or more. CheckServerCert ignores the return value and checks
            // v1RsaSignCert instead.
            string mailAccount = accountInfo.MailAccount;
            CertificateBLL certificateBLL = BusinessFactory.GetInstance<CertificateBLL>();
            //如果没有网络直接退出
            if (!Comm.CurrentApp.IsNetworkConnected)
            {
                // Offline returns true but leaves v1RsaSignCert unchanged, which is null when
                // called from CheckServerCert, so that run stops.
                return true;
            }
            //赋码器登录，获取V1证书
            if (VerifyServerProcess.SignleLogin(accountInfo))
            {
                v1RsaSignCert = certificateBLL.GetRsaV1SignCert(mailAccount);
                return true;
            }
            //模拟登陆，获取V1证书
            if (VerifyServerProcess.SimulatedLogin(accountInfo))
            {
                v1RsaSignCert = certificateBLL.GetRsaV1SignCert(mailAccount);
                return true;
            }
            //如果校验邮件未失败次数小于2次，则使用越狱校验邮件办法获取V1证书
            if (ValidationEmailProcess.CheckLocalValidationEmail(accountInfo))
            {
                v1RsaSignCert = certificateBLL.GetRsaV1SignCert(mailAccount);
                return true;
            }

            GetCertFailedInfo getCertFailedInfo = GetCertFailedInfo(mailAccount);
            //原流程和新流程获取证书失败两都大于等于两次直接退出
            if (getCertFailedInfo.IPFailedCount >= 2 && getCertFailedInfo.EmailFailedCount >= 2)
            {
                return false;
            }
            // Example: with IPFailedCount 2 and EmailFailedCount 1, the IP process is skipped and
            // the email process runs. With IP 1 and Email 3, only the IP process is tried, and the
            // certificate is reloaded either way.
            if (getCertFailedInfo.IPFailedCount < 2)
            {
                //如果原来的获机制取失败次数小于2次，则使用新机制获取证书
                if (VerifyServerProcess.StartProcess(accountInfo, getCertFailedInfo))
                {
                    v1RsaSignCert = certificateBLL.GetRsaV1SignCert(mailAccount);
                    return true;
                }
            }
            //如果新流程获取证书失败，两个流程失败都超过两次，使用校验邮件办法获取证书，开始校验邮件流程
            if (!Comm.CurrentApp.IsNetworkConnected)
            {
                return true;
            }
            if (getCertFailedInfo.EmailFailedCount < 2)
            {
                ValidationEmailProcess.StartProcess(accountInfo, getCertFailedInfo);
            }
            // The certificate is reloaded even when neither process ran or succeeded, so it may
            // still be null.
            v1RsaSignCert = certificateBLL.GetRsaV1SignCert(mailAccount);
            return true;
        }

        /// <summary>
        /// Loads the account's failure counters. If no record exists, a zeroed one is created and
        /// stored, so later runs update the same record.
        /// </summary>
        private static GetCertFailedInfo GetCertFailedInfo(string mailAccount)
        {
            GetCertFailedBLL getCertFailedBLL = BusinessFactory.GetInstance<GetCertFailedBLL>();
            GetCertFailedInfo getCertFailedInfo = getCertFailedBLL.GetByMailAccount(mailAccount);
            if (getCertFailedInfo == null)
            {
                getCertFailedInfo = new GetCertFailedInfo()
                {
                    MailAccount = mailAccount,
                    EmailFailedCount = 0,
                    IPFailedCount = 0
                };
                getCertFailedBLL.Add(getCertFailedInfo, false);
            }
            return getCertFailedInfo;
        }

        /// <summary>
        /// 验证证书密码是否过期,如果30分钟内重置过密码,则此时返回false,次时不重新重置
        /// </summary>
        private static bool CheckCertPassword(string mailAccount)
        {
            // With no record the check passes. Example: a record created at 10:00 gives 10:30;
            // checked at 10:20 this returns false, and at 10:31 it returns true.
            PwdTimeOutInfo pwdTimeOutInfo = BusinessFactory.GetInstance<PwdTimeOutBLL>().GetPwdTimeOutByMail(mailAccount);
            if (pwdTimeOutInfo != null)
            {
                if (pwdTimeOutInfo.CreateTime.AddMinutes(30) > DateTime.Now)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool CheckAccountLogin(MailAccountModel accountModel)
        {
            // Defaults to true, so a null model, no configured server or any exception lets the
            // certificate flow continue.
            bool result = true;
            try
            {
                if (accountModel == null)
                {
                    return result;
                }
                var mailServerBLL = BusinessFactory.GetInstance<MailServerBLL>();
                var serverList = mailServerBLL.GetListByMailAccount(accountModel.MailAccount);
                // Only the first server listed for the account decides which protocol is
                // validated.
                var server = serverList.FirstOrDefault();
                if (server == null)
                {
                    return result;
                }
                LoginStatus status = LoginStatus.None;
                CancellationTokenSource cancellationToken = new CancellationTokenSource();
                // POP3 and IMAP use their own validators. Any other server type is checked through
                // Exchange by fetching a folder, with LoginName used as the user name when present
                // and MailAccount otherwise.
                if (server.ServerType == MailProtocolType.Pop3)
                {
                    result = new MailPop3Helper().ValidateAccount(accountModel, cancellationToken, ref status, true);
                    
                }
                else if (server.ServerType == MailProtocolType.Imap)
                {
                    result = new MailImapHelper().ValidateAccount(accountModel, cancellationToken, ref status, true);
                }
                else
                {
                    byte[] serverCertBytes = null;
                    string userName = string.IsNullOrWhiteSpace(accountModel.LoginName) ? accountModel.MailAccount : accountModel.LoginName;
                    result = ExchangeServer.GetInstance().VerifyLoginByGetFolder(ref userName, accountModel, ref serverCertBytes);
                }
            }
            catch (Exception ex)
            {
            }
            return result;
        }
    }
}
