/*
 * Shows one mail account type as either its logo or its name, centered in the row. Both views bind
 * to the item's MailAccountImg: the image loads that file name through CommonHelper, and
 * AccountLabelShowConverter hides the MailAccount text whenever a non-blank name is present. An
 * item with a logo name therefore shows only the image, and an item without one shows only the
 * text.
 */
using Rentetra.Helper;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class MailAccountTypeCell:ViewCell
    {
        public MailAccountTypeCell()
        {
            var accoutLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5,0,0,0),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            accoutLabel.SetBinding(Label.TextProperty, new Binding { Path = "MailAccount" });
            accoutLabel.SetBinding(Label.IsVisibleProperty, new Binding { Path = "MailAccountImg", Converter = new AccountLabelShowConverter(), Mode = BindingMode.OneWay });

            var accountImg = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest= 30
            };
            accountImg.SetBinding(Image.SourceProperty, new Binding { Path = "MailAccountImg", Converter = new MailAccountTypeImageConverter(), Mode = BindingMode.OneWay });

            var stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { accoutLabel, accountImg }
            };

            View = stackLayout;
        }
    }

    #region converter

    public class MailAccountTypeImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return CommonHelper.GetImageSource(value.ToString());
            }
            // A null name yields an empty FileImageSource, so the image has a source but shows
            // nothing.
            return new FileImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class AccountLabelShowConverter : IValueConverter
    {
        /// <summary>
        /// The label is visible only when there is no usable image name: null, "" or "   " (trimmed
        /// to empty) give true, and any non-blank name gives false, which hides the text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                if (string.IsNullOrEmpty(value.ToString().Trim()))
                    return true;
                else
                    return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    #endregion
}
