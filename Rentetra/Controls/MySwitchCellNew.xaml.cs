/*
 * A tappable on/off switch row built on a StackLayout, whose text, colours, padding, state and
 * change command are bindable properties. A tap flips On, and the On property's change callback
 * recolours box1, box2, thumb1 and thumb2 and slides thumb1 sideways with a short animation. Only
 * after the flip does the tap handler run OnChangedCommand, so the command sees the new state.
 * Changing ThumbColor recolours the two thumb elements on its own, but the next On change sets
 * thumb1 again.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rentetra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MySwitchCellNew : StackLayout
    {
        public MySwitchCellNew()
        {
            InitializeComponent();
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
           propertyName: "Text", returnType: typeof(string), declaringType: typeof(MySwitchCellNew), defaultValue: default(string));
        public static readonly BindableProperty TextSizeProperty = BindableProperty.Create(
            propertyName: "TextSize", returnType: typeof(double), declaringType: typeof(MySwitchCellNew), defaultValue: 14d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            propertyName: "TextColor", returnType: typeof(Color), declaringType: typeof(MySwitchCellNew), defaultValue: Color.Black);
        public static readonly BindableProperty TextFontAttributesProperty = BindableProperty.Create(
            propertyName: "TextFontAttributes", returnType: typeof(FontAttributes), declaringType: typeof(MySwitchCellNew), defaultValue: FontAttributes.None);
        /// <summary>
        /// Xamarin.Forms runs OnPropertyChanged only when On really changes, so this callback is
        /// what drives every visual update of the switch. With the default of false, the off-state
        /// colours are not applied until On has been set at least once.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.Create(
            propertyName: "On", returnType: typeof(bool), declaringType: typeof(MySwitchCellNew), defaultValue: false, propertyChanged: OnPropertyChanged);
        public static readonly BindableProperty OnColorProperty = BindableProperty.Create(
            propertyName: "OnColor", returnType: typeof(Color), declaringType: typeof(MySwitchCellNew), defaultValue: Color.FromHex("#3bb777"));
        /// <summary>
        /// ThumbColorChanged recolours thumb1 and thumb2 whenever ThumbColor changes, apart from
        /// the On state.
        /// </summary>
        public static readonly BindableProperty ThumbColorProperty = BindableProperty.Create(
            propertyName: "ThumbColor", returnType: typeof(Color), declaringType: typeof(MySwitchCellNew), defaultValue: Color.White, propertyChanged: ThumbColorChanged);
        public static readonly BindableProperty LineVisibleProperty = BindableProperty.Create(
            propertyName: "LineVisible", returnType: typeof(bool), declaringType: typeof(MySwitchCellNew), defaultValue: true);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(
            propertyName: "Padding", returnType: typeof(Thickness), declaringType: typeof(MySwitchCellNew), defaultValue: new Thickness(10,0,0,0));
        public static readonly BindableProperty OnChangedCommandProperty = BindableProperty.Create(
            propertyName: "OnChangedCommand", returnType: typeof(System.Windows.Input.ICommand), declaringType: typeof(MySwitchCellNew), defaultValue: null);
       
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool On
        {
            get { return (bool)GetValue(OnProperty); }
            set { SetValue(OnProperty, value); }
        }

        public double TextSize
        {
            get { return (double)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public FontAttributes TextFontAttributes
        {
            get { return (FontAttributes)GetValue(TextFontAttributesProperty); }
            set { SetValue(TextFontAttributesProperty, value); }
        }

        public Color OnColor
        {
            get { return (Color)GetValue(OnColorProperty); }
            set { SetValue(OnColorProperty, value); }
        }

        public Color ThumbColor
        {
            get { return (Color)GetValue(ThumbColorProperty); }
            set { SetValue(ThumbColorProperty, value); }
        }

        public Boolean LineVisible
        {
            get { return (bool)GetValue(LineVisibleProperty); }
            set { SetValue(LineVisibleProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public System.Windows.Input.ICommand OnChangedCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(OnChangedCommandProperty); }
            set { SetValue(OnChangedCommandProperty, value); }
        }

        /// <summary>
        /// These are instance fields set before the constructor runs, and both callbacks below read
        /// them. DefaultBorderColor is the grey used for the off track's outline and for a white
        /// thumb's edge; DefaultColor fills the off track.
        /// </summary>
        Color DefaultBorderColor = Color.FromHex("#ABABAB");
        Color DefaultColor = Color.White;

        /// <summary>
        /// A white thumb gets a grey thumb1 so it stays visible on a light track. For example,
        /// White gives thumb1 #ABABAB and thumb2 white, while any other colour, such as red, paints
        /// both thumbs red.
        /// </summary>
        static void ThumbColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MySwitchCellNew switchCell = bindable as MySwitchCellNew;
            Color c = (Color)newValue;

            if(c.Equals(Color.White))
            {
                switchCell.thumb1.BackgroundColor = switchCell.DefaultBorderColor;
                switchCell.thumb2.BackgroundColor = c;
            }
            else
            {
                switchCell.thumb1.BackgroundColor = c;
                switchCell.thumb2.BackgroundColor = c;
            }
        }
        /// <summary>
        /// The state is toggled first, and SetValue runs OnPropertyChanged at once, so the command
        /// receives the new value. For example, if On is false, a tap sets it to true and passes
        /// SwitchCellArgs(Text, true).
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            SwitchChange(false);

            // Without a bound command, a tap only toggles the switch.
            if (OnChangedCommand != null)
            {
                OnChangedCommand.Execute(new SwitchCellArgs(Text, On));
            }
        }

        /// <summary>
        /// This goes through the On setter, so the change callback and its animation still run.
        /// </summary>
        void SwitchChange(Boolean isInit)
        {
            On = !On;
        }

        /// <summary>
        /// When On is true, box1, box2 and thumb1 take OnColor and thumb1 slides from 0 to 20. When
        /// it is false, box1 and thumb1 turn grey, box2 turns white and thumb1 slides from 20 to 0.
        /// </summary>
        static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // oldValue & newValue myst be bool by control designed.
            MySwitchCellNew switchCell = bindable as MySwitchCellNew;
            // By default, left and right give the off-to-on slide from 0 to 20. The else branch
            // swaps them, so turning off slides back from 20 to 0.
            double left = 0;
            double right = 20;
            if ((bool)newValue)
            {
                switchCell.box1.BackgroundColor = switchCell.OnColor;
                switchCell.box2.BackgroundColor = switchCell.OnColor;
                switchCell.thumb1.BackgroundColor = switchCell.OnColor;
            }
            else
            {
                switchCell.box1.BackgroundColor = switchCell.DefaultBorderColor;
                switchCell.box2.BackgroundColor = switchCell.DefaultColor;
                switchCell.thumb1.BackgroundColor = switchCell.DefaultBorderColor;
                left = 20;
                right = 0;
            }
            // thumb2 always ends with ThumbColor, whichever way the switch turned.
            switchCell.thumb2.BackgroundColor = switchCell.ThumbColor;

            // thumb1's TranslationX moves linearly from left to right over 200 ms, one step every
            // 16 ms, under the animation name "slide".
            new Animation(d => switchCell.thumb1.TranslationX = d, left, right).Commit(switchCell.thumb1, "slide", 16, 200, Easing.Linear);
        }
    }
}
