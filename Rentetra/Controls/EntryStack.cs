/*
 * Lays out one editable form row: a caption label, a text entry and an optional tappable icon side
 * by side, with a thin divider underneath. Both constructors run InitControls, which creates the
 * child views, adds them to this vertical stack and then wires events, so the wrapper properties
 * and events only take effect after it has run. Entry focus recolors the divider, and the entry's
 * text changes and icon taps are raised again as this control's own events. The keyboard type is
 * picked once, from the ContactsFieldAdd value given at construction.
 */
using Branenor.Portable.Common.Enum.Mobile;
using Rentetra.Helper;
using Rentetra.Renderers;
using System;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// 带label的可编辑控件
    /// </summary>
    public class EntryStack : StackLayout
    {
        #region Event
        /// <summary>
        /// The arguments are this row, the inner entry as sender and the entry's own event args, so
        /// one handler can serve many rows and still tell them apart.
        /// </summary>
        public event Action<EntryStack, object, TextChangedEventArgs> TextChanged;
        /// <summary>
        /// Raised by the tap recognizer on the icon; the icon starts hidden, so callers need to set
        /// IsImageVisable as well for it to be tappable.
        /// </summary>
        public event Action<EntryStack, object, EventArgs> ImageClicked;
        #endregion 

        #region Properties
        public MyEntry Entry { get; private set; }

        /// <summary>
        /// These wrapper properties forward to the child views and fall back to the default values
        /// while those views do not exist yet.
        /// </summary>
        public ImageSource ImageSource
        {
            get => _image?.Source;
            set { if (_image != null) { _image.Source = value; } }
        }

        public bool IsImageVisable
        {
            get => _image?.IsVisible ?? false;
            set { if (_image != null) { _image.IsVisible = value; } }
        }

        public string LabelText
        {
            get => _label != null ? _label.Text : string.Empty;
            set { if (_label != null) { _label.Text = value; } }
        }

        public Color LabelTextColor
        {
            get => _label?.TextColor ?? _defaultLabelColor;
            set { if (_label != null) { _label.TextColor = value; } }
        }

        public Color LabelBackgroundColor
        {
            get => _label?.BackgroundColor ?? _defaultBackgroundColor;
            set { if (_label != null) { _label.BackgroundColor = value; } }
        }

        public Color SplitLineColor
        {
            get => _splitLine?.Color ?? _defaultSplitLineColor;
            set { if (_splitLine != null) { _splitLine.Color = value; } }
        }

        /// <summary>
        /// 是否是添加项
        /// </summary>
        public bool IsAddline { get; set; }

        /// <summary>
        /// 当前控件
        /// </summary>
        public ContactsFieldAdd ContactsFieldEnum { get; private set; }

        /// <summary>
        /// 是否有该项目
        /// </summary>
        public bool HasAddline { get; set; }

        #endregion end

        #region Controls
        private Image _image;
        private Label _label;
        private BoxView _splitLine;
        #endregion end

        #region Constructor
        /// <summary>
        /// 得到 new EntryStack 这个控件后需要设置下LabelText和ImageSource
        /// </summary>
        public EntryStack()
        {
            InitControls(ContactsFieldAdd.Normal, true);
        }

        public EntryStack(ImageSource imgSource, string labeltext, ContactsFieldAdd contactsFieldAdd, bool isEnabled = true)
        {
            this.ContactsFieldEnum = contactsFieldAdd;
            InitControls(contactsFieldAdd, isEnabled);
            // The ImageSource and LabelText setters do nothing until InitControls has created the
            // image and label, so they have to come after it.
            ImageSource = imgSource;
            LabelText = labeltext;
        }
        #endregion end

        #region Init Controls

        /// <summary>
        /// The _default fields are readonly fields with initializers, which C# assigns before any
        /// constructor body runs, so they already hold their values when this method reads them.
        /// </summary>
        void InitControls(ContactsFieldAdd contactsFieldAdd = ContactsFieldAdd.Normal, bool isEnabled = true)
        {
            _label = new Label
            {
                TextColor = _defaultLabelColor,
                BackgroundColor = _defaultBackgroundColor,
                HeightRequest = _defaultHeight,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
            };
            Entry = new MyEntry
            {
                BackgroundColor = _defaultBackgroundColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = _defaultHeight,
                TextColor = _defaultEntryTextColor,
                Keyboard = GetKeyBoard(contactsFieldAdd),
                IsEnabled = isEnabled
            };
            // _image is still null while this initializer is evaluated, so IsImageVisable returns
            // false and the icon starts hidden.
            _image = new Image
            {
                IsVisible = IsImageVisable,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 25,
                WidthRequest = 25,
                MinimumHeightRequest = 20,
                MinimumWidthRequest = 20
            };
            _splitLine = new BoxView
            {
                BackgroundColor = _defaultSplitLineColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 0.5
            };

            var gridLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { _label, Entry, _image }
            };

            // The height request is 45.5, the 40-unit row plus 5.5 units that take in the 0.5-unit
            // divider beneath it.
            this.HeightRequest = _defaultHeight + 5.5;
            this.Padding = 0;
            this.Margin = 0;

            this.Children.Add(gridLayout);
            this.Children.Add(_splitLine);
            // RegisterEvent uses Entry and _image directly, so it has to run after both are
            // created.
            RegisterEvent();
        }

        void RegisterEvent()
        {
            // While the entry has focus the divider turns blue, and losing focus sets it back to
            // the default divider color.
            Entry.Focused += (sender, e) =>
            {
                _splitLine.BackgroundColor = Color.Blue;
            };
            Entry.Unfocused += (sender, e) =>
            {
                _splitLine.BackgroundColor = _defaultSplitLineColor;
            };
            Entry.TextChanged += (sender, e) =>
            {
                TextChanged?.Invoke(this, sender, e);
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                ImageClicked?.Invoke(this, sender, e);
            };
            _image.GestureRecognizers.Add(tap);
        }
        #endregion end

        #region Method

        /// <summary>
        /// Maps the field kind to a soft keyboard: Email gives the e-mail keyboard and Phone the
        /// telephone pad, and every other value, Normal included, gets the plain text keyboard.
        /// </summary>
        Keyboard GetKeyBoard(ContactsFieldAdd contactsFieldAdd)
        {
            switch (contactsFieldAdd)
            {
                case ContactsFieldAdd.Email:
                    return Keyboard.Email;
                case ContactsFieldAdd.Phone:
                    return Keyboard.Telephone;
                default:
                    return Keyboard.Text;
            }
        }
        #endregion end

        #region Fields
        readonly Color _defaultSplitLineColor = Color.FromRgb(219, 219, 219);
        readonly Color _defaultBackgroundColor = Color.White;
        readonly Color _defaultLabelColor = Color.Black;
        readonly Color _defaultEntryTextColor = Color.FromRgb(68, 68, 68);
        readonly int _defaultHeight = 40;  
        #endregion enf
    }
}
