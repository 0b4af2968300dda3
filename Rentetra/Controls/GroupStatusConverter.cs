/*
 * Maps a record status to the confirmation icon used by the group member cell; conversion back
 * throws.
 */
using System;
using System.Globalization;

namespace Rentetra.Controls
{
    /// <summary>
    /// 记录状态
    /// </summary>
    public class GroupStatusConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int statue;
            // Parsing the value's text accepts ints or numeric strings: 1 or "1" gives
            // to_confirmed, while 0, 2 or a non-numeric string such as "abc" give
            // already_confirmed.
            if (int.TryParse(value.ToString(), out statue))
            {
                return Helper.CommonHelper.GetImageSource(statue == 1 ? "to_confirmed.png" : "already_confirmed.png");
            }
            else
            {
                return Helper.CommonHelper.GetImageSource("already_confirmed.png");
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
