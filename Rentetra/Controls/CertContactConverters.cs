/*
 * Value converters for one-way Xamarin.Forms bindings in certificate and contact rows. Each
 * certificate converter passes the bound value to CertUseConverters, which reads it as a
 * CertUsableType and turns it into a checked or unchecked image or a visibility flag. Each contact
 * converter passes the bound value to ContactTypes.IsGroup, which parses it as a ContactType and
 * tells groups from single contacts. Every ConvertBack throws NotImplementedException, so these
 * converters work only from the source to the view.
 */
using System;
using Branenor.Portable.Common.Enum;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// The sign check box of a certificate: checked while it is used for signing.
    /// </summary>
    public class CertSignSlectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Checked for Signion and SignionAndEncryption: a certificate bound with Encryption
            // alone shows unchecked.png.
            return CommonHelper.GetImageSource(CertUseConverters.CanSign(value) ? "checked.png" : "unchecked.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The encrypt check box of a certificate: checked while it is used for encryption.
    /// </summary>
    public class CertEncryptSlectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Checked for Encryption and SignionAndEncryption: Signion alone shows unchecked.png.
            return CommonHelper.GetImageSource(CertUseConverters.CanEncrypt(value) ? "checked.png" : "unchecked.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The level button shows for a certificate that can be used at all.
    /// </summary>
    public class CertImageVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // True for each of the three usable values; null or a value of another type gives
            // false, so the button is hidden.
            return CertUseConverters.CanSign(value) || CertUseConverters.CanEncrypt(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The sign check box and icon show for a certificate that may sign.
    /// </summary>
    public class SelectedSignImgVisibleConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return CertUseConverters.CanSign(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Adds nothing to its base, so both names convert the same way and either can be used in a
    /// binding.
    /// </summary>
    public class SelectedSignImgVisibleConverter : SelectedSignImgVisibleConvert
    {
    }

    /// <summary>
    /// The encrypt check box and icon show for a certificate that may encrypt.
    /// </summary>
    public class SelectedEncryptImgVisibleConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return CertUseConverters.CanEncrypt(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Adds nothing to its base, so both names convert the same way.
    /// </summary>
    public class EncryptImgVisibleConvert : SelectedEncryptImgVisibleConvert
    {
    }

    internal static class CertUseConverters
    {
        /// <summary>
        /// The type pattern makes null or a non-CertUsableType value false before any comparison.
        /// </summary>
        internal static bool CanSign(object value)
        {
            return value is CertUsableType use && (use == CertUsableType.Signion || use == CertUsableType.SignionAndEncryption);
        }

        internal static bool CanEncrypt(object value)
        {
            return value is CertUsableType use && (use == CertUsableType.Encryption || use == CertUsableType.SignionAndEncryption);
        }
    }

    /// <summary>
    /// A group row shows the group photo; a contact row shows its initial letter instead.
    /// </summary>
    public class PhotoVisableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or a value that does not parse as a ContactType gives false, so the photo is
            // hidden and the initial shows.
            return ContactTypes.IsGroup(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class BtnVisableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The inverse of PhotoVisableConverter, so null or an unparsable value gives true and
            // the button shows.
            return !ContactTypes.IsGroup(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class PhotoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-group row gets an empty FileImageSource, so it shows no image.
            return ContactTypes.IsGroup(value) ? CommonHelper.GetImageSource("group_icon.png") : new FileImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    internal static class ContactTypes
    {
        internal static bool IsGroup(object value)
        {
            // The value goes through ToString and Enum.TryParse, so a ContactType value, its name
            // or a number in a string all parse; any other text fails the parse and counts as no
            // group.
            if (value == null || !Enum.TryParse(value.ToString(), out ContactType type))
                return false;
            return type == ContactType.Group || type == ContactType.BranenorEmailGroup
                || type == ContactType.EnterpriseEmailGroup || type == ContactType.ExchangeEmailGroup;
        }
    }
}
