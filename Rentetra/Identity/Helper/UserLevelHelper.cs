/*
 * Static helpers that reach the web purchase and order pages, plus a byte-signature image test.
 * GoToPage and GotoOfficialWebsite both use CurrentApp.DefaultAccountModel. GotoOfficialWebsite
 * builds a jump URL on a worker thread through bllCertificate, UserService and GetIndexPage, then
 * pushes IdentityWebsitePage. IsPicture stands alone and reads only the first two bytes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Identity.Views;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Server.Common;
using Branenor.Server.Service;
using Xamarin.Forms;

namespace Rentetra.Identity.Helper
{
    public class UserLevelHelper
    {
        /// <summary>
        /// Shared static guard: while it is true, further GoToPage calls return at once, so a
        /// second tap cannot open another buy page during the await.
        /// </summary>
        public static bool isClick = false;
        public const string LANG_CN = "zh-cn";
        public const string LANG_EN = "en-us";
        /// <summary>
        /// Created through BusinessFactory when the class is first used, and shared by all callers.
        /// </summary>
        static CertificateBLL bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();


        public static async void GoToPage(INavigation navigation, int senderCertLevel, string senderMailAddress)
        {
            if (isClick)
            {
                return;
            }
            isClick = true;


            await new LoginWebsiteHelper().GoToBuyPage(CurrentApp.DefaultAccountModel.MailAccount, true);


            // The guard is cleared only after the await completes.
            isClick = false;
        }

        /// <summary>
        /// 判断文件是否图片
        /// </summary>
        public static bool IsPicture(byte[] bytes)
        {
            // Reads the first two bytes, joins their decimal strings and compares the result with
            // four fixed codes; bytes 1 and 23 give "123", which matches none. A null array or one
            // shorter than two bytes throws inside the try and yields false.
            try
            {
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        string fileclass;
                        Byte buffer;
                        buffer = reader.ReadByte();
                        fileclass = buffer.ToString();
                        buffer = reader.ReadByte();
                        fileclass += buffer.ToString();

                        if (fileclass == "255216" || fileclass == "7173" || fileclass == "13780" || fileclass == "6677")
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// 跳转网页登录购买页面
        /// </summary>
        /// <param name="navigation"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static async Task<bool> GotoOfficialWebsite(INavigation navigation, string title = "")
        {
            try
            {
                // If the account is not logged in, the method shows the failure HUD and returns
                // false before any network work.
                if (!AccountHelper.CheckAccountLogin(CurrentApp.DefaultAccountModel))
                {
                    HUD.Instance.Show(Branenor.Portable.Res.AppResource.登录失败, false);
                    return false;
                }
                HUD.Instance.ShowProgress("", 0, false);
                string emailAddress = CurrentApp.DefaultAccountModel.MailAccount;
                // Runs on a worker thread. Any exception inside becomes an empty URL, which the
                // caller treats as failure.
                var jumpUrl = await Task.Run(() =>
                {
                    try
                    {
                        //获取默认证书
                        bool hasRentetraCert = bllCertificate.GetDefaultSignCert(emailAddress, CertAlgType.RSA) != null;
                        // Without a default RSA sign certificate for the address, no URL is
                        // produced.
                        if (!hasRentetraCert)
                        {
                            return "";
                        }

                        var clientPageFlag = UserService.GetClientPageFlag(emailAddress);
                        if (string.IsNullOrEmpty(clientPageFlag))
                            return "";

                        return GetIndexPage(clientPageFlag);
                    }
                    catch
                    {
                        return string.Empty;
                    }
                });
                if (string.IsNullOrWhiteSpace(jumpUrl))
                {
                    return false;
                }
                else
                {
                    // Returns false when PageNavigationHelper.CheckWhetherNavigation rejects
                    // pushing IdentityWebsitePage.
                    if (!PageNavigationHelper.CheckWhetherNavigation(navigation, typeof(IdentityWebsitePage)))
                    {
                        return false;
                    }
                    PageNavigationHelper.PushAsync(new IdentityWebsitePage(jumpUrl), navigation);
                    return true;
                }

            }
            catch (Exception ex)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("GotoOfficialWebsite throw a exception:" + ex.ToString());
                return false;
            }
            finally
            {
                // Dismiss is called on every exit path, including the login-failure return and
                // caught exceptions.
                HUD.Instance.Dismiss(false);
            }

        }
        /// <summary>
        /// 获取默认跳转页面
        /// </summary>
        /// <returns></returns>
        private static string GetIndexPage(string clientPageFlag)
        {
            //获取基准地址
            string baseUrl = Client.WebSite + "/" + (CurrentApp.IsChineseLang() == false ? LANG_EN : LANG_CN) + "/order/myorder/";
            // The base ends in /zh-cn/order/myorder/ when CurrentApp.IsChineseLang() is true and
            // /en-us/order/myorder/ otherwise, and it is escaped with Uri.EscapeUriString.
            baseUrl = Uri.EscapeUriString(baseUrl);
            if (string.IsNullOrEmpty(clientPageFlag))
            {
                return baseUrl;
            }

            // With the flag abc the result is WebSite/passport?id=abc&ret= followed by the escaped
            // base URL; an empty flag returns the base URL alone.
            return Client.WebSite + "/passport?id=" + clientPageFlag + "&ret=" + baseUrl;
        }



    }
}
