/*
 * Turns a bool selection flag into the checked or unchecked image for contact group rows; it works
 * one way only, since ConvertBack throws.
 */
using System;
using System.Globalization;
using Rentetra.Helper;

namespace Rentetra.Controls
{
    /// <summary>
    /// 选择状态转换器（联系人界面）
    /// </summary>
    public class ContactsGroupSelectStatusConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed as a bool, so a null or non-bool source throws here rather than
            // falling back to an image.
            if ((bool)value)
            {
                return CommonHelper.GetImageSource("checked.png");
            }
            else
            {
                return CommonHelper.GetImageSource("unchecked.png");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
