/*
 * Finishes a successful mail-account login. It checks the receive and SMTP server certificates off
 * the UI thread and records a certificate level on each server. It then saves the account with its
 * servers, stores or refreshes the server configuration kept per mail domain, and adds the
 * account's own address as a contact before moving the UI on. The two checks run one after the
 * other, and each is awaited before anything is saved, so the saved servers carry the levels set
 * here. The domain configuration is written whether or not the account save succeeds, while the
 * contact, the password flag and the navigation depend on that result.
 */
using System;
using System.Threading.Tasks;
using Rentetra.Dependencies;
using Rentetra.Views;
using Branenor.Portable.Business;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Xamarin.Forms;
using Branenor.Portable.PKI;
using Rentetra.Controls;
using Branenor.Portable.Res;
using Branenor.Portable.Crypto;

namespace Rentetra.Helper
{
    /// <summary>
    /// Holds no fields; both methods are static and share nothing but their arguments.
    /// </summary>
    public class LoginHelper
    {
        /// <summary>
        /// Builds a one-line summary of a certificate check: type IMAP, server imap.test, port 993
        /// and result Pass give
        /// "LoginType:IMAP,LoginServer:imap.test,LoginPort:993,CheckResult:Pass".
        /// </summary>
        private static void LogCheckResult(ValidationResult validationResults, string serverName, string type, string port)
        {
            // The bare catch keeps any exception raised here from reaching LoginSuccess.
            try
            {
                string result = string.Empty;
                // Excluded and VerifyUcrlFailed leave the summary empty; every other result is
                // formatted.
                switch (validationResults)
                {
                    case ValidationResult.Excluded:
                        break;
                    case ValidationResult.VerifyUcrlFailed:
                        break;
                    default:
                        result = "LoginType:" 
                            + type + ",LoginServer:"
                            + serverName + ",LoginPort:"
                            + port + ",CheckResult:"
                            + validationResults.ToString();
                        break;
                }
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// Called after the credentials are accepted. Because it returns void, the caller cannot
        /// await it: control goes back to the caller at the first await, and the rest resumes
        /// later. isFormLogin chooses between the full-login path, which marks the account as
        /// default and moves to the main page or account list, and the settings path, which runs
        /// updateAccountPasswardSuccess and pops the current page. oldMailAccount is passed
        /// unchanged to AccountHelper.SaveAccountAndMailServerInfo, and loginAction matters only
        /// when isFormLogin is true.
        /// </summary>
        public async static void LoginSuccess(Page page, MailAccountModel accountModel, IMailHelper mailHelper, string oldMailAccount, string loginAction, bool isFormLogin = true, Action updateAccountPasswardSuccess = null)
        {
            // Overwritten by whichever save branch runs below; it alone decides between the
            // success and failure UI at the end.
            bool loginResult = true;

            // Set to SHA256 and AES256 on every login before the save below, so the stored account
            // carries these algorithms whatever it held before.
            accountModel.DigestAlgorithm = DigestAlgorithmType.SHA256;
            accountModel.EncryptionAlgorithm = EncryptionAlgorithmType.AES256;

            if (isFormLogin)
            {
                // Only the form-login path marks the account as default; the settings path keeps
                // the incoming value.
                accountModel.IsDefault = true;
            }

            // Checking is skipped when the server offered no certificate, which leaves CertLevel
            // as it came in.
            if (accountModel.ReceiveMailServer.ServerCertificate != null)
            {
                try
                {
                    // Receives the level reported by ValidateMailServer. The lambda captures this
                    // local, so a value written inside Task.Run is visible here after the await.
                    int _certLevel = 0;

                    // Validation runs on a thread-pool thread. An exception there surfaces at the
                    // await and lands in the catch below, so CertLevel stays unchanged.
                    var validationResults = await Task.Run(() => {

                        return new ValidationHelper(accountModel.ReceiveMailServer.ServerCertificate, "http://ccsp.example", false)
                                    .ValidateMailServer(accountModel.ReceiveMailServer.ServerName, ref _certLevel, true);
                    });

                    // Receive servers log their protocol name as the type; the SMTP check passes
                    // the literal "SMTP".
                    LogCheckResult(validationResults, accountModel.ReceiveMailServer.ServerName, accountModel.ReceiveMailServer.ServerType.ToString(), accountModel.ReceiveMailServer.ServerPort.ToString());

                    // EndUserCertOrServerNameInvalid changes nothing; every other result goes
                    // through the mapping below.
                    if (validationResults != ValidationResult.EndUserCertOrServerNameInvalid)
                    {
                        // Pass and VerifyUcrlSuccess keep the incoming CertLevel. The other
                        // results map as follows: Excluded to 1, NotAvailable to -1, UntrustedCa
                        // to -2, Failure to -3, CipherCorrupted to -5, Revoked to -6 and Expired
                        // to -7. Results not listed leave CertLevel untouched.
                        switch (validationResults)
                        {
                            case ValidationResult.Pass:
                            case ValidationResult.VerifyUcrlSuccess:
                                break;
                            case ValidationResult.VerifyUcrlFailed:
                                // After VerifyUcrlFailed, the validator's own level is stored,
                                // except that -1 is stored as 1: a reported 3 stays 3, and -1
                                // becomes 1.
                                if (_certLevel == -1)
                                {
                                    accountModel.ReceiveMailServer.CertLevel = 1;
                                }
                                else
                                {
                                    accountModel.ReceiveMailServer.CertLevel = _certLevel;
                                }
                                break;
                            case ValidationResult.NotAvailable:
                                accountModel.ReceiveMailServer.CertLevel = -1;
                                break;
                            case ValidationResult.UntrustedCa:
                                accountModel.ReceiveMailServer.CertLevel = -2;
                                break;
                            case ValidationResult.Failure:
                                accountModel.ReceiveMailServer.CertLevel = -3;
                                break;
                            case ValidationResult.Excluded:
                                accountModel.ReceiveMailServer.CertLevel = 1;
                                break;
                            case ValidationResult.CipherCorrupted:
                                accountModel.ReceiveMailServer.CertLevel = -5;
                                break;
                            case ValidationResult.Revoked:
                                accountModel.ReceiveMailServer.CertLevel = -6;
                                break;
                            case ValidationResult.Expired:
                                accountModel.ReceiveMailServer.CertLevel = -7;
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }

            // Same check for the SMTP server; it starts only after the receive check has finished.
            if (accountModel.SmtpMailServer.ServerCertificate != null)
            {
                try
                {
                    int _certLevel = 0;
                    var validationResults = await Task.Run(() => {
                        // Unlike the receive check, an exception during validation becomes
                        // EndUserCertOrServerNameInvalid, which the test below treats as no
                        // change.
                        try
                        {
                            return new ValidationHelper(accountModel.SmtpMailServer.ServerCertificate, "http://ccsp.example", false)
                                        .ValidateMailServer(accountModel.SmtpMailServer.ServerName, ref _certLevel, true);
                        }
                        catch (Exception ex) {
                            return ValidationResult.EndUserCertOrServerNameInvalid;
                        }
                    });
                    LogCheckResult(validationResults, accountModel.SmtpMailServer.ServerName, "SMTP", accountModel.SmtpMailServer.ServerPort.ToString());

                    if (validationResults != ValidationResult.EndUserCertOrServerNameInvalid)
                    {
                        // Same mapping as for the receive server, applied to
                        // SmtpMailServer.CertLevel.
                        switch (validationResults)
                        {
                            case ValidationResult.Pass:
                            case ValidationResult.VerifyUcrlSuccess:
                                break;
                            case ValidationResult.VerifyUcrlFailed:
                                if (_certLevel == -1)
                                {
                                    accountModel.SmtpMailServer.CertLevel = 1;
                                }
                                else
                                {
                                    accountModel.SmtpMailServer.CertLevel = _certLevel;
                                }
                                break;
                            case ValidationResult.NotAvailable:
                                accountModel.SmtpMailServer.CertLevel = -1;
                                break;
                            case ValidationResult.UntrustedCa:
                                accountModel.SmtpMailServer.CertLevel = -2;
                                break;
                            case ValidationResult.Failure:
                                accountModel.SmtpMailServer.CertLevel = -3;
                                break;
                            case ValidationResult.Excluded:
                                accountModel.SmtpMailServer.CertLevel = 1;
                                break;
                            case ValidationResult.CipherCorrupted:
                                accountModel.SmtpMailServer.CertLevel = -5;
                                break;
                            case ValidationResult.Revoked:
                                accountModel.SmtpMailServer.CertLevel = -6;
                                break;
                            case ValidationResult.Expired:
                                accountModel.SmtpMailServer.CertLevel = -7;
                                break;
                        }

                    }
                }
                catch (Exception ex)
                {

                }
            }

            // Exchange accounts are saved with the receive server only; every other protocol saves
            // both the receive and SMTP servers.
            if (accountModel.ReceiveMailServer.ServerType == MailProtocolType.Exchange)
            {
                loginResult =  AccountHelper.SaveAccountAndMailServerInfo(accountModel, accountModel.ReceiveMailServer, oldMailAccount);

                // Mail groups are fetched on a task that is started and not awaited, so the login
                // continues while it runs and its outcome never affects loginResult.
                new Task(() => 
                {
                    MailGroupAccountDepenencies.GetAllMailGroup(accountModel.ReceiveMailServer.ServerName, accountModel.MailAccount, accountModel.Priority);
                }).Start();
            }
            else
            {
                loginResult = AccountHelper.SaveAccountAndMailServerInfo(accountModel, accountModel.ReceiveMailServer, accountModel.SmtpMailServer, oldMailAccount);
            }
            //保存域名设置

            MailConfigBLL mailConfigBLL = BusinessFactory.GetInstance<MailConfigBLL>();
            MailConfig config = mailConfigBLL.GetMailConfig(accountModel.MailAccount.ToLowerInvariant().Trim().Split('@')[1]);

            // With no stored configuration for the domain, a fresh one is built from the servers
            // just used.
            if (config == null)
            {
                //1.保存或者更新服务器配置信息
                MailConfig mailConfig = new MailConfig
                {
                    Domain = accountModel.MailAccount.ToLowerInvariant().Trim().Split('@')[1],
                    SaveType = (int)UploadAccountType.Mix
                };
                // Only the port field that matches each server's SecOption is filled: an IMAP
                // server on SSL port 993 sets ImapPortSSL alone and leaves ImapPortStart and
                // ImapPort at their defaults. Exchange records only its server name and no SMTP
                // settings.
                if (accountModel.ReceiveMailServer.ServerType == MailProtocolType.Exchange)
                {
                    mailConfig.ExchangeServer = accountModel.ReceiveMailServer.ServerName;
                }
                else if (accountModel.ReceiveMailServer.ServerType == MailProtocolType.IMAP)
                {
                    mailConfig.ImapServer = accountModel.ReceiveMailServer.ServerName;
                    if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.SSL)
                    {
                        mailConfig.ImapPortSSL = accountModel.ReceiveMailServer.ServerPort;
                    }
                    if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.StarTTLS)
                    {
                        mailConfig.ImapPortStart = accountModel.ReceiveMailServer.ServerPort;
                    }
                    if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.None)
                    {
                        mailConfig.ImapPort = accountModel.ReceiveMailServer.ServerPort;
                    }
                    mailConfig.SmtpServer = accountModel.SmtpMailServer.ServerName;
                    if (accountModel.SmtpMailServer.SecOption == SSLTypeEnum.SSL)
                    {
                        mailConfig.SmtpPortSSL = accountModel.SmtpMailServer.ServerPort;
                    }
                    if (accountModel.SmtpMailServer.SecOption == SSLTypeEnum.StarTTLS)
                    {
                        mailConfig.SmtpPortStart = accountModel.SmtpMailServer.ServerPort;
                    }
                    if (accountModel.SmtpMailServer.SecOption == SSLTypeEnum.None)
                    {
                        mailConfig.SmtpPort = accountModel.SmtpMailServer.ServerPort;
                    }
                }
                else if (accountModel.ReceiveMailServer.ServerType == MailProtocolType.POP3)
                {
                    mailConfig.PopServer = accountModel.ReceiveMailServer.ServerName;
                    if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.SSL)
                    {
                        mailConfig.PopPortSSL = accountModel.ReceiveMailServer.ServerPort;
                    }
                    if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.StarTTLS)
                    {
                        mailConfig.PopPortStart = accountModel.ReceiveMailServer.ServerPort;
                    }
                    if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.None)
                    {
                        mailConfig.PopPort = accountModel.ReceiveMailServer.ServerPort;
                    }
                    mailConfig.SmtpServer = accountModel.SmtpMailServer.ServerName;
                    if (accountModel.SmtpMailServer.SecOption == SSLTypeEnum.SSL)
                    {
                        mailConfig.SmtpPortSSL = accountModel.SmtpMailServer.ServerPort;
                    }
                    if (accountModel.SmtpMailServer.SecOption == SSLTypeEnum.StarTTLS)
                    {
                        mailConfig.SmtpPortStart = accountModel.SmtpMailServer.ServerPort;
                    }
                    if (accountModel.SmtpMailServer.SecOption == SSLTypeEnum.None)
                    {
                        mailConfig.SmtpPort = accountModel.SmtpMailServer.ServerPort;
                    }
                }
                mailConfigBLL.Add(mailConfig, false);

                // Every new configuration is followed by an UpLoadAccountInfo record for the
                // account, stamped with the local time.
                UpLoadAccountBLL upLoadBLL = new UpLoadAccountBLL();
                //2.保存登录账号
                UpLoadAccountInfo loginInfo = new UpLoadAccountInfo
                {
                    MailAccount = accountModel.MailAccount,
                    CreateDate = DateTime.Now
                };
                upLoadBLL.Add(loginInfo, false);
            }
            else
            {
                // For an existing configuration, fields are compared one by one and overwritten
                // where they differ; updateConfig records whether anything changed.
                bool updateConfig = false;
                if (accountModel.ReceiveMailServer.ServerType == MailProtocolType.Exchange)
                {
                    if (config.ExchangeServer != accountModel.ReceiveMailServer.ServerName)
                    {
                        updateConfig = true;
                        config.ExchangeServer = accountModel.ReceiveMailServer.ServerName;
                    }
                }
                else
                {
                    if (accountModel.ReceiveMailServer.ServerType == MailProtocolType.IMAP)
                    {
                        if (config.ImapServer != accountModel.ReceiveMailServer.ServerName)
                        {
                            updateConfig = true;
                            config.ImapServer = accountModel.ReceiveMailServer.ServerName;
                        }

                        // A port is compared only for the SecOption in use. An SSL server on 993
                        // against a stored ImapPortSSL of 995 updates that field and leaves the
                        // StartTLS and plain ports as stored.
                        if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.SSL && config.ImapPortSSL != accountModel.ReceiveMailServer.ServerPort)
                        {
                            updateConfig = true;
                            config.ImapPortSSL = accountModel.ReceiveMailServer.ServerPort;
                        }
                        if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.StarTTLS && config.ImapPortStart != accountModel.ReceiveMailServer.ServerPort)
                        {
                            updateConfig = true;
                            config.ImapPortStart = accountModel.ReceiveMailServer.ServerPort;
                        }
                        if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.None && config.ImapPort != accountModel.ReceiveMailServer.ServerPort)
                        {
                            updateConfig = true;
                            config.ImapPort = accountModel.ReceiveMailServer.ServerPort;
                        }
                    }
                    if (accountModel.ReceiveMailServer.ServerType == MailProtocolType.POP3)
                    {
                        if (config.PopServer != accountModel.ReceiveMailServer.ServerName)
                        {
                            updateConfig = true;
                            config.PopServer = accountModel.ReceiveMailServer.ServerName;
                        }

                        if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.SSL && config.PopPortSSL != accountModel.ReceiveMailServer.ServerPort)
                        {
                            updateConfig = true;
                            config.PopPortSSL = accountModel.ReceiveMailServer.ServerPort;
                        }
                        if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.StarTTLS && config.PopPortStart != accountModel.ReceiveMailServer.ServerPort)
                        {
                            updateConfig = true;
                            config.PopPortStart = accountModel.ReceiveMailServer.ServerPort;
                        }
                        if (accountModel.ReceiveMailServer.SecOption == SSLTypeEnum.None && config.PopPort != accountModel.ReceiveMailServer.ServerPort)
                        {
                            updateConfig = true;
                            config.PopPort = accountModel.ReceiveMailServer.ServerPort;
                        }
                    }
                    // The SMTP fields are compared for any type other than Exchange, while a new
                    // configuration fills SMTP only for IMAP and POP3.
                    if (config.SmtpServer != accountModel.SmtpMailServer.ServerName)
                    {
                        updateConfig = true;
                        config.SmtpServer = accountModel.SmtpMailServer.ServerName;
                    }
                    if (accountModel.SmtpMailServer.SecOption == SSLTypeEnum.SSL && config.SmtpPortSSL != accountModel.SmtpMailServer.ServerPort)
                    {
                        updateConfig = true;
                        config.SmtpPortSSL = accountModel.SmtpMailServer.ServerPort;
                    }
                    if (accountModel.SmtpMailServer.SecOption == SSLTypeEnum.StarTTLS && config.SmtpPortStart != accountModel.SmtpMailServer.ServerPort)
                    {
                        updateConfig = true;
                        config.SmtpPortStart = accountModel.SmtpMailServer.ServerPort;
                    }
                    if (accountModel.SmtpMailServer.SecOption == SSLTypeEnum.None && config.SmtpPort != accountModel.SmtpMailServer.ServerPort)
                    {
                        updateConfig = true;
                        config.SmtpPort = accountModel.SmtpMailServer.ServerPort;
                    }
                }

                // Nothing is written when every field already matches. When something changed,
                // SaveType is reset to Mix before the update and a new upload record is added, as
                // for a new configuration.
                if (updateConfig)
                {
                    config.SaveType = (int)UploadAccountType.Mix;
                    mailConfigBLL.Update(config, false);

                    UpLoadAccountBLL upLoadBLL = new UpLoadAccountBLL();
                    //2.保存登录账号
                    UpLoadAccountInfo loginInfo = new UpLoadAccountInfo
                    {
                        MailAccount = accountModel.MailAccount,
                        CreateDate = DateTime.Now
                    };
                    upLoadBLL.Add(loginInfo, false);
                }
            }

            // The contact, the password flag and the navigation depend only on the account save;
            // the domain configuration above has been written either way.
            if (loginResult)
            {
                //添加数据到联系人
                ContactBLL contactBll = BusinessFactory.CreateInstance<ContactBLL>();
                // The account's own address is added only if no contact with that address exists
                // under that account, so repeated logins do not add it twice.
                if (contactBll.GetByMailAddress(accountModel.MailAccount, accountModel.MailAccount) == null)
                {
                    // Name fields come from the nickname as full pinyin and as first letters, both
                    // uppercased; NameInitials and NameFirstLetter receive the same value.
                    ContactInfo contactInfo = new ContactInfo
                    {
                        MailAccount = accountModel.MailAccount,
                        MailAddress = accountModel.MailAccount,
                        NickName = accountModel.NickName,
                        NamePinYin = HanziToPinyinHelper.GetPinyin(accountModel.NickName).ToUpperInvariant(),
                        NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(accountModel.NickName).ToUpperInvariant(),
                        NameFirstLetter = HanziToPinyinHelper.GetEachFirstPinyin(accountModel.NickName).ToUpperInvariant(),
                        Type = (int)ContactType.Mailbox,
                        IsDisplay = true
                    };
                    contactBll.Add(contactInfo, false);
                }
                // Set only after a successful save, and before the model is handed to the pages
                // and messages below.
                accountModel.IsDecryptedPassword = true;

                if (isFormLogin)
                {
                    // Any loginAction other than "add" and "deleteAllFirstLogin" takes the path
                    // that replaces the main page.
                    if (loginAction == "add" || loginAction == "deleteAllFirstLogin")
                    {
                        if (loginAction == "deleteAllFirstLogin")
                        {
                            // Sent before AddMailAccountModel, so subscribers get the delete
                            // notice first and then the new account, with the page as sender.
                            MessagingCenter.Send(new object(), "DeleteAllAccountForLogin", true);
                        }
                        MessagingCenter.Send((object)page, "AddMailAccountModel", accountModel);
                        // Not awaited, so the HUD dismissal below does not wait for the
                        // navigation.
                        PageNavigationHelper.PopToRootAsync(page.Navigation, false, true);
                    }
                    else
                    {
                        // The new main page is created before ShowRenewalDialog, which receives it
                        // through Application.Current.MainPage.
                        Application.Current.MainPage=new MailIndex(accountModel, mailHelper, true);

                        RenewalHelper.ShowRenewalDialog(Application.Current.MainPage);
                    }

                    HUD.Instance.Dismiss();
                }
                else
                {
                    // On the settings path, the callback runs first; then the progress HUD is
                    // hidden, the page is popped without waiting, and the success message is
                    // shown.
                    updateAccountPasswardSuccess?.Invoke();

                    HUD.Instance.Dismiss();
                    page.Navigation.PopAsync(true);
                    HUD.Instance.Show(AppResource.服务器设置验证成功);
                }
            }
            else
            {
                // A failed save ends with the progress HUD hidden and the failure message shown;
                // this method does no navigation in that case.
                HUD.Instance.Dismiss();
                HUD.Instance.Show(AppResource.保存邮件服务器配置失败);
            }
        }
    }
}
