/*
 * Builds a notice row with the title and formatted time on one horizontal line and the content
 * below, bound to MsgTitle, MsgTime and MsgContent of the cell's binding context. The multi-select
 * cell reuses the same row beside a check image bound to IsSelected.
 */
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// 通知消息列表控件: title, time and content of a notice.
    /// </summary>
    public class NoticeCell : ViewCell
    {
        public NoticeCell()
        {
            View = CreateNoticeLayout();
        }

        /// <summary>
        /// Returns a new layout on each call, so every cell gets its own labels. It is internal so
        /// that NoticeMutiSelectCell can place it next to its check image.
        /// </summary>
        internal static StackLayout CreateNoticeLayout()
        {
            var title = new Label { FontSize = 15, TextColor = Color.Black, LineBreakMode = LineBreakMode.TailTruncation, HorizontalOptions = LayoutOptions.StartAndExpand };
            title.SetBinding(Label.TextProperty, "MsgTitle");
            var time = new Label { FontSize = 12, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.End };
            // The format string applies to MsgTime, so a DateTime shows as year-month-day with
            // 24-hour hours and minutes, and the seconds are dropped.
            time.SetBinding(Label.TextProperty, "MsgTime", BindingMode.OneWay, null, "{0:yyyy-MM-dd HH:mm}");
            var content = new Label { FontSize = 13, TextColor = Color.Gray, LineBreakMode = LineBreakMode.TailTruncation };
            content.SetBinding(Label.TextProperty, "MsgContent");
            return new StackLayout
            {
                Padding = new Thickness(10, 5),
                Spacing = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { title, time } },
                    content
                }
            };
        }
    }

    /// <summary>
    /// 通知消息多选控件: a notice row with the check box of its IsSelected.
    /// </summary>
    public class NoticeMutiSelectCell : ViewCell
    {
        public NoticeMutiSelectCell()
        {
            var check = new Image { WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10, 0, 0, 0) };
            // MailSelectConverter turns the IsSelected value into the image source. The binding
            // only flows from IsSelected to the image.
            check.SetBinding(Image.SourceProperty, "IsSelected", BindingMode.OneWay, new MailSelectConverter());
            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Children = { check, NoticeCell.CreateNoticeLayout() }
            };
        }
    }
}
