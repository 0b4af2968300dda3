/*
 * Shows a URL in a WebView under a thin progress bar, with the URL as the page title. When the
 * page appears, the bar animates from 0.2 to 0.9. It is shown while the web view navigates and
 * hidden once navigation ends.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class WebPageShow : ClearIOSBackButtonTitlePage
    {
        private ProgressBar progressBar;
        public WebPageShow(string url)
        {
            Title = url;
            Padding = 0;
            // The -6 top margin on Android pulls the bar up; progress starts at 0.2 so some bar is
            // visible at once.
            progressBar = new ProgressBar() { Margin = new Thickness(0, Device.OS == TargetPlatform.Android ? -6 : 0, 0, 0), Progress = 0.2, HorizontalOptions = LayoutOptions.FillAndExpand };
            var web = new WebView()
            {
                Source = url,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            web.Navigated += Web_Navigated;
            web.Navigating += Web_Navigating;
            var stack = new StackLayout() ;
            stack.Spacing = 0;
            stack.Padding = 0;
            stack.Margin = 0;
            stack.Orientation = StackOrientation.Vertical;
            stack.HorizontalOptions = LayoutOptions.FillAndExpand;
            stack.VerticalOptions = LayoutOptions.FillAndExpand;
            stack.Children.Add(progressBar);
            stack.Children.Add(web);
            Content = stack;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Animates from the current value (0.2 at first) to 0.9 over 900 ms with a cubic
            // ease-in. The bar never reaches 1; it is hidden by Web_Navigated instead.
            await  progressBar.ProgressTo(0.9, 900, Easing.CubicIn);
        }
        private void Web_Navigating(object sender, WebNavigatingEventArgs e)
        {
            progressBar.IsVisible = true;
        }

        private void Web_Navigated(object sender, WebNavigatedEventArgs e)
        {
            progressBar.IsVisible = false;
        }
    }
}
