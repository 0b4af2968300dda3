/*
 * Checks whether the current default account's RSA encryption and signing certificates are still
 * usable, and lets the user pick new ones when they are not. It also asks the user whether to keep
 * trusting the SSL certificates of mail accounts' SMTP servers. A certificate found untrusted,
 * revoked or expired is disabled, stored, and reported in a dialog on the main thread. Choosing
 * Yes there publishes a "CheckDefaultCertStatus" message carrying the default account model.
 * Server-certificate answers are written back into the shared
 * GlobaVariable.CertificateCheckManager entries and into the validation cache keyed by the same
 * hash.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.ComConst;
using Branenor.Portable.Helper;
using Branenor.Portable.ViewModel;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Rentetra.Dependencies;
using System;
using Xamarin.Forms;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Org.BouncyCastle.Utilities.Encoders;

namespace Rentetra.Helper
{
    public class CheckDefaultCertStatus
    {
        /// <summary>
        /// The encryption certificate is checked first; if it is unusable, the signing certificate
        /// is not checked in the same call.
        /// </summary>
        public void CheckCert(Page page)
        {
            // Any exception ends the check silently, with no dialog and no log entry.
            try
            {
                // Both certificate lookups use this default account, so other accounts are never
                // checked here.
                string mailAccount = Comm.CurrentApp.DefaultAccountModel.MailAccount;
                var certBll = BusinessFactory.GetInstance<CertificateBLL>();
                var encryCert = certBll.GetLocalDefaultEncryCert(mailAccount, CertAlgType.RSA);//获取加密证书
                CertificateInfo signCert;
                int certLevel;
                // Validation runs only with a stored encryption certificate and a network
                // connection; otherwise control falls through to the signing check, which has the
                // same network condition.
                if (encryCert != null && Comm.CurrentApp.IsNetworkConnected)//在线才校验
                {
                    // The level is read back from encryCert.CertLevel straight after this call, so
                    // this call is what refreshes it before the test below.
                    InstallP12Helper.GetImportCertLevel(encryCert, false);
                    // Only these three levels count as unusable; any other level leaves the
                    // certificate untouched and moves on to the signing certificate.
                    if (encryCert.CertLevel == (int)RecLevelType.NotTrust || encryCert.CertLevel == (int)RecLevelType.Rovoke || encryCert.CertLevel == (int)RecLevelType.ValidityEnd)
                    {
                        string context = "";
                        // The certificate is disabled and saved before the dialog appears, so it
                        // stays disabled whichever button the user picks.
                        encryCert.CertUse = CertUsableType.disable;
                        certBll.Update(encryCert, false);
                        certLevel = encryCert.CertLevel;
                        // Only the three levels tested above reach this switch, so each of them
                        // adds its own message and the default case is not reached.
                        switch (certLevel)
                        {
                            case (int)RecLevelType.NotTrust:
                                context += AppResource.加密证书不可信;
                                break;
                            case (int)RecLevelType.Rovoke:
                                context += AppResource.加密证书已吊销;
                                break;
                            case (int)RecLevelType.ValidityEnd:
                                context += AppResource.加密证书已过期;
                                break;
                            default:
                                break;
                        }
                        // The dialog is posted to the main thread and this method does not wait
                        // for it. No has no callback, so choosing No only closes the dialog.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CustomAlertDialog.Instance.ShowCustomDialog(page, () =>
                            {
                                MessagingCenter.Send<object, MailAccountModel>(this, "CheckDefaultCertStatus", Comm.CurrentApp.DefaultAccountModel);
                            }, null, AppResource.检测证书状态, AppResource.是, AppResource.否, context + ", " + AppResource.是否重新设置, false);
                        });
                        // Returning here keeps a second dialog about the signing certificate from
                        // stacking on top of this one.
                        return;
                    }
                }
                signCert = certBll.GetLocalDefaultSignCert(mailAccount, CertAlgType.RSA);//获取签名证书
                if (signCert != null && Comm.CurrentApp.IsNetworkConnected)//在线才校验
                {
                    // The signing certificate's raw bytes are checked against a fixed validation
                    // service address, unlike the encryption certificate, which goes through
                    // InstallP12Helper.
                    ValidationHelper validatorHelper = new ValidationHelper(signCert.Raw, "http://ccsp.validation.example", false);
                    bool isNotAlongPath = false;
                    ValidationResult result = validatorHelper.ValidateClientCertificate(isNotAlongPath);
                    // The online result is also recorded for later lookups, cast to the
                    // cache-result enum together with the raw certificate and the path flag.
                    Branenor.Portable.Helper.ResolveMailHelper.AddCCSPResult((Branenor.Portable.Common.Enum.VerifyCertCachResult)result, signCert.Raw, isNotAlongPath);

                    // The new level is derived from the online result and the level stored before;
                    // the same three unusable levels are then tested.
                    signCert.CertLevel = CommonHelper.GetServerCertLevel(result, signCert.CertLevel);
                    if (signCert.CertLevel == (int)RecLevelType.NotTrust || signCert.CertLevel == (int)RecLevelType.Rovoke || signCert.CertLevel == (int)RecLevelType.ValidityEnd)
                    {
                        string context = "";
                        signCert.CertUse = CertUsableType.disable;
                        // As with the encryption certificate, it is disabled and persisted before
                        // the user answers.
                        certBll.Update(signCert, false);
                        certLevel = signCert.CertLevel;
                        switch (certLevel)
                        {
                            case (int)RecLevelType.NotTrust:
                                context += AppResource.签名证书不可信;
                                break;
                            case (int)RecLevelType.Rovoke:
                                context += AppResource.签名证书已吊销;
                                break;
                            case (int)RecLevelType.ValidityEnd:
                                context += AppResource.签名证书已过期;
                                break;
                            default:
                                break;
                        }
                        // Same dialog and same message key as the encryption branch; only the
                        // explanatory text says that it was the signing certificate that failed.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CustomAlertDialog.Instance.ShowCustomDialog(page, () =>
                            {
                                MessagingCenter.Send<object, MailAccountModel>(this, "CheckDefaultCertStatus", Comm.CurrentApp.DefaultAccountModel);
                            }, null, AppResource.检测证书状态, AppResource.是, AppResource.否, context + ", " + AppResource.是否重新设置, false);
                        });
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 弹出gmail等由于网络原因进入的和CN中不包含domain的非信任ssl证书
        /// </summary>
        /// <param name="page"></param>
        public void CheckSmtpServerCert(Page page)
        {
            // Any exception stops the loop over accounts silently, so accounts after the failing
            // one are not checked.
            try
            {
                if (Comm.CurrentApp.IsNetworkConnected)
                {
                    var mailService = BusinessFactory.GetInstance<MailServerBLL>();
                    // Accounts are handled one after another, and each shown dialog blocks until
                    // answered before the next account is looked at.
                    var allMailAddress = BusinessFactory.GetInstance<MailAccountBLL>().GetAll();
                    if (allMailAddress != null)
                    {
                        foreach (var item in allMailAddress)
                        {
                            var incoming = mailService.GetIncomingMailServer(item.MailAccount);
                            if (incoming != null)
                            {
                                // Only IMAP and POP3 accounts are checked, because only they send
                                // through a separate SMTP server; other incoming types are
                                // skipped.
                                if (incoming.ServerType == MailProtocolType.IMAP || incoming.ServerType == MailProtocolType.POP3)
                                {
                                    var outgoing = mailService.GetMailServer(item.MailAccount, MailProtocolType.SMTP);
                                    LoginStatus loginStatus = LoginStatus.TcpConnectOp;
                                    var mailAccountModel = new MailAccountModel(item);
                                    mailAccountModel.SmtpMailServer = outgoing;
                                    var clientSmtp = new System.Threading.CancellationTokenSource();
                                    MailImapHelper mailImapHelper = new MailImapHelper();
                                    // The SMTP connection test runs first so that the server
                                    // certificate is examined and a check entry can exist for the
                                    // hash built below; loginStatus is then reset and replaced
                                    // from that entry.
                                    mailImapHelper.ValidateSmtp(mailAccountModel, clientSmtp, ref loginStatus, true);
                                    ValidationResult validResult = ValidationResult.Latest;
                                    string errorMessage = string.Empty;
                                    // Key = hex SHA-256 of the server certificate followed by the
                                    // server name lowercased and trimmed, e.g. a name "Mail.Host "
                                    // contributes "mail.host". The same certificate on a different
                                    // host gives a different key.
                                    string hash = Hex.ToHexString(PKIHelper.ComputeHash(outgoing.ServerCertificate, "sha_256")) + outgoing.ServerName.ToLowerInvariant().Trim();
                                    // Without an entry for this key, nothing is shown for the
                                    // account.
                                    if (GlobaVariable.CertificateCheckManager.ContainsKey(hash))
                                    {
                                        validResult = GlobaVariable.CertificateCheckManager[hash].Result;
                                        // Only entries that are not trusted and still have
                                        // SelectType 0 prompt; both dialog buttons set SelectType
                                        // to 1, so an answered entry is not asked about again.
                                        if (!GlobaVariable.CertificateCheckManager[hash].IsTrust && GlobaVariable.CertificateCheckManager[hash].SelectType == 0)
                                        {
                                            // Each recognised result replaces this default with a
                                            // specific status; a result outside the list leaves
                                            // errorMessage empty, and then no dialog is shown.
                                            loginStatus = LoginStatus.TcpConnectOp;
                                            if (validResult == ValidationResult.ValidityEnd)
                                            {
                                                loginStatus = LoginStatus.ServerCertValidityEnd;
                                                errorMessage = AppResource.邮件服务器部署的SSL证书已过期;
                                            }
                                            else if (validResult == ValidationResult.Rovoke)
                                            {
                                                loginStatus = LoginStatus.ServerRevoked;
                                                errorMessage = AppResource.邮件服务器部署的SSL证书已被吊销;
                                            }
                                            else if (validResult == ValidationResult.NotTrust)
                                            {
                                                loginStatus = LoginStatus.ImapUntrust;
                                                errorMessage = AppResource.邮件服务器部署的SSL证书不可信;
                                            }
                                            else if (validResult == ValidationResult.UntrustRoot)
                                            {
                                                loginStatus = LoginStatus.RootUntrust;
                                                errorMessage = AppResource.无法验证邮件服务器部署的SSL证书是否可信;
                                            }
                                            else if (validResult == ValidationResult.VerifyFail)
                                            {
                                                loginStatus = LoginStatus.TlsHandshakeFailure;
                                                errorMessage = AppResource.验证邮件服务器部署的SSL证书失败;
                                            }
                                            else if (validResult == ValidationResult.ConnectNotServer)
                                            {
                                                loginStatus = LoginStatus.ConnectNotServer;
                                                errorMessage = AppResource.当前连接不是安全连接;
                                            }
                                            else if (validResult == ValidationResult.HostNameNotMatch)
                                            {
                                                loginStatus = LoginStatus.ServerCertHostNameNotMatch;
                                                errorMessage = AppResource.邮件服务器部署的SSL证书域名不匹配;
                                            }
                                            // The dialog text starts with a line "server:
                                            // name:port", e.g. port 465 gives "…:465", followed by
                                            // the specific reason.
                                            if (!string.IsNullOrEmpty(errorMessage))
                                            {
                                                errorMessage = AppResource.服务器 + ": " + outgoing.ServerName + ":" + outgoing.ServerPort.ToString() + "\r\n" + errorMessage;
                                                // The flag is cleared by either button callback and
                                                // ends the wait loop below.
                                                bool dialogIsShow = true;
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    // Yes marks the entry trusted and No marks it
                                                    // untrusted. Both record the choice in the shared
                                                    // entry and in the validation cache with the mapped
                                                    // status.
                                                    CustomAlertDialog.Instance.ShowCustomDialog(page, () =>
                                                    {
                                                        // The entry is looked up again because the dialog
                                                        // callback runs later on the main thread.
                                                        if (GlobaVariable.CertificateCheckManager.ContainsKey(hash))
                                                        {
                                                            CheckResult checkResult = GlobaVariable.CertificateCheckManager[hash];
                                                            checkResult.IsTrust = true;
                                                            checkResult.SelectType = 1;
                                                            BusinessFactory.GetInstance<ValidateCertCashBLL>().AddVaildateCash(hash, true, loginStatus, 1);
                                                        }
                                                        dialogIsShow = false;
                                                    }, () =>
                                                    {
                                                        if (GlobaVariable.CertificateCheckManager.ContainsKey(hash))
                                                        {
                                                            CheckResult checkResult = GlobaVariable.CertificateCheckManager[hash];
                                                            checkResult.IsTrust = false;
                                                            checkResult.SelectType = 1;
                                                            BusinessFactory.GetInstance<ValidateCertCashBLL>().AddVaildateCash(hash, false, loginStatus, 1);
                                                        }
                                                        dialogIsShow = false;
                                                    }, errorMessage, AppResource.是
                                                    , AppResource.否, AppResource.是否继续连接服务器, false);
                                                });
                                                // The calling thread polls until the user answers.
                                                // This needs a thread other than the main thread,
                                                // which must stay free to run the posted dialog.
                                                while (dialogIsShow)
                                                {
                                                    CustomAlertDialog.Instance.DelayThreadSleap(5);
                                                }
                                            }                                        
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
