/*
 * Shows a group member's ShowName beside a certificate icon in a fixed 35-unit column. Tapping the
 * icon's container opens a certificate list page for the member's mail address, using the
 * navigation stack of the ListView that hosts the cell.
 */
using System;
using Xamarin.Forms;
using Branenor.Portable.ViewModel;
using Rentetra.Helper;
using Rentetra.Views;

namespace Rentetra.Controls
{
    public class ExchangeGroupShowCell :ViewCell
    {
        public ExchangeGroupShowCell()
        {
            var CretImage = new Image
            {
                 HeightRequest =25,
                 WidthRequest = 25,
                 Margin = 0,
                 HorizontalOptions = LayoutOptions.Center,
                 VerticalOptions = LayoutOptions.Center,
                 Source = CommonHelper.GetImageSource ("SenderEncrypt.png"),
            };
            var stackCert = new StackLayout
            {
                Padding = 5,
                Margin = 0,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Children=
                {
                    CretImage
                }
            };
            // Visibility follows the item's CertNum, so each row shows or hides the tappable icon
            // according to that value.
            stackCert.SetBinding(StackLayout.IsVisibleProperty, new Binding("CertNum"));			
			var nameLabel = new Label()
            {
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("ShowName"));
            var Grid = new Grid
            {
                Margin = 0,
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                     new ColumnDefinition{Width=new GridLength (35,GridUnitType.Absolute)},
                     new ColumnDefinition{Width=GridLength.Auto},
                },
                Children =
                {
                    {stackCert,0,0 },
					{nameLabel ,1,0 }
                }
            };
            View = Grid;

			var tapGesture = new TapGestureRecognizer();
			tapGesture.Tapped += ActionCallBack;
			// The tap is attached to the container rather than the image, so the 5-unit padding
			// around the icon also responds.
			stackCert.GestureRecognizers.Add(tapGesture);
		}
		void ActionCallBack(object sender, EventArgs e)
		{
			var sd = sender as View;
			// Items that are not BranenorGroupMemberModel are ignored.
			if (sd == null || !(sd.BindingContext is BranenorGroupMemberModel))
			{
				return;
			}
			var BranenorGroupMemberModel = sd.BindingContext as BranenorGroupMemberModel;
			// Three levels up: the container's parent is the grid, the grid's parent is this cell
			// and the cell's parent is the ListView; if that nesting changes, this yields null and
			// the tap does nothing.
			var Navigation = (sd.Parent?.Parent?.Parent as ListView)?.Navigation;
			if (Navigation == null)
			{
				return;
			}
			// The page is pushed only when PageNavigationHelper.CheckWhetherNavigation approves
			// this stack and page type.
			if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(PublicCertListPage)))
			{
   				Navigation.PushAsync(new PublicCertListPage(BranenorGroupMemberModel.MailAddress));
			}
		}
	}
}
