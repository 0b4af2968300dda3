/*
 * Builds one row of a multi-select mail list as a grid with three rows and four columns. Its
 * images and labels are bound to properties of the cell's binding context, mostly through value
 * converters. The first row shows the read status, the sender with encryption, signature,
 * timestamp and certificate-level icons, and the date. The second row shows the reply status, the
 * subject, and the attachment and star marks. The third row holds a two-line summary, and a
 * selection image sits in the first column beside the rows.
 */
using Xamarin.Forms;
using Rentetra.Helper;
using Rentetra.Renderers;
using Branenor.Portable.ViewModel;
using Rentetra.Views;

namespace Rentetra.Controls
{
    /// <summary>
    /// Everything is created and bound in the constructor, and the cell keeps no fields, so each
    /// row's content comes only from its binding context.
    /// </summary>
    public class MailListMultiCell : ViewCell
    {
        
        public MailListMultiCell()
        {
            Image select_Img = new Image { VerticalOptions = LayoutOptions.Center };
            // The converter turns IsSelected into an image source, so selection is shown by
            // swapping the picture in the 24-unit first column.
            select_Img.SetBinding(Image.SourceProperty, new Binding("IsSelected", BindingMode.OneWay, new MailSelectConverter()));
            //邮件是否已读状态
            Image readStatusImg = new Image { VerticalOptions = LayoutOptions.Center, WidthRequest = 14 };
            readStatusImg.SetBinding(Image.SourceProperty, new Binding("ReadStatus", BindingMode.OneWay, new MailReadStatusConverter()));
            //邮件发件人昵称
            Label _from_Lb = new Label
            {
                FontSize = 15,
                TextColor = Color.FromHex("#20824F"),
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold
            };
            // The sender name is bold and tail-truncated because it shares the star column with up
            // to four icons in mail_State.
            _from_Lb.SetBinding(Label.TextProperty, new Binding("MailNickName", BindingMode.OneWay, new MailFromConverter()));
            //签名验证状态图标
            Image mail_Encrypt_Img = new Image { VerticalOptions = LayoutOptions.Center, HeightRequest = 16, Source = CommonHelper.GetImageSource("encrypt.png") };
            // The encrypt.png source set in the initializer is replaced by the converted
            // ResolveResult value once a binding context is applied.
            mail_Encrypt_Img.SetBinding(Image.SourceProperty, new Binding("ResolveResult", BindingMode.OneWay, new MailResolveResultDecryptConverter()));
            Image mail_Signature_Img = new Image { VerticalOptions = LayoutOptions.Center, HeightRequest = 16, Source = CommonHelper.GetImageSource("signature.png") };
            // The signature icon reads BindingResolveResult, a different property from the
            // encryption icon's ResolveResult, and its converter picks the source from that value.
            mail_Signature_Img.SetBinding(Image.SourceProperty, new Binding("BindingResolveResult", BindingMode.OneWay, new MailResolveResultSignConverter()));
            Image mail_TimeStamp_Img = new Image { VerticalOptions = LayoutOptions.Center, HeightRequest = 16, Source = CommonHelper.GetImageSource("T.png") };
            // Unlike the two icons above, the timestamp image keeps its fixed T.png source, and
            // only its visibility follows TsaStatus.
            mail_TimeStamp_Img.SetBinding(Image.IsVisibleProperty, new Binding("TsaStatus", BindingMode.OneWay, new MailTimeStampTokenConverter()));
            Image cloudImg = new Image { VerticalOptions = LayoutOptions.Center, HeightRequest = 16 };
            cloudImg.SetBinding(Image.SourceProperty, new Binding("BingCertLevel", BindingMode.OneWay, new CertLevelConverter()));

            // The icons follow the sender label in a horizontal stack with 3 units between items,
            // and the whole stack sits in the star column of row 0.
            StackLayout mail_State = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 3,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    _from_Lb,
                    mail_Encrypt_Img,
                    mail_Signature_Img,
                    mail_TimeStamp_Img,
                    cloudImg
                }
            };
            //邮件时间
            Label _sendUpDateTime_Lb = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#3EB678"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            // The date is end-aligned so it hugs the right edge of the auto-sized last column.
            _sendUpDateTime_Lb.SetBinding(Label.TextProperty, new Binding("MailDate", BindingMode.OneWay, new MailDateConverter()));

            //邮件是否已回复状态
            Image answerStatusImg = new Image { VerticalOptions = LayoutOptions.Center, WidthRequest = 14 };
            answerStatusImg.SetBinding(Image.SourceProperty, new Binding("AnswerStatus", BindingMode.OneWay, new MailAnswerStatusConverter()));

            //邮件主题
            Label _subject_Lb = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#323232"),
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            _subject_Lb.SetBinding(Label.TextProperty, "Subject");


            //邮件附件/星标标记                
            Image asseccory_Img = new Image { VerticalOptions = LayoutOptions.Center, Source = CommonHelper.GetImageSource("accessory.png"), HeightRequest = 16 };
            // This binding has no converter, so HasAttachment must already be a bool for IsVisible
            // to accept it.
            asseccory_Img.SetBinding(Image.IsVisibleProperty, "HasAttachment");

            Image emailStar_Img = new Image { VerticalOptions = LayoutOptions.Center, Source = CommonHelper.GetImageSource("star.png"), HeightRequest = 16 };
            emailStar_Img.SetBinding(Image.IsVisibleProperty, new Binding("StarMail", BindingMode.OneWay, new MailImportanceConverter()));
            StackLayout mail_Star_StackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 3,
                Children = {
                        asseccory_Img,
                        emailStar_Img
                    }
            };
            //邮件详情
            Label mail_Detail_Lb = new MailListLabel(lineNumber: 2)
            {
                FontSize = 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The summary uses MailListLabel with lineNumber 2, and its 46-unit row equals two
            // 23-unit rows, which matches two lines of text.
            mail_Detail_Lb.SetBinding(Label.TextProperty, new Binding("MailSummary", BindingMode.OneWay, new MailDetailConverter()));

            // Rows are fixed at 23, 23 and 46, so with 12 units of padding above and below, the
            // content is 23+23+46+12+12 = 116 units tall. The columns are 24 units for selection,
            // 15 for status icons, a star column that takes the remaining width, and an auto
            // column sized to the date and the marks.
            Grid mail_Box_Grid = new Grid
            {
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(10, 12, 10, 12),
                RowDefinitions =
                {
                        new RowDefinition { Height = new GridLength(23,GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(23,GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(46,GridUnitType.Absolute) }
                },
                ColumnDefinitions =
                {
                        new ColumnDefinition { Width = new GridLength(24,GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(15,GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Auto}

                }
            };

            // This uses the (view, left, right, top, bottom) form: the selection image covers
            // column 0 from the top row downward, so it sits beside every row.
            mail_Box_Grid.Children.Add(select_Img, 0, 1, 0, 4);
            // The two-number form places a view by (column, row), so the read status goes in
            // column 1 of row 0.
            mail_Box_Grid.Children.Add(readStatusImg, 1, 0);
            mail_Box_Grid.Children.Add(mail_State, 2, 0);
            mail_Box_Grid.Children.Add(_sendUpDateTime_Lb, 3, 0);
            mail_Box_Grid.Children.Add(answerStatusImg, 1, 1);
            mail_Box_Grid.Children.Add(_subject_Lb, 2, 1);
            mail_Box_Grid.Children.Add(mail_Star_StackLayout, 3, 1);
            // With left 2 and right 4, the summary spans columns 2 and 3 in row 2, running under
            // both the subject and the marks. Column 1 stays empty in that row.
            mail_Box_Grid.Children.Add(mail_Detail_Lb, 2, 4, 2, 3);

            View = mail_Box_Grid;

        }

    }
}
