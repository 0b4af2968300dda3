/*
 * Builds a list cell that shows a group entry's ShowName on the left and a checkbox image on the
 * right. All three values come through one-way bindings to the item's ShowName, IsSelected and
 * IsGroupCreater properties.
 */
using Xamarin.Forms;
using Rentetra.Helper;

namespace Rentetra.Controls
{
    public class BranenorGroupItemsCell : Xamarin.Forms.ViewCell
    {
        public BranenorGroupItemsCell()
        {
            Image select = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            // The binding is one-way, which matters because ContactsGroupSelectStatusConverter
            // throws from ConvertBack.
            select.SetBinding(Image.SourceProperty, new Binding("IsSelected", BindingMode.OneWay, new ContactsGroupSelectStatusConverter()));
            // Visibility is bound to a different property through its own converter, so the
            // checkbox can be hidden while its image still follows IsSelected.
            select.SetBinding(Image.IsVisibleProperty, new Binding("IsGroupCreater", BindingMode.OneWay, new ContactsGroupCreaterShowConverter()));
            Label name = new Label()
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            name.SetBinding(Label.TextProperty, new Binding("ShowName", mode: BindingMode.OneWay));

            var stack = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,

                Children = {
                    name,
                    select
                }
            };

            // The label comes first with StartAndExpand and the image is EndAndExpand, so the name
            // holds the left side and the checkbox is pushed to the right edge.
            View = stack;
        }
    }
}
