/*
 * Builds a certificate row for a list as a grid of five auto-height rows and four columns. Row 0
 * holds the holder name, a level button and an icon, and row 1 holds a level-detail label that
 * starts hidden and is shown or hidden by the button. Rows 2 to 4 put the selection images and the
 * usage icons in the two narrow left columns, beside label/value pairs for holder, issuer and
 * expiry date. Most visibility is driven by the item's CertOptionUseType through converters.
 * CertManagerLevelConverter turns the bound level into the button's image.
 */
using Branenor.Portable.Helper;
using Branenor.Portable.ViewModel;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.IO;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class CertificateChooseCell : ViewCell
    {
        /// <summary>
        /// Kept as a field because the click handler must reach it after construction to flip its
        /// visibility.
        /// </summary>
        private Label _certLevelLbl;
        public CertificateChooseCell()
        {
            var holderLabel = new Label
            {
                FontSize = 14,
                Text = "",
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            holderLabel.SetBinding(Label.TextProperty, "Holder");

            var certLevelBtn = new Button
            {
                WidthRequest = 40,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.End,
                Image = new FileImageSource() { File = "" },
                BackgroundColor = Color.White,
            };
            // The button's image comes from CertLevel through CertManagerLevelConverter below, and
            // its visibility comes from CertOptionUseType.
            certLevelBtn.SetBinding(Button.ImageProperty, new Binding("CertLevel", BindingMode.OneWay, new CertManagerLevelConverter()));
            certLevelBtn.SetBinding(VisualElement.IsVisibleProperty, new Binding("CertOptionUseType", BindingMode.OneWay, new CertImageVisibleConverter()));
            certLevelBtn.Clicked += CertLevelBtn_Clicked;

            var zhuxiao_Img = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 40,
            };
            zhuxiao_Img.SetBinding(Image.SourceProperty, new Binding("KmImage", BindingMode.OneWay, new CertKMTypeIconConverter()));

            var verlay_img = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    holderLabel,
                    certLevelBtn,
                    zhuxiao_Img
                }
            };
            _certLevelLbl = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = "",
                TextColor = Color.FromHex("#3ab776"),
                FontSize = 12,
                IsVisible = false
            };
            _certLevelLbl.SetBinding(Label.TextProperty, "CertLevelDetail");
            var CertUse_Img = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = Helper.CommonHelper.GetImageSource("unchecked.png"),
            };
            // CertUse_Img and encryptUse_Img both bind the same CertUse value, each through its
            // own image converter, and each has its own visibility converter on CertOptionUseType.
            CertUse_Img.SetBinding(Image.SourceProperty, new Binding("CertUse", BindingMode.OneWay, new CertSignSlectConverter()));
            CertUse_Img.SetBinding(VisualElement.IsVisibleProperty, new Binding("CertOptionUseType", BindingMode.OneWay, new SelectedSignImgVisibleConvert()));

            var encryptUse_Img = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = Helper.CommonHelper.GetImageSource("unchecked.png"),
            };
            encryptUse_Img.SetBinding(Image.SourceProperty, new Binding("CertUse", BindingMode.OneWay, new CertEncryptSlectConverter()));
            encryptUse_Img.SetBinding(VisualElement.IsVisibleProperty, new Binding("CertOptionUseType", BindingMode.OneWay, new SelectedEncryptImgVisibleConvert()));



            var signIcon_Img = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = Helper.CommonHelper.GetImageSource("signature.png"),

            };
            // Uses the same visibility converter and property as CertUse_Img, so this icon shows
            // and hides together with that selection image. encryptIcon_Img uses
            // EncryptImgVisibleConvert instead of the SelectedEncryptImgVisibleConvert on
            // encryptUse_Img.
            signIcon_Img.SetBinding(Image.IsVisibleProperty, new Binding("CertOptionUseType", BindingMode.OneWay, new SelectedSignImgVisibleConvert()));

            var encryptIcon_Img = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = Helper.CommonHelper.GetImageSource("encrypt.png"),

            };
            encryptIcon_Img.SetBinding(Image.IsVisibleProperty, new Binding("CertOptionUseType", BindingMode.OneWay, new EncryptImgVisibleConvert()));

            var UsageHung_S = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    signIcon_Img,
                    encryptIcon_Img
                }
            };
            var verlay_img2 = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    CertUse_Img,
                    encryptUse_Img
                }
            };

            var ing_holder_ff = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                Text = Branenor.Portable.Res.AppResource.颁发给 + ":",
                FontSize = 12,
            };
            var ing_holder_tt = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            ing_holder_tt.SetBinding(Label.TextProperty, "Holder");
            var ing_issuer_ff = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                Text = Branenor.Portable.Res.AppResource.颁发者 + ":",
                FontSize = 12,
            };
            var ing_issuer_tt = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            ing_issuer_tt.SetBinding(Label.TextProperty, "Issuer");
            var ing_dayin_ff = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                Text = Branenor.Portable.Res.AppResource.到期日 + ":",
                FontSize = 12,
            };
            var ing_dayin_tt = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            // The format string keeps only year, month and day of AfterDate, so any time part is
            // dropped from the display.
            ing_dayin_tt.SetBinding(Label.TextProperty, "AfterDate", BindingMode.Default, null, "{0:yyyy-MM-dd}");

            // Column widths are 40, 40, auto and star, so the value column takes the remaining
            // width, and its labels cut long text at the tail.
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(7),
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition {Height=GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width =40},
                    new ColumnDefinition { Width =40},
                    new ColumnDefinition { Width = GridLength.Auto},
                    new ColumnDefinition { Width = GridLength.Star}
                }
            };

            // Add(view, left, right, top, bottom) uses exclusive right and bottom bounds. Here (0,
            // 4, 0, 1) spans all four columns of row 0.
            grid.Children.Add(verlay_img, 0, 4, 0, 1);
            grid.Children.Add(_certLevelLbl, 0, 4, 1, 2);
            // (0, 1, 2, 5) puts the selection images in column 0 across rows 2 to 4, and the next
            // line puts the usage icons in column 1 across the same rows.
            grid.Children.Add(verlay_img2, 0, 1, 2, 5);
            grid.Children.Add(UsageHung_S, 1, 2, 2, 5);
            ///颁发给
            grid.Children.Add(ing_holder_ff, 2, 2);
            grid.Children.Add(ing_holder_tt, 3, 2);
            ///颁发者
            grid.Children.Add(ing_issuer_ff, 2, 3);
            grid.Children.Add(ing_issuer_tt, 3, 3);
            ///到期日
            grid.Children.Add(ing_dayin_ff, 2, 4);
            grid.Children.Add(ing_dayin_tt, 3, 4);
            View = grid;
        }

        private void CertLevelBtn_Clicked(object sender, EventArgs e)
        {
            _certLevelLbl.IsVisible = !_certLevelLbl.IsVisible;
            // Showing or hiding the label changes the auto height of row 1, so the cell asks its
            // list to measure it again.
            ForceUpdateSize();
        }
    }

    //证书的等级显示
    public class CertManagerLevelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts at 0, and int.TryParse also sets 0 on failure, so a null or non-numeric value
            // is treated as level 0.
            int level = 0;
            if (value != null)
            {
                int.TryParse(value.ToString(), out level);
            }
            var img_str = MailCertHelper.GetCertLevelImageInCache(level);
            // When the cache helper returns "lv0.png", an empty FileImageSource is returned and
            // the button shows no level image. For example, a null CertLevel becomes level 0, and
            // if the helper maps it to "lv0.png" the image stays blank.
            if (img_str != "lv0.png")
            {
                return Helper.CommonHelper.GetImageSource(img_str);
            }
            return new FileImageSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is OneWay, so converting back is never needed.
            throw new NotImplementedException();
        }
    }
}
