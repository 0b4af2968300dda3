/*
 * Builds a 44-unit table row with a caption on the left and, depending on isText, either an
 * editable entry or a gray read-only label for the value. Password rows with isCanOpenEyes set
 * also get an eye icon that toggles masking and swaps its own picture. Text works on the entry and
 * LabelText on the read-only label, and each row has only one of the two.
 */
using Xamarin.Forms;
using Rentetra.Helper;
using Rentetra.Renderers;

namespace Rentetra.Controls
{
    public class LabelEntryCell : ViewCell
    {
        private Entry entry;
        private Label lbl;

        public string LabelText
        {
            get
            {
                return lbl?.Text;
            }
            set
            {
                // lbl exists only when isText is false; with an entry row the value is ignored.
                if (lbl != null)
                    lbl.Text = value;
            }
        }

        /// <summary>
        /// This reads and writes the entry directly, so it is only for rows built with isText true,
        /// the only case in which entry is assigned.
        /// </summary>
        public string Text
        {
            get { return entry.Text; }
            set { entry.Text = value; }
        }

        public LabelEntryCell(string LabelValue, string TextValue = "", bool IsPassword = false, bool isCanOpenEyes = true, bool isText = true)
        {
            var titleLabel = new Label
            {
                Margin = 0,
                Text = LabelValue,
                HeightRequest = 44,
                VerticalTextAlignment = TextAlignment.Center,
            };
            var layout = new StackLayout
            {
                Padding = new Thickness(18,0),
                Spacing = 0,
                Margin = 0,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 44,
                Children = { titleLabel }
            };

            if (isText)
            {
                // Android gets no margin here, and other platforms get a 10-unit gap to the left
                // of the entry.
                entry = new MyEntry()
                {
                    HasBorder = false,
                    HeightRequest = 44,
                    Margin = Device.RuntimePlatform == Device.Android ? 0 : new Thickness(10, 0, 0, 0),
                    IsPassword = IsPassword,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Text = TextValue,
                    FontSize = 14,
                };
                // Password rows keep the entry's default keyboard, and all other entries get
                // Keyboard.Plain.
                if (!IsPassword)
                {
                    entry.Keyboard = Keyboard.Plain;
                }

                entry.TextChanged += entry_TextChanged;
                layout.Children.Add(entry);
            }
            else
            {
                lbl = new Label
                {
                    Margin =new Thickness(10,0,0,0),
                    Text = TextValue,
                    TextColor = Color.FromHex("BCBCBC"),
                    HeightRequest=44,
                    HorizontalOptions= LayoutOptions.FillAndExpand,
                    VerticalTextAlignment= TextAlignment.Center
                };
                layout.Children.Add(lbl);
            }

            // Masking starts on, so the icon starts as the closed eye; each tap flips IsPassword
            // and then picks the picture from the new state, closed while masked and open while
            // the text is shown.
            if (IsPassword && isCanOpenEyes)
            {
                var eyeImg = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.End,
                    Source = CommonHelper.GetImageSource("closeEye.png")
                };
                var eyeTap = new TapGestureRecognizer();
                eyeTap.Tapped += (s, e) =>
                {
                    entry.IsPassword = !entry.IsPassword;
                    eyeImg.Source = CommonHelper.GetImageSource(entry.IsPassword ? "closeEye.png" : "openEye.png");
                };
                eyeImg.GestureRecognizers.Add(eyeTap);
                layout.Children.Add(eyeImg);
            }

            View = layout;
        }

        /// <summary>
        /// Copies the sender's text into Text, which writes it back into this same entry; the
        /// handler is attached only when isText is true.
        /// </summary>
        void entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Text = ((Entry)sender)?.Text;
        }
    }
}
