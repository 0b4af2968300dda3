/*
 * Static start-up and utility routines for the mail app. They open the local database, seed the
 * server configuration, choose the UI language and check the in-memory account state. They also
 * provide small helpers for images, certificate thumbprints, certificate validity levels, unique
 * file names and language display names. Stored data is reached through BusinessFactory. Language
 * state is shared through CurrentApp.CultureCode, which Setlanguage writes and GetLanguageName
 * reads.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Business;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Branenor.Portable.Dependencies;
using Branenor.Portable.PKI;
using Org.BouncyCastle.X509;
using MimeKit.Cryptography;
using Branenor.Portable.Helper;
using Branenor.Portable.DataAccess;
using System.IO;
using System.Threading.Tasks;
using Branenor.Portable.Common;

namespace Rentetra.Helper
{
    public class CommonHelper
    {
        public static void InitDataBase()
        {
            // Setting.IsEncryption picks the data layer: the SQLNet factory with its own
            // connection when set, the plain SQLite factory otherwise. Both open the same
            // wsmail.db3 file name.
            if (Setting.IsEncryption)
            {
                SQLNetDataFactory.CreateRepository(Dependencies.Sqlnet.GetConnection("wsmail.db3"), true);
            }
            else
            {
                DataFactory.CreateRepository(Dependencies.Sqlite.GetConnection("wsmail.db3"), true);
            }
        }

        public static void InitServerConfig()
        {
            var config = BusinessFactory.GetInstance<MailConfigBLL>();
            // Seeding happens only when no mail configuration rows exist, so existing rows are
            // left alone. The work runs on a background task, so this method returns before the
            // rows are written.
            if (config.GetAll().Count <= 0)
            {
                Task.Run(() =>
                {
                    try
                    {
                        // A fresh MailConfigBLL is created inside the task instead of reusing the
                        // factory instance. The MX configuration is added only when AddConfig did
                        // not throw, because an exception from AddConfig skips it.
                        config = new MailConfigBLL();
                        config.AddConfig();
                        var configmx = new MailConfigMXBLL();
                        configmx.AddMailConfigMX();
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Resolves the culture in three steps: the stored Language app setting, then the device
        /// culture reported by ILocalize, then en-US. The result goes into CurrentApp.CultureCode
        /// and is applied to both the platform locale and LanHelper.
        /// </summary>
        public static void Setlanguage()
        {
            try
            {
                string cultureCode = string.Empty;
                AppSettingsInfo langConfig = BusinessFactory.GetInstance<AppSettingsBLL>().GetBySettingType(Branenor.Portable.Common.Enum.AppSettingsType.Language);
                if (langConfig != null)
                {
                    cultureCode = langConfig.ItemValue;
                }
                CurrentApp.CultureCode = cultureCode;

                if (string.IsNullOrEmpty(CurrentApp.CultureCode))
                {
                    CurrentApp.CultureCode =
                   DependencyService.Get<ILocalize>().GetCurrentCultureInfo().Name; // Returns "en", "de", "fr", etc
                }

                if (string.IsNullOrEmpty(CurrentApp.CultureCode))
                {
                    CurrentApp.CultureCode = "en-US";
                }

                DependencyService.Get<ILocalize>().ChangeLocale(CurrentApp.CultureCode);
                Branenor.Portable.Helper.LanHelper.ChangeLanguage(CurrentApp.CultureCode);
            }
            catch (Exception ex)
            {
                // Any failure while looking up or applying the locale falls back to en-US and
                // applies it in the same two ways.
                CurrentApp.CultureCode = "en-US";
                DependencyService.Get<ILocalize>().ChangeLocale(CurrentApp.CultureCode);
                Branenor.Portable.Helper.LanHelper.ChangeLanguage(CurrentApp.CultureCode);
            }
        }

        /// <summary>
        /// Returns false when no mail accounts are stored; that database check is skipped when
        /// hasAccount is true. Otherwise it returns true, logging an error, as soon as any of these
        /// is missing: the helper dictionary, the account collection, or a default account with
        /// both its receive and SMTP servers. False means all of them are present.
        /// </summary>
        public static bool CheckStaticVariableIsNull(bool hasAccount = false)
        {
            if (!hasAccount)
            {
                var dbList = BusinessFactory.GetInstance<MailAccountBLL>().GetAll();
                if (dbList == null || dbList.Count <= 0)
                {
                    return false;
                }
            }

            if (CurrentApp.MailHelperDic == null || CurrentApp.MailHelperDic.Count <= 0)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("11111切换文件夹重启App");
                return true;
            }

            if (CurrentApp.MailAccountModelCollection == null || CurrentApp.MailAccountModelCollection.Count <= 0)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("2222切换文件夹重启App");
                return true;
            }

            if (CurrentApp.DefaultAccountModel == null || CurrentApp.DefaultAccountModel.ReceiveMailServer == null ||
                CurrentApp.DefaultAccountModel.SmtpMailServer == null)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("33333切换文件夹重启App");
                return true;
            }


            return false;
        }

        /// <summary>
        /// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so only
        /// the third gets the Images/ folder prefix.
        /// </summary>
        public static ImageSource GetImageSource(string ImageName)
        {
            return Device.OnPlatform(
                    ImageSource.FromFile(ImageName),
                    ImageSource.FromFile(ImageName),
                    ImageSource.FromFile("Images/" + ImageName)
             );
        }

        /// <summary>
        /// 保存公私钥证书
        /// </summary>
        /// <param name="mod">证书实体</param>
        /// <returns></returns>
        public static bool SaveEncryptCertThumb(ref CertPublicKeyInfo mod)
        {
            try
            {
                // The fingerprint is computed from the raw certificate bytes and stored
                // lower-cased in ThumbPrint before the update. The change to mod stays even when
                // the update returns false or throws, and any parse or update exception gives
                // false.
                var parser = new X509CertificateParser();
                var cert = parser.ReadCertificate(mod.Raw);
                var thumbnail = cert.GetFingerprint().ToLowerInvariant();
                mod.ThumbPrint = thumbnail;
                return BusinessFactory.GetInstance<CertPublicKeyBLL>().Update(mod, false);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>  保存签名证书的指纹
        /// 
        /// </summary>
        /// <param name="mod">签名证书实体对象</param>
        /// <returns></returns>
        public static bool SaveSignCertThumb(ref SignCertPublicKeyInfo mod)
        {
            try
            {
                // Same steps as SaveEncryptCertThumb, but the record is written through the
                // signing-certificate business class.
                var parser = new X509CertificateParser();
                var cert = parser.ReadCertificate(mod.Raw);
                var thumbnail = cert.GetFingerprint().ToLowerInvariant();
                mod.ThumbPrint = thumbnail;
                return BusinessFactory.GetInstance<SignCertPublicKeyInfoBLL>().Update(mod, false);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 将验证结果转换为加密证书可用状态枚举
        /// </summary>
        /// <param name="validationResult"></param>
        /// <returns></returns>
        public static int GetServerCertLevel(Branenor.Portable.PKI.ValidationResult validationResult, int defaultLevel)
        {
            // Definite validation failures map to their own Invalid_ level. Good keeps Weak when
            // defaultLevel was Weak and otherwise becomes Valid. NoNetWork, StaleCache and any
            // other result keep defaultLevel. For example, Good with defaultLevel Weak returns
            // Weak, while NoNetWork with defaultLevel Valid returns Valid unchanged.
            switch (validationResult)
            {
                case Branenor.Portable.PKI.ValidationResult.Revoked:
                    return (int)CertLevelType.Invalid_Revoked;
                case Branenor.Portable.PKI.ValidationResult.Untrustworthy:
                    return (int)CertLevelType.Invalid_Untrustworthy;
                case Branenor.Portable.PKI.ValidationResult.Failure:
                    return (int)CertLevelType.Invalid_Failure;
                case Branenor.Portable.PKI.ValidationResult.Good:
                    if (defaultLevel == (int)CertLevelType.Weak)
                    {
                        return (int)CertLevelType.Weak;
                    }
                    else
                    {
                        return (int)CertLevelType.Valid;
                    }
                case Branenor.Portable.PKI.ValidationResult.Expired:
                    return (int)CertLevelType.Invalid_Expired;
                case Branenor.Portable.PKI.ValidationResult.NotYetValid:
                    return (int)CertLevelType.Invalid_NotYetValid;
                case Branenor.Portable.PKI.ValidationResult.Unknown:
                    return (int)CertLevelType.Invalid_Unknown;
                case Branenor.Portable.PKI.ValidationResult.NoNetWork:
                    return defaultLevel;
                case Branenor.Portable.PKI.ValidationResult.StaleCache:
                    return defaultLevel;
                default:
                    return defaultLevel;
            }
        }


        /// <summary>
        /// Builds a unique name by putting a counter before the extension. If report.pdf exists in
        /// the folder, it tries report(1).pdf, then report(2).pdf, and returns the first that does
        /// not exist. When nothing exists at path, the trimmed path is returned, and if a
        /// file-system call throws, the last value built is returned.
        /// </summary>
        public static string GetNewFullName(string path)
        {
            string _path = path.Trim();
            try
            {
                if (FileOperate.FileExist(path))
                {
                    string directory = Path.GetDirectoryName(path);
                    string fileNameWithoutEx = Path.GetFileNameWithoutExtension(path);
                    string ex = Path.GetExtension(path);
                    int i = 1;
                    do
                    {
                        string subInfo = fileNameWithoutEx + "(" + i + ")" + ex;
                        _path = Path.Combine(directory, subInfo);
                        i++;
                    } while (FileOperate.FileExist(_path));
                }

            }
            catch (Exception ex)
            {
            }
            return _path;
        }

        public static string GetLanguageName()
        {
            // An empty or whitespace culture, and any code not listed, shows as English; bare
            // codes such as en fall into this case. The match is exact and case-sensitive.
            if (String.IsNullOrWhiteSpace(CurrentApp.CultureCode)) return "English";
            switch (CurrentApp.CultureCode)
            {
                case "zh-CN":
                    return "简体中文";

                case "en-US":
                    return "English";

                case "zh-TW":
                    return "繁体中文";

                case "es-ES":
                    return "Español";

                case "hi-IN":
                    return "हिन्दी";

                case "pt-BR":
                    return "Português";

                case "ru-RU":
                    return "Русский";

                case "ja-JP":
                    return "日本語";

                case "de-DE":
                    return "Deutsch";

                case "vi-VN":
                    return "Tiếng Việt";

                case "ko-KR":
                    return "한국어";

                case "fr-FR":
                    return "Français";

                case "tr-TR":
                    return "Türkçe";

                case "it-IT":
                    return "Italiano";

                case "pl-PL":
                    return "Polski";

                default:
                    return "English";
            }
        }
    }
}
