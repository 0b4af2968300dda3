/*
 * Checks server trust and account standing against a security service, and reacts in the UI when
 * an account or device is blocked. IsServerAddressSafed fetches a server's TLS certificates off
 * the UI thread and turns the chain validation result into a yes or no. CheckAccountBlackList
 * queries SecurityService.AllowType for each account synchronously. Depending on the block status
 * and the certificate status, it can clear IsUseV1, show a dialog and remove the account through
 * AccountHelper.DeleteMailAccount. IsAllowLogin runs the same query for one address before login
 * and shows a tip when login is refused. Dialogs are always raised through
 * Device.BeginInvokeOnMainThread.
 */
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using Rentetra.SDK.Request.Security;
using Branenor.Server.Service;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Rentetra.Dependencies;
using Rentetra.Identity.Views;
using Branenor.Portable.PKI;
using Rentetra.SDK.Enum;
using Rentetra.Comm;
using Branenor.Portable.ViewModel;
using System.Collections.ObjectModel;
using Branenor.Portable.Res;
using Rentetra.SDK.Request;
using Rentetra.Views;

namespace Rentetra.Helper
{
    public class SecurityHelper
    {
        IUserDefinedTimer blackTimer;
        double waitTimeBlackList = 60 * 1000;//最小请求等待间隔时间.查看黑名单状态最小时间间隔
        /// <summary>
        /// 检查服务器地址是否安全
        /// </summary>
        /// <returns><c>true</c>, if server address was safeded, <c>false</c> otherwise.</returns>
        public async Task<bool> IsServerAddressSafed(string url)
        {
            // The answer is false only when the background check ends in ConnectionFaild. That
            // happens when no certificates are returned, when validation yields a status not
            // listed below, or when an exception occurs.
            bool isSafed = true;
            // This runs outside the try block, so a null or malformed url throws to the caller
            // instead of returning false.
            var uri = new Uri(url);
            if ((await Task.Run(()=> 
            {
                try
                {
                    var cers = new TlsHelper().GetRemoteServerSSL(uri.Host, uri.Port);
                    if (cers == null)
                    {
                        return ValidationResult.ConnectionFaild;
                    }
                    var validHelper = new ValidationHelper(cers, "http://ccsp.example", false);
                    var allowUnknownSerVersignCertEnum = true;
                    // The flag passed as true lets a chain with an unknown VeriSign root count as
                    // acceptable.
                    var validateResult = validHelper.ValidateBranenorServer(uri.Host, allowUnknownSerVersignCertEnum);

                    // Every accepted status is folded into CertValidUntilDate8201. For example,
                    // ChainTrusted maps to CertValidUntilDate8201, which is not ConnectionFaild,
                    // so the method returns true.
                    switch (validateResult)
                    {
                        //检查证书链為信任鏈
                        case ValidationResult.ChainTrusted820:
                        case ValidationResult.ChainTrusted:
                        //检查证书链為未知VisSign
                        case ValidationResult.ChainUnknownVerisignTrusted8201:
                        case ValidationResult.CertValidUntilDate8201:
                            return ValidationResult.CertValidUntilDate8201;
                        default:
                            break;
                    }
                }
                catch
                {
                    
                }
                return ValidationResult.ConnectionFaild;
            })) == ValidationResult.ConnectionFaild)
            {
                isSafed = false;
            }
            return isSafed;
        }

        /// <summary>
        /// 检查账户合法性 Rentetra.Helper.SecurityHelper
        /// </summary>
        /// <returns><c>true</c>, if account black list was checked, <c>false</c> otherwise.</returns>
        public bool CheckAccountBlackList(bool isSingleAccount = false)
        {
            // Returns false when an account is blocked at account, delete or device level, or has
            // an unknown status. Returns true otherwise, and also when any exception occurs, for
            // example when the account collection or the default account is null.
            try
            {
                bool isAllowAccount = true;
                ObservableCollection<MailAccountModel> accountList = null;
                // With isSingleAccount set, only the default account is checked.
                if (!isSingleAccount)
                {
                    accountList = CurrentApp.MailAccountModelCollection;
                }
                else
                {
                    accountList = new ObservableCollection<MailAccountModel>();
                    accountList.Add(CurrentApp.DefaultAccountModel);
                }
                foreach (var item in accountList)
                {
                    if (item != null)
                    {
                        // 请求非密信域名后缀黑名单
                        var securityAllowResponse = SecurityService.AllowType(item.MailAccount);
                        // A null response skips the account and does not count against it.
                        if (securityAllowResponse != null)
                        {
                            string showMsg = string.Empty;
                            switch (securityAllowResponse.Status)
                            {
                                case BlacklistBlockType.NONE:
                                case BlacklistBlockType.CERT_BLOCK:
                                    BlackListHelper.UpdateUpLoadModel(item.MailAccount);

                                    // Only the FORBIDDEN and NOT_CERT certificate states end the
                                    // method here. Any other state moves on to the next account
                                    // through the default branch.
                                    switch (securityAllowResponse.CertStatus)
                                    {
                                        case CertBlackStatus.FORBIDDEN:
                                            item.IsUseV1 = false;
                                            // The removal dialog appears only for the default
                                            // account; for any other account only IsUseV1 is
                                            // cleared.
                                            if (item.MailAccount == CurrentApp.DefaultAccountModel.MailAccount)
                                            {
                                                showMsg = item.MailAccount + ":" + AppResource.很遗憾_您不能用此域名邮箱使用密信_此邮箱将从密信APP中移除;

                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    CustomAlertDialog.Instance.ShowConfirmDialog(async () =>
                                                    {
                                                        try
                                                        {
                                                            // After a successful removal, which returns an empty
                                                            // error message, the login page opens in add mode so
                                                            // another account can be entered.
                                                            string errorMsg = await AccountHelper.DeleteMailAccount(item);
                                                            if (string.IsNullOrEmpty(errorMsg))
                                                            {
                                                                PageNavigationHelper.PushAsync(new AccountLogin("add"), (PageNavigationHelper.GetCurrentPage()).Navigation);
                                                            }
                                                        }
                                                        catch { }
                                                    }, AppResource.提示, item.MailAccount + " " + showMsg, AppResource.是);
                                                });
                                            }
                                            // isAllowAccount is still true here, because every
                                            // case that sets it to false also breaks out of the
                                            // loop.
                                            return isAllowAccount;
                                        case CertBlackStatus.NOT_CERT:
                                            item.IsUseV1 = false;
                                            // The prompt appears only when the default account
                                            // already has a local RSA2048 signing certificate. Its
                                            // two buttons lead to the identity page or to adding
                                            // another account.
                                            if ((BusinessFactory.GetInstance<CertificateBLL>()).GetLocalDefaultSignCert(item.MailAccount, CertAlgType.RSA2048) != null && item.MailAccount == CurrentApp.DefaultAccountModel.MailAccount)
                                            {
                                                showMsg = AppResource.您不能用这个邮箱申请免费证书_请换一个邮箱账户名或申请密信身份认证;
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    CustomAlertDialog.Instance.ShowCustomDialog(null, () =>
                                                    {
                                                        var killPage = new IdentityDetailPage(0, false);
                                                        PageNavigationHelper.PushAsync(killPage, PageNavigationHelper.GetCurrentPage().Navigation);
                                                    },
                                           () =>
                                           {
                                               PageNavigationHelper.PushAsync(new AccountLogin("add"), PageNavigationHelper.GetCurrentPage().Navigation);
                                           }, AppResource.提示, AppResource.申请认证, AppResource.更换账号, item.MailAccount + " " + showMsg);
                                                });
                                            }
                                            return isAllowAccount;
                                        default:
                                            // Inside a switch that sits in a loop, continue moves
                                            // to the next account and skips the removal dialog
                                            // below.
                                            continue;
                                    }
                                // The blocking cases fall through to the shared removal dialog
                                // after the switch.
                                case BlacklistBlockType.ACCOUNT_BLOCK:
                                    isAllowAccount = false;
                                    showMsg = item.MailAccount + ":" + AppResource.很遗憾_此邮箱已被禁用密信_将从密信APP中移除_请确认;
                                    break;
                                case BlacklistBlockType.DELETE_BLOCK:
                                    isAllowAccount = false;
                                    showMsg = item.MailAccount + ":" + AppResource.很遗憾_您已删除此账户_此邮箱将从密信APP中移除_请确认;
                                    break;
                                case BlacklistBlockType.DEVICE_BLOCK:
                                    isAllowAccount = false;
                                    showMsg = item.MailAccount + ":" + AppResource.很遗憾_此设备已被禁用密信_请卸载APP;
                                    break;
                                // An unrecognised status also refuses the account but leaves the
                                // message empty, so the dialog shows only the account name.
                                default:
                                    isAllowAccount = false;
                                    break;
                            }
                            // For the default account, MSMailHelper.InitResolveCertificate is
                            // called with the account before the removal dialog is queued.
                            if (item.MailAccount == CurrentApp.DefaultAccountModel.MailAccount)
                            {
                                MSMailHelper.InitResolveCertificate(item.MailAccount, true);
                            }
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CustomAlertDialog.Instance.ShowConfirmDialog(async () =>
                                {
                                    try
                                    {
                                        // The error message returned by the removal is ignored
                                        // here, and no page is opened afterwards.
                                        await AccountHelper.DeleteMailAccount(item);
                                    }
                                    catch { }
                                }, AppResource.提示, item.MailAccount + " " + showMsg, AppResource.是);
                            });

                            // This leaves the loop after the first blocked account, so each call
                            // removes at most one account.
                            break;
                        }
                    }
                }
                return isAllowAccount;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// 检查账户合法性
        /// </summary>
        /// <returns>true 合法 false 为黑名单</returns>
        /// <param name="mailAccount">Mail account.</param>
        public async Task<bool> IsAllowLogin(string mailAccount)
        {
            // The check is allowed by default. A null response, which GetAllowResponse returns on
            // any service exception, or an exception here, still permits login unless a block case
            // was already set.
            bool canLogin = true;
            try
            {
                var securityAllowResponse = await GetAllowResponse(mailAccount);

                if (securityAllowResponse == null)
                {
                    return canLogin;
                }
                string showMsg = string.Empty;
                switch (securityAllowResponse.Status)
                {
                    case BlacklistBlockType.NONE:
                    case BlacklistBlockType.CERT_BLOCK:
                        // Under NONE or CERT_BLOCK the outcome depends on the certificate status
                        // alone.
                        canLogin = CheckCertStatusForLogin(securityAllowResponse.CertStatus, ref showMsg);
                        break;
                    case BlacklistBlockType.ACCOUNT_BLOCK:
                        showMsg = AppResource.很遗憾_此邮箱已被禁用密信服务_请更换其他邮箱登录;
                        canLogin = false;
                        break;
                    case BlacklistBlockType.DELETE_BLOCK:
                        showMsg = AppResource.很遗憾_您已删除此账户_请更换其他邮箱登录;
                        canLogin = false;
                        break;
                    case BlacklistBlockType.DEVICE_BLOCK:
                        showMsg = AppResource.很遗憾_此设备已被禁用密信_请卸载APP;
                        canLogin = false;
                        break;
                    default:
                        break;
                }
                // A refusal always shows its message; an allowed login shows nothing.
                if (!canLogin)
                {
                    LoginTip(showMsg);
                }
            }
            catch
            {

            }
            return canLogin;
        }

        /// <summary>
        /// Of the certificate states, only FORBIDDEN refuses login and sets a message; every other
        /// state, including unknown ones, allows it.
        /// </summary>
        bool CheckCertStatusForLogin(CertBlackStatus certStatus, ref string showMsg)
        {
            bool canLogin = true;
            switch (certStatus)
            {
                case CertBlackStatus.FORBIDDEN:
                    showMsg = AppResource.很遗憾_您不能用这个域名邮箱使用密信_请更换其他邮箱登录;
                    canLogin = false;
                    break;
                case CertBlackStatus.NORMAL:
                    break;
                case CertBlackStatus.WAITING_SERIAL:
                    break;
                case CertBlackStatus.WAITING_VERIFY:
                    break;
                case CertBlackStatus.NOT_CERT:
                    break;
                default:
                    break;
            }
            return canLogin;
        }

        void LoginTip(string showMsg)
        {
            // Queued on the main thread because callers may run on a background thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomAlertDialog.Instance.ShowConfirmDialog(null, AppResource.提示, showMsg, AppResource.确定, false);
            });
        }

        async Task<SecurityAllowResponse> GetAllowResponse(string mailAccount)
        {
            // Runs the blocking service call on the thread pool and turns any exception into a
            // null response.
            return await Task.Run(() =>
            {
                try
                {

                    return SecurityService.AllowType(mailAccount);
                }
                catch { }
                return null;
            });
        }
    }
}
