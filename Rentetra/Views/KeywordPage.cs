/*
 * Shows the keywords stored for one mail account as a list and lets the user add, edit or delete
 * them through toolbar buttons and dialogs. Tapping a row stores that entry in _blackListInfo,
 * which edit and delete then act on. Each change goes through AntiSpamHelper with the account's
 * MailAccount. After a successful change the selection is cleared and ReloadData fetches the list
 * again and rebuilds the toolbar, so delete and edit only appear while there is at least one
 * keyword.
 */
using System;
using Xamarin.Forms;
using Rentetra.Renderers;
using Rentetra.Helper;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Rentetra.Dependencies;

namespace Rentetra.Views
{
    public class KeywordPage : ContentPage
    {

        /// <summary>
        /// Rows bind their text to each item's Key property.
        /// </summary>
        CommonListView _listView;
        MailAccountModel _mailAccountModel;
        /// <summary>
        /// Current selection: set by a row tap, read by edit and delete, and reset to null after
        /// any successful save, update or delete.
        /// </summary>
        BlackEmaillist _blackListInfo;
        string _addStr;
        string _editStr;
        string _deleteStr;
        string _saveStr;
        string _confirmStr;
        string _keywords;
        string _cancelStr;
        /// <summary>
        /// Every label string is cached before InitAllToolBar runs, because the toolbar items read
        /// these fields when they are built.
        /// </summary>
        public KeywordPage(MailAccountModel mailAccountModel)
        {
            _addStr = AppResource.新增;
            _editStr = AppResource.编辑;
            _deleteStr = AppResource.删除;
            _saveStr = AppResource.保存;
            _confirmStr = AppResource.确定;
            _keywords = AppResource.关键字;
            _cancelStr = AppResource.取消;

            _mailAccountModel = mailAccountModel;
            Title = AppResource.关键字;
            // The full toolbar built here is short-lived: ReloadData at the end of the constructor
            // clears ToolbarItems and rebuilds it to match the loaded list.
            InitAllToolBar();

            _listView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(TextCell)),
                HasUnevenRows = true,
            };
            _listView.ItemTemplate.SetBinding(TextCell.TextProperty, "Key");
            _listView.ItemTapped += ListView_ItemTapped;
            var stackHost = new StackLayout();
            stackHost.Padding = new Thickness(5);
            stackHost.BackgroundColor = Color.FromHex("F4F4F4");
            stackHost.Children.Add(_listView);

            Content = stackHost;

            ReloadData();
        }
        void InitPartToolBar()
        {
            var deleteToolbarItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("delete_new.png"),
                Order = ToolbarItemOrder.Primary,
                Text = _deleteStr,//删除
            };
            ToolbarItems.Add(deleteToolbarItem);
            deleteToolbarItem.Clicked += ToolbarItemDelete_Clicked;
        }

        /// <summary>
        /// Toolbar for an empty list, holding only the add button, since there is nothing to edit
        /// or delete.
        /// </summary>
        void AddPartToolBar()
        {
            var addToolbarItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("add.png"),
                Order = ToolbarItemOrder.Primary,
                Text = _addStr,//新增
            };
            ToolbarItems.Add(addToolbarItem);
            addToolbarItem.Clicked += ToolbarItemAdd_Clicked;
        }

        /// <summary>
        /// Adds delete, edit and add in that order and wires each to its handler; used when the
        /// account has at least one keyword.
        /// </summary>
        void InitAllToolBar()
        {


            var deleteToolbarItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("delete_new.png"),
                Order = ToolbarItemOrder.Primary,
                Text = _deleteStr,//删除
            };

            var editToolbarItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("edit_contact.png"),
                Order = ToolbarItemOrder.Primary,
                Text = _editStr,//编辑
            };
            var addToolbarItem = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("add.png"),
                Order = ToolbarItemOrder.Primary,
                Text = _addStr,//新增
            };
            ToolbarItems.Add(deleteToolbarItem);
            ToolbarItems.Add(editToolbarItem);
            ToolbarItems.Add(addToolbarItem);
            addToolbarItem.Clicked += ToolbarItemAdd_Clicked;
            editToolbarItem.Clicked += ToolbarItemEdit_Clicked;
            deleteToolbarItem.Clicked += ToolbarItemDelete_Clicked;
        }

        void ToolbarItemDelete_Clicked(object sender, EventArgs e)
        {
            // Without a tapped row there is no key to delete, so the user gets a brief notice and
            // no dialog opens.
            if (_blackListInfo == null)
            {

                HUD.Instance.Show(AppResource.请选择一条记录, false);
                HUD.Instance.Dismiss(false);
                return;
            }
            // The selected key is shown in the confirmation dialog, and Delete runs as the
            // callback.
            CustomAlertDialog.Instance.ShowCustomDialog(this, Delete, null, _deleteStr, _confirmStr, _cancelStr, _blackListInfo.Key, false);
        }
        void ToolbarItemEdit_Clicked(object sender, EventArgs e)
        {
            if (_blackListInfo == null)
            {

                HUD.Instance.Show(AppResource.请选择一条记录, false);
                HUD.Instance.Dismiss(false);
                return;
            }
            // The dialog opens with the current key, and the text the user enters is passed to
            // Update.
            CustomAlertDialog.Instance.TrashSeettingDialog((t, s) => { Update(t); }, null, _editStr, null, _blackListInfo.Key, _saveStr, _cancelStr, false, false, false, true);
        }

        void ToolbarItemAdd_Clicked(object sender, EventArgs e)
        {
            string titlestr = AppResource.关键字;
            bool nameshouldHide = false;
            bool emailshouldHide = false;
            // The entered text goes to Save; no row needs to be selected to add.
            CustomAlertDialog.Instance.TrashSeettingDialog((t, s) => { Save(t); }, null, _addStr, null, titlestr, _saveStr, _cancelStr, true, nameshouldHide, nameshouldHide, emailshouldHide);
        }


        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The as cast yields null for any item that is not a BlackEmaillist, which clears the
            // selection.
            _blackListInfo = e.Item as BlackEmaillist;
        }

        void Save(string key)
        {
            // The key is trimmed and lower-cased before saving, so "  Spam " is stored as "spam".
            // If the call fails, the list and the selection stay as they were.
            bool result = AntiSpamHelper.SaveKeywords(_mailAccountModel.MailAccount, key.Trim().ToLowerInvariant(), null);
            if (result == true)
            {
                _blackListInfo = null;
                ReloadData();
            }
        }
        void Update(string key)
        {
            // The new key is normalized the same way as in Save, and the selected entry's old key
            // tells the helper which entry to replace.
            bool result = AntiSpamHelper.UpdateKeywords(_mailAccountModel.MailAccount, key.Trim().ToLowerInvariant(), _blackListInfo.Key);
            if (result == true)
            {
                _blackListInfo = null;
                ReloadData();
            }
        }
        void Delete()
        {
            // The stored key is passed as it is, without normalization.
            bool result = AntiSpamHelper.DeltedKeywords(_mailAccountModel.MailAccount, _blackListInfo.Key);
            if (result == true)
            {
                _blackListInfo = null;
                ReloadData();
            }
        }
        /// <summary>
        /// Reloads the keyword list for the account and then rebuilds the toolbar: the full toolbar
        /// if the result is non-null and non-empty, otherwise only the add button.
        /// </summary>
        void ReloadData()
        {
            this.ToolbarItems.Clear();
            var result = AntiSpamHelper.GetKeywordsListByAccount(_mailAccountModel.MailAccount);
            _listView.ItemsSource = result;
            ToolbarItems.Clear();
            if (result != null && result.Count > 0)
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
