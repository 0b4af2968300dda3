/*
 * Maps a bound selection value to the checked or unchecked image name for the mail row's select
 * mark; only one-way use works, since converting back throws.
 */
using System;

using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class MailSelectConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isSelected = false;
            if (value!=null)
            {
                // Text other than "true" or "false" (any case) fails to parse and leaves
                // isSelected false, so the unchecked image shows.
                bool.TryParse(value.ToString(), out isSelected);
            }
            return (isSelected == true ? "checked.png" : "unchecked.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
