/*
 * A tappable row with a leading icon, a text label and a trailing check image. The icon comes from
 * the iamgeName file through CommonHelper.GetImageSource, and the check image starts unchecked. A
 * tap anywhere on the row hands the cell to the callback given at construction. Selected and
 * UnSelected only swap the check image; the cell keeps no selection state, so the owner calls them
 * to mark one row and clear the others.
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
    public class PayCell : StackLayout
    {
       
        public string Tilte { get; private set; }

        Image _checkImg;
        Action<PayCell> _selectAction;

        public PayCell(string text, string iamgeName, Action<PayCell> selectAction)
        {
            _selectAction = selectAction;
            Tilte = text;
            var image = new Image
            {
                Margin = 0,
                Source = CommonHelper.GetImageSource(iamgeName),
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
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
            // EndAndExpand lets the check image take the spare width, so it sits at the far edge
            // while the icon and label stay at the start.
            _checkImg = new Image
            {
                Source = CommonHelper.GetImageSource("unchecked.png"),
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            Orientation = StackOrientation.Horizontal;
            Children.Add( image);
            Children.Add(label);
            Children.Add(_checkImg);

            HorizontalOptions = LayoutOptions.FillAndExpand;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                // The callback is read at tap time, and a null callback makes the tap do nothing.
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
