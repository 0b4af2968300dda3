using System;
using Branenor.Portable.Common.Enum.Mail;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// Row background: the default account or the selected folder is shaded.
    /// </summary>
    public class BackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool isSelected && isSelected ? Color.FromHex("#EBEBEB") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The indent of a sub folder (Space) shown before its name.
    /// </summary>
    public class MailFullNameFolderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value?.ToString() ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The expand arrow shows only for a folder with sub folders.
    /// </summary>
    public class MailHaveChilrenFolderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool hasChildren && hasChildren;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The expand arrow points up while the sub folders show, down while they are hidden.
    /// </summary>
    public class MailChilrenFolderVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return CommonHelper.GetImageSource(value is bool visible && visible ? "up.png" : "down.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The icon of a folder by its attribute; a plain folder gets the folder icon.
    /// </summary>
    public class MailFolderImgaeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var attribute = FolderAttributeType.Normal;
            if (value != null)
            {
                Enum.TryParse(value.ToString(), out attribute);
            }
            switch (attribute)
            {
                case FolderAttributeType.Inbox:
                    return CommonHelper.GetImageSource("inbox.png");
                case FolderAttributeType.Unread:
                    return CommonHelper.GetImageSource("unread.png");
                case FolderAttributeType.Star:
                    return CommonHelper.GetImageSource("star.png");
                case FolderAttributeType.Drafts:
                    return CommonHelper.GetImageSource("drafts.png");
                case FolderAttributeType.Outbox:
                    return CommonHelper.GetImageSource("outbox.png");
                case FolderAttributeType.Sent:
                    return CommonHelper.GetImageSource("sent.png");
                case FolderAttributeType.Trash:
                    return CommonHelper.GetImageSource("trash.png");
                case FolderAttributeType.Spam:
                    return CommonHelper.GetImageSource("spam.png");
                default:
                    return CommonHelper.GetImageSource("folder.png");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A folder's mail count; nothing is shown for none.
    /// </summary>
    public class MailFolderMailCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is int count && count > 0 ? count.ToString() : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A certificate detail row shows its title bar only when it has a title.
    /// </summary>
    public class CerItemShowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The key-type icon of a certificate (KmImage is its image name, empty for none).
    /// </summary>
    public class CertKMTypeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var imageName = value?.ToString();
            return string.IsNullOrEmpty(imageName) ? new FileImageSource() : CommonHelper.GetImageSource(imageName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Shows the mark when the flag bound (group creator, original member) is true.
    /// </summary>
    public class ContactsGroupCreaterShowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool flag && flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A contact not yet read shows the unread mark.
    /// </summary>
    public class ReadStatusPhotoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool isRead && isRead ? new FileImageSource() : CommonHelper.GetImageSource("msg_notification_unread.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
