/*
 * Shows one contact group row: a fixed group icon, the bound nickname and mail address, and a view
 * button. Clicking the button resolves the row's ContactModel to a ContactInfo by relation id and
 * then to a group. It then pushes a GroupShow page onto the hosting list's navigation stack. Any
 * lookup or navigation check that fails ends the handler without a message.
 */
using Xamarin.Forms;
using Branenor.Portable.Model;
using Branenor.Portable.Business;
using System;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Res;
using Rentetra.Helper;

namespace Rentetra.Controls
{
    /// <summary>
    /// 新来往联系人列表visual cell
    /// </summary>
    public class NewGroupCell : ViewCell
    {
        /// <summary>
        /// 初始化<see cref="NewGroupCell"/>类
        /// </summary>
        public NewGroupCell() : base()
        {
            // The icon is not bound, so every row shows the same group picture.
            var Img = new Image()
            {
                HeightRequest = 40,
                WidthRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = CommonHelper.GetImageSource("group_icon.png"),
            };

            var NickNameLabel = new Label()
            {
                HeightRequest = 30,
                TextColor = Color.FromRgb(68, 68, 68),
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent
            };
            // Name and address sit in 30-high rows of the middle column. The name aligns to the
            // bottom of its row and the address to the top, so the two lines meet near the middle.
            NickNameLabel.SetBinding(Label.TextProperty, "NickName");

            var MailAddressLabel = new Label()
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Fill,
                TextColor = Color.FromRgb(68, 68, 68),
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };
            MailAddressLabel.SetBinding(Label.TextProperty, "MailAddress");

            var ViewBtn = new Button()
            {
                HeightRequest = 30,
                FontSize = 10,
                Text = AppResource.查看,
                TextColor = Color.FromRgb(68, 68, 68),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("#F0F0F0")
            };
            // The button has no command. The handler reads the row's data from the BindingContext
            // the button inherits from the cell.
            ViewBtn.Clicked += ViewBtn_Clicked;

            // Two 30-high rows plus padding of 5 make the row 70 high. Columns are 50 for the
            // icon, the remaining width for the text and 60 for the button.
            var Grid = new Grid
            {
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 5,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(30) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(60) }
                }
            };
            // Icon and button each span both rows, because the right and bottom indices are
            // exclusive.
            Grid.Children.Add(Img, 0, 1, 0, 2);
            Grid.Children.Add(NickNameLabel, 1, 0);
            Grid.Children.Add(MailAddressLabel, 1, 1);
            Grid.Children.Add(ViewBtn, 2, 3, 0, 2);

            View = Grid;
        }

        /// <summary>
        /// 查看按钮事件处理
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void ViewBtn_Clicked(object sender, EventArgs e)
        {
            // Stops if there is no button, no ContactModel or an empty mail address.
            var button = sender as Button;
            var target = button?.BindingContext as ContactModel;
            if (string.IsNullOrEmpty(target?.MailAddress))
            {
                return;
            }

            ContactInfo result = null;
            var contactBLL = BusinessFactory.GetInstance<ContactBLL>();
            // Without a RelationId no lookup is made and result stays null, which also ends the
            // handler below.
            if (!string.IsNullOrEmpty(target.RelationId))
            {
                result = contactBLL.GetByGroupId(target.MailAccount, target.RelationId);
            }

            if (result == null)
            {
                return;
            }

            // Walks from the button to the grid, to this cell, to the list view. If the cell is
            // not hosted in a ListView, the cast gives null and nothing opens.
            var parentNav = (button?.Parent?.Parent?.Parent as ListView)?.Navigation;
            if (parentNav == null)
            {
                return;
            }

            // Returns early when the helper turns down navigation to GroupShow on this stack.
            if (!PageNavigationHelper.CheckWhetherNavigation(parentNav, typeof(Views.GroupShow)))
            {
                return;
            }

            var branenorGroupBLL = BusinessFactory.GetInstance<BranenorGroupBLL>();
            // The group is looked up by the RelationId stored on the ContactInfo, not the one on
            // the clicked model.
            var group = branenorGroupBLL.GetById(result.RelationId);
            Views.GroupShow page = new Views.GroupShow(group, false, null);
            parentNav.PushAsync(page);
        }
    }
}
