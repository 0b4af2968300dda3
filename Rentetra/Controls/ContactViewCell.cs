using Branenor.Portable.ViewModel;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// Contact row drawn by the phone's renderer: the nick name over the address (or group
    /// members); a section row (ContactsType 1) shows its NameFirstLetter ("Me", "My groups", a
    /// letter). ContactsCell derives from it and lays out its own row.
    /// </summary>
    public class ContactViewCell : ViewCell
    {
        private readonly Label _section;

        public ContactViewCell()
        {
            _section = new Label { FontSize = 13, TextColor = Color.Gray, IsVisible = false };
            _section.SetBinding(Label.TextProperty, "NameFirstLetter");
            var nick = new Label { FontSize = 15, TextColor = Color.Black, LineBreakMode = LineBreakMode.TailTruncation };
            nick.SetBinding(Label.TextProperty, "NickName");
            var information = new Label { FontSize = 12, TextColor = Color.Gray, LineBreakMode = LineBreakMode.TailTruncation };
            information.SetBinding(Label.TextProperty, "Information");
            View = new StackLayout
            {
                Padding = new Thickness(10, 5),
                Spacing = 2,
                BackgroundColor = Color.White,
                Children = { _section, nick, information }
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _section.IsVisible = (BindingContext as ContactModel)?.ContactsType == 1;
        }
    }
}
