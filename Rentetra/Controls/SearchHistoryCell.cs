/*
 * Shows one search-history entry as a single truncated gray label bound to SearchText of the row's
 * binding context, with 15 units of side padding on a white background.
 */
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// 搜索历史: one earlier search text of the mail search page.
    /// </summary>
    public class SearchHistoryCell : ViewCell
    {
        public SearchHistoryCell()
        {
            var text = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#666666"),
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            text.SetBinding(Label.TextProperty, "SearchText");
            View = new StackLayout
            {
                Padding = new Thickness(15, 0),
                BackgroundColor = Color.White,
                Children = { text }
            };
        }
    }
}
