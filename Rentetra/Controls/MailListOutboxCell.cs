/*
 * Builds the outbox mail row as a four-row grid. The top row holds the read state, the sender with
 * security icons, and the date; the next holds the answer state, subject, and attachment and star
 * flags. A send-status line and a mail summary follow. Every value comes from one-way bindings to
 * the mail item, most through a dedicated converter, so the cell keeps no state of its own.
 */
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class MailListOutboxCell : ViewCell
    {
        public MailListOutboxCell()
        {
            Image readImg = new Image
            {
                VerticalOptions = LayoutOptions.Center,
            };
            readImg.WidthRequest = 14;
            // Column 0 is 15 wide, so the 14-wide read and answer icons fit inside it.
            readImg.SetBinding(Image.SourceProperty, new Binding("ReadStatus", BindingMode.OneWay, new MailReadStatusConverter()));
            Label nameLable = new Label
            {
                FontSize = 15,
                TextColor = Color.FromHex("#20824F"),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(0, 0, 10, 0)
            };
            // The sender is shown through MailFromConverter rather than raw, and the right margin
            // of 10 separates it from the icons that follow in the same stack.
            nameLable.SetBinding(Label.TextProperty, new Binding("MailNickName", BindingMode.OneWay, new MailFromConverter()));

            Image secretImg = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            secretImg.HeightRequest = 16;
            secretImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("encrypt.png");
            // A fixed encrypt image is assigned first, then ResolveResult drives Source through
            // its converter; signImg below follows the same pattern with BindingResolveResult.
            secretImg.SetBinding(Image.SourceProperty, new Binding("ResolveResult", BindingMode.OneWay, new MailResolveResultDecryptConverter()));
            Image signImg = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            signImg.HeightRequest = 16;
            signImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("signature.png");
            signImg.SetBinding(Image.SourceProperty, new Binding("BindingResolveResult", BindingMode.OneWay, new MailResolveResultSignConverter()));

            Image timestampImg = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            timestampImg.HeightRequest = 16;
            timestampImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("T.png");
            // Unlike the encrypt and signature icons, this icon keeps a fixed image, and TsaStatus
            // only toggles its visibility.
            timestampImg.SetBinding(Image.IsVisibleProperty, new Binding("TsaStatus", BindingMode.OneWay, new MailTimeStampTokenConverter()));

            Image certImg = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            certImg.HeightRequest = 16;
            // This icon has no fixed image; its source comes only from BingCertLevel through
            // CertLevelConverter.
            certImg.SetBinding(Image.SourceProperty, new Binding("BingCertLevel", BindingMode.OneWay, new CertLevelConverter()));

            // The name and the 16-high icons share one horizontal stack in the star column, 3
            // units apart, so a long name is tail-truncated beside them.
            StackLayout iconStk = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 3,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Children = { nameLable, secretImg, signImg, timestampImg, certImg }
            };

            Label dateLable = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#3EB678"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End
            };
            // The date sits in the Auto column, so the width of its converted text sets how much
            // room the star column leaves for the name and the subject.
            dateLable.SetBinding(Label.TextProperty, new Binding("MailDate", BindingMode.OneWay, new MailDateConverter()));

            Image statusImg = new Image
            {
                VerticalOptions = LayoutOptions.Center,
            };
            statusImg.WidthRequest = 14;
            statusImg.SetBinding(Image.SourceProperty, new Binding("AnswerStatus", BindingMode.OneWay, new MailAnswerStatusConverter()));
            Label titleLable = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#323232"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            titleLable.SetBinding(Label.TextProperty, new Binding("Subject", BindingMode.OneWay, new MailSubjectConverter()));

            Image attachmentImg = new Image
            {
                VerticalOptions = LayoutOptions.Center,
            };
            attachmentImg.HeightRequest = 16;
            attachmentImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("accessory.png");
            // HasAttachment has no converter, so its value feeds IsVisible directly.
            attachmentImg.SetBinding(Image.IsVisibleProperty, new Binding("HasAttachment"));

            Image starImg = new Image
            {
                VerticalOptions = LayoutOptions.Center,
            };
            starImg.HeightRequest = 16;
            starImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("star.png");
            starImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("star.png");
            // Like the attachment icon, the star keeps a fixed image, and StarMail only decides
            // through MailImportanceConverter whether it is shown.
            starImg.SetBinding(Image.IsVisibleProperty, new Binding("StarMail", BindingMode.OneWay, new MailImportanceConverter()));

            StackLayout functionStk = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 3,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Children = { attachmentImg, starImg }
            };

            Image sendingImg = new Image
            {
                VerticalOptions = LayoutOptions.Center,
            };
            sendingImg.WidthRequest = 14;
            // SendStatus drives four bindings: this icon, the label's color and text below, and
            // the visibility of the whole status line.
            sendingImg.SetBinding(Image.SourceProperty, new Binding("SendStatus", BindingMode.OneWay, new MailSendStatusImgConverter()));
            Label sendStatus = new Label
            {
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            sendStatus.SetBinding(Label.TextColorProperty, new Binding("SendStatus", BindingMode.OneWay, new MailSendStatusColorConverter()));
            sendStatus.SetBinding(Label.TextProperty, new Binding("SendStatus", BindingMode.OneWay, new MailSendStatusTextConverter()));
            StackLayout stateStk = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Children = { sendingImg, sendStatus }
            };
            // Hiding stateStk leaves row 2 empty, but its 23-unit height stays reserved because
            // row heights are fixed.
            stateStk.SetBinding(StackLayout.IsVisibleProperty, new Binding("SendStatus", BindingMode.OneWay, new MailSendStatusTipVisibleConverter()));


            // Row 3 is 46 high, twice the other rows, which gives the summary more space than a
            // single-line row.
            Label contentLable = new Rentetra.Renderers.MailListLabel(2)
            {
                FontSize = 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Fill,
            };
            contentLable.SetBinding(Label.TextProperty, new Binding("MailSummary", BindingMode.OneWay, new MailDetailConverter()));

            // Fixed rows keep the cell height constant: 23 × 3 + 46 = 115, plus 12 top and 12
            // bottom padding, gives 139 units.
            Grid grid = new Grid
            {
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(10, 12, 10, 12),
                RowDefinitions =
                {
                    new RowDefinition{Height = 23},
                    new RowDefinition{Height = 23},
                    new RowDefinition{Height = 23},
                    new RowDefinition{Height = 46}
                },
                ColumnDefinitions =
                {
                    
                    new ColumnDefinition { Width = 15},
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            // Children.Add takes the column before the row, so these three fill row 0 from left to
            // right.
            grid.Children.Add(readImg, 0, 0);
            grid.Children.Add(iconStk, 1, 0);
            grid.Children.Add(dateLable, 2, 0);

            grid.Children.Add(statusImg, 0, 1);
            grid.Children.Add(titleLable, 1, 1);
            grid.Children.Add(functionStk, 2, 1);

            // This overload takes left, right, top and bottom, here columns 1 up to 3 and row 2.
            // The status line therefore spans the star and Auto columns, and column 0 stays empty
            // in rows 2 and 3.
            grid.Children.Add(stateStk, 1, 3, 2, 3);
            grid.Children.Add(contentLable, 1, 3, 3, 4);


            View = grid;
        }

    }
}
