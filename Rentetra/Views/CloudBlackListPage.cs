/*
 * Shows the cloud blacklist entries of one mail account as text cells bound to each entry's Key,
 * and lets the user delete one entry. Tapping a row stores that entry as the current selection.
 * The toolbar delete button then asks for confirmation through CustomAlertDialog, and on confirm
 * the entry is removed through AntiSpamHelper. After a successful delete the selection is cleared
 * and ReloadData fetches the list again, which also decides whether the list and the toolbar are
 * shown.
 */
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using System;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class CloudBlackListPage : ContentPage
    {
        private CommonListView _listView;
        private MailAccountModel _mailAccountModel;
        /// <summary>
        /// The last tapped row; null until a row is tapped, and null again after a successful
        /// delete.
        /// </summary>
        private BlackEmaillist _blackListInfo;

        private string _yunblacklistStr = Branenor.Portable.Res.AppResource.云端黑名单;
        private string _addStr = Branenor.Portable.Res.AppResource.新增;
        private string _editStr = Branenor.Portable.Res.AppResource.编辑;
        private string _deleteStr = Branenor.Portable.Res.AppResource.删除;
        private string _saveStr = Branenor.Portable.Res.AppResource.保存;
        private string _confirmStr = Branenor.Portable.Res.AppResource.确定;
        private string _cancelStr = Branenor.Portable.Res.AppResource.取消;

        public CloudBlackListPage(MailAccountModel mailAccountModel)
        {
            this._mailAccountModel = mailAccountModel;
            Title = Branenor.Portable.Res.AppResource.云端黑名单;
            // This toolbar item is cleared straight away by ReloadData below and is restored only
            // if the account has at least one entry.
            InitAllToolBar();
            // Hidden until ReloadData finds at least one entry. Nothing sets it back to false, so
            // after the last entry is deleted the list stays visible but empty while the toolbar
            // is removed.
            _listView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(TextCell)),
                HasUnevenRows = true,
                IsVisible = false
            };
            _listView.ItemTemplate.SetBinding(TextCell.TextProperty, new Binding("Key"));
            _listView.ItemTapped += ListView_ItemTapped;
            StackLayout layout = new StackLayout()
            {
                Padding = 5,
                BackgroundColor = Color.FromHex("F4F4F4"),
                Children = { _listView }
            };
            Content = layout;
            ReloadData();
        }

        private void InitAllToolBar()
        {
            var toolbarItemDelete = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("delete_new.png"),
                Order = ToolbarItemOrder.Primary,
                Text = _deleteStr
            };
            toolbarItemDelete.Clicked += ToolbarItemDelete_Clicked;
            ToolbarItems.Add(toolbarItemDelete);
        }

        private void ToolbarItemDelete_Clicked(object sender, EventArgs e)
        {
            // With no row tapped, the HUD shows a prompt and Dismiss is called immediately after
            // it.
            if (_blackListInfo == null)
            {
                HUD.Instance.Show(Branenor.Portable.Res.AppResource.请选择一条记录, false);
                HUD.Instance.Dismiss(false);
            }
            else
            {
                // Delete runs only on confirmation and reads _blackListInfo at that moment; the
                // dialog shows the selected entry's Key.
                CustomAlertDialog.Instance.ShowCustomDialog(this, Delete, null, _deleteStr, _confirmStr, _cancelStr,
                    _blackListInfo.Key, false);
            }

        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            _blackListInfo = e.Item as BlackEmaillist;
        }

        private void Delete()
        {
            // If the call returns false, the selection and the displayed list are left unchanged.
            if (AntiSpamHelper.DeleteCloulBalck(_mailAccountModel.MailAccount, _blackListInfo.Key))
            {
                _blackListInfo = null;
                ReloadData();
            }
        }

        private void ReloadData()
        {
            // The toolbar is cleared first so repeated reloads do not pile up items. The toolbar
            // is rebuilt, and the list shown, only for a non-empty list; a null list counts as empty.
            ToolbarItems.Clear();
            var list = AntiSpamHelper.GetCloudBlackEmailListByAccount(_mailAccountModel.MailAccount);
            _listView.ItemsSource = list;
            if (list != null && list.Count > 0)
            {
                _listView.IsVisible = true;
                InitAllToolBar();
            }
        }
    }
}
