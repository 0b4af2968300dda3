/*
 * Builds a list cell that shows a title on a light-gray strip above an indented gray content line,
 * taken from the bound item's CertItemTitle and CertItemContent. The strip's visibility also comes
 * from CertItemTitle, through CerItemShowConverter, so the title row can disappear while the
 * content label stays.
 */
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class CertItemShowCell : ViewCell
    {
        public CertItemShowCell()
        {
            var label_right = new Label()
            {
                FontSize = 15,
                Margin = new Thickness(10, 0),
                TextColor = Color.Black
            };
            label_right.SetBinding(Label.TextProperty, "CertItemTitle");
            var label_right_hor = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromRgb(220, 220, 220),
                Children = {
                    label_right
                }
            };
            label_right_hor.SetBinding(VisualElement.IsVisibleProperty, new Binding("CertItemTitle", BindingMode.OneWay, new CerItemShowConverter()));

            var label_left = new Label()
            {
                FontSize = 12,
                Margin = new Thickness(20, 0, 10, 0),
                TextColor = Color.Gray
            };
            label_left.SetBinding(Label.TextProperty, "CertItemContent");
            var label_left_hor = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Children = {
                    label_right_hor,
                    label_left
                }
            };
            // The vertical stack puts the title strip first and the content label second, so the
            // title always renders on top.
            this.View = label_left_hor;
        }
    }
}
