/*
 * Draws one tab as its name above a green underline that starts hidden. The page calls Selected or
 * UnSelected to switch the name color and the underline together, and SetTabName to relabel the
 * tab. A tap only passes the tab's MailListTab to the callback given at construction, so the page
 * decides which tab looks selected.
 */
using System;
using Branenor.Portable.Common.Enum.Mail;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// One tab of the mail list's tab row (all, encrypted, unread, search); a tap hands its
    /// MailListTab to the page.
    /// </summary>
    public class TabLayout : StackLayout
    {
        private readonly Label _nameLabel;
        private readonly BoxView _line;

        public MailListTabEnum MailListTab { get; }

        public TabLayout(MailListTabEnum mailListTab, string tabName, Action<MailListTabEnum> tabSelectAction)
        {
            MailListTab = mailListTab;
            Spacing = 2;
            VerticalOptions = LayoutOptions.Center;
            _nameLabel = new Label
            {
                Text = tabName,
                FontSize = 14,
                TextColor = Color.FromHex("#666666"),
                HorizontalOptions = LayoutOptions.Center
            };
            _line = new BoxView
            {
                HeightRequest = 2,
                BackgroundColor = Color.FromHex("#3bb777"),
                IsVisible = false
            };
            Children.Add(_nameLabel);
            Children.Add(_line);
            var tap = new TapGestureRecognizer();
            // The null-conditional call makes a null callback valid: taps then do nothing. A tap
            // never changes the tab's look by itself.
            tap.Tapped += (s, e) => tabSelectAction?.Invoke(MailListTab);
            GestureRecognizers.Add(tap);
        }

        public void Selected()
        {
            _nameLabel.TextColor = Color.FromHex("#3bb777");
            _line.IsVisible = true;
        }

        public void UnSelected()
        {
            _nameLabel.TextColor = Color.FromHex("#666666");
            _line.IsVisible = false;
        }

        public void SetTabName(string tabName)
        {
            _nameLabel.Text = tabName;
        }
    }
}
