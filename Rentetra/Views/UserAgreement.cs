/*
 * Shows the user agreement HTML from an embedded resource chosen by culture, inside a MyWebView.
 * The agree handler stores a UserAgreement setting of "true", replaces the root page with the
 * login page and sets IsCheckUpdate. The close handler closes the app. Links in the agreement open
 * through OpenUrl. isCileked, checked under lockObj, makes the agree handler and OpenUrl ignore a
 * call while a previous one has the flag set.
 */
using System;
using System.IO;
using System.Reflection;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Rentetra.Dependencies;
using Rentetra.DeviceLockHelper;
using Rentetra.Renderers;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// 用户协议（标志：开启全新加密通信）
    /// </summary>
    public class UserAgreement : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Settings business object obtained when the page is created; BtnAgree_Clicked writes the
        /// agreement record through it.
        /// </summary>
        private AppSettingsBLL appSettingsBLL = BusinessFactory.GetInstance<AppSettingsBLL>();

        /// <summary>
        /// Set under lockObj by OpenUrl and BtnAgree_Clicked to drop repeated calls; reset in
        /// OnAppearing and after a link is opened.
        /// </summary>
        private bool isCileked;
        private object lockObj = new object();
        /// <summary>
        /// Font size 11 here; the constructor raises it to 12 on iOS.
        /// </summary>
        private ButtonWordWrap btnAgree = new ButtonWordWrap
        {
            Text = AppResource.我已阅读并同意所有法律条款_开启加密通信新时代,
            Image = new FileImageSource
            {
                File = "check_btn.png"
            },
            BackgroundColor = Color.FromHex("3bb777"),
            BorderColor = Color.FromHex("3bb777"),
            BorderRadius = Device.RuntimePlatform == Device.Android ? 25 : 20,
            FontSize = 11,
            TextColor = Color.White,
            Margin = new Thickness(0, 0, 0, 5),
            Padding = new Thickness(10, 0, 10, 0)
        };
        private ButtonWordWrap btnClose = new ButtonWordWrap
        {
            Text = AppResource.我已阅读但是不同意所有或部分法律条款_停止使用加密服务,
            Image = new FileImageSource
            {
                File = "wrong_btn.png"
            },
            BackgroundColor = Color.FromHex("A9BBB8"),
            BorderColor = Color.FromHex("A9BBB8"),
            BorderRadius = Device.RuntimePlatform == Device.Android ? 25 : 20,
            FontSize = 11,
            TextColor = Color.White,
            Margin = new Thickness(0, 0, 0, 5),
            Padding = new Thickness(10, 0, 10, 0)
        };

        public UserAgreement()
        {
            Title = AppResource.请仔细阅读并同意密信使用条款;
            if (Device.OS == TargetPlatform.iOS)
            {
                btnAgree.FontSize = 12;
                btnClose.FontSize = 12;
            }
            // The app's culture code is used first, falling back to the device culture from the
            // ILocalize dependency when it is blank.
            var language = Comm.CurrentApp.CultureCode;
            if (string.IsNullOrWhiteSpace(language))
            {
                var iLocalize = DependencyService.Get<ILocalize>();
                language = iLocalize.GetCurrentCultureInfo().Name;
            }
            var assembly = typeof(UserAgreement).GetTypeInfo().Assembly;
            // Resource names use the lower-cased culture. For example "en-US" loads
            // Rentetra.Files.UserAgreement_en-us.html.
            Stream stream = assembly.GetManifestResourceStream(string.Format("Rentetra.Files.UserAgreement_{0}.html", language.ToLowerInvariant()));
            // zh-tw is sent to the zh-cn file, replacing any zh-tw resource found above.
            if (language.ToLowerInvariant() == "zh-tw")
            {
                stream = assembly.GetManifestResourceStream(string.Format("Rentetra.Files.UserAgreement_zh-cn.html"));
            }
            // Falls back to the en-us file when no resource matches the culture.
            if (stream == null)
            {
                stream = assembly.GetManifestResourceStream(string.Format("Rentetra.Files.UserAgreement_en-us.html"));
            }

            // Stays empty if even the fallback resource is missing, in which case the web view
            // shows a blank page.
            string content = "";
            if (stream != null)
            {
                using (var sr = new StreamReader(stream))
                {
                    content = sr.ReadToEnd();
                }
            }
            var resource = new HtmlWebViewSource
            {
                Html = content
            };
            // Link taps inside the agreement go to OpenUrl.
            var webview = new MyWebView(null, null, null, null, false)
            {
                Source = resource,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WebViewOpenUrlAction = OpenUrl,
                Margin = new Thickness(0, 5, 0, 0)
            };
            btnAgree.Clicked += BtnAgree_Clicked;
            btnClose.Clicked += BtnClose_Clicked;
            var main = new StackLayout();
            main.BackgroundColor = Color.White;
            main.Children.Add(webview);
            Content = main;
        }

        void BtnClose_Clicked(object sender, EventArgs e)
        {
            CloseApplication.CloseApp();
        }
        /// <summary>
        /// Device.OpenUri hands the link to the system and returns, so the flag is cleared right
        /// after; it only drops a second call that arrives while the first still holds it.
        /// </summary>
        private void OpenUrl(string url)
        {
            lock (lockObj)
            {
                if (isCileked) return;
                isCileked = true;
            }
            Xamarin.Forms.Device.OpenUri(new Uri(url));
            isCileked = false;
        }
        /// <summary>
        /// Unlike OpenUrl, this never clears isCileked, so repeated taps cannot add the agreement
        /// record twice until the page appears again.
        /// </summary>
        protected void BtnAgree_Clicked(object sender, EventArgs e)
        {
            lock (lockObj)
            {
                if (isCileked) return;
                isCileked = true;
            }
            AppSettingsInfo enmity = new AppSettingsInfo
            {
                ItemText = AppSettingsType.UserAgreement,
                ItemValue = "true"
            };
            appSettingsBLL.Add(enmity, false);
            // The new root page has a green bar with white text; this page is dropped from
            // navigation.
            App.Current.MainPage = new NavigationPage(new AccountLogin())
            {
                BarBackgroundColor = Color.FromHex("3bb777"),
                BarTextColor = Color.White
            };
            Comm.CurrentApp.IsCheckUpdate = true;
        }
        protected override void OnAppearing()
        {
            // Clears the flag each time the page appears, so agree and links work again.
            isCileked = false;
            base.OnAppearing();
        }
    }
}
