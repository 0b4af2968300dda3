/*
 * Shows a mail account's whitelist entries in a list and lets the user add, edit and delete them
 * through toolbar buttons and dialogs. Tapping a row stores that entry in _whiteListInfo, and the
 * edit and delete handlers need it before they open a dialog. Save, Update and Delete send the
 * entered text, trimmed and lowercased, to AntiSpamHelper, and on success they call ReloadData.
 * ReloadData clears every toolbar item, rebinds the list, and rebuilds either the full toolbar or
 * only the add button, depending on whether any entries came back.
 */
using Branenor.Portable.Common;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class WhiteListPage : ContentPage
    {
        CommonListView _whitlistView;
        MailAccountModel _mailAccountModel;
        /// <summary>
        /// Currently selected entry; it stays null until a row is tapped and is reset to null after
        /// a successful save or delete, but not after an update.
        /// </summary>
        Branenor.Portable.Model.WhiteList _whiteListInfo;
        string _whitelistStr;
        string _addStr;
        string _editStr;
        string _deleteStr;
        string _saveStr;
        string _confirmStr;
        string _cancelStr;
        public WhiteListPage(MailAccountModel mailAccountModel)
        {
            _whitelistStr = AppResource.白名单;
            _addStr = AppResource.新增;
            _editStr = AppResource.编辑;
            _deleteStr = AppResource.删除;
            _saveStr = AppResource.保存;
            _confirmStr = AppResource.确定;
            _cancelStr = AppResource.取消;
            _mailAccountModel = mailAccountModel;
            Title = AppResource.白名单;

            // These items are short-lived: the ReloadData call at the end of the constructor
            // clears ToolbarItems and rebuilds them from the loaded data.
            InitAllToolBar();

            // Each row is a plain TextCell whose text is bound to the entry's WhiteName property.
            _whitlistView = new CommonListView(ListViewCachingStrategy.RecycleElement) { ItemTemplate = new DataTemplate(typeof(TextCell)), HasUnevenRows=true};
            _whitlistView.ItemTemplate.SetBinding(TextCell.TextProperty, new Xamarin.Forms.Binding("WhiteName"));

            _whitlistView.ItemTapped += _whitlistView_ItemTapped;

            StackLayout slGrid = new StackLayout();
            slGrid.Padding = 5;
            slGrid.BackgroundColor = Color.FromHex("F4F4F4");
            slGrid.Children.Add(_whitlistView);
            this.Content = slGrid;

            // This must run after _whitlistView is assigned, because ReloadData sets its
            // ItemsSource.
            ReloadData();
        }

        /// <summary>
        /// Adds a lone delete button wired to the same handler the full toolbar uses.
        /// </summary>
        private void InitPartToolBar()
        {
            ToolbarItem toolbarItemDelete = new ToolbarItem { Icon = (FileImageSource)CommonHelper.GetImageSource("delete_new.png"), Order = ToolbarItemOrder.Primary, Text = AppResource.删除 };
            ToolbarItems.Add(toolbarItemDelete);
            toolbarItemDelete.Clicked += ToolbarItemDelete_Clicked;
        }

        private void AddPartToolBar()
        {
            ToolbarItem toolbarItemAdd = new ToolbarItem { Icon = (FileImageSource)CommonHelper.GetImageSource("add.png"), Order = ToolbarItemOrder.Primary, Text = AppResource.新增 };
            ToolbarItems.Add(toolbarItemAdd);
            toolbarItemAdd.Clicked += ToolbarItemAdd_Clicked;
        }

        /// <summary>
        /// Each call creates new items and attaches handlers, so ToolbarItems must be empty first
        /// or the buttons appear twice; ReloadData clears them for this reason.
        /// </summary>
        private void InitAllToolBar()
        {
            ToolbarItem toolbarItemDelete = new ToolbarItem { Icon = (FileImageSource)CommonHelper.GetImageSource("delete_new.png"), Order = ToolbarItemOrder.Primary, Text = AppResource.删除 };
            ToolbarItem toolbarItemEdit = new ToolbarItem { Icon = (FileImageSource)CommonHelper.GetImageSource("edit_contact.png"), Order = ToolbarItemOrder.Primary, Text = AppResource.编辑 };
            ToolbarItem toolbarItemAdd = new ToolbarItem { Icon = (FileImageSource)CommonHelper.GetImageSource("add.png"), Order = ToolbarItemOrder.Primary, Text = AppResource.新增 };

            ToolbarItems.Add(toolbarItemDelete);
            ToolbarItems.Add(toolbarItemEdit);
            ToolbarItems.Add(toolbarItemAdd);
            toolbarItemAdd.Clicked += ToolbarItemAdd_Clicked;
            toolbarItemEdit.Clicked += ToolbarItemEdit_Clicked;
            toolbarItemDelete.Clicked += ToolbarItemDelete_Clicked;
        }

        private void ToolbarItemDelete_Clicked(object sender, EventArgs e)
        {
            // The HUD message is shown and dismissed at once, so nothing is deleted or edited
            // until a row has been tapped.
            if (_whiteListInfo == null)
            {
                HUD.Instance.Show(AppResource.请选择一条记录, false);
                HUD.Instance.Dismiss(false);
                return;
            }
            // Delete is handed over as the dialog's action, and the selected entry's name is shown
            // in the dialog.
            CustomAlertDialog.Instance.ShowCustomDialog(this, Delete, null, _deleteStr, _confirmStr, _cancelStr, _whiteListInfo.WhiteName, false);
        }

        private void ToolbarItemEdit_Clicked(object sender, EventArgs e)
        {
            if (_whiteListInfo == null)
            {
                HUD.Instance.Show(AppResource.请选择一条记录, false);
                HUD.Instance.Dismiss(false);
                return;
            }
            // Only the first string the dialog returns is used; the current WhiteName is passed in
            // to prefill the dialog.
            CustomAlertDialog.Instance.TrashSeettingDialog(
                   (string t, string s) =>
                   {
                      Update(t);
                   }, null,
               _editStr
               , null
               , _whiteListInfo.WhiteName
               , _saveStr
               , _cancelStr
               , false
               , true
               , true
               , false);
        }

        private void ToolbarItemAdd_Clicked(object sender, EventArgs e)
        {
            string strPlaceholder = AppResource.邮箱_域名;
            bool isVisibleConfirm = true;
            bool isVisibleCancel = false;
            CustomAlertDialog.Instance.TrashSeettingDialog(
                  (string t, string s) =>
                  {
                      Save(t);
                  }, null,
              _addStr
              , null
              , strPlaceholder
              , _saveStr
              , _cancelStr
              , true
              , isVisibleConfirm
              , isVisibleConfirm
              , isVisibleCancel);
        }

        private void _whitlistView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // If the tapped item is not a WhiteList, the as-cast leaves the selection null.
            _whiteListInfo = e.Item as Branenor.Portable.Model.WhiteList;
        }

        private void Save(string key)
        {
            var result = AntiSpamHelper.SaveWhiteList(_mailAccountModel.MailAccount, key.Trim().ToLowerInvariant(), null);
            if (result)
            {
                _whiteListInfo = null;
                ReloadData();
            }
        }

        private void Update(string key)
        {
            // The old WhiteName identifies the entry being replaced by the normalized new key.
            bool result = AntiSpamHelper.UpdateWhiteList(_mailAccountModel.MailAccount, key.Trim().ToLowerInvariant(), _whiteListInfo.WhiteName);
            if (result)
            {
                ReloadData();
            }
        }

        private void Delete()
        {
            // The entry is removed by its WhiteName; on failure the selection is kept so the user
            // can try again.
            bool result = AntiSpamHelper.DeltedWhiteList(_mailAccountModel.MailAccount, _whiteListInfo.WhiteName);
            if (result)
            {
                _whiteListInfo = null;
                ReloadData();
            }
        }

        private void ReloadData()
        {
            // Clearing first keeps the rebuilt toolbar from stacking onto the previous buttons.
            ToolbarItems.Clear();
            var datas = AntiSpamHelper.GetWhiteListByAccount(_mailAccountModel.MailAccount);
            _whitlistView.ItemsSource = datas;
            // A null or empty result leaves only the add button, since there is nothing to edit or
            // delete.
            if (datas != null && datas.Count > 0)
            {
                InitAllToolBar();
            }
            else
            {
                AddPartToolBar();
            }
        }
    }
}
