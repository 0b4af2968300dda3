/*
 * Builds one list row for a contact: a read-status dot, a round avatar that is either a coloured
 * initial badge or a photo, chosen by Type, the nickname and information text, and two icon
 * buttons. Every visual is filled by bindings on the row's binding context, several through
 * converters. The button handlers climb from the cell content to the hosting ListView and read the
 * ContactModel the button inherits as binding context. They then push either a certificate list
 * page for the contact's mail address or a compose page seeded with the contact.
 */
using System;
using Xamarin.Forms;
using Branenor.Portable;
using Branenor.Portable.ViewModel;
using Rentetra.Helper;
using Rentetra.Renderers;
using Rentetra.Views;

namespace Rentetra.Controls
{
    /// <summary>
    /// 联系人
    /// </summary>
    public class ContactsCell : ContactViewCell
    {
        public ContactsCell()
        {
            // Small 10x10 dot in the first 15-wide column, top row only, whose image comes from
            // IsReadStatus through ReadStatusPhotoConverter.
            ImageCircle readStatus = new ImageCircle
            {
                Margin = new Thickness(5,0,0,0),
                HeightRequest = 10,
                WidthRequest = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill,
            };
            readStatus.SetBinding(Image.SourceProperty, "IsReadStatus", BindingMode.OneWay,new ReadStatusPhotoConverter());
            Label lable = new Label()
            {
                Margin = 0,
                FontSize = 25,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            // A 50x50 frame with CornerRadius 25, half its side, so it draws as a filled circle
            // behind the initials label.
            Frame frame = new Frame
            {
                Margin = 0,
                Padding = 0,
                BackgroundColor = Color.FromHex("#3EB678"),
                HeightRequest = 50,
                WidthRequest=50,
                CornerRadius = 50/2,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Content = lable
            };
            // Frame and photo occupy the same grid cell, so the two Type converters decide which
            // of them shows.
            frame.SetBinding(VisualElement.IsVisibleProperty, "Type", BindingMode.OneWay, new BtnVisableConverter());
            lable.SetBinding(Label.TextProperty, "FirstNameWord");//首尾字母

            ImageCircle photo = new ImageCircle
            {
                Margin = new Thickness(0,0,0,0),
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Aspect = Aspect.Fill,
                IsVisible = false
            };
            photo.SetBinding(VisualElement.IsVisibleProperty, "Type", BindingMode.OneWay, new PhotoVisableConverter());
            // The photo source is also derived from Type, not from a separate image property.
            photo.SetBinding(Image.SourceProperty, "Type", BindingMode.OneWay, new PhotoConverter());

            Label nick = new Label
            {
                HeightRequest = 30,
                TextColor = Color.FromRgb(68, 68, 68),
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Bold nickname sits in the top row; tail truncation keeps long names inside the star
            // column.
            nick.SetBinding(Label.TextProperty, "NickName");//昵称

            Label name = new Label
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromRgb(68, 68, 68),
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                BackgroundColor = Color.Transparent
            };
            // Second row holds the information text, under the nickname in the same column.
            name.SetBinding(Label.TextProperty, "Information");// 邮箱地址或者组成员

            Button btnEncrypt = new Button
            {
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                Image = new FileImageSource() { File = "SenderEncrypt.png" },
                BackgroundColor = Color.Transparent
            };
            // Visibility follows CertNum directly, with no converter, so the certificate button
            // appears or hides per contact.
            btnEncrypt.SetBinding(VisualElement.IsVisibleProperty, new Binding("CertNum"));
            btnEncrypt.Clicked += BtnEncrypt_Clicked;

            Button btnMail = new Button
            {
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                Image = new FileImageSource() { File = "maildefault_act.png" },
                BackgroundColor = Color.Transparent
            };
            // The mail button has no visibility binding and shows on every row.
            btnMail.Clicked += BtnMail_Clicked;

            BoxView line = new BoxView
            {
                HeightRequest = 0.5,
                Color = Color.FromRgb(219, 219, 219),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Two 25-high rows plus 7 padding on each side give the 50-high avatar its full
            // height; columns are dot 15, avatar 50, text taking the rest, buttons 40.
            Grid grid = new Grid
            {
                Padding = new Thickness(7),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(25)},
                    new RowDefinition { Height = new GridLength(25)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(15) },
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(40) }
                }
            };
            //图标
            grid.Children.Add(readStatus, 0, 1, 0, 1);
            // Frame and photo span both rows of column 1; the text sits in column 2 and the
            // buttons stack in column 3.
            grid.Children.Add(frame, 1, 2, 0, 2);
            grid.Children.Add(photo, 1, 2, 0, 2);
            grid.Children.Add(nick, 2, 3, 0, 1);
            grid.Children.Add(name, 2, 3, 1, 2);
            grid.Children.Add(btnEncrypt, 3, 4, 0, 1);
            grid.Children.Add(btnMail, 3, 4, 1, 2);

            // The separator line sits below the grid inside a vertical stack, which becomes the
            // cell's View.
            StackLayout content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Children = { grid, line } 
            };
            View = content;
        }

        /// <summary>
        /// 公钥列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEncrypt_Clicked(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // The content's parent is this cell and the cell's parent is expected to be the
            // ListView, whose Navigation is used for pushing pages.
            Element contactsPage = (View as StackLayout)?.Parent?.Parent;
            if (contactsPage == null || btn==null)
            {
                return;
            }
            // Any other host, such as the cell not yet attached, ends the handler silently.
            if (!(contactsPage is ListView))
            {
                return;
            }

            // The button inherits the row item as its binding context; only ContactModel rows can
            // be handled.
            if (!(btn.BindingContext is ContactModel))
            {
                return;
            }

            var list = (ListView)contactsPage;
            var contact = (ContactModel)btn.BindingContext;
            // The page is pushed only when the helper returns true for PublicCertListPage.
            if (PageNavigationHelper.CheckWhetherNavigation(list.Navigation, typeof(PublicCertListPage)))
            {
                // The certificate list is opened for the contact's mail address.
                list.Navigation.PushAsync(new PublicCertListPage(contact.MailAddress));
            }
        }

        /// <summary>
        /// 邮件
        /// </summary>
        private void BtnMail_Clicked(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // Same lookup as the encrypt handler, but without requiring View to be a StackLayout.
            Element contactsPage = View?.Parent?.Parent;
            // One combined guard: no host, a host that is not a ListView, no button, or a
            // non-ContactModel context all return early.
            if (contactsPage == null || !(contactsPage is ListView) || btn == null || !(btn.BindingContext is ContactModel))
            {
                return;
            }

            var list = (ListView)contactsPage;
            var model = (ContactModel) btn.BindingContext;
            if (PageNavigationHelper.CheckWhetherNavigation(list.Navigation, typeof(WriteEmailPage)))
            {
                // Only mail address, nickname, Type and RelationId are copied into the ContactInfo
                // passed to the compose page.
                var entity = new Branenor.Portable.Model.ContactInfo()
                {
                    MailAddress = model.MailAddress,
                    NickName = model.NickName,
                    Type = model.Type,
                    RelationId = model.RelationId
                };
                list.Navigation.PushAsync(new WriteEmailPage(entity));
            }
        }
    }
}
