/*
 * Lays out one certificate row as a vertical stack. Thumbprint, SAN and issuer labels come first,
 * then a line holding the AfterDate value with an icon converted from KmImage on its right. All
 * values come from bindings to the row's binding context, and the cell has no handlers.
 */
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// 公证处列表数据项
    /// </summary>
    public class PublicCertCell : ViewCell
    {
        /// <summary>
        /// 初始化<see cref="PublicCertCell"/>类
        /// </summary>
        public PublicCertCell()
            : base()
        {
            var iconImg = new Image()
            {
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // EndAndExpand lets the icon take the spare width of its line and sit at the right
            // end, after the date label.
            iconImg.SetBinding(Image.SourceProperty, new Binding("KmImage", BindingMode.OneWay, new CertKMTypeIconConverter()));

            // All four labels use middle truncation, so a long value keeps its start and end
            // visible and drops the middle.
            var thumbLabel = new Label
            {
                LineBreakMode = LineBreakMode.MiddleTruncation,
                FontSize = 13
            };
            // No converter is given here or on the next labels, so each value is shown in its
            // default text form.
            thumbLabel.SetBinding(Label.TextProperty, new Binding("ThumbPrint"));

            var sanLabel = new Label
            {
                LineBreakMode = LineBreakMode.MiddleTruncation,
                FontSize = 13
            };
            sanLabel.SetBinding(Label.TextProperty, new Binding("SAN"));

            var publisherLabel = new Label
            {
                LineBreakMode = LineBreakMode.MiddleTruncation,
                FontSize = 13
            };
            publisherLabel.SetBinding(Label.TextProperty, new Binding("Issuer"));

            var endDateLabel = new Label
            {
                LineBreakMode = LineBreakMode.MiddleTruncation,
                FontSize = 13
            };
            endDateLabel.SetBinding(Label.TextProperty, new Binding("AfterDate"));
            var line3 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    endDateLabel,
                    iconImg
                }
            };
            // Padding of 10 on every side, and no fixed row heights, so the cell's height follows
            // its four lines of content.
            var mainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
                Margin = new Thickness(0),
                Children =
                {
                    thumbLabel,
                    sanLabel,
                    publisherLabel,
                    line3
                }
            };
            View = mainLayout;
        }
    }
}
