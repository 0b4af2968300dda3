/*
 * A selectable row that shows a text label and a check image side by side and reports taps to a
 * callback. The constructor builds both views, and a tap anywhere on the row invokes the callback
 * with the cell itself. The cell keeps no selected flag, so Selected and UnSelected only swap the
 * image between checked and unchecked, and the caller decides which cell gets which.
 */
using System;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Identity.Dependencies;
using Rentetra.Identity.Renderers;
using Xamarin.Forms;

using TabControl = Xamarin.Forms.TabbedPage;

namespace Rentetra.Identity.Controls
{
    public class HeaderSelectCell : StackLayout
    {
        /// <summary>
        /// Holds the constructor text, so a callback that receives the cell can tell which option
        /// was tapped.
        /// </summary>
        public string Tilte { get; private set; }

        Image _checkImg;
        Action<HeaderSelectCell> _selectAction;

        public HeaderSelectCell(string text, Action<HeaderSelectCell> selectAction, bool imgFirst = false)
        {
            _selectAction = selectAction;
            Tilte = text;
            var label = new Label
            {
                Margin = 0,
                Text = text,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center

            };
            _checkImg = new Image
            {
                Source = CommonHelper.GetImageSource("unchecked.png"),
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            Orientation = StackOrientation.Horizontal;

            // With the image first, its EndAndExpand alignment is replaced by Start; otherwise the
            // image would take the spare width and push the label toward the far end.
            if (imgFirst)
            {
                _checkImg.HorizontalOptions = LayoutOptions.Start;
                Children.Add(_checkImg);
                Children.Add(label);
            }
            else
            {
                Children.Add(label);
                Children.Add(_checkImg);
            }

            HorizontalOptions = LayoutOptions.FillAndExpand;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                _selectAction?.Invoke(this);
            };

            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public void Selected()
        {
            _checkImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("checked.png");
        }

        public void UnSelected()
        {
            _checkImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("unchecked.png"); ;
        }
    }
}
