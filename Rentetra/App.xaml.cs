/*
 * Boots the mail application. On a first launch the constructor refreshes a remote certificate,
 * prepares the local database and server configuration, and seeds a built-in public certificate.
 * It also resets outbox send states, warms certificate caches on a background task and subscribes
 * to connectivity events. It then picks the start page, on iOS only after the device-lock check
 * lets it through, using a stored default mail account or falling back to the login page.
 * Connectivity handlers keep the network flags on CurrentApp and GlobaVariable in step, and the
 * lifecycle overrides load config, switch servers and, on Android, run the sleep and resume
 * helpers.
 */
using Branenor.Portable;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.ComConst;
using Branenor.Portable.Crypto;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Branenor.Server.Common;
using Branenor.Server.Service;
using Rentetra.Certificate;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.DeviceLockHelper;
using Rentetra.Helper;
using Rentetra.SDK.Model;
using Rentetra.Views;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rentetra
{
    public class App : Application
    {
        private static readonly String TAG = "Debug:" + typeof(App).Name + ":";

        public static double ScreenWidth { get; set; }
        public static double ScreenHeight { get; set; }
        public static double ScreenDipHeight { get; set; }
        public static double ScreenDipWidth { get; set; }
        public static double StatusBarHeight { get; set; }
        public static double SafeBottom { get; set; }
        public static string SDKVersion { get; set; }

        /// <summary>
        /// Passes every argument unchanged to CertService.GetCertSign, with an empty string
        /// appended as the final argument, and returns that service's response as is; the call is
        /// synchronous.
        /// </summary>
        public static CertApplyResponse GetCertPFX(string validateEmail, string validateEmailCode, string currentCerPassWord, string pfxPassWord,
              string messageId, string csr,string nickName)
        {
            return CertService.GetCertSign(validateEmail, validateEmailCode, currentCerPassWord, pfxPassWord, messageId, csr, nickName, "");
        }

        public Task taskCheck;

        /// <summary>
        /// The startup work only runs when CurrentApp.IsFirstLogin is set; otherwise the
        /// constructor only chooses the start page. Order inside the block matters: the database
        /// and language must exist before settings are read, and server configuration comes before
        /// the account work.
        /// </summary>
        public App()
        {
            if (CurrentApp.IsFirstLogin)
            {
                //更新证书公钥
                new ValidateRemoteCert().Run();

                // Database creation and language setup are guarded by HasInitedDB, so they are
                // skipped once that flag reports an initialized database.
                if (!CurrentApp.HasInitedDB)
                {
                    CommonHelper.InitDataBase();
                    CommonHelper.Setlanguage();
                }

                //服务器配置初始化必须在账号初始化前
                CommonHelper.InitServerConfig();

                // Runs synchronously before any page is built; UpdateSendStatusOnAppStart and
                // InitCertCache below return quickly because their database work is queued with
                // Task.Run.
                AddDefaultPublicCert();

                UpdateSendStatusOnAppStart();
                // The version reported by the platform lifecycle service is stored in a static
                // property on BaseService before any page is created.
                Branenor.Server.Service.BaseService.AppVersion = DependencyService.Get<ILifeCycle>().GetVersion();

                InitCertCache();

                // A snapshot of the current connection is copied to both CurrentApp and
                // GlobaVariable; the two handlers subscribed next keep both copies in step
                // afterwards.
                CurrentApp.IsNetworkConnected = CrossConnectivity.Current.IsConnected;
                GlobaVariable.IsNetworkConnected = CurrentApp.IsNetworkConnected;
                CrossConnectivity.Current.ConnectivityTypeChanged += ConnectivityTypeChanged;
                CrossConnectivity.Current.ConnectivityChanged += ConnectivityChanged;

                TaskCaptureHelper.TaskCapture();
            }

            // On iOS, InitPage is handed to the device-lock check as its success callback, so no
            // MainPage is set until verification passes or is skipped; other platforms build the
            // page immediately.
            if (Device.RuntimePlatform == "iOS")
            {
                SecurityLoginVerify(InitPage);
            }
            else
            {
                InitPage();
            }
        }

        /// <summary>
        /// 安全登陆验证
        /// </summary>
        public void SecurityLoginVerify(Action actionFingerSuccess)
        {
            // Calls actionFingerSuccess directly when no device lock is set, when the wake setting
            // is missing or not enabled, or when any exception is thrown. Only when a lock exists
            // and the setting is enabled is the callback handed to DeviceLock.StartVerify, which
            // then decides when to invoke it.
            try
            {
                FingerprintVerifyResult result = DeviceLock.Check();
                // The check result is kept on CurrentApp so other code can read it later.
                CurrentApp.FingerprintVerifyResult = result;


                if (result == FingerprintVerifyResult.None)//未设置密码
                {
                    actionFingerSuccess?.Invoke();
                }
                else if (result != FingerprintVerifyResult.None)
                {
                    //用户的指纹验证设置为允许时
                    AppSettingsInfo info = BusinessFactory.GetInstance<AppSettingsBLL>().GetBySettingType(AppSettingsType.HomePageAppWakeHRead);
                    // The setting is stored encrypted, so it is compared with the encrypted form
                    // of "1"; any other value, or a null ItemValue, counts as disabled.
                    if (info != null && info.ItemValue == Rentetra.Dependencies.Crypto.GetInstance().AesEncrypt("1"))
                    {
                        DeviceLock.StartVerify(actionFingerSuccess);
                    }
                    else
                    {
                        actionFingerSuccess?.Invoke();
                    }
                }
            }catch(Exception ex)
            {
                actionFingerSuccess?.Invoke();
            }
        }
        private void InitPage()
        {
            // Chooses the start page. The first account flagged default wins and every other
            // default flag is cleared. If none is flagged, the first stored account is made
            // default. With no accounts at all, the login page is shown inside a green navigation
            // bar.
            MailAccountBLL mailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
            List<MailAccountInfo> listAccount = mailAccountBLL.GetListDefaultAccount();
            if (listAccount != null && listAccount.Count > 0)//如果有，取第一条作为当前邮箱
            {
                MailAccountInfo defaultAccount = listAccount[0];
                // Example: three accounts flagged default, so the first is kept and the remaining
                // two are updated to non-default, leaving exactly one.
                if (listAccount.Count > 1)
                {
                    listAccount.Remove(defaultAccount);
                    foreach (MailAccountInfo tempAccount in listAccount)
                    {
                        mailAccountBLL.UpdateDefaultAccount(tempAccount.MailAccount, false);
                    }
                }
                MailAccountModel mailAccountModel = new MailAccountModel(defaultAccount);
                MainPage = new MailIndex(mailAccountModel, null);
                // The renewal dialog gets the mail list page of the new MailIndex; the
                // null-conditional chain passes null if the tabbed page or its list page is not
                // yet built.
                RenewalHelper.ShowRenewalDialog(((MailIndex)MainPage)?._bottomTabbedPage?.MailListPage);
            }
            else
            {
                List<MailAccountInfo> mailAccounts = mailAccountBLL.GetAll();
                //如果没有，取账户列表里的第一条
                if (mailAccounts.Count > 0)
                {
                    MailAccountInfo defaultAccount = mailAccounts.First();
                    // The in-memory record is also flagged default so that the model built next
                    // matches the stored row.
                    mailAccountBLL.UpdateDefaultAccount(defaultAccount.MailAccount, true, false);
                    defaultAccount.IsDefault = true;

                    MailAccountModel mailAccountModel = new MailAccountModel(defaultAccount);
                    MainPage = new MailIndex(mailAccountModel, null);
                    RenewalHelper.ShowRenewalDialog(((MailIndex)MainPage)?._bottomTabbedPage?.MailListPage);
                }
                else
                {
                    MainPage = new NavigationPage(new AccountLogin())
                    {
                        BarBackgroundColor = Color.FromHex("3bb777"),
                        BarTextColor = Color.White,
                    };
                }
            }

            // Five seconds after the page is set, the contact-service timer is started unless an
            // online blacklist check returns false. When offline, the check is skipped and
            // isNormal stays true, so the timer starts anyway.
            Task.Delay(5000).ContinueWith(t =>
            {
                var isNormal = true;
                if (CurrentApp.IsNetworkConnected)
                {
                    isNormal = new SecurityHelper().CheckAccountBlackList();
                }
                if (!isNormal)
                    return;
                ContactServiceHelper.Instance.CreateContactServiceTimer();
            });
          
            // Starts immediately, without waiting for the delayed task above.
            SyncUsedCount.StartUpdate();
        }

        private void InitCertCache()
        {
            // Loads four caches from the database into memory on a thread-pool task: certificate
            // validation results, intermediate certificates, trusted validation choices and CRL
            // data. An exception in one stage skips the later stages and is swallowed, so startup
            // continues with whatever was loaded so far.
            Task.Run(() =>
            {
                try
                {
                    //加载证书缓存数据
                    List<CCSPCertificateCache> cCSPCertificateCaches = BusinessFactory.GetInstance<CCSPCertificateCachBLL>().GetSevenDayList();
                    if (cCSPCertificateCaches != null && cCSPCertificateCaches.Count > 0)
                    {
                        foreach (var item in cCSPCertificateCaches)
                        {
                            CommCasheHelper.AddCertCache(item.Hash, (ValidationResult)item.verifyCertCachResult);
                        }
                    }
                    //加载中级证书缓存数据
                    List<IntermediaCertificateCache> intermediaCertificateCaches = BusinessFactory.GetInstance<IntermediaCertificateCacheBLL>().GetThrityDayList();
                    if (intermediaCertificateCaches != null && intermediaCertificateCaches.Count > 0)
                    {
                        foreach (var item in intermediaCertificateCaches)
                        {
                            // An intermediate entry is added only when its AIA path is not cached
                            // yet and raw bytes exist, so for repeated paths the first entry is
                            // kept.
                            if (!CommCasheHelper.InterMediaCertificateValidations.ContainsKey(item.AIAPath))
                            {
                                if (item.CertRaw != null)
                                {
                                    CommCasheHelper.AddIntermediaCache(item.AIAPath, new ValidateSuite { CertRaw = item.CertRaw, ValidateResult = item.TrustType });
                                }
                            }
                        }
                    }

                    var validateCemCashBLL = BusinessFactory.GetInstance<ValidateCertCashBLL>();
                    List<ValidateCertCacheInfo> certValidateInfos = validateCemCashBLL.GetAll();
                    //加载验证证书缓存
                    if (certValidateInfos != null && certValidateInfos.Count > 0)
                    {
                        foreach (var item in certValidateInfos)
                        {
                            // Only records marked trusted are registered with the check manager;
                            // untrusted ones are left in the database.
                            if (item.IsTrust)
                            {
                                GlobaVariable.AddCertificateCheckManager(item.Hash, new Branenor.Portable.ComConst.CheckResult()
                                {
                                    IsTrust = item.IsTrust,
                                    SelectType = item.SelectType,
                                    Result = ValidateCertCashHelper.SwitchValidateResult(item.Result)
                                });
                            }
                        }
                    }

                    List<CrlCache> crlCacheList = BusinessFactory.GetInstance<CrlCacheBLL>().GetCRLCacheList();
                    if (crlCacheList != null && crlCacheList.Count > 0)
                    {
                        foreach (var item in crlCacheList)
                        {
                            CommCasheHelper.AddCRLCache(item.Url, item.Raw);
                        }
                    }
                }
                catch (Exception e)
                {

                }
            });
            // Parsed on the calling thread, outside the background task, so the issuer is already
            // set when InitCertCache returns.
            CommCasheHelper.V5Issuer = (Org.BouncyCastle.X509.X509Certificate)PKIHelper.PemReader(CertificateBuider.V5Issuer);
        }

        private void PullFolder()
        {
            // Called when connectivity returns. It returns at once while IsPullingFolder is set.
            // If an inbox folder is already stored for the default account, it only sets that
            // flag. Otherwise the account's registered mail helper, if there is one, fetches the
            // folder list. Exceptions, including a missing default account model, are swallowed.
            try
            {
                if (CurrentApp.DefaultAccountModel.IsPullingFolder)
                {
                    return;
                }
                var account = CurrentApp.DefaultAccountModel.MailAccount;
                MailFolderInfo mailFolderInfo = BusinessFactory.GetInstance<MailFolderBLL>().GetByFolderAttribute(account, FolderAttributeType.Inbox);
                if (mailFolderInfo != null)
                {
                    CurrentApp.DefaultAccountModel.IsPullingFolder = true;
                    return;
                }
                if (CurrentApp.MailHelperDic.Keys.Contains(account))
                {
                    CurrentApp.MailHelperDic[account].GetMailFolder();
                }
            }
            catch (Exception)
            {
            }
        }

        public void UpdateSendStatusOnAppStart()
        {
            // Runs on a background task; with no outbox folders it returns early and no retry
            // timer is scheduled.
            Task.Run(() =>
            {
                List<MailFolderInfo> outBoxFolderInfos = BusinessFactory.GetInstance<MailFolderBLL>().GetAllFoldersByFolderAttribute(FolderAttributeType.Outbox);
                if (outBoxFolderInfos == null || outBoxFolderInfos.Count <= 0)
                {
                    return;
                }
                // The status of each outbox folder's mail is set by folder id: Sending while the
                // network is up, Failed when it is down.
                if (NetworkStatus.GetInstance().HasNetwork())
                {
                    foreach (var item in outBoxFolderInfos)
                    {
                        BusinessFactory.GetInstance<MailBLL>().UpdateMailSendStatus(item.Id, MailSendStatus.Sending);
                    }
                }
                else
                {
                    foreach (var item in outBoxFolderInfos)
                    {
                        BusinessFactory.GetInstance<MailBLL>().UpdateMailSendStatus(item.Id, MailSendStatus.Failed);
                    }
                }
                
                // One minute later the outbox send timer is started, but only if at least one
                // outbox mail is counted as failed.
                Task.Delay(1000 * 60).ContinueWith((a) =>
                {
                    var count = BusinessFactory.GetInstance<MailBLL>().GetCountOfOutboxForSendFailed();
                    if (count > 0)
                    {
                        OutboxSendMailHelper.StartTimer();
                    }
                });
            });
        }
        private void ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // Both flags are updated first so NetWorkHelper and PullFolder see the new state;
            // reconnecting tries a folder fetch, and losing the connection shows the network error
            // HUD.
            CurrentApp.IsNetworkConnected = e.IsConnected;
            GlobaVariable.IsNetworkConnected = CurrentApp.IsNetworkConnected;
            NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
            if (CurrentApp.IsNetworkConnected)
            {
                PullFolder();
            }
            else
            {
                HUD.Instance.Show(Branenor.Portable.Res.AppResource.网络连接异常_请检查网络是否正常, true);
            }
        }

        private void ConnectivityTypeChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityTypeChangedEventArgs e)
        {
            // WiFi takes priority when both WiFi and cellular are reported; any other combination
            // is recorded as Other, and the result is mirrored to GlobaVariable.
            if (e.ConnectionTypes.Contains(Plugin.Connectivity.Abstractions.ConnectionType.WiFi))
            {
                CurrentApp.NetworkType = Plugin.Connectivity.Abstractions.ConnectionType.WiFi;
            }
            else if (e.ConnectionTypes.Contains(Plugin.Connectivity.Abstractions.ConnectionType.Cellular))
            {
                CurrentApp.NetworkType = Plugin.Connectivity.Abstractions.ConnectionType.Cellular;
            }
            else
            {
                CurrentApp.NetworkType = Plugin.Connectivity.Abstractions.ConnectionType.Other;
            }
            GlobaVariable.NetworkType = CurrentApp.NetworkType;
        }

        protected override void OnStart()
        {
            // Reads the flag set by the constructor snapshot or by a later connectivity event.
            if (!CurrentApp.IsNetworkConnected)
            {
                HUD.Instance.Show(Branenor.Portable.Res.AppResource.网络连接异常_请检查网络是否正常, true);

            }
            // Failures in config loading or device model setup are swallowed, so ChangeServer and
            // InitCert below still run.
            try
            {
                CurrentApp.IsSplashScreen = false;
                CurrentApp.LoadConfig();
                InitDeviceModel();
            }
            catch (Exception e)
            {
            }
            // Handle when your app starts
            Client.ChangeServer();
            DeviceCertManager.InitCert();
        }
        /// <summary>
        /// Fills Runtime.Device from the platform device-info service; every platform other than
        /// iOS is recorded as Android.
        /// </summary>
        public static void InitDeviceModel()
        {
            //设备型号信息 :android LGE-Nexus 4
            Runtime.Device = new DeviceModel()
            {
                Brand = Rentetra.Dependencies.DeviceInfo.GetBrand(),
                Model = Rentetra.Dependencies.DeviceInfo.GetModel(),
                DeviceNo = Rentetra.Dependencies.DeviceInfo.GetDeviceId(),
                Name = Rentetra.Dependencies.DeviceInfo.GetDeviceName(),
                Platform = Device.RuntimePlatform == Device.iOS ? SDK.Enum.Platform.iOS : SDK.Enum.Platform.Android
            };
        }
        protected override void OnSleep()
        {
            // Only Android does anything on sleep: the mail helper's sleep handling, then a
            // keep-alive that OnResume stops.
            if (Device.RuntimePlatform == Device.Android)
            {
                MSMailHelper.OnSleep();
                KeepAppAlive.Start();
            }
        }
        protected override async void OnResume()
        {
            // Android only. It clears the first-login and splash flags that the constructor
            // checks. Unless the app is returning from the background settings screen, null static
            // state triggers a full restart and an early return. GotoBackgroundSetting is reset on
            // every resume, and the keep-alive started in OnSleep is stopped after one second.
            if (Device.RuntimePlatform == Device.Android)
            {
                CurrentApp.IsFirstLogin = false;
                CurrentApp.IsSplashScreen = false;
                if (!CurrentApp.GotoBackgroundSetting)
                {
                    if (CommonHelper.CheckStaticVariableIsNull(false))
                    {
                        DependencyService.Get<ILifeCycle>().ReStartApp();
                        return;
                    }
                    MSMailHelper.OnResume();
                }
                CurrentApp.GotoBackgroundSetting = false;
                //Handle when your app resumes
                try
                {
                    //急速从后台切回前台可能导致socket锁异常，不停KeepAlive可以保证socket连接
                    await Task.Delay(1000).ContinueWith((t) =>
                    {
                        KeepAppAlive.Stop();
                    });
                }
                catch (Exception ex)
                {
                }
            }
        }

        //应用安装时，默认添加证书，供客服使用
        private void AddDefaultPublicCert()
        {
            // Installs the built-in certificate once. The subject email is taken from the parsed
            // certificate, and if an RSA public key is already stored for that email, nothing is
            // written. Parse and storage errors are swallowed.
            try
            {
                string certBase64 = "MIIEjjCCA3agAwIBAgIQLp9eatZfkYI224ZaJ6U6HDANBgkqhkiG9w0BAQsFADBTMQswCQYDVQQGEwJDTjEjMCEGA1UECgwaTWVTaW5jZSBUZWNobm9sb2d5IExpbWl0ZWQxHzAdBgNVBAMMFk1lU2luY2UgVjEgSWRlbnRpdHkgQ0EwHhcNMjAwNzMwMDg0MTE1WhcNMjMxMDI3MjA0MTE2WjA4MRcwFQYDVQQDDA5idWdAbWVzaWduLmNvbTEdMBsGCSqGSIb3DQEJARYOYnVnQG1lc2lnbi5jb20wggEiMA0GCSqGSIb3DQEBAQUAA4IBDwAwggEKAoIBAQDGFRAfeKig4jZRVi/MXydsGm/3eo+9bbqZ5yKe3xmfZ8HIHV9z+rTxvPVv1OW0kiLSVQrqh3VjPzBUxfL5U946J04lkmVwrKG+L5SydmLjiK7lQZ96kOXeca3Q6B1PSq+vyx4FfeRlsDgNAE8RajNEnSXUPg2YLcjvNz3gN3gakX3/2a0xTnfCnHc/Wc+X6KLk7FXpFNjdAYEujL9TCjkwhw6CFMSTP4rVPXipYWLxzAWmQbyPvyq+/3z63CvpuXL+6rgY6FmgZ7+xAibeuQfQyQ+telpWCMuInKlwdIn6VW60P0/2YshbdMcGMwrWs9GcfH0u4MWpw47Hb2kIAyrbAgMBAAGjggF3MIIBczAOBgNVHQ8BAf8EBAMCBSAwHQYDVR0lBBYwFAYIKwYBBQUHAwIGCCsGAQUFBwMEMAkGA1UdEwQCMAAwHQYDVR0OBBYEFBh16X8bIJQ1nWgTieUQr+3G47HFMB8GA1UdIwQYMBaAFBV0AJrWsx+nt0jS72FoZbsUgJUlMGEGCCsGAQUFBwEBBFUwUzAjBggrBgEFBQcwAYYXaHR0cDovL29jc3AubWVzaW5jZS5jb20wLAYIKwYBBQUHMAKGIGh0dHA6Ly9haWEubWVzaW5jZS5jb20vbXMtdjEuY2VyMDEGA1UdHwQqMCgwJqAkoCKGIGh0dHA6Ly9jcmwubWVzaW5jZS5jb20vbXMtdjEuY3JsMBkGA1UdEQQSMBCBDmJ1Z0BtZXNpZ24uY29tMEYGA1UdIAQ/MD0wOwYLKwYBBAGDjFcDAwEwLDAqBggrBgEFBQcCARYeaHR0cDovL3d3dy5tZXNpbmNlLmNvbS9wb2xpY3kvMA0GCSqGSIb3DQEBCwUAA4IBAQBZzaeSIA4CsTwmrRYLWniQyC4bZyx2Yuj5XExm0gM0gDy4lmHG6Mtopa0jLJHfu1ue1qBy17atj9YV81E9UPJ8L01cSC8zUq8tArItEEuQG/RIgTOPXaCRtfqEDVxCeqv5F8IJTiJ/1xALtMuIJvqxzJbtmNFVaDY2F46M72/eSs5+AzWzSTt82BRPwm0qHo4rwYZAijAjRnnc9G4sP1PMDSszxkGORptjsPrf5mvbltjRjv6mZEb818iC8chTYsXh1W6nNSSAldjbj60UGf2bWC6wdVPzGgrVQPW5NfHD+QQM2GeeKuXAecj7wDUPF2mnMj0H2xitJlmhTvhBA604";

                byte[] cert = Convert.FromBase64String(certBase64);
                // The certificate is stored under the address it was issued to.
                var myEmail = CertificateHelper.ExtractEmailFromDN(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cert).SubjectDN.ToString());
                var result = BusinessFactory.GetInstance<CertPublicKeyBLL>().GetCertByEmail(myEmail, CertAlgType.RSA);
                if (result != null)
                {
                    return;
                }

                // The certificate is parsed again for saving, and the current time is passed along
                // with it.
                MailCertHelper.SaveCertEncryptFromInstall(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cert), DateTime.Now, myEmail, false);
            }
            catch (Exception e)
            {
            }
        }
    }
}
