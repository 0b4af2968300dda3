/*
 * Runs the multi-select mode of a mail list on the caller's collection and MailListModel objects,
 * so changes to IsSelected or ReadStatus here also show in the list rows. The first OnAppearing
 * selects the mail at the given position. OnDisappearing clears IsSelected on every mail still
 * selected. The delete and read actions copy the selection, do the database work on a worker
 * thread, send MessagingCenter messages and pop back. A failed delete shows a message and stays on
 * the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MailKit;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using Xamarin.Forms;
using LogHelper = Rentetra.Helper.LogHelper;

namespace Rentetra.Views
{
    /// <summary>
    /// 邮件多选: opened by a long press on the mail list, with the pressed mail selected; the
    /// selected mails can be deleted (moved to the trash, or flagged deleted in the trash) or
    /// marked read or unread.
    /// </summary>
    public class MailListMulti : ClearIOSBackButtonTitlePage
    {
        private readonly ObservableCollection<MailListModel> _mails;
        private readonly MailFolderModel _folder;
        private readonly int _position;
        private readonly bool _isScrollToPosition;
        private readonly List<MailListModel> _selected = new List<MailListModel>();
        private MyAttachmentsListView _listView;
        private bool _isInitData;

        public MailListMulti(ObservableCollection<MailListModel> mails, int position, MailFolderModel folder, bool isScrollToPosition)
        {
            _mails = mails;
            _position = position;
            _folder = folder;
            _isScrollToPosition = isScrollToPosition;
            InitView();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _listView.ItemsSource = _mails;
            // _isInitData makes the initial selection happen only once, so coming back to this
            // page does not add the same mail to _selected a second time.
            if (_isInitData)
            {
                return;
            }
            _isInitData = true;
            // An out-of-range position, such as -1, opens the page with nothing selected and keeps
            // the title set in InitView.
            if (_position < 0 || _position >= _mails.Count)
            {
                return;
            }
            var model = _mails[_position];
            model.IsSelected = true;
            _selected.Add(model);
            UpdateTitle();
            if (_isScrollToPosition)
            {
                _listView.ScrollTo(model, ScrollToPosition.Center, false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // IsSelected is cleared on the shared models so the list page shows no checks after
            // this page closes. The _selected list itself is kept.
            foreach (var model in _selected)
            {
                model.IsSelected = false;
            }
        }

        private void InitView()
        {
            Title = AppResource.请选择;
            _listView = new MyAttachmentsListView
            {
                ItemTemplate = new DataTemplate(typeof(MailListMultiCell)),
                BackgroundColor = Color.White,
                RowHeight = 116,
                SeparatorColor = Color.FromHex("#dbdbdb")
            };
            _listView.ItemTapped += ListView_ItemTapped;
            var deleteBar = new ToolbarItem { Text = AppResource.删除, Order = ToolbarItemOrder.Primary };
            deleteBar.Clicked += DeleteBar_Clicked;
            var readBar = new ToolbarItem { Text = AppResource.标记为已读, Order = ToolbarItemOrder.Secondary };
            readBar.Clicked += (s, e) => ChangeReadStatus(MailReadStatus.Read);
            var unreadBar = new ToolbarItem { Text = AppResource.标记为未读, Order = ToolbarItemOrder.Secondary };
            unreadBar.Clicked += (s, e) => ChangeReadStatus(MailReadStatus.Unread);
            ToolbarItems.Add(deleteBar);
            ToolbarItems.Add(readBar);
            ToolbarItems.Add(unreadBar);
            Content = _listView;
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var model = e.Item as MailListModel;
            if (model == null)
            {
                return;
            }
            // This toggles the mail: Remove fails for a mail that is not selected, which is then
            // added. IsSelected then mirrors whether the mail is in the list.
            if (!_selected.Remove(model))
            {
                _selected.Add(model);
            }
            model.IsSelected = _selected.Contains(model);
            UpdateTitle();
            // Clearing SelectedItem removes the list view's own highlight, so only the check image
            // shows the selection state.
            _listView.SelectedItem = null;
        }

        private void UpdateTitle()
        {
            Title = AppResource.已选择 + string.Format("({0})", _selected.Count);
        }

        private void DeleteBar_Clicked(object sender, EventArgs e)
        {
            if (_selected.Count == 0)
            {
                HUD.Instance.Show(AppResource.请选择, false);
                return;
            }
            // Deletion goes through the confirmation dialog, which is given DeleteMails.
            CustomAlertDialog.Instance.ShowCustomDialog(this, DeleteMails, null,
                AppResource.提示, AppResource.确定, AppResource.取消, AppResource.确定删除吗_);
        }

        private async void DeleteMails()
        {
            // The selection is copied so that taps made while the work runs cannot change the set
            // being deleted.
            var mails = _selected.ToList();
            HUD.Instance.ShowProgress(AppResource.正在删除数据___);
            var result = await Task.Run(() =>
            {
                try
                {
                    var mailBll = BusinessFactory.GetInstance<MailBLL>();
                    var mailHelper = CurrentApp.MailHelperDic[_folder.MailAccount];
                    var uids = mails.Select(t => t.Uid).ToList();
                    // In the trash folder, mails are soft-deleted locally and, when the network is
                    // up, flagged with MessageFlags.Deleted through the account's mail helper.
                    // When offline, only the local rows change.
                    if (_folder.FolderAttribute == FolderAttributeType.DeletedItems)
                    {
                        mailBll.DeleteSoftListByUids(_folder.Id, uids);
                        if (CurrentApp.IsNetworkConnected)
                        {
                            mailHelper.FlaggedMailList(_folder.Id, MessageFlags.Deleted, _folder.MailAccount, false, false, uids, mails);
                        }
                        return true;
                    }
                    // In any other folder, the mails are marked as moved to the account's trash
                    // folder. If the account has no trash folder, they are soft-deleted instead.
                    var trashFolder = BusinessFactory.GetInstance<MailFolderBLL>().GetByFolderAttribute(_folder.MailAccount, FolderAttributeType.DeletedItems);
                    if (trashFolder == null)
                    {
                        mailBll.DeleteSoftListByUids(_folder.Id, uids);
                    }
                    else
                    {
                        mailBll.UpdateListMovedFlag(_folder.Id, trashFolder.Id, uids);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    LogHelper.AddErrorLog("MailListMulti.DeleteMails:" + ex.Message);
                    return false;
                }
            });
            HUD.Instance.Dismiss();
            if (!result)
            {
                HUD.Instance.Show(AppResource.删除失败, false);
                return;
            }
            // Each deleted mail's Id is sent as MailDeleteOne, and then FolderMailCountChange is
            // sent once with the account.
            foreach (var mail in mails)
            {
                MessagingCenter.Send<object, int>(this, "MailDeleteOne", mail.Id);
            }
            MessagingCenter.Send<object, string>(this, "FolderMailCountChange", _folder.MailAccount);
            await Navigation.PopAsync();
        }

        private async void ChangeReadStatus(MailReadStatus readStatus)
        {
            var mails = _selected.ToList();
            if (mails.Count == 0)
            {
                HUD.Instance.Show(AppResource.请选择, false);
                return;
            }
            foreach (var mail in mails)
            {
                // ReadStatus is set on the models before the database write, so the rows change at
                // once even if the save later fails.
                mail.ReadStatus = readStatus;
            }
            await Task.Run(() =>
            {
                try
                {
                    var mailBll = BusinessFactory.GetInstance<MailBLL>();
                    foreach (var mail in mails)
                    {
                        mailBll.UpdateReadStatusByUid(mail.MailFolderId, mail.Uid, readStatus, false);
                    }
                    MessagingCenter.Send<object, string>(this, "FolderMailCountChange", _folder.MailAccount);
                    if (CurrentApp.IsNetworkConnected)
                    {
                        // The fourth argument is true only when marking mails unread. The flag
                        // call runs only when the network is connected.
                        CurrentApp.MailHelperDic[_folder.MailAccount].FlaggedMailList(_folder.Id, MessageFlags.Seen, _folder.MailAccount,
                            readStatus != MailReadStatus.Read, false, mails.Select(t => t.Uid).ToList(), mails);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.AddErrorLog("MailListMulti.ChangeReadStatus:" + ex.Message);
                }
            });
            // The page pops even when the save threw, because the exception is only logged.
            await Navigation.PopAsync();
        }
    }
}
