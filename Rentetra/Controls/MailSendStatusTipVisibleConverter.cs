/*
 * Decides whether a send-status tip is visible by mapping a MailSendStatus value to a bool.
 */
using System;
using System.Globalization;

using Xamarin.Forms;


namespace Rentetra.Controls
{
    public class MailSendStatusTipVisibleConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			// A null value, a string that fails to parse, and any status not listed below all fall
			// through to false.
			if (value != null)
			{
				Branenor.Portable.Common.Enum.Mail.MailSendStatus status;
				// Parsing value.ToString() accepts an enum value, its name, or its numeric text.
				if (Enum.TryParse(value.ToString(), out status))
				{
					switch (status)
					{
						case Branenor.Portable.Common.Enum.Mail.MailSendStatus.Learing:
							return false;
						case Branenor.Portable.Common.Enum.Mail.MailSendStatus.Error:
						case Branenor.Portable.Common.Enum.Mail.MailSendStatus.Cancel:
                        case Branenor.Portable.Common.Enum.Mail.MailSendStatus.NoReceive:
						case Branenor.Portable.Common.Enum.Mail.MailSendStatus.MergerIn:						
							return true;
                     
					}
				}
			}
			return false;
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is for one-way use only, because calling ConvertBack throws.
            throw new NotImplementedException();
        }
    }
}
