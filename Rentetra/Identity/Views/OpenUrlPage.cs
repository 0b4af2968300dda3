/*
 * Defines two simple pages that derive from ClearIOSBackButtonTitlePage. IdentityWebsitePage shows
 * a given URL in a WebView that fills the page, with a title chosen by the app's language setting.
 * CancelApplicationSuccessPage shows a success image, a localized message about the cancelled
 * application and refund, and a finish button that returns to the root of the navigation stack.
 */
using Rentetra.Helper;
using Rentetra.Views;
using Xamarin.Forms;
namespace Rentetra.Identity.Views
{
	public class IdentityWebsitePage : ClearIOSBackButtonTitlePage
    {
		public IdentityWebsitePage(string url)
        {
			// The title is Chinese when IsChineseLang is true and English otherwise, picked inline
			// rather than from the resource file.
			var title = Comm.CurrentApp.IsChineseLang() ? "我的服务" : "My Service";
			Title = title;
			var web = new WebView
			{ Source = url };
			Content = web;
		}
	}

    public class CancelApplicationSuccessPage : ClearIOSBackButtonTitlePage
    {
        public CancelApplicationSuccessPage(string title = "")
        {
            // A null or empty title falls back to the localized prompt text.
            if (!string.IsNullOrEmpty(title))
            {
                Title = title;
            }
            else {
                Title = Branenor.Portable.Res.AppResource.提示;
            }
			var desTitle = Branenor.Portable.Res.AppResource.取消申请成功_如已支付_退款将在确认无误后退还;
            var backBtn = new Button
            {
                Text = Branenor.Portable.Res.AppResource.完成,
                Margin = new Thickness(15, 10),
				TextColor = Color.White,
				BackgroundColor = Color.FromHex("#3bb777"),
				BorderColor = Color.FromHex("#3bb777"),
                BorderRadius = Device.RuntimePlatform == "Android" ? 25 : 20,
                BorderWidth = 0.5,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = true
            };
            backBtn.Clicked += async (s,e) =>
            {
                // This goes back to the root page of this page's navigation stack rather than
                // popping a single page.
                PageNavigationHelper.PopToRootAsync(this.Navigation, false, true);
            };
            var layout = new StackLayout()
            {
                Padding = 0,
                Margin = 0,
                BackgroundColor = Color.White,
                Children = {
                    new StackLayout{
                        // FillAndExpand makes this inner stack take all remaining height, which
                        // keeps the finish button at the bottom of the page.
                        Padding = 0,
                        Margin = 0,
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            new Image
							{
                                HeightRequest = 80,
                                WidthRequest = 80,
                                Margin = new Thickness(0,30,0,0),                                
								Source = Rentetra.Helper.CommonHelper.GetImageSource("pay_success.png"),
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.Center
                            },
                            new Label()
                            {
								Margin = new Thickness(10,10),
								FontSize = 14,
								TextColor = Color.FromHex("#3bb777"),
								Text = desTitle,
								HorizontalTextAlignment = TextAlignment.Center
                            }
                        }
                    },
                    backBtn
                }
            };
            base.Content = layout;
        }
	}
}
