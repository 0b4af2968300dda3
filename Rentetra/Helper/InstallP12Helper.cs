/*
 * Installs a PKCS#12 (PFX) certificate for a mail account and provides helpers for reading keys
 * and certificates from raw bytes. InstallPfx shows progress and, on a background task, hands the
 * file path and password to FileOperate.GetPfxFileBytes with GetPfxBytes as the callback.
 * GetPfxBytes falls back to the constructor bytes and validates the certificate through
 * ValidatePfxCert. It then imports the certificate through the SM2 or the general path, saves its
 * public part, closes the calling page and registers it for resolving. The target account is the
 * constructor's mailAccount when given, otherwise the default account.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Common;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Org.BouncyCastle.Pkcs;
using Xamarin.Forms;
using Branenor.Portable.Common.Enum;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Org.BouncyCastle.Security;
using System.IO;
using Org.BouncyCastle.X509;
using Rentetra.SDK.Enum;
using Branenor.Portable.Res;
using MimeKit.Cryptography;
using Branenor.Portable.ViewModel;

namespace Rentetra.Helper
{
    public class InstallP12Helper
    {
        /// <summary>
        /// Page popped after a successful install when it is at the top of its navigation stack.
        /// </summary>
        private Page page;
        private string filePath;
        /// <summary>
        /// Set on each InstallPfx call and used in the HUD messages.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Certificate bytes used when the callback delivers null bytes.
        /// </summary>
        private byte[] cerBytes;
        /// <summary>
        /// When not empty, replaces the default account as the install target.
        /// </summary>
        private readonly string _mailAccount;

        public InstallP12Helper(Page page, string filePath = "", byte[] cerBytes = null, string mailAccount = "")
        {
            this.page = page;
            this.filePath = filePath;
            this.cerBytes = cerBytes;
            _mailAccount = mailAccount;
        }

        /// <summary>
        /// async void, so callers cannot await completion, and results are reported only through
        /// the HUD. fileName is stored before the read so the callback's messages can use it. If
        /// reading throws, an empty file path gets the wrong-format-or-password message and a given
        /// path gets the plain failure message.
        /// </summary>
        public async void InstallPfx(string cerPassWord, string fileName)
        {
            HUD.Instance.ShowProgress(AppResource.正在导入证书 + "...",0,false);
            await Task.Run(() =>
            {
                try
                {
                    this.fileName = fileName;
                    FileOperate.GetPfxFileBytes(filePath, cerPassWord, GetPfxBytes);
                }
                catch (Exception ex)
                {
                    HUD.Instance.Dismiss(false);
                    if (filePath == "")
                    {
                        HUD.Instance.ShowError(AppResource.证书格式不正确或者密码不对_证书 + ":" + fileName + "," + AppResource.安装失败, false, 4);
                    }
                    else
                    {
                        HUD.Instance.ShowError(AppResource.证书 + ":" + fileName + "," + AppResource.安装失败, false, 4);
                    }
                }

            });

         
        }

        private void GetPfxBytes(byte[] bytes, string cerPassWord)
        {
            // The default account's address is read first and then replaced by the constructor
            // account when one was given.
            var emailAccount = CurrentApp.DefaultAccountModel.MailAccount;
            if (!string.IsNullOrEmpty(_mailAccount))
            {
                emailAccount = _mailAccount;
            }

            // Bytes from the callback take priority and the constructor bytes are only a fallback;
            // with neither, the install stops with an error.
            if (bytes == null)
            {
                bytes = cerBytes;
            }
            if (bytes == null)
            {
                HUD.Instance.ShowError(AppResource.证书文件不存在_证书 + ":" + fileName + "," + AppResource.安装失败, false);
                return;
            }
            string tips = "";
            // The record starts as a local, non-default certificate usable for all purposes, whose
            // PfxRaw is AES-encrypted through the platform crypto dependency.
            CertificateInfo certificateInfo = new CertificateInfo()
            {
                CertAccount = emailAccount.ToLowerInvariant(),
                IsDelaultServerCert = false,
                CertSoucreType = CertSourceType.Local,
                CertUse = CertUsableType.AllUse,
                Status = CertStatusType.Normal,
                PfxRaw = Dependencies.Crypto.GetInstance().AesEncrypt(bytes)
            };
            // ValidatePfxCert also fills certificateInfo with AlgType, IsMatchMail and
            // CertOptionUseType, so it must run before the algorithm branch below.
            bool isValidateSuccess= ValidatePfxCert(bytes, cerPassWord, emailAccount, certificateInfo, ref tips);
            if (!isValidateSuccess)
            {
                HUD.Instance.Dismiss(false);
                HUD.Instance.ShowError(AppResource.证书 + ":" + fileName + AppResource.安装失败 + "," + AppResource.错误原因 + ":" + tips, false, 4);
                return;
            }

            bool succ = false;
            // The root password hash is SHA-256 of a new GUID, so each install gets a different
            // value. The import hash is of the password, with null treated as an empty string, and
            // only the non-SM2 path uses these hashes.
            string rootPasswordHashCode = PKIHelper.ComputeHash(System.Guid.NewGuid().ToString(), SecurityAlgorithm.Sha256);
            string importPasswordHashCode = PKIHelper.ComputeHash(cerPassWord ?? ""
                , SecurityAlgorithm.Sha256);

            // AlgType is SM2 only when validation found an SM2 certificate; any other value takes
            // the general import.
            if (certificateInfo.AlgType == CertAlgType.SM2)
            {
                succ = CertificatePCL.ImportSM2CertForServer(bytes, cerPassWord, ref certificateInfo, false);
            }
            else
            {
                succ =
                    CertificatePCL.ImportCertificate(bytes, rootPasswordHashCode,
                        cerPassWord, importPasswordHashCode, ref certificateInfo);
            }
            if (succ)
            {
                // As ServerCertInstaller does: the own public certificate, which encrypting to oneself looks up.
                var cert = PKIHelper.GetKeyPairFromP12(bytes, cerPassWord);
                // The public certificate is re-encoded and parsed again into a BouncyCastle
                // certificate, then saved for the target account with the current time.
                MailCertHelper.SaveCertEncryptFromInstall(new X509CertificateParser().ReadCertificate(cert.Certificate.GetEncoded()), DateTime.Now, emailAccount, false);
                HUD.Instance.Dismiss(false);

                // UI changes are marshalled to the main thread. The page is popped only when the
                // stack holds more than one page and this page is on top, so a root page or a page
                // already covered is left alone.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (page != null)
                    {
                        var navCount = page.Navigation.NavigationStack.Count;
                        if (navCount > 1 && page.Navigation.NavigationStack[navCount - 1] == page)
                        {
                            page.Navigation.PopAsync();
                        }
                    }
                    HUD.Instance.ShowSuccess(AppResource.证书 + ":" + fileName + "," + AppResource.安装成功, false, 2);

                });
                // CertAccount was lower-cased above, so it is compared with the lower-cased
                // emailAccount.
                if (certificateInfo.CertAccount == emailAccount.ToLowerInvariant())
                {
                    // For the resolver, the record carries the unencrypted PFX bytes, with the
                    // password in SubjectName and the root password hash in SubjectNumber.
                    certificateInfo.PfxRaw = bytes;
                    certificateInfo.SubjectName = cerPassWord;
                    certificateInfo.SubjectNumber = rootPasswordHashCode;
                    ResolveCertificateHelper.Instance.AddResolveCertificate(emailAccount, certificateInfo);
                }

                // Sent after every successful import, whether or not the account matched, with a
                // new object as the sender.
                MessagingCenter.Send(new object(), "AddCertWithInitCertBeginResolve");
            }
            else
            {
                HUD.Instance.Dismiss(false);
                HUD.Instance.ShowError(AppResource.证书 + ":" + fileName + AppResource.安装失败, false, 2);
            }
        }

        /// <summary>
        /// Closes the progress HUD and the custom alert dialog.
        /// </summary>
        public void CancelInstallPfx()
        {
            HUD.Instance.Dismiss(false);
            CustomAlertDialog.Instance.Dismiss();
        }

        /// <summary>
        /// 验证Pfx证书
        /// </summary>
        /// <param name="rawData">证书原始数据</param>
        /// <param name="cerPassWord">证书密码</param>
        /// <param name="mailAccount">待安装的邮箱账号</param>
        /// <param name="errorMessage">验证不通过原因</param>
        /// <returns>验证通过返回true，否则false</returns>
        public bool ValidatePfxCert(byte[] rawData, string cerPassWord, string mailAccount, CertificateInfo certificateInfo, ref string errorMessage)
        {
            // Returns false with a retry message when no bytes are given; errors raised while
            // loading the store are not caught here.
            if (rawData != null)//存在Pfx证书
            {
                //是否是电子邮件加密证书
                bool isEmailProtectionCert = false;
                Pkcs12Store store;
                store = PKIHelper.LoadPkcs12(new MemoryStream(rawData), cerPassWord);
                using (MemoryStream stream = new MemoryStream())
                {
                    store.Save(stream, "".ToCharArray(), new SecureRandom());
                }
                string alias = "";
                // Chooses the first alias that holds a private key, and the certificate read below
                // belongs to that alias.
                foreach (string entry in store.Aliases)
                {
                    if (store.IsKeyEntry(entry) && store.GetKey(entry).Key.IsPrivate)
                    {
                        alias = entry;
                        break;
                    }
                }

                X509CertificateEntry cert = store.GetCertificate(alias);
                X509Certificate _cert = cert.Certificate;
                var pub = _cert.GetPublicKey();
                // AlgType is set only for SM2; otherwise it keeps the value it already had.
                if (CertificateUtil.IsSM2(_cert))
                {
                    certificateInfo.AlgType = CertAlgType.SM2;
                }

                var extendedKeyUsage = cert.Certificate.GetExtendedKeyUsage();
                if (extendedKeyUsage != null)
                    foreach (var item in extendedKeyUsage)
                    {
                        // The certificate must list the email-protection extended key usage,
                        // 1.3.6.1.5.5.7.3.4. A certificate with no extended key usage extension at
                        // all also fails.
                        if (item.ToString() == "1.3.6.1.5.5.7.3.4")
                            isEmailProtectionCert = true;
                    }
                if (!isEmailProtectionCert)
                {
                    errorMessage = AppResource.证书错误_非电子邮件加密证书;
                    return false;
                }

                //邮箱证书验证
                string certEmail = CertificateHelper.GetCertificateEmail(cert.Certificate,mailAccount);//证书里包含邮箱和待安装邮箱是否匹配
                // The comparison is trimmed and case-insensitive. A mismatch does not fail
                // validation; it only marks the record as not matching.
                if (string.IsNullOrEmpty(certEmail) || certEmail.ToLowerInvariant().Trim() != mailAccount.ToLowerInvariant().Trim())
                {
                    certificateInfo.IsMatchMail = false;
                }
                else
                {
                    certificateInfo.IsMatchMail = true;
                }
                //校验证书是否可用
                var type = CertificateUtil.GetCertificateUsableType(_cert);
                // When the address does not match, each usable type is swapped for its unmatched
                // variant; for example, OnlyEncrypt becomes EncryptUnMatchEmail. Other types pass
                // through unchanged.
                if (!certificateInfo.IsMatchMail)
                {
                    if (type == CertUsableType.BothEncryptAndSign)
                    {
                        type = CertUsableType.AllUnMatchEmail;
                    }
                    else if (type == CertUsableType.OnlyEncrypt)
                    {
                        type = CertUsableType.EncryptUnMatchEmail;
                    }
                    else if (type == CertUsableType.OnlySign)
                    {
                        type = CertUsableType.SignUnMatchEmail;
                    }
                }

                certificateInfo.CertOptionUseType = type;

                return true;
            }
            else
            {
                errorMessage = AppResource.加密初始化失败_将稍后重试;
                return false;
            }
        }

        /// <summary>
        /// 从PFX字节解密出字符串
        /// </summary>
        /// <param name="bytePfx"></param>
        /// <param name="passWord"></param>
        /// <returns></returns>
        public static string AnalysisKey(byte[] bytePfx, string passWord)
        {
            // Takes the first alias with a private key and returns that key as PEM text through
            // PKIHelper.PemWriter.
            var store = PKIHelper.LoadPkcs12(new MemoryStream(bytePfx), passWord);
            var alias = "";
            foreach (string entry in store.Aliases)
            {
                if (store.IsKeyEntry(entry) && store.GetKey(entry).Key.IsPrivate)
                {
                    alias = entry;
                    break;
                }
            }
            return PKIHelper.PemWriter(store.GetKey(alias).Key);
        }

        /// <summary>
        /// Returns the PEM text of the whole parsed certificate.
        /// </summary>
        public static string GetPublicKeyByByte(byte[] rawData)
        {
            //parser.ReadCertificate(rawDataBytes) 初始化  不会校验是否过期 不需要手动校验
            var parser = new Org.BouncyCastle.X509.X509CertificateParser();
            return PKIHelper.PemWriter(parser.ReadCertificate(rawData));
        }

        /// <summary>
        /// Validates the raw bytes as a client certificate, records the result in the resolve
        /// cache, and maps it to a level with the current CertLevel as the default, so NoNetWork or
        /// StaleCache keep the old level. Any exception gives false and leaves CertLevel as it was.
        /// </summary>
        public static bool GetImportCertLevel(CertificateInfo certificateInfo, bool isFromCache)
        {
            try
            {
                var result = new ValidationHelper(certificateInfo.Raw, CurrentApp.IpAddress, false).ValidateClientCertificate(isFromCache);
                ResolveMailHelper.AddCCSPResult((VerifyCertCachResult)result, certificateInfo.Raw, isFromCache);
                certificateInfo.CertLevel = CommonHelper.GetServerCertLevel(result, certificateInfo.CertLevel);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Pops the page when it is on top of a stack of more than one page, then shows the
        /// install-success message. This is the same sequence GetPfxBytes runs on the main thread.
        /// </summary>
        void ced()
        {
                    if (page != null)
                    {
                        var navCount = page.Navigation.NavigationStack.Count;
                        if (navCount > 1 && page.Navigation.NavigationStack[navCount - 1] == page)
                        {
                            page.Navigation.PopAsync();
                        }
                    }
                    HUD.Instance.ShowSuccess(AppResource.证书 + ":" + fileName + "," + AppResource.安装成功, false, 2);
        }

    }
}
