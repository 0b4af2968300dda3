/*
 * A one-way binding converter: the bound value is shown through its ToString, and a null value
 * becomes an empty string, so the label always gets text.
 */
using System;

using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// Shows a contact group's key as the group's title.
    /// </summary>
    public class HandleTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A ToString that returns null also falls back to the empty string.
            return value?.ToString() ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
