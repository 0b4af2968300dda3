/*
 * Holds app-wide state as static members: user preferences, network status, the default account
 * and all mail accounts, per-account mail helpers, language, the CCSP server address and various
 * flags that other code reads and writes. LoadConfig reads every stored app setting through
 * AppSettingsBLL. It maps each preference through HandleAppSettings, which falls back to a
 * per-setting default when nothing is stored, and then copies two of the results into
 * GlobaVariable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Branenor.Portable;
using Branenor.Portable.Business;
using Branenor.Portable.Helper;
using Branenor.Portable.ComConst;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.PKI;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Res;

using Branenor.Server.Common;

using MimeKit;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.SDK.Model;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

using Xamarin.Forms;

namespace Rentetra.Comm
{
    public class CurrentApp
    {
        public const int SyncContactCount = 200;
        public const int SyncCertCount = 100;
        public static EnvironmentMode EnvProductionMode
        {
            get; set;
        }

        public static void SetEnvirmentCofig(EnvironmentMode mode)
        {
            EnvProductionMode = mode;
        }

        public static bool HasSound
        {
            get; set;
        }

        public static bool HasVibrate
        {
            get;set;
        }

        public static bool NewMialRemind
        {
            get; set;
        }

        public static bool Download
        {
            get; set;
        }

        public static bool IsDisableRemoteContent
        {
            get; set;
        }

        public static string DefaultUserPhoto
        {
            get; set;
        }

        public static ConnectionType NetworkType
        {
            get; set;
        }

        public static bool IsNetworkConnected
        {
            get; set;
        }

        public static MailAccountModel DefaultAccountModel
        {
            get; set;
        }
        /// <summary>
        /// 全局配置
        /// </summary>
        public static void LoadConfig()
        {
            var appSettingsModelList = BusinessFactory.GetInstance<AppSettingsBLL>().GetAll();
            // Sound, vibration and new-mail reminders default to on when never saved, while
            // download, background refresh and the device lock default to off.
            HasSound = HandleAppSettings(appSettingsModelList, AppSettingsType.SoundRemind, true);
            HasVibrate = HandleAppSettings(appSettingsModelList, AppSettingsType.ShockRemind, true);
            NewMialRemind = HandleAppSettings(appSettingsModelList, AppSettingsType.MailRemind, true);
            Download = HandleAppSettings(appSettingsModelList, AppSettingsType.Download, false);
            BackgroundReflesh = HandleAppSettings(appSettingsModelList, AppSettingsType.BackgroundReflesh, false);
            OpenedDeviceLock = HandleAppSettings(appSettingsModelList, AppSettingsType.OpenedDeviceLock, false);
            // Set to true on every load, whatever is stored.
            IsDisableRemoteContent = true;

            // Download and new-mail preferences are mirrored into GlobaVariable, so code that
            // reads that class sees the values just loaded.
            GlobaVariable.Download = Download;
            GlobaVariable.NewMialRemind = NewMialRemind;
        }

        /// <summary>
        /// Only the exact string "1" means true. Any other stored value, such as "0", "true" or
        /// null, means false even when the default is true. The default applies only when no stored
        /// item has this type.
        /// </summary>
        private static bool HandleAppSettings(List<AppSettingsInfo> appSettingsModelList, AppSettingsType appSettingsType, bool defaultValue)
        {
            var appSettings = appSettingsModelList.FirstOrDefault(t => t.ItemText == appSettingsType);
            if (appSettings != null)
            {
                if (appSettingsType == AppSettingsType.OpenedDeviceLock)
                {
                    // The device-lock value is stored AES-encrypted, and the decrypted text is
                    // written back onto the list item, so that item holds plain text after
                    // loading.
                    appSettings.ItemValue = Crypto.GetInstance().AesDecrypt(appSettings.ItemValue);
                }

                if (appSettings.ItemValue == "1")
                    return true;

                return false;
            }

            return defaultValue;
        }

        public static int CertificateFailTime
        {
            get; set;
        }

        public static bool IsStartServie
        {
            get; set;
        }

        public static bool ContactSync
        {
            get;set;
        }

        public static bool IsDownloadContact
        {
            get;set;
        }

        /// <summary>
        /// Has no initializer, so it stays null until some caller assigns a dictionary.
        /// </summary>
        public static Dictionary<String,String>IsDownLoading
        {
            get;set;
        }

        public static MailServerSettingModel MailServerSet
        {
            get;
            set;
        }

        public static string CultureCode
        {
            // Starts empty, which IsChineseLang treats as not Chinese.
            get; set;
        } = string.Empty;

        public static bool IsChineseLang()
        {
            bool isChinese = false;
            // Case-insensitive exact match: "zh-CN" counts as Chinese, while "zh-TW", "zh", empty
            // or null do not.
            if (CultureCode != null && CultureCode.ToLowerInvariant() == "zh-cn")
                isChinese = true;

            return isChinese;
        }

        public static bool IsCertInitCompleted
        {
            get; set;
        } = false;

        public static string ApiId
        {
            get;set;
        }

        /// <summary>
        /// Address of the certificate status (CCSP) server handed to ValidationHelper; IpAddress
        /// is the same setting under its other name.
        /// </summary>
        public static string CCSPServerAddress
        {
            // This default holds until CCSPServerAddress or IpAddress is assigned.
            get; set;
        } = "http://ccsp.example";

        public static string IpAddress
        {
            get { return CCSPServerAddress; }
            set { CCSPServerAddress = value; }
        }

        /// <summary>
        /// Created once and get-only, so callers add and remove accounts in place;
        /// CertInstalledNoticeHelper looks accounts up here by MailAccount.
        /// </summary>
        public static ObservableCollection<MailAccountModel> MailAccountModelCollection
        {
            get;
        } = new ObservableCollection<MailAccountModel>();

        /// <summary>
        /// Also created once and never replaced; every caller shares and mutates this one instance.
        /// </summary>
        public static Dictionary<string, IMailHelper> MailHelperDic
        {
            get;
        } = new Dictionary<string, IMailHelper>();

        public static bool IsCheckUpdate = false;

        //账户变化提示锁
        public static bool IsChangeAccount = false;

        public static bool BackgroundReflesh
        {
            get; set;
        }

        public static bool OpenedDeviceLock
        {
            get; set;
        }

        public static bool IsFirstLogin
        {
            get;
            set;
        } = true;

        public static bool SyncContact
        {
            get;
            set;
        } = false;

        public static bool IsAwake
        {
            get;
            set;
        } = false;

        public static bool IsSplashScreen = true;

        public static DateTime LeaveTime
        {
            get;
            // Starts as the UTC time at which CurrentApp's static members are initialized, until
            // it is first assigned.
            set;
        } = DateTime.UtcNow;

        public static int CurrentOpenMialInfoId
        {
            get;
            set;
        } = -1;

        public static DeviceLockHelper.FingerprintVerifyResult FingerprintVerifyResult
        {
            get; set;
        }

        public static bool HasInitedDB
        {
            get;set;
        }

        public static bool GotoBackgroundSetting
        {
            get; set;
        }
    }
}
