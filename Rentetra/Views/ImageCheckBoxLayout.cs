/*
 * Builds a tappable row that pairs a text label with a 25x25 check image, with a thin grey divider
 * under it, and stacks them vertically. The control keeps no checked state of its own: isChecked
 * only picks checked.png or unchecked.png once, and each tap on the row hands the Image to the
 * caller's action, which must swap the picture itself. The two constructors differ only in font
 * size (fixed at 15 or supplied) and in whether the divider is always added or controlled by
 * showLine.
 */
using Rentetra.Helper;
using System;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class ImageCheckBoxLayout : StackLayout
    {
        /// <summary>
        /// Uses 15-point text and always adds the divider; isChecked is read here and not stored.
        /// </summary>
        public ImageCheckBoxLayout(string textValue, bool isChecked, Action<Image> action)
        {
            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = textValue,
                FontSize = 15,
                LineBreakMode = LineBreakMode.CharacterWrap
            };

            // This Image is the object passed to the tap action, so the callback can change its
            // Source to show the new state.
            var image = new Image
            {
                Source = CommonHelper.GetImageSource(isChecked ? "checked.png" : "unchecked.png"),
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // A 0.5-high grey BoxView serves as the separator line beneath the row.
            var boxView = new BoxView
            {
                HeightRequest = 0.5,
                Color = Color.FromHex("dbdbdb")
            };

            // StartAndExpand on the label and EndAndExpand on the image push the image to the
            // right edge, and CharacterWrap lets long text wrap in the remaining width.
            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { label, image }
            };

            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Fill;
            Children.Add(stackLayout);
            Children.Add(boxView);

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Command = new Command(() =>
            {
                action(image);
            });
            // The recognizer is attached to the inner row, not to this layout, so taps on the
            // divider do not run the action.
            stackLayout.GestureRecognizers.Add(tapGesture);
        }

        /// <summary>
        /// Builds the same layout, but with a caller-chosen font size and a divider added only when
        /// showLine is true.
        /// </summary>
        public ImageCheckBoxLayout(string textValue, int fontSize, bool isChecked, bool showLine, Action<Image> action)
        {
            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = textValue,
                FontSize = fontSize,
                LineBreakMode = LineBreakMode.CharacterWrap
            };
            var image = new Image
            {
                Source = CommonHelper.GetImageSource(isChecked ? "checked.png" : "unchecked.png"),
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { label, image }
            };

            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Fill;
            Children.Add(stackLayout);

            if (showLine)
            {
                var boxView = new BoxView
                {
                    HeightRequest = 0.5,
                    Color = Color.FromHex("dbdbdb")
                };
                Children.Add(boxView);
            }

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Command = new Command(() =>
            {
                action(image);
            });
            stackLayout.GestureRecognizers.Add(tapGesture);
        }
    }
}
