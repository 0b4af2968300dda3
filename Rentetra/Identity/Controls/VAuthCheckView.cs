/*
 * A horizontal row with a check image and bold wrapping text that works as a check mark carrying
 * an integer level. The constructor takes its margin from the caller and starts unchecked. Check
 * switches the image, and Level is only stored for callers to read.
 */
using Rentetra.Dependencies;
using Rentetra.Identity.Dependencies;
using Rentetra.Identity.Renderers;
using Xamarin.Forms;
using Rentetra.Helper;
using TabControl = Xamarin.Forms.TabbedPage;
using Branenor.Portable.Model;

namespace Rentetra.Identity.Controls
{
    public class VAuthCheckView : StackLayout
    {
        public int Level { get; private set; }
        Image _img;
        public VAuthCheckView( string text,  int level, Thickness thickness)
        {
            Level = level;
            // Source is set from the file name string through the implicit ImageSource conversion,
            // not through CommonHelper.GetImageSource.
            _img = new Image
            {
                Margin = 0,
                WidthRequest = 30,
                HeightRequest = 30,
                Source = "unchecked.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var realNameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                Margin = 0,
                Text = text
            };
            Margin = thickness;
            Spacing = 5;
            Padding = 0;
            BackgroundColor = Color.Transparent;
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Children.Add(_img);
            Children.Add(realNameLabel);
        }

        public void Check(bool isCheck)
        {
            // True shows checked.png and false shows unchecked.png; repeated calls just set the
            // same source again.
            _img.Source = isCheck ? "checked.png" : "unchecked.png";
        }
    }
}
