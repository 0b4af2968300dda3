/*
 * Shows the text of a scan result in a MyEntry on a padded white page titled with the scan
 * resource string.
 */
using Branenor.Portable.Res;
using Rentetra.Renderers;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// 扫一扫内容页
    /// </summary>
    public class QRCodeContentPage : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// QRCodeContentPage
        /// </summary>
        public QRCodeContentPage(string content)
        {
            Title = AppResource.扫一扫;
            // The content is placed as the entry's starting text, so the user can select or copy
            // it.
            var entry = new MyEntry
            {
                Text = content
            };
            var stackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10),
                Spacing = 5,
                Children =
                {
                    entry
                }
            };
            Content = stackLayout;
        }
    }
}
