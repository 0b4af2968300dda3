/*
 * Opens pages of the product website, either in the device browser or in an in-app page, and signs
 * the user in along the way when it can. Each signed-in route gets a key from the server through
 * GetWebKey. It then wraps the target address in a "{WebSite}/passport?id={key}&ret={escaped
 * target}" link, so the site can log the user in and forward them. GetLang supplies the language
 * segment of every address. When the app account is not logged in, or the key comes back empty,
 * the methods either fall back to an unsigned BuySite page or stop, and they report the outcome as
 * a bool.
 */
using Branenor.Portable.Res;
using Branenor.Server.Common;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Identity.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rentetra.Helper
{
    public class LoginWebsiteHelper
    {
        /// <summary>
        /// Opens the forgotten-password page without signing in, for example
        /// "{WebSite}/en-us/forget-password". It returns false only if building or opening the Uri
        /// throws.
        /// </summary>
        public bool ResetCertPassword()
        {
            try
            {
                string webUrl = Client.WebSite;
                string lang = GetLang();
                string path1 = "forget-password";
                Device.OpenUri(new Uri(string.Format("{0}/{1}/{2}", webUrl, lang, path1)));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> SetCertPassword(string mailAccount)
        {
            // The source value "branenor" is sent in the query string of the destination page.
            return await OpenAndLoginWeb(mailAccount, "set-private-key-password", "branenor");
        }

        /// <summary>
        /// Works like SetCertPassword for any path. The browser-failure HUD message is shown
        /// whenever OpenAndLoginWeb returns false, and that includes a logged-out account or an
        /// empty key, not only a browser error.
        /// </summary>
        public async Task<bool> ViewIdentity(string mailAccount, string urlAction)
        {
            bool success = await OpenAndLoginWeb(mailAccount, urlAction, "branenor");
            if (!success)
            {
                HUD.Instance.Show(AppResource.打开浏览器失败, false);
            }
            return success;
        }

        public async Task<bool> OpenAndLoginWeb(string mailAccount, string urlParam, string source)
        {
            try
            {
                // A logged-out account is sent to the plain BuySite root and reported as false, so
                // callers see a failure even though a page was opened.
                if (!AccountHelper.CheckAccountLogin(Comm.CurrentApp.DefaultAccountModel))
                {
                    Device.OpenUri(new Uri(Client.BuySite));
                    return false;
                }
                string webKey = await GetWebKey(mailAccount);
                if (string.IsNullOrEmpty(webKey))
                {
                    return false;
                }
                string webUrl = Client.WebSite;
                string lang = GetLang();
                string webUri = string.Format("{0}/{1}/{2}?source={3}", webUrl, lang, urlParam, source);
                // With an empty or whitespace urlParam the target moves to BuySite, giving for
                // example "{BuySite}/en-us/?source=branenor".
                if (string.IsNullOrWhiteSpace(urlParam))
                {
                    webUri = string.Format("{0}/{1}/{2}?source={3}", Client.BuySite, lang, urlParam, source);
                }
                string redirectUrl = Uri.EscapeUriString(webUri);
                Device.OpenUri(new Uri(string.Format("{0}/passport?id={1}&ret={2}", webUrl, webKey, redirectUrl)));
                return true;
            }
            catch (Exception ex)
            {
                // The exception's full ToString text, including the stack trace, goes into the
                // error log.
                LogHelper.AddErrorLog(string.Format("OpenAndLoginWeb throw a exception:{0}", ex));
                return false;
            }
        }

        public async Task<bool> GoToBuyPage(string mailAccount, bool needCheckLogin = true)
        {
            try
            {
                // With needCheckLogin set to false the login check is skipped and the key is
                // requested anyway.
                if (needCheckLogin && !AccountHelper.CheckAccountLogin(Comm.CurrentApp.DefaultAccountModel))
                {
                    Device.OpenUri(new Uri(Client.BuySite));
                    return false;
                }
                string webUrl = Client.WebSite;
                string buyUrl = Client.BuySite;
                string lang = GetLang();

                string webKey = await GetWebKey(mailAccount);
                // An empty key still counts as success: the unsigned pricing page opens instead,
                // for example "{BuySite}/zh-cn/pricing.html".
                if (string.IsNullOrEmpty(webKey))
                {
                    Device.OpenUri(new Uri(string.Format("{0}/{1}/pricing.html", buyUrl, lang)));
                    return true;
                }
                string redirectUrl = Uri.EscapeUriString(string.Format("{0}/{1}/order/myorder", webUrl, lang));
                Device.OpenUri(new Uri(string.Format("{0}/passport?id={1}&ret={2}", webUrl, webKey, redirectUrl)));
                return true;
            }
            catch (Exception)
            {
                Rentetra.Dependencies.HUD.Instance.Show(AppResource.打开浏览器失败, false);
                return false;
            }
        }

        /// <summary>
        /// Builds the same pricing or passport address as GoToBuyPage, but shows it inside an
        /// IdentityWebsitePage pushed on the given navigation stack instead of the external
        /// browser.
        /// </summary>
        public async Task<bool> GoToBuyInnerPage(string mailAccount, Xamarin.Forms.INavigation navigation)
        {
            try
            {
                if (!AccountHelper.CheckAccountLogin(Comm.CurrentApp.DefaultAccountModel))
                {
                    //此处不能直反显邮箱账号
                    HUD.Instance.Show(AppResource.登录失败, false);
                    return false;
                }
                string webUrl = Client.WebSite;
                string buyUrl = Client.BuySite;
                string lang = GetLang();

                string webKey = await GetWebKey(mailAccount);
                string buyPageUrl = "";
                if (string.IsNullOrEmpty(webKey))
                {
                    buyPageUrl = string.Format("{0}/{1}/pricing.html", buyUrl, lang);
                }
                else
                {
                    string redirectUrl = Uri.EscapeUriString(string.Format("{0}/{1}/order/myorder", webUrl, lang));
                    buyPageUrl = string.Format("{0}/passport?id={1}&ret={2}", webUrl, webKey, redirectUrl);
                }
                // The key has already been fetched by this point. If CheckWhetherNavigation
                // refuses, nothing is pushed and the result is false.
                if (!PageNavigationHelper.CheckWhetherNavigation(navigation, typeof(IdentityWebsitePage)))
                {
                    return false;
                }
                PageNavigationHelper.PushAsync(new IdentityWebsitePage(buyPageUrl), navigation, true);
                return true;
            }
            catch (Exception ex)
            {
                HUD.Instance.Show(AppResource.打开浏览器失败, false);
                LogHelper.AddErrorLog("GoToBuyInnerPage throw a exception:" + ex);
                return false;
            }
        }

        /// <summary>
        /// Shows a progress HUD while the server call runs on a thread-pool thread, then dismisses
        /// it. Any exception from the call becomes an empty string, so callers only need to test
        /// for empty.
        /// </summary>
        private async Task<string> GetWebKey(string mailAccount)
        {
            HUD.Instance.ShowProgress("", 0, false);
            string webKey = string.Empty;
            webKey = await Task.Run(() =>
            {
                try
                {
                    return Branenor.Server.Service.UserService.GetClientPageFlag(mailAccount);
                }
                catch
                {
                    return string.Empty;
                }
            });
            HUD.Instance.Dismiss(false);
            return webKey;
        }

        /// <summary>
        /// Only the exact culture code "zh-CN" gives "zh-cn". Every other value, including null or
        /// "zh-TW", gives "en-us".
        /// </summary>
        private string GetLang()
        {
            string lang = "en-us";
            if (Comm.CurrentApp.CultureCode != null && Comm.CurrentApp.CultureCode == "zh-CN")
            {
                lang = "zh-cn";
            }
            return lang;
        }
    }
}
