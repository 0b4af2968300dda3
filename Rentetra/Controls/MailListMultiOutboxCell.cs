/*
 * Builds one outbox mail row as a four-row grid. A selection image fills the first column, and a
 * narrow second column holds the read and answer icons. The third and fourth columns hold the
 * sender line with its security badges and the date, the subject with attachment and star icons, a
 * send status line and a summary. Every value comes from a one-way binding to a property of the
 * cell's binding context, mostly through a converter. The cell keeps no state of its own and has
 * no event handlers.
 */
using Xamarin.Forms;

namespace Rentetra.Controls
{
    /// <summary>
    /// Has no fields of its own. The same cell shape serves any item that exposes the bound
    /// property names, such as IsSelected, SendStatus and MailSummary.
    /// </summary>
    public class MailListMultiOutboxCell : ViewCell
    {
        public MailListMultiOutboxCell() : base()
        {
            var selectImg = new Image()
            {
               VerticalOptions = LayoutOptions.Center,

            };
            // Selection is bound to IsSelected rather than toggled here, and the converter turns
            // it into an image. The grid placement below stretches this image over all four rows
            // of the first column.
            selectImg.SetBinding(Image.SourceProperty, new Binding("IsSelected",
                 BindingMode.OneWay, new MailSelectConverter()));

            var readStatusImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 14,
            };
            // Goes in the 15-wide second column of the first row, and WidthRequest 14 keeps it
            // inside that column.
            readStatusImg.SetBinding(Image.SourceProperty, new Binding("ReadStatus",
                 BindingMode.OneWay, new MailReadStatusConverter()));

            var fromLab = new Label()
            {
                FontSize = 15,
                TextColor = Color.FromHex("#20824F"),
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold,

            };
            // Tail truncation cuts a long nickname at its end. The label shares a horizontal stack
            // with the badges inside the star-width third column.
            fromLab.SetBinding(Label.TextProperty, new Binding("MailNickName",
                BindingMode.OneWay, new MailFromConverter()));

            var encImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 16,
                Source = Helper.CommonHelper.GetImageSource("encrypt.png"),
            };
            // The encrypt.png source set above is only the initial value. Once a binding context
            // is set, this binding overwrites Source with whatever the converter derives from
            // ResolveResult.
            encImg.SetBinding(Image.SourceProperty, new Binding("ResolveResult",
                               BindingMode.OneWay, new MailResolveResultDecryptConverter()));


            var signImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 16,
                Source = Helper.CommonHelper.GetImageSource("signature.png"),
            };
            // As with the encryption badge, the signature.png default is replaced by the
            // converter's result for BindingResolveResult.
            signImg.SetBinding(Image.SourceProperty, new Binding("BindingResolveResult",
                  BindingMode.OneWay, new MailResolveResultSignConverter()));

            var timestampImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 16,
                Source = Helper.CommonHelper.GetImageSource("T.png"),
            };
            // Unlike the two badges above, this badge keeps its fixed T.png source, and the
            // binding only switches its visibility from TsaStatus.
            timestampImg.SetBinding(VisualElement.IsVisibleProperty, new Binding("TsaStatus",
                BindingMode.OneWay, new MailTimeStampTokenConverter()));

            var certImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 16,
            };
            // Has no default source, so it shows nothing until CertLevelConverter yields an image
            // for BingCertLevel.
            certImg.SetBinding(Image.SourceProperty, new Binding("BingCertLevel",
                BindingMode.OneWay, new CertLevelConverter()));

            //第一行图标
            var img1Layout = new StackLayout()
            {
                Margin = 0,
                Padding = 0,
                Spacing = 3,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    fromLab,
                    encImg,
                    signImg,
                    timestampImg,
                    certImg,

                }
            };

            // Goes in the auto-width last column, so that column grows to the formatted date's
            // width, and End alignment keeps the text flush right.
            var dateLabel = new Label()
            {
                FontSize = 14,
                TextColor = Color.FromHex("#3EB678"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
            };
            dateLabel.SetBinding(Label.TextProperty, new Binding("MailDate",
                   BindingMode.OneWay, new MailDateConverter()));

            var AnswerImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 14,
            };
            // Shares the 15-wide second column with the read status icon, one row lower.
            AnswerImg.SetBinding(Image.SourceProperty, new Binding("AnswerStatus",
                   BindingMode.OneWay, new MailAnswerStatusConverter()));

            var subjectLab = new Label()
            {
                FontSize = 14,
                TextColor = Color.FromHex("#323232"),
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            // Bound with the default mode and no converter, so the Subject value is shown as is.
            subjectLab.SetBinding(Label.TextProperty, new Binding("Subject"));

            var accessoryImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 16,
                Source = Helper.CommonHelper.GetImageSource("accessory.png"),
            };
            // Bound directly to HasAttachment, unlike the star icon beside it, whose visibility
            // goes through MailImportanceConverter.
            accessoryImg.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAttachment"));

            var collectImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 16,
                Source = Helper.CommonHelper.GetImageSource("star.png"),
            };
            collectImg.SetBinding(VisualElement.IsVisibleProperty, new Binding("StarMail",
             BindingMode.OneWay, new MailImportanceConverter()));

            var acImgStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 3,
                Children =
                {
                    accessoryImg,
                    collectImg,
                },
            };

            var SendStatusImg = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 14,
            };
            // SendStatus drives four bindings in this cell: this icon, the colour and text of the
            // label below, and the visibility of the whole status line.
            SendStatusImg.SetBinding(Image.SourceProperty, new Binding("SendStatus",
                                BindingMode.OneWay, new MailSendStatusImgConverter()));

            var statusTextLab = new Label
            {
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            statusTextLab.SetBinding(Label.TextColorProperty, new Binding("SendStatus",
                             BindingMode.OneWay, new MailSendStatusColorConverter()));
            statusTextLab.SetBinding(Label.TextProperty, new Binding("SendStatus",
                           BindingMode.OneWay, new MailSendStatusTextConverter()));

            var sendStatusView = new StackLayout()
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    SendStatusImg,
                    statusTextLab,
                },
            };
            // When the converter hides this stack, row 2 keeps its fixed height of 23, so the
            // other rows do not shift.
            sendStatusView.SetBinding(VisualElement.IsVisibleProperty, new Binding("SendStatus",
                BindingMode.OneWay, new MailSendStatusTipVisibleConverter()));

            // Constructed with 2, and the row it goes in is 46 high, twice the 23 of the other
            // rows.
            var summary1Label = new Renderers.MailListLabel(2)
            {
                FontSize = 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
            };
            summary1Label.SetBinding(Label.TextProperty, new Binding("MailSummary",
                  BindingMode.OneWay, new MailDetailConverter()));
            // Rows of 23, 23, 23 and 46 plus 12 top and bottom padding make the row 139 high. The
            // columns are 24 and 15 wide, then a star column taking the remaining width, then an
            // auto column sized to its content.
            var layout = new Grid()
            {
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(10, 12, 10, 12),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(23) },
                    new RowDefinition { Height = new GridLength(23) } ,
                    new RowDefinition { Height = new GridLength(23) } ,
                    new RowDefinition { Height = new GridLength(46) } ,
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(24) },
                    new ColumnDefinition { Width = new GridLength(15) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
            };

            // The three-argument Children.Add takes a column and a row. The four-argument form
            // further down takes left, right, top and bottom, with right and bottom exclusive.
            layout.Children.Add(readStatusImg, 1, 0);
            layout.Children.Add(img1Layout, 2, 0);
            layout.Children.Add(dateLabel, 3, 0);
            layout.Children.Add(AnswerImg, 1, 1);
            layout.Children.Add(subjectLab, 2, 1);
            layout.Children.Add(acImgStackLayout, 3, 1);
            // Covers column 0 and rows 0 to 3, since the end indices 1 and 4 are exclusive.
            layout.Children.Add(selectImg, 0, 1, 0, 4);
            // Columns 2 to 4 exclusive span both the star and the auto column, so the status line
            // in row 2 runs under the subject and the icons.
            layout.Children.Add(sendStatusView, 2, 4, 2, 3);
            // Uses the same two-column span in the 46-high last row.
            layout.Children.Add(summary1Label, 2, 4, 3, 4);
            View = layout;
        }
    }
}
