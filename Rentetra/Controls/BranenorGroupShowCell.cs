/*
 * Builds a one-row group member cell with a status icon, a tappable certificate column and the
 * member's ShowName, placed in a fixed-width grid. The constructor attaches a tap recognizer on
 * the certificate column to ActionCallBack. That handler reads the tapped view's inherited binding
 * context as a BranenorGroupMemberModel and climbs to the hosting ListView for its Navigation. It
 * then pushes a PublicCertListPage for the member's MailAddress.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.Controls
{
    public class BranenorGroupShowCell : ViewCell
    {
        #region 构造
        public BranenorGroupShowCell()
        {
            Image contactImg = new Image
            {

                HeightRequest = 20,
                WidthRequest = 20,
                Margin = 0,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // GroupStatusConverter shows the to-be-confirmed icon for status 1 and the confirmed
            // icon for anything else.
            contactImg.SetBinding(Image.SourceProperty, new Binding("Status", BindingMode.OneWay, new GroupStatusConverter()));

            Image certImg = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                Margin = 0,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            certImg.Source = Rentetra.Helper.CommonHelper.GetImageSource("SenderEncrypt.png");
            StackLayout CertStk = new StackLayout
            {
                Padding = 5,
                Margin = 0,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Children = { certImg }
            };
            // CertNum shows or hides the whole certificate column, not just the image, so the tap
            // target disappears along with the icon.
            CertStk.SetBinding(Image.IsVisibleProperty, new Binding("CertNum", BindingMode.Default));
            Label name = new Label()
            {
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            name.SetBinding(Label.TextProperty, new Binding("ShowName", mode: BindingMode.Default));

            // Column widths follow their contents: 30 for the 20-wide status icon, and 35 for the
            // certificate stack, which is the 25-wide image plus 5 padding on each side; the name
            // gets an Auto column.
            Grid grid = new Grid
            {
                Margin = 0,
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) }, new ColumnDefinition { Width = new GridLength(35, GridUnitType.Absolute) }, new ColumnDefinition { Width = GridLength.Auto } },
            };
            grid.Children.Add(contactImg, 0, 0);
            grid.Children.Add(CertStk, 1, 0);
            grid.Children.Add(name, 2, 0);

            View = grid;
            var menuTapGesture = new TapGestureRecognizer();
            menuTapGesture.Tapped += ActionCallBack;
            // The recognizer sits on CertStk rather than on certImg, so taps in the stack's
            // padding also trigger it.
            CertStk.GestureRecognizers.Add(menuTapGesture);
        }

        private void ActionCallBack(object sender, EventArgs e)
        {
            var View = sender as View;
            // The stack inherits the cell's binding context, so a tap on a row bound to anything
            // other than a member model is ignored.
            if (View == null || !(View.BindingContext is Branenor.Portable.ViewModel.BranenorGroupMemberModel))
                return;
            var memberModel = View.BindingContext as Branenor.Portable.ViewModel.BranenorGroupMemberModel;
            // Relies on the nesting CertStk, grid, cell, ListView; if that nesting changes, the
            // lookup yields null and the tap does nothing.
            var naviagtion = (View.Parent?.Parent?.Parent as ListView)?.Navigation;

            if (naviagtion == null)
                return;
            // The page is pushed only when the helper approves navigation to PublicCertListPage,
            // and the push is not awaited.
            if (Helper.PageNavigationHelper.CheckWhetherNavigation(naviagtion, typeof(Rentetra.Views.PublicCertListPage)))
            {
                naviagtion.PushAsync(new Rentetra.Views.PublicCertListPage(memberModel.MailAddress));
            }
        }
        #endregion
    }
}
