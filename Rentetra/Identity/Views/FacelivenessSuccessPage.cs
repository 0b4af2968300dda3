/*
 * Shows a confirmation page after an identity submission, with a fixed status image, a headline, a
 * green description and one green button. The constructor picks the headline and description
 * resource strings from the level, builds the controls, then fills them. Pressing the button
 * returns to the root of the navigation stack.
 */
using Rentetra.Views;
using Xamarin.Forms;

namespace Rentetra.Identity.Views
{
    public class FacelivenessSuccessPage : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Readonly, so it can only be set in the constructor; it stays empty until the level check
        /// assigns it, and InitData copies it into the tip label.
        /// </summary>
        readonly string _submitSuccessStr = string.Empty;
        readonly string _submitSuccessDes = string.Empty;
        Image _submitStatusImg;
        Label _tipLabel;
        Label _labelDes;
        Button _btn;

        public FacelivenessSuccessPage(int level, string role, bool isAdmin)
        {
            Title = Branenor.Portable.Res.AppResource.提示;
            // Only level 2 gets the pair of strings for a passed identity check; any other level,
            // including 0 or 1, gets the pair for materials that are uploaded and awaiting review.
            if (level == 2)
            {
                _submitSuccessStr = Branenor.Portable.Res.AppResource.身份认证通过;
                _submitSuccessDes = Branenor.Portable.Res.AppResource.身份认证通过_系统将自动为您安装签名证书;
            }
            else
            {
                _submitSuccessStr = Branenor.Portable.Res.AppResource.材料上传成功_请等待审核;
                _submitSuccessDes = Branenor.Portable.Res.AppResource.材料上传成功_请等待审核_审核通过后将发送邮件到邮箱 + Branenor.Portable.Res.AppResource.请注意查收;
            }

            // InitPage must run first because InitData writes to the image and labels it creates;
            // reversing the calls would dereference null fields.
            InitPage();

            InitData(level, role, isAdmin);
        }

        void InitPage()
        {
            _submitStatusImg = new Image
            {
                HeightRequest = 100,
                WidthRequest = 100,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center
            };


            _tipLabel = new Label
            {
                Margin = 0,
                FontSize = 18,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center
            };

            _labelDes = CreateDescriptionLabel();
            _btn = CreateBtn();

            var layout = new StackLayout
            {
                Padding = new Thickness(20, 30, 20, 0),
                Spacing = 10,
                Margin = 0,
                BackgroundColor = Color.White,
            };

            layout.Children.Add(_submitStatusImg);
            layout.Children.Add(_tipLabel);
            layout.Children.Add(_labelDes);
            layout.Children.Add(_btn);

            Content = layout;

            // The handler is attached once, when the page is built, so each tap makes one
            // navigation call.
            _btn.Clicked += Btn_Clicked;
        }

        Label CreateDescriptionLabel()
        {
            return new Label
            {
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.FromHex("3bb777"),
                Margin = new Thickness(20, 10, 20, 10)
            };
        }

        Button CreateBtn()
        {
            return new Button
            {
                BackgroundColor = Color.FromHex("#3bb777"),
                CornerRadius = Device.RuntimePlatform == Device.Android ? 25 : 20,
                Margin = new Thickness(20, 10, 20, 10),
                BorderColor = Color.FromHex("#3bb777"),
                TextColor = Color.White,
                HeightRequest = 40,
                Text = Branenor.Portable.Res.AppResource.确定
            };
        }

        void Btn_Clicked(object sender, System.EventArgs e)
        {
            // The helper call isn't awaited, so the handler returns before the pop finishes.
            Rentetra.Helper.PageNavigationHelper.PopToRootAsync(Navigation, false, true);
        }

        void InitData(int level, string role, bool isAdmin)
        {
            _submitStatusImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("pay_success.png");
            _tipLabel.Text = _submitSuccessStr;
            // The level goes through string.Format, so a {0} placeholder in the resource text, if
            // it has one, becomes the number, e.g. 2; text with no placeholder is shown unchanged.
            _labelDes.Text = string.Format(_submitSuccessDes, level);
        }

        /// <summary>
        /// Returning false leaves the hardware back button to its default Xamarin.Forms handling
        /// instead of cancelling it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
