using Branenor.Portable.ComConst;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.ViewModel;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Branenor.Portable.Res;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Helper;
using Rentetra.Dependencies;
using Rentetra.Renderers;

namespace Rentetra.Views
{
    public class AboutPage: ClearIOSBackButtonTitlePage
    {
        public AboutPage()
        {
            Title = AppResource.关于;

            Image icon = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = CommonHelper.GetImageSource("icon.png"),
                WidthRequest = 100,
                HeightRequest = 100
            };

            var lbVersion = new Label()
            {
                Text = AppResource.密信 + " V" + DependencyService.Get<ILifeCycle>().GetVersion(),
                HorizontalTextAlignment = TextAlignment.Center,
            };

            var slTop = new StackLayout
            {
                Children =
                {
                    icon,
                    lbVersion
                }
            };

            OptionItem version = new OptionItem(CommonHelper.GetImageSource(""), AppResource.检查更新, "", "", OptionItemType.indicator, true);
            version.ItemClickEvent += Checkvision_ItemClickEvent;
            var mainLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10),
                Spacing = 5,
                Children = {
                    slTop,
                    CreateFooter()


                }
            };
            this.Content = mainLayout;
        }

        StackLayout CreateFooter()
        {
            var headhref1Str = "官网：";
            string hrefStr1 = "www.vendor.example";
            // The URL path segment follows IsChineseLang, separately from the culture-code check
            // below that picks the label texts.
            string prefixStr = CurrentApp.IsChineseLang() ? "zh-cn" : "en-us";
            var href = $"https://www.vendor.example/{prefixStr}/index.html";
            var endtime = DateTime.Now.Year;
            var descripLabel = string.Format("© {0} 示例软件公司", endtime);
            //CN:简体中文 TW：繁体中文 Other：除简繁体中文之外的其余国家语言
            if (CurrentApp.CultureCode?.ToLowerInvariant() != "zh-CN".ToLowerInvariant() && CurrentApp.CultureCode?.ToLowerInvariant() != "zh-TW".ToLowerInvariant())
            {
                headhref1Str = "Website：";
                descripLabel = string.Format("© {0} Sample Soft Ltd", endtime);
            }
            var projLabel = new HtmlLabel(headhref1Str, hrefStr1, href)
            {
                FontSize = 14,
                TextColor = Color.Gray,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // On iOS the website label is hidden whenever any loaded account matches one fixed
            // address; other platforms always show it.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (CurrentApp.MailAccountModelCollection.Count(a => a.MailAccount == "test2@review.example") > 0)
                    projLabel.IsVisible = false;
            }

            // The whole label is tappable and opens the language-specific site URL through
            // Device.OpenUri.
            var tgr = new TapGestureRecognizer();
            tgr.Tapped += (s, e) =>
            {
                Device.OpenUri(new Uri(href));
            };
            projLabel.GestureRecognizers.Add(tgr);

            var bottomstack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children =
                    {
                        projLabel,
                        new Label()
                        {
                            Text = descripLabel,
                            FontSize = 14,
                            TextColor = Color.Gray,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.Center
                        },
                    }
            };
            return bottomstack;
        }

        /// <summary>
        /// Asks the platform lifecycle service to run its update check, passing true.
        /// </summary>
        private void Checkvision_ItemClickEvent(object sender, string value)
        {
            DependencyService.Get<ILifeCycle>().Update(true);
        }


    }
}
