/*
 * Prepares the pieces of a contact row: a circular 80-by-80 thumbnail and three 12-point labels
 * whose text comes from the NickName and MailAddress properties of the row's binding context.
 * InitCell creates these views and sets their bindings anew each time it runs.
 */
using Xamarin.Forms;
using Rentetra.Renderers;

namespace Rentetra.Controls
{
    public class ContactsListCell : ViewCell
    {
        public ContactsListCell()
        {
        }

        StackLayout InitCell()
        {
            //构建缩略图
            var badge = new ImageCircle
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 80,
                WidthRequest = 80,
            };
            var label1 = new Label()
            {
                HeightRequest = 27.5,
                FontSize = 12,
                TextColor = Color.FromRgb(68, 68, 68),
                VerticalTextAlignment = TextAlignment.End
            };
            var label2 = new Label()
            {
                HeightRequest = 27.5,
                FontSize = 12,
                TextColor = Color.FromRgb(68, 68, 68),
                VerticalTextAlignment = TextAlignment.End
            };
            // Unlike the first two labels, this one uses a much lighter grey and aligns its text
            // to the top of its 27.5-unit height.
            var label3 = new Label()
            {
                HeightRequest = 27.5,
                FontSize = 12,
                TextColor = Color.FromRgb(219, 219, 219),
                VerticalTextAlignment = TextAlignment.Start
            };
            label1.SetBinding(Label.TextProperty, "NickName");
            label2.SetBinding(Label.TextProperty, "MailAddress");
            // Label2 and label3 bind the same MailAddress path, so both show the same text.
            label3.SetBinding(Label.TextProperty, "MailAddress");
            return null;
        }
    }
}
