/*
 * Renders one mail account row for a list whose items expose MailAccount and IsDefault. The
 * account text fills a star-sized column, while a 20-unit check icon and the row background both
 * follow IsDefault through one-way converter bindings, so changing the item's flag updates both.
 * MailAccountSelectValueConverter turns the flag into the checked or unchecked image.
 */
using Rentetra.Helper;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class MailAccountCell:ViewCell
    {
        public MailAccountCell()
        {
            var accoutLabel = new Label()
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5,0,0,0),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            accoutLabel.SetBinding(Label.TextProperty, new Binding { Path = "MailAccount" });

            var accountImg = new Image
            {
                Margin = 0,
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
            };
            accountImg.SetBinding(Image.SourceProperty, new Binding { Path = "IsDefault", Converter = new MailAccountSelectValueConverter(), Mode = BindingMode.OneWay });

            // A fixed 20-unit row plus 12.5 units of padding above and below makes the cell 45
            // units tall, and the second column matches the 20-unit icon.
            var grid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition{Height=20}
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition{Width=GridLength.Star},
                    new ColumnDefinition{Width=20},
                },
                ColumnSpacing = 3,
                RowSpacing = 0,
                Padding = new Thickness(20, 12.5, 10, 12.5),
                Margin=0
            };

            grid.Children.Add(accoutLabel, 0, 0);
            grid.Children.Add(accountImg, 1, 0);
            View = grid;
            // This binding is set on the grid once it has become View, so the color from
            // BackgroundColorConverter fills the whole row.
            View.SetBinding(VisualElement.BackgroundColorProperty, new Binding { Path = "IsDefault", Converter = new BackgroundColorConverter(), Mode = BindingMode.OneWay });
        }
    }

    #region converter

    public class MailAccountSelectValueConverter : IValueConverter
    {
        /// <summary>
        /// Parses the string form of value, so a bool true (shown as "True") or the string "true"
        /// gives the checked icon; null, false or any text that does not parse leaves iconValue
        /// false and gives the unchecked icon.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var iconValue = false;
            if (value != null)
            {
                bool.TryParse(value.ToString(), out iconValue);
            }
            return iconValue ? CommonHelper.GetImageSource("checked.png") : CommonHelper.GetImageSource("unchecked.png");
        }

        /// <summary>
        /// The bindings that use this converter are one-way, and converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    #endregion
}
