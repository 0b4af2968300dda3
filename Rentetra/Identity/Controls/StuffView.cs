/*
 * A vertical block for one photo slot, made of a title row, a bordered frame with a
 * tap-to-photograph prompt, and a grey description line. The constructor builds the views, wires
 * the taps and then fills the text, in that order because the later steps use views that InitView
 * creates. Taps on the prompt raise SheetAdd and taps on the picture raise SheetShow, each with
 * the picture view and the PicInfo given to the constructor. The view never loads or shows a
 * picture itself, so that is left to whoever handles these actions.
 */
using System;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Identity.Dependencies;
using Rentetra.Identity.Renderers;
using Branenor.Portable.Res;
using Xamarin.Forms;

using Branenor.Portable.Model;


using TabControl = Xamarin.Forms.TabbedPage;


namespace Rentetra.Identity.Controls
{
    /// <summary>
    /// 部门员工界面
    /// </summary>
    public class StuffView : StackLayout
    {
        double horizontalPadding = 20;
        /// <summary>
        /// The field initializer reads App.ScreenDipWidth when the view is created; subtracting 40
        /// matches the 20-point padding on each side, so a 400-wide screen gives a 360-wide picture
        /// column.
        /// </summary>
        double ImageWidth = App.ScreenDipWidth - 40;

        private Label _headerTitle;
        /// <summary>
        /// Right-aligned header text that starts hidden; nothing in this class shows it or sets its
        /// text.
        /// </summary>
        private Label _headerTip;

        private Label _addLabel;
        /// <summary>
        /// Vertical stack of the camera icon and the 点击拍照 text, and the tap target for adding a
        /// picture.
        /// </summary>
        private StackLayout _addLayout;
        /// <summary>
        /// Picture view laid over the prompt. It starts hidden and can only be reached from outside
        /// through the SheetAdd and SheetShow arguments.
        /// </summary>
        private Image _imgPic;
        
        private CustomFrame _bodyFrame;

        private Label _footLabel;


        /// <summary>
        /// Public fields that the owner assigns after construction. The tap handlers read them when
        /// the tap happens, so a late assignment still works and a null one ignores the tap.
        /// </summary>
        public Action<Xamarin.Forms.Image, PicInfo> SheetAdd;
        public Action<Xamarin.Forms.Image, PicInfo> SheetShow;

        public StuffView(string tilte, string description, PicInfo picInfo)
        {
            InitView();
            AddapGestureRecognize(picInfo);
            InitData(tilte, description);
        }

        private void InitView()
        {
            _headerTitle = new Label
            {
                FontSize = 14,
                Margin = 0,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.CharacterWrap,
                TextColor = Color.Black
            };
            _headerTip = new Label
            {
                FontSize = 14,
                Margin = 0,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.CharacterWrap,
                TextColor = Color.FromHex("3bb777"),
                IsVisible = false
            };
            var headerLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            headerLayout.Children.Add(_headerTitle);
            headerLayout.Children.Add(_headerTip);


            _addLayout = new StackLayout
            {
                Padding = 0,
                Margin = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            var addImg = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 30,
                HeightRequest = 30,
                Source = CommonHelper.GetImageSource("camera.png")
            };
            _addLabel = new Label
            {
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.CharacterWrap,
                Margin = new Thickness(5, 0, 5, 0),
                TextColor = Color.FromHex("3bb777")
            };
            _addLayout.Children.Add(addImg);
            _addLayout.Children.Add(_addLabel);



            _imgPic = new Image
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit,
                IsVisible = false
            };
            // Single-cell grid with a fixed height of 200 and a column as wide as ImageWidth, so
            // the frame keeps its size whether it shows the prompt or a picture.
            var grid = new Grid
            {
                Margin = 0,
                Padding = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = 200,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = ImageWidth}
                }
            };
            grid.Children.Add(_addLayout, 0, 0);
            // Both views share cell 0,0; the picture is added second, so it draws over the prompt
            // once it is made visible.
            grid.Children.Add(_imgPic, 0, 0);
            _bodyFrame = new CustomFrame
            {
                Padding = 0,
                Margin = 0,
                CornerRadius = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = grid,
                HasShadow = false,
                BackgroundColor = Color.FromHex("E7FFF2"),
                BorderColor = Color.FromHex("3bb777")

            };

            _footLabel = new Label
            {
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.CharacterWrap,
                TextColor = Color.Gray
            };

            Children.Add(headerLayout);
            Children.Add(_bodyFrame);
            Children.Add(_footLabel);
            // The horizontal padding is horizontalPadding, the same 20 that ImageWidth subtracts
            // twice.
            Padding = new Thickness(horizontalPadding, 10, horizontalPadding, 10);
            Spacing = 10;
        }

        private void AddapGestureRecognize(PicInfo picInfo)
        {
            var headerGesture = new TapGestureRecognizer();
            headerGesture.Tapped += ((sender, e) =>
            {
            });
            _headerTip.GestureRecognizers.Add(headerGesture);

           
            // Passes _imgPic together with the PicInfo captured from the constructor, so one
            // handler can serve several StuffView instances.
            var tapAddGesture = new TapGestureRecognizer();
            tapAddGesture.Tapped += ((sender, e) =>
            {
                SheetAdd?.Invoke(_imgPic, picInfo);
            });
            _addLayout.GestureRecognizers.Add(tapAddGesture);

            var tapShowGesture = new TapGestureRecognizer();
            tapShowGesture.Tapped += ((sender, e) =>
            {
                SheetShow?.Invoke(_imgPic, picInfo);
            });
            _imgPic.GestureRecognizers.Add(tapShowGesture);
        }

        private void InitData(string tilte, string description)
        {
            _headerTitle.Text = tilte;
            // Only the prompt text comes from AppResource; the title and description are shown as
            // given.
            _addLabel.Text = AppResource.点击拍照;
            _footLabel.Text = description;
        }
    }
}
