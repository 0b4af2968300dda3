/*
 * Lists the locally found encryption-certificate public keys for one mail address, or shows a
 * message label instead when there are none. The list is loaded through CertificateHelper the
 * first time the page appears. Tapping a row parses that item's raw bytes into an X509 certificate
 * with BouncyCastle and opens a CertificateDetails page for it.
 */
using System;
using Branenor.Portable.Helper;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Controls;
using Rentetra.Helper;
using Rentetra.Renderers;
using Org.BouncyCastle.X509;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// 邮箱加密证书公钥列表
    /// </summary>
    public class PublicCertListPage : ClearIOSBackButtonTitlePage
    {
        private readonly CommonListView _listView;

        private readonly Label _label;

        private readonly string _mailAddress;

        /// <summary>
        /// Set on the first OnAppearing so the lookup runs only once, not again when the page
        /// reappears after returning from a details page.
        /// </summary>
        private bool _isInitData;
        /// <summary>
        /// PublicCertListPage
        /// </summary>
        public PublicCertListPage(string mailAddress)
        {
            _mailAddress = mailAddress;
            Title = AppResource.加密证书 + " (" + _mailAddress + ")";
            _label = new Label()
            {
                Text = AppResource.本地机器无法找到有效证书文件,
                FontSize = 14,
                IsVisible = false
            };
            _listView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.White,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(typeof(PublicCertCell)),
                SeparatorColor = Color.Black
            };
            _listView.ItemTapped += _listView_ItemTapped1;
            var stackLayout = new StackLayout
            {
                Padding = 0,
                Margin = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Children =
                {
                    _label,
                    _listView
                }
            };
            Content = stackLayout;
        }
        /// <summary>
        /// 点击事件
        /// </summary>
        private void _listView_ItemTapped1(object sender, ItemTappedEventArgs e)
        {
            // Taps on any item that is not a CertPublicKeyModel are ignored, and the selection is
            // left as it is.
            if (!(e.Item is CertPublicKeyModel))
            {
                return;
            }
            var model = (CertPublicKeyModel)e.Item;
            // The details page is pushed only when CheckWhetherNavigation returns true for
            // CertificateDetails; the selection is cleared in both cases.
            if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(CertificateDetails)))
            {
                var cert = new X509CertificateParser().ReadCertificate(model.Raw);
                Navigation.PushAsync(new CertificateDetails(cert, "encrypt_icon.png"));
            }
            // Removes the selection highlight so the list shows no selected row after a tap.
            _listView.SelectedItem = null;
        }
        /// <summary>
        /// OnAppearing
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_isInitData)
            {
                return;
            }
            // The flag is set before the lookup, so an empty result is not fetched again on later
            // appearances.
            _isInitData = true;
            var list = CertificateHelper.GetCertPublicKeyModelList(_mailAddress);
            // When the list is empty, the label takes the list view's place and ItemsSource is
            // never assigned.
            if (list.Count <= 0)
            {
                _listView.IsVisible = false;
                _label.IsVisible = true;
                return;
            }
            _listView.ItemsSource = list;
        }
    }
}
