/*
 * Only on phones of type PhoneModelType.HuaWei or PhoneModelType.XiaoMi, builds and pushes a page
 * that shows a bundled HTML guide for background running, with a button that opens the system
 * setting. Any other phone type gets no page.
 */
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Identity.Views;
using Rentetra.SDK;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request;
using Rentetra.Views;
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;

namespace Rentetra.Helper
{
    public class RunInBackgroundHelper
    {
        public static void ShowGuidePage(INavigation navigation)
        {
            PhoneModelType phone = PhoneModelHelper.GetPhoneType();
            if (phone == PhoneModelType.HuaWei || phone == PhoneModelType.XiaoMi)
            {
                Assembly assembly = typeof(RunInBackgroundHelper).GetTypeInfo().Assembly;
                string lang = CurrentApp.IsChineseLang() ? "zh" : "en";
                // The resource name combines the lowercased enum name and the language. For
                // example, HuaWei in Chinese gives
                // "Rentetra.Files.RunInBackgroundGuide.BackgroundGuide_huawei_zh.html". A missing
                // resource gives a null stream, and the page then shows empty HTML rather than
                // throwing.
                Stream stream = assembly.GetManifestResourceStream(string.Format("Rentetra.Files.RunInBackgroundGuide.BackgroundGuide_{0}_{1}.html", phone.ToString().ToLower(), lang));
                string content = "";
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        content = reader.ReadToEnd();
                    }
                }
                HtmlWebViewSource htmlWebViewSource = new HtmlWebViewSource();
                htmlWebViewSource.Html = content;
                WebView webView = new WebView() { Source = htmlWebViewSource, VerticalOptions = LayoutOptions.FillAndExpand };

                // The web view fills the space above the button, and the button is laid out at the
                // bottom.
                StackLayout stackLayout = new StackLayout();
                Button button = new Button()
                {
                    Text = AppResource.前往开启,
                    BackgroundColor = Color.FromHex("3bb777"),
                    Margin = new Thickness(5, 10, 5, 5),
                    TextColor = Color.White,
                    BorderColor = Color.FromHex("3bb777"),
                    CornerRadius = 23,
                    BorderWidth = 0.5,
                    FontSize = 18,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End
                };
                button.Clicked += (sender, e) =>
                {
                    KeepAppAlivePermission.OpenBackgroundRunning();
                };
                stackLayout.Children.Add(webView);
                stackLayout.Children.Add(button);

                ContentPage contentPage = new ContentPage() { BackgroundColor = Color.White, Title = AppResource.开启后台运行, Content = stackLayout };
                // The flag is set each time the page appears, including when the user comes back
                // from the settings screen. Nothing here clears it.
                contentPage.Appearing += (sender, e) =>
                {
                    CurrentApp.GotoBackgroundSetting = true;
                };
                PageNavigationHelper.PushAsync(contentPage, navigation, true);
            }
        }
    }
}
