using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// Contact row drawn by the phone's renderer: the nick name over the address (or group
    /// members). ContactsCell derives from it and lays out its own row.
    /// </summary>
    public class ContactViewCell : ViewCell
    {
        public ContactViewCell()
        {
            var nick = new Label { FontSize = 15, TextColor = Color.Black, LineBreakMode = LineBreakMode.TailTruncation };
            nick.SetBinding(Label.TextProperty, "NickName");
            var information = new Label { FontSize = 12, TextColor = Color.Gray, LineBreakMode = LineBreakMode.TailTruncation };
            information.SetBinding(Label.TextProperty, "Information");
            View = new StackLayout
            {
                Padding = new Thickness(10, 5),
                Spacing = 2,
                BackgroundColor = Color.White,
                Children = { nick, information }
            };
        }
    }
}
