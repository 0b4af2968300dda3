/*
 * Shows the given HTML, or no source when html is null. Navigations whose URL starts with http in
 * any case, which includes https, are cancelled in the view and handed to WebViewOpenUrlAction.
 * Other URLs, and every URL while the action is null, load normally. loadedAction runs after each
 * completed navigation.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.Renderers
{
    /// <summary>
    /// WebView that hands the links the user opens to WebViewOpenUrlAction instead of following them.
    /// </summary>
    public class MyWebView : WebView
    {
        public MyWebView(string html, string baseUrl, Action<string> openUrlAction, Action loadedAction, bool isScalesPageToFit)
        {
            WebViewOpenUrlAction = openUrlAction;
            if (html != null)
                Source = new HtmlWebViewSource { Html = html, BaseUrl = baseUrl };
            if (loadedAction != null)
                Navigated += (s, e) => loadedAction();
            Navigating += (s, e) =>
            {
                if (WebViewOpenUrlAction == null || e.Url == null || !e.Url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    return;
                e.Cancel = true;
                WebViewOpenUrlAction(e.Url);
            };
        }

        public Action<string> WebViewOpenUrlAction { get; set; }
    }
}
