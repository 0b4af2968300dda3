/*
 * Defines a code-built mail list row and the value converters that turn its bound mail fields into
 * icons, text, colours and visibility flags. MailListCell builds a three-row Grid and binds each
 * view to a property of the row's BindingContext, most of them through one of the converters
 * below. Each converter parses the raw value, whether an enum name or number, a '|' delimited
 * string or a date, and maps it to an image, text, colour or flag. Icon converters return an empty
 * FileImageSource rather than null to blank an icon, and every ConvertBack throws, so the
 * converters only fit one-way bindings.
 */
using System;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Res;
using Xamarin.Forms;
using Rentetra.Renderers;
using Branenor.Portable.ViewModel;
using Rentetra.Helper;
using Rg.Plugins.Popup.Services;
using Plugin.Connectivity;
using Branenor.Portable.Helper;

namespace Rentetra.Controls
{
    /// <summary>
    /// A list row showing the sender, security badges, date, subject, flags and a summary for one
    /// mail item; it keeps no state of its own and reads everything from the BindingContext that
    /// the list assigns.
    /// </summary>
    public class MailListCell : ViewCell
    {
        /// <summary>
        /// Builds the whole view tree once per cell; the bindings then refresh the views whenever
        /// the cell's BindingContext changes, so no per-item code runs here.
        /// </summary>
        public MailListCell()
        {
            //ImageSource
            var icnReadStatus = new Image { VerticalOptions = LayoutOptions.Center, WidthRequest = 14 };
            // The converter yields a marker image for some read states and an empty image for the
            // rest, so the fixed 14-unit width keeps column 0 aligned either way.
            icnReadStatus.SetBinding(Image.SourceProperty, "ReadStatus", BindingMode.OneWay, new MailReadStatusConverter());

            var labelMailNickName = new Label
            {
                FontSize = 15,
                TextColor = Color.FromHex("#20824F"),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(0, 0, 10, 0)
            };
            // Tail truncation plus the 10-unit right margin let a long sender name shrink before
            // it pushes the badge icons that follow it off the row.
            labelMailNickName.SetBinding(Label.TextProperty, "MailNickName", BindingMode.OneWay, new MailFromConverter());

            // The Source set here is replaced as soon as the binding below delivers a converted
            // value, so the converter's result, not this file name, decides what is shown.
            var icnDecryptStatus = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, HeightRequest = 16, Source = CommonHelper.GetImageSource("encrypt.png") };
            icnDecryptStatus.SetBinding(Image.SourceProperty, "ResolveResult", BindingMode.OneWay, new MailResolveResultDecryptConverter());

            var icnSignStatus = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, HeightRequest = 16, Source = CommonHelper.GetImageSource("signature.png") };
            // BindingResolveResult is read as a '|' separated string of three integers (see
            // MailResolveResultSignConverter), unlike ResolveResult above, which is parsed as a
            // single enum value.
            icnSignStatus.SetBinding(Image.SourceProperty, "BindingResolveResult", BindingMode.OneWay, new MailResolveResultSignConverter());

            var icnTimeStatus = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, HeightRequest = 16, Source = CommonHelper.GetImageSource("T.png") };
            // Only visibility is bound here: the time-stamp badge keeps its fixed image and is
            // shown only when the converter returns true.
            icnTimeStatus.SetBinding(VisualElement.IsVisibleProperty, "TsaStatus", BindingMode.OneWay, new MailTimeStampTokenConverter());

            var icnCertLevel = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, HeightRequest = 16 };
            // BingCertLevel is expected as "level|flag"; the converter returns an empty image for
            // the level whose image name is "lv0.png", so that level shows no badge.
            icnCertLevel.SetBinding(Image.SourceProperty, "BingCertLevel", BindingMode.OneWay, new CertLevelConverter());

            // Sender and badges share one horizontal stack in the star-width column, so together
            // they take whatever width remains after the date column.
            var layoutVAuth = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 3,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Children = { labelMailNickName, icnDecryptStatus, icnSignStatus, icnTimeStatus, icnCertLevel }
            };

            var labelMailDate = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#3EB678"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End
            };
            labelMailDate.SetBinding(Label.TextProperty, "MailDate", BindingMode.OneWay, new MailDateConverter());

            var icnAnswer = new Image { VerticalOptions = LayoutOptions.Center, WidthRequest = 14 };
            icnAnswer.SetBinding(Image.SourceProperty, "AnswerStatus", BindingMode.OneWay, new MailAnswerStatusConverter());

            var labelSubject = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#323232"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            labelSubject.SetBinding(Label.TextProperty, "Subject", BindingMode.OneWay, new MailSubjectConverter());

            var icnAttachment = new Image { VerticalOptions = LayoutOptions.Center, HeightRequest = 16, Source = CommonHelper.GetImageSource("accessory.png") };
            // Bound without a converter, so HasAttachment must already be a bool for IsVisible to
            // accept it.
            icnAttachment.SetBinding(Image.IsVisibleProperty, "HasAttachment");

            var icnImportance = new Image { VerticalOptions = LayoutOptions.Center, HeightRequest = 16, Source = CommonHelper.GetImageSource("star.png") };
            icnImportance.Source = CommonHelper.GetImageSource("star.png");
            // The converter maps both Star and WaitForTwins to true, so either state shows the
            // star.
            icnImportance.SetBinding(Image.IsVisibleProperty, "StarMail", BindingMode.OneWay, new MailImportanceConverter());

            var layoutH = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 3,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Children = { icnAttachment, icnImportance }
            };

            // Top alignment keeps the summary text anchored to the top of its 46-unit row.
            var labelDetail = new MailListLabel(2)
            {
                FontSize = 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Fill
            };
            labelDetail.SetBinding(Label.TextProperty, "MailSummary", BindingMode.OneWay, new MailDetailConverter());

            // Rows are fixed at 23, 23 and 46, so with 12 units of padding above and below the
            // grid asks for 23 + 23 + 46 + 24 = 116 units of height; columns are 15 for the status
            // icons, star for the main text and auto for the date and flags.
            var layout = new Grid
            {
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(10, 12, 10, 12),
                RowDefinitions = {
                                     new RowDefinition { Height = 23 },
                                     new RowDefinition { Height = 23 },
                                     new RowDefinition { Height = 46 }
                                 },
                ColumnDefinitions = {
                                        new ColumnDefinition { Width = 15 },
                                        new ColumnDefinition { Width = GridLength.Star },
                                        new ColumnDefinition { Width = GridLength.Auto }
                                    }
            };

            // Row 0: read marker, then sender with badges, then the date in the auto column.
            layout.Children.Add(icnReadStatus, 0, 0);
            layout.Children.Add(layoutVAuth, 1, 0);
            layout.Children.Add(labelMailDate, 2, 0);

            // Row 1: reply/forward marker, then subject, then the attachment and star icons.
            layout.Children.Add(icnAnswer, 0, 1);
            layout.Children.Add(labelSubject, 1, 1);
            layout.Children.Add(layoutH, 2, 1);

            // The span overload takes left, right, top, bottom, so the summary covers columns 1 to
            // 2 of row 2 and leaves the 15-unit icon column empty beneath the markers.
            layout.Children.Add(labelDetail, 1, 3, 2, 3);

            View = layout;
        }
    }

    public class MailFromConverter : IValueConverter
    {
        /// <summary>
        /// Any non-null value is shown through ToString; null becomes an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
                return value.ToString();
            else
                return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Every converter in this file throws here, so binding one with TwoWay mode would fail
            // as soon as the view pushes a value back.
            throw new NotImplementedException();
        }
    }

    public class MailSubjectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both null and an empty string fall back to the localized placeholder subject, so the
            // subject label is not left blank.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
                return AppResource._无主题_;
            else
                return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailDetailConverter : IValueConverter
    {
        /// <summary>
        /// Passes the summary through as text; null gives an empty string, so the two-line label
        /// collapses to blank.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
                return value.ToString();
            else
                return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailReadStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var result = MailReadStatus.Read;
            // Enum.TryParse accepts either a member name or a numeric string, and a number that
            // names no member still parses, so such a value skips every case and falls through to
            // the empty image below.
            var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
            if (isConvertSuccess)
            {
                switch (result)
                {
                    // Only Draft and AnsweredAndUnRead get the marker; Read, Answered, any other
                    // value and unparseable input all return an empty image.
                    case MailReadStatus.Draft:
                    case MailReadStatus.AnsweredAndUnRead:
                        return CommonHelper.GetImageSource("readicon.png");
                    case MailReadStatus.Read:
                    case MailReadStatus.Answered:
                        return new FileImageSource();
                }
            }
            return new FileImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailAnswerStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var result = MailAnswerStatus.None;
            // As with the read status, ToString is called on the value directly, so the binding is
            // expected to supply a non-null status.
            var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
            if (isConvertSuccess)
            {
                switch (result)
                {
                    // Each answer kind has its own flag image; None, unlisted values and
                    // unparseable input give an empty image.
                    case MailAnswerStatus.Reply:
                        return CommonHelper.GetImageSource("reply_flag.png");
                    case MailAnswerStatus.ReplyAll:
                        return CommonHelper.GetImageSource("replyall_flag.png");
                    case MailAnswerStatus.Forward:
                        return CommonHelper.GetImageSource("forward_flag.png");
                    case MailAnswerStatus.None:
                    default:
                        return new FileImageSource();
                }
            }
            return new FileImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or a string DateTime.TryParse cannot read under the current culture
            // yields an empty date label instead of an exception.
            if (value != null)
            {
                var infoDate = new DateTime();
                // DateTime.Now is captured once and passed in so that FormatMailDate formats the
                // mail date against this single reference time.
                var now = DateTime.Now;
                var isConvertSuccess = DateTime.TryParse(value.ToString(), out infoDate);
                if (isConvertSuccess)
                    return StringFormatHelper.FormatMailDate(infoDate, now);
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class CertLevelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The value is "level|flag", for example "3|1": valueArray becomes ["3", "1"],
                // level is 3, and flag "1" selects the in-cache image lookup for level 3.
                var valueArray = value.ToString().Split('|');
                // int.Parse throws on a non-numeric level, and a value without '|' makes
                // valueArray[1] throw IndexOutOfRangeException; only null is screened out above.
                int level = int.Parse(valueArray[0]);
                var isInCache = valueArray[1];//是否缓存了证书颁发机构的根证书
                string imageName = string.Empty;
                //证书颁发机构已缓存
                if (isInCache == "1") imageName = Branenor.Portable.Helper.MailCertHelper.GetCertLevelImageInCache(level);
                else imageName = Branenor.Portable.Helper.MailCertHelper.GetCertLevelImageNoCache(level);
                // Whichever helper was chosen, a result of "lv0.png" is turned into an empty image
                // so that level shows no badge.
                if (imageName != "lv0.png")
                    return CommonHelper.GetImageSource(imageName);
            }
            return new FileImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailImportanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts false, so null, unparseable input, Normal and any unlisted value all hide the
            // star.
            var convertResult = false;
            if (value != null)
            {
                var result = MailStarStatus.Normal;
                var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
                if (isConvertSuccess)
                {
                    switch (result)
                    {
                        case MailStarStatus.Normal:
                            convertResult = false;
                            break;
                        case MailStarStatus.Star:
                        case MailStarStatus.WaitForTwins:
                            convertResult = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            return convertResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailSecurityTypeEncryptConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns true only for Encrypted and EncryptAndSign; the TryParse result is not
            // checked, so the decision rests only on the parsed value left in result.
            var convertResult = false;
            if (value != null)
            {
                var result = SecurityType.None;
                var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
                if (result == SecurityType.Encrypted || result == SecurityType.EncryptAndSign)
                {
                    convertResult = true;
                }
            }
            return convertResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailSecurityTypeSignConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Mirrors the encrypt converter: true only for Signed and EncryptAndSign.
            var convertResult = false;
            if (value != null)
            {
                var result = SecurityType.None;
                var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
                if (result == SecurityType.Signed || result == SecurityType.EncryptAndSign)
                {
                    convertResult = true;
                }
            }
            return convertResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailResolveResultDecryptConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                ResolveMailResult result;
                var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
                // Unparseable input gives an empty image, while any parseable value not listed
                // below gets the void icon, so these two cases look different.
                if (!isConvertSuccess)
                {
                    return new FileImageSource();
                }
                switch (result)
                {
                    // Success has its own icon; the four listed failure or partial outcomes share
                    // the plain encrypt icon, and every other outcome falls to the void icon.
                    case ResolveMailResult.DecryptSuccess:
                        return CommonHelper.GetImageSource("encrypt_e.png");
                    case ResolveMailResult.DecryptFailure:
                    case ResolveMailResult.VerifySignNoticeted:
                    case ResolveMailResult.DecryptCertNotExist:
                    case ResolveMailResult.VerifySignIdentityCheckCompleted:
                        return CommonHelper.GetImageSource("encrypt.png");
                    default:
                        return CommonHelper.GetImageSource("encrypt_void.png");
                }
            }
            return new FileImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailResolveResultSignConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                //0|0|0,0|0|-1
                var valueArray = value.ToString().Split('|');
                // Each part is cast straight from an int, so parts can carry enum values that have
                // no named member; such a value for resultMail lands in the default case and gives
                // an empty image.
                var resultMail = (ResolveMailResult)int.Parse(valueArray[0]);
                var matchCert = (MatchCertEmailEnum)int.Parse(valueArray[1]);
                var checkResultCert = int.Parse(valueArray[2]);
                // Failure-type results return the mismatch icon without looking at the other two
                // parts; only the two verified results use matchCert and checkResultCert.
                switch (resultMail)
                {
                    case ResolveMailResult.VerifySignFailure:
                    case ResolveMailResult.VerifySignSentByUndigitalizedUser:
                    case ResolveMailResult.VerifySignNoticeted:
                        return CommonHelper.GetImageSource("sign_notMatch_e.png");
                    case ResolveMailResult.VerifySignSuccess:
                    case ResolveMailResult.VerifySignIdentityCheckCompleted:
                        // Starting point: the plain signature icon when the certificate address
                        // matches (Equal), otherwise the error variant.
                        ImageSource imageSource = matchCert == MatchCertEmailEnum.Equal ? CommonHelper.GetImageSource("signature.png") : CommonHelper.GetImageSource("signature_e.png");
                        // These four negative codes override a matching address, so for "x|0|-1"
                        // with a verified x and matchCert Equal the result is still
                        // signature_e.png.
                        if (checkResultCert == -7 || checkResultCert == -3 || checkResultCert == -2 || checkResultCert == -1)
                        {
                            imageSource = CommonHelper.GetImageSource("signature_e.png");
                        }
                        return imageSource; //验签匹配 不匹配
                    case ResolveMailResult.DiscoverSignDigital:
                        // A discovered signature shows the plain icon whatever the other two parts
                        // hold.
                        return CommonHelper.GetImageSource("signature.png");
                    default:
                        return new FileImageSource();
                }
            }
            return new FileImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailTimeStampTokenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                var result = TsaStatus.None;
                var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
                // Visible only for VerifySuccess; null, unparseable input and every other status
                // hide the time-stamp badge.
                if (isConvertSuccess && result == TsaStatus.VerifySuccess)
                {
                    return true;
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailSendStatusImgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                var result = MailSendStatus.Waiting;
                var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
                if (isConvertSuccess)
                {
                    // Waiting shows no icon, both in-progress states share the sending icon, and
                    // both hard failures share the error icon; unlisted values fall through to an
                    // empty image.
                    switch (result)
                    {
                        case MailSendStatus.Waiting:
                            return new FileImageSource();
                        case MailSendStatus.FailButWaitingForSend:
                            return CommonHelper.GetImageSource("sent.png");
                        case MailSendStatus.Sending:
                            return CommonHelper.GetImageSource("sent.png");
                        case MailSendStatus.FailOn550:
                        case MailSendStatus.FailOnMalicious:
                            return CommonHelper.GetImageSource("sendStatus_error.png");
                    }
                }
            }
            return new FileImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailSendStatusColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                var result = MailSendStatus.Waiting;
                var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
                if (isConvertSuccess)
                {
                    // Uses the same grouping as the image converter: white for Waiting and any
                    // unmatched input, blue for the two in-progress states, and the error colour
                    // for the two failures.
                    switch (result)
                    {
                        case MailSendStatus.Waiting:
                            return Color.White;
                        case MailSendStatus.FailButWaitingForSend:
                            return Color.Blue;
                        case MailSendStatus.Sending:
                            return Color.Blue;
                        case MailSendStatus.FailOn550:
                        case MailSendStatus.FailOnMalicious:
                            return Color.FromHex("#DA605B");
                    }
                }
            }
            return Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class MailSendStatusTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                var result = MailSendStatus.Waiting;
                var isConvertSuccess = Enum.TryParse(value.ToString(), out result);
                if (isConvertSuccess)
                {
                    // Waiting has no case, so it shares the empty string returned for unlisted,
                    // unparseable and null values.
                    switch (result)
                    {
                        case MailSendStatus.FailButWaitingForSend: return AppResource.发送失败_等待重发;
                        case MailSendStatus.Sending: return AppResource.发送中___;
                        case MailSendStatus.FailOn550: return AppResource.网络连接失败_请在网络恢复后重试;
                        case MailSendStatus.FailOnMalicious: return AppResource.附件可能是恶意代码_建议删除此邮件_;
                    }
                }
                // A non-null value that did not match a case ends here and returns the same empty
                // text as null.
                return "";
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
