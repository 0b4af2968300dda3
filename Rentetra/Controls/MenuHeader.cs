/*
 * Builds the header block of a menu as a three-row, two-column grid. The top row holds a green
 * band with a round "Me" badge, a nickname label and a notification icon; the middle row holds an
 * account label and a small drop image; the bottom row holds a green title strip. Callers fill in
 * the text and images through the public label and image properties. On platforms other than iOS,
 * 15 extra units are added to the top band, and therefore to the total height.
 */
using Xamarin.Forms;
namespace Rentetra.Controls
{
    public class MenuHeader : Grid
    {
        /// <summary>
        /// Empty until a caller sets its text; long nicknames are cut at the tail.
        /// </summary>
        public Label NickNameLable { get; set; }
        public Label AccountLabel { get; set; }

        public Image AccountDropImg { get; set; }

        public Label TitleLabel { get; set; }

        /// <summary>
        /// Only the image can be changed from outside; the property always refers to the image
        /// created here.
        /// </summary>
        public Image NoticeImg { get; private set; }
        public MenuHeader()
        {
            Label txt = new Label
            {
                Margin = 0,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 50,
                WidthRequest = 50,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("3bb777"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = "Me",
            };
            // A 50×50 frame with corner radius 25 renders as a circle around the "Me" label.
            Frame headPortrait = new Frame()
            {
                Margin = 0,
                Padding = 0,
                BackgroundColor = Color.White,
                HeightRequest = 50,
                WidthRequest = 50,
                CornerRadius = 25,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Content = txt,
            };

            NickNameLable = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                HeightRequest = 50,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.Transparent,
            };
            NoticeImg = new Xamarin.Forms.Image
            {
                WidthRequest = 25,
                HeightRequest = 25,
                Source="msg_notification_read.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            // The same value pads the top of the green band, enlarges the first row and raises the
            // total height, which keeps all three in step.
            var titleHeight = Device.RuntimePlatform == Device.iOS ? 0 : 15;
            Grid grdHead = new Grid
            {
                Padding = new Thickness(20, titleHeight, 10, 15),
                Margin = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("3bb777"),
                ColumnDefinitions =
        {
            new ColumnDefinition {Width= new GridLength(50)},
            new ColumnDefinition {Width=GridLength.Star },
            new ColumnDefinition {Width=new GridLength(30)}
        }
            };
            grdHead.Children.Add(headPortrait, 0, 0);
            grdHead.Children.Add(NickNameLable, 1, 0);
            grdHead.Children.Add(NoticeImg, 2, 0);

            AccountLabel = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                TextColor = Color.Black,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,

            };

            // No Source is set here, so the image shows nothing until a caller assigns one.
            AccountDropImg = new Image
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15,
                HeightRequest = 15,
            };

            TitleLabel = new Label
            {
                Margin = 0,
                HeightRequest = 40,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White,
                FontSize = 16,

                BackgroundColor = Color.Transparent,
            };
            StackLayout stackLayout = new StackLayout
            {
                Padding = new Thickness(20, 0, 0, 0),
                Margin = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("3bb777"),
                HeightRequest = 40,
            };
            stackLayout.Children.Add(TitleLabel);
            Padding = 0;
            Margin = 0;
            ColumnSpacing = 0;
            RowSpacing = 0;
            BackgroundColor = Color.White;
            // Equals the sum of the row heights: 65 + 30 + 40 = 135, plus titleHeight. For
            // example, 150 on Android and 135 on iOS.
            HeightRequest = 135 + titleHeight;
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition {Width=GridLength.Star },
                new ColumnDefinition {Width=new GridLength(40) }
            };
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition {Height=65 + titleHeight },
                new RowDefinition {Height=30 },
                new RowDefinition {Height=40 }
            };
            // Spans both columns of row 0, so the green band covers the full width.
            Children.Add(grdHead, 0, 2, 0, 1);
            // The account label sits in the star column, and its drop image sits in the 40-unit
            // column beside it.
            Children.Add(AccountLabel, 0, 1);
            Children.Add(AccountDropImg, 1, 1);
            // Spans both columns of the last row, so the title strip fills the full width.
            Children.Add(stackLayout, 0, 2, 2, 3);
        }
    }
}
