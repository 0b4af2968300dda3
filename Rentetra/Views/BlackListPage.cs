/*
 * Shows one mail account's blacklist entries, loaded through AntiSpamHelper by the account's
 * MailAccount, as text cells bound to each entry's Key. Tapping a row stores it as the selection
 * that Edit and Delete act on, while Add needs no selection. Each toolbar action opens a
 * CustomAlertDialog whose callback runs Save, Update or Delete. When the helper call returns true,
 * the selection is cleared and ReloadData refreshes both the list and the toolbar. The constructor
 * must create _listView before calling ReloadData, because ReloadData assigns its ItemsSource.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Branenor.Portable.Model;
using Rentetra.Helper;
using Rentetra.Renderers;
using Rentetra.Dependencies;
using Branenor.Portable.ViewModel;
namespace Rentetra.Views
{
    /// <summary>
    /// Lists one account's blacklisted addresses and domains. The toolbar offers Add only when the
    /// list is empty, and Delete, Edit and Add otherwise.
    /// </summary>
    public class BlackListPage : ContentPage
    {
        CommonListView _listView;
        MailAccountModel _mailAccountModel;
        /// <summary>
        /// The row last tapped. Edit and Delete act on it, and it is cleared after a successful
        /// save or delete.
        /// </summary>
        BlackEmaillist _blackListInfo;

        /// <summary>
        /// Localised labels read once in the constructor and reused as dialog titles and button
        /// captions.
        /// </summary>
        readonly string _blacklistStr;
        readonly string _addStr;
        readonly string _editStr;
        readonly string _deleteStr;
        readonly string _saveStr;
        readonly string _confirmStr;
        readonly string _cancelStr;
        public BlackListPage(MailAccountModel mailAccountModel)
        {
            _blacklistStr = Branenor.Portable.Res.AppResource.黑名单;
            _addStr = Branenor.Portable.Res.AppResource.新增;
            _editStr = Branenor.Portable.Res.AppResource.编辑;
            _deleteStr = Branenor.Portable.Res.AppResource.删除;
            _saveStr = Branenor.Portable.Res.AppResource.保存;
            _confirmStr = Branenor.Portable.Res.AppResource.确定;
            _cancelStr = Branenor.Portable.Res.AppResource.取消;

            _mailAccountModel = mailAccountModel;
            Title = Branenor.Portable.Res.AppResource.黑名单;
            // The toolbar built here is cleared and rebuilt by the ReloadData call at the end of
            // the constructor.
            InitAllToolBar();

            // RecycleElement makes the list reuse cells while scrolling, so each cell's text comes
            // only from its binding.
            _listView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate=new DataTemplate(typeof(TextCell)),
                HasUnevenRows = true
            };
            // Setting the binding on the template makes every TextCell it creates show its item's
            // Key.
            _listView.ItemTemplate.SetBinding(TextCell.TextProperty, new Binding("Key"));
            _listView.ItemTapped += ListView_ItemTapped;

            var layout = new StackLayout
            {
                Padding = new Thickness(5),
                BackgroundColor = Color.FromHex("F4F4F4"),
                Children = { _listView }
            };

            Content = layout;
            ReloadData();
        }


        /// <summary>
        /// Not called here, and adds only the Delete item.
        /// </summary>
        void InitPartToolBar()
        {
            var deleteItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("delete_new.png"),
                Order = ToolbarItemOrder.Primary,
                Text = Branenor.Portable.Res.AppResource.删除
            };
            this.ToolbarItems.Add(deleteItem);
            deleteItem.Clicked += ToolbarItemDelete_Clicked;
        }

        /// <summary>
        /// ReloadData uses this when the account has no entries, so Add is the only toolbar item.
        /// </summary>
        void AddPartToolBar()
        {
            var addItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("add.png"),
                Order = ToolbarItemOrder.Primary,
                Text = Branenor.Portable.Res.AppResource.新增
            };
            this.ToolbarItems.Add(addItem);
            addItem.Clicked += ToolbarItemAdd_Clicked;
        }

        /// <summary>
        /// Builds a new item and removes that one, so an item that is already on the toolbar is
        /// never matched by this call.
        /// </summary>
        void RemoveEditToolBar()
        {
            var editItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("edit_contact.png"),
                Order = ToolbarItemOrder.Primary,
                Text = Branenor.Portable.Res.AppResource.编辑
            };
            this.ToolbarItems.Remove(editItem);
        }

        void InitAllToolBar()
        {

            var deleteItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("delete_new.png"),
                Order = ToolbarItemOrder.Primary,
                Text = Branenor.Portable.Res.AppResource.删除
            };
            var editItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("edit_contact.png"),
                Order = ToolbarItemOrder.Primary,
                Text = Branenor.Portable.Res.AppResource.编辑
            };
            var addItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("add.png"),
                Order = ToolbarItemOrder.Primary,
                Text = Branenor.Portable.Res.AppResource.新增
            };

            // Items appear in the order they are added: Delete, Edit, then Add.
            this.ToolbarItems.Add(deleteItem);
            this.ToolbarItems.Add(editItem);
            this.ToolbarItems.Add(addItem);

            // Each Clicked handler is attached to a fresh item, and ReloadData clears the toolbar
            // before it builds new items.
            addItem.Clicked += ToolbarItemAdd_Clicked;
            editItem.Clicked += ToolbarItemEdit_Clicked;
            deleteItem.Clicked += ToolbarItemDelete_Clicked;
        }

        private void ToolbarItemDelete_Clicked(object sender, EventArgs e)
        {
            if (_blackListInfo == null)
            {
                Rentetra.Dependencies.HUD.Instance.Show(Branenor.Portable.Res.AppResource.请选择一条记录, false);
                // The hint is shown and dismissed straight away.
                Rentetra.Dependencies.HUD.Instance.Dismiss(false);
                return;
            }
            // Delete is passed as the callback for the confirm button. The selected key is the
            // dialog's text, so the user sees which entry will be removed.
            CustomAlertDialog.Instance.ShowCustomDialog(this, Delete, null, _deleteStr, _confirmStr, _cancelStr, _blackListInfo.Key,false);
        }

        private void ToolbarItemEdit_Clicked(object sender, EventArgs e)
        {
            if (_blackListInfo == null)
            {
                Rentetra.Dependencies.HUD.Instance.Show(Branenor.Portable.Res.AppResource.请选择一条记录, false);
                Rentetra.Dependencies.HUD.Instance.Dismiss(false);
                return;
            }
             // The edit dialog is prefilled with the selected key. The callback's second argument
             // is ignored.
             CustomAlertDialog.Instance.TrashSeettingDialog(
                (t, s) => Update(t), null,
                _editStr, null, _blackListInfo.Key,
                _saveStr, _cancelStr, false, true, true, true);
        }

        private void ToolbarItemAdd_Clicked(object sender, EventArgs e)
        {
            // The Add dialog gets this placeholder in the argument where the Edit dialog passes
            // the current key.
            var placeholder = Branenor.Portable.Res.AppResource.邮箱_域名;
            var isHasEntryTitle = true;
            var isShowEntryCharacterLimitHint = true;
            CustomAlertDialog.Instance.TrashSeettingDialog(
                (t, s) => Save(t), null,
                _addStr, null, placeholder,
                _saveStr, _cancelStr, true, isHasEntryTitle, isHasEntryTitle, isShowEntryCharacterLimitHint);
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The `as` cast gives null for any item that is not a BlackEmaillist, and Edit and
            // Delete then show the select-a-record hint instead.
            _blackListInfo = e.Item as BlackEmaillist;
        }

        private void Save(string key)
        {
            if (AntiSpamHelper.SaveBlackList(_mailAccountModel.MailAccount, key.Trim().ToLowerInvariant(), null))
            {
                _blackListInfo = null;
                ReloadData();
            }
        }
        private void Update(string key)
        {
            // Replaces the selected key with the normalised new one. The selection is cleared
            // afterwards, since it still refers to the old key.
            if (AntiSpamHelper.UpdateBlackList(_mailAccountModel.MailAccount, key.Trim().ToLowerInvariant(), _blackListInfo.Key))
            {
                _blackListInfo = null;
                ReloadData();
            }
        }

        private void Delete()
        {
            // The stored key is passed as it is, without trimming or lower-casing, so it matches
            // the value the list was loaded with.
            if (AntiSpamHelper.DeltedBlackList(_mailAccountModel.MailAccount, _blackListInfo.Key))
            {
                _blackListInfo = null;
                ReloadData();
            }
        }

        /// <summary>
        /// Clears the toolbar and rebuilds it from the reloaded list, so items are never
        /// duplicated. A null or empty list leaves only Add.
        /// </summary>
        private void ReloadData()
        {
            this.ToolbarItems.Clear();
            // The list is fetched again after each change, so the view shows the helper's current
            // state rather than an edited local copy.
            var listBlackList = AntiSpamHelper.GetBlackEmailListByAccount(_mailAccountModel.MailAccount);
            _listView.ItemsSource = listBlackList;
            this.ToolbarItems.Clear();
            // With three entries the full Delete, Edit, Add toolbar is built. With none, or with a
            // null result, only Add is built.
            if (listBlackList != null && listBlackList.Count > 0)
            {
                InitAllToolBar();
                return;
            }
            AddPartToolBar();
        }
    }
}
