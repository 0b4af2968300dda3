/*
 * Builds the section header row for a grouped list: a 32-unit light gray strip whose text comes
 * from the Key property of the row's binding context, topped by a white band that separates it
 * from the group above.
 */
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class ContactsHeaderCell : ViewCell
    {
        public ContactsHeaderCell()
        {
            var headerLabel = new Label
            {
                WidthRequest = 118,
                HeightRequest=22,
                FontSize = 15,
                Margin = new Thickness(5,0,0,0),
                TextColor = Color.FromRgb(68,68,68),
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment =TextAlignment.Start
            };
            // The "Key" path is resolved against the group object the list supplies as binding
            // context; if that object has no Key, the header stays blank.
            headerLabel.SetBinding(Label.TextProperty, "Key");

            var stack = new StackLayout
            {
                BackgroundColor = Color.FromHex("eeeeee"),
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 32,
                Spacing=0,
                Children =
                {
                    new Label
                    {
                        // The stack has zero spacing, so this 10-unit white band plus the 22-unit
                        // header label exactly fill the 32-unit stack height.
                        HeightRequest=10,
                        BackgroundColor = Color.White
                    },
                    headerLabel 
                }
            };
            View = stack;
        }
    }
}
