/*
 * Shows one notice, looked up by id, in a full-page WebView. InitData loads the NoticeInfo through
 * NoticeBLL from BusinessFactory, uses its title as the page title, and wraps the title, the date
 * as yyyy-MM-dd and the content into a small HTML document. When no notice is found, the page
 * keeps no title and an empty WebView.
 */
using System;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class NoticeDetail : ClearIOSBackButtonTitlePage
    {
        private WebView _webView;

        public NoticeDetail(int id)
        {
            InitPage();
            InitData(id);
        }
        
        private void InitPage()
        {
            Padding = 0;
            _webView = new WebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainStackLayout = new StackLayout
            {
                Spacing = 0,
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    _webView,
                }
            };

            Content = mainStackLayout;
        }

        private void InitData(int id)
        {
            var noticeBll = BusinessFactory.GetInstance<NoticeBLL>();
            var noticeInfo = noticeBll.Get(id);
            // A missing notice leaves the page blank and untitled.
            if (noticeInfo == null) return;
            Title = noticeInfo.MsgTitle;
            _webView.Source = new HtmlWebViewSource()
            {
                Html = HandleMsgContent(noticeInfo)
            };
        }

        private string HandleMsgContent(NoticeInfo noticeInfo)
        {
            // Null content becomes an empty string, so the fallback return below never yields
            // null.
            var msgContent = noticeInfo.MsgContent ?? string.Empty;
            try
            {
                // Heading block: centered title, gray date line with a 30px bottom margin, then a
                // horizontal rule.
                string titleDivHtml =
                    $@"<h3 style=""color:#333;text-align:center;"">{
                            noticeInfo.MsgTitle
                        }</h3><span style=""color:#999;text-align:center;display:block;margin:0 0 30px 0"">{
                            noticeInfo.MsgTime.ToString("yyyy-MM-dd")
                        }</span><hr color=""gray"">";
                // The content is inserted unchanged, so any HTML markup inside it is rendered by
                // the WebView.
                var msgContentHtml = $@"<div style=""margin: 30px 0 0 0"">{msgContent}</div>";
                var htmlString =
                    $@"<html><head><meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"" /></head><body style=""margin:30px 20px 30px 20px"">{
                            titleDivHtml + msgContentHtml
                        }</body></html>";
                return htmlString;
            }
            catch
            {
            }
            // Reached only when building the wrapper throws; the page then shows the bare content
            // without the title and date.
            return msgContent;
        }
    }
}
