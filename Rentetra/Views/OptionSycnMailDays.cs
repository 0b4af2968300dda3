/*
 * Lets the user pick how far back mail is synced for one account, from five fixed options. The
 * constructor marks the account's current choice, and each tap saves the new choice through
 * MailAccountBLL at once. OnDisappearing compares the final choice with the one the page opened
 * with. Only when they differ does it notify the caller, recompute the sync cutoff date, refetch
 * the inbox for the default account and delete stored mails older than the cutoff in the
 * background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.Helper;
using Branenor.Portable.Res;
using Rentetra.ViewModel;
using Rentetra.Controls;
using Rentetra.Dependencies;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Rentetra.Comm;

namespace Rentetra.Views
{
    public class OptionSycnMailDays : ClearIOSBackButtonTitlePage
    {
        Action<string> updateSyncMailDays;
        SyncMailModel _initialSyncMailItem;
        MailAccountModel _mailAccountModel;
        SyncMailModel _enabledSyncMailItem;
        MailAccountBLL _bllMailAccount;
        MailFolderBLL _bllMailFolder ;
        MailBLL _bllMail ;
        /// <summary>
        /// IsShow marks the selected row; exactly one item has it set after the constructor and
        /// after each successful tap.
        /// </summary>
        ObservableCollection<SyncMailModel> _syncMailInfoList;
        public OptionSycnMailDays(MailAccountModel accountModel, Action<string> updateSyncMailDays)
        {
            _bllMailAccount = BusinessFactory.GetInstance<MailAccountBLL>();
            _bllMailFolder = BusinessFactory.GetInstance<MailFolderBLL>();
            _bllMail = BusinessFactory.GetInstance<MailBLL>();

            _syncMailInfoList = new ObservableCollection<SyncMailModel>()
            {
                new SyncMailModel(){ItemText = PullMailDays.一周内, ItemName = AppResource.七天, IsShow = false },
                new SyncMailModel(){ItemText =  PullMailDays.一个月内, ItemName =AppResource.一个月+" "+AppResource._默认_, IsShow = false },
                new SyncMailModel(){ItemText =  PullMailDays.半年内, ItemName = AppResource.半年, IsShow = false },
                new SyncMailModel(){ItemText =  PullMailDays.一年内, ItemName = AppResource.一年, IsShow = false },
                new SyncMailModel(){ItemText =  PullMailDays.无限制, ItemName =AppResource.无限制, IsShow = false }
            };

            _mailAccountModel = accountModel;
            this.updateSyncMailDays = updateSyncMailDays;
            Title = AppResource.同步邮件天数;
            var listView = new ListView();
            listView.SeparatorColor = Color.FromHex("dbdbdb");
            listView.ItemTemplate = new DataTemplate(typeof(SycnMailItemCell));
            listView.ItemTapped += OptionListView_ItemTapped;
            _enabledSyncMailItem = _syncMailInfoList.FirstOrDefault(s => s.ItemText == accountModel.SyncMailDays);
            if (_enabledSyncMailItem == null)
            {
                // A stored value that matches none of the five options falls back to the
                // PullMailDays.一个月内 entry.
                _enabledSyncMailItem = _syncMailInfoList.First(s => s.ItemText == PullMailDays.一个月内);
            }
            _enabledSyncMailItem.IsShow = true;
            // Kept so the page can tell, on leaving, whether the choice really changed.
            _initialSyncMailItem = _enabledSyncMailItem;
            listView.ItemsSource = _syncMailInfoList;
            var layout = new StackLayout();
            layout.BackgroundColor = Color.White;
            layout.Children.Add(listView);
            this.Content = layout;
        }

        void OptionListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = (SyncMailModel)e.Item;
            // Tapping the row that is already selected does nothing.
            if (_enabledSyncMailItem != item)
            {
                // The marker moves and the model changes only after the database update succeeds;
                // on failure the old row stays selected.
                if (_bllMailAccount.UpdateSyncMailDays(_mailAccountModel.MailAccount, item.ItemText))
                {
                    _enabledSyncMailItem.IsShow = false;
                    _mailAccountModel.SyncMailDays = item.ItemText;
                    _enabledSyncMailItem = item;
                    _enabledSyncMailItem.IsShow = true;
                }
                else
                {
                    HUD.Instance.Show(AppResource.设置失败);
                }
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Compared by ItemText, so going from A to B and back to A counts as no change and
            // skips all of the work below, even though both taps were written to the database.
            if (_initialSyncMailItem.ItemText != _enabledSyncMailItem.ItemText)
            {
                updateSyncMailDays?.Invoke(_enabledSyncMailItem.ItemName);
                // Only the default account gets the inbox refetch and the deletion message; other
                // accounts still get the cutoff update and the deletion.
                bool isDefualtAccount = CurrentApp.DefaultAccountModel.MailAccount ==
                    _mailAccountModel.MailAccount;
                var dateTime = MailHelper.SyncMailDatetime(_mailAccountModel.SyncMailDays);
                _mailAccountModel.SyncMailDatetime = dateTime;
                if (isDefualtAccount)
                {
                    Task.Run(() =>
                    {
                        var inboxFolder = new MailFolderModel(_bllMailFolder.GetByFolderAttribute(_mailAccountModel.MailAccount, FolderAttributeType.收件箱));
                        CurrentApp.MailHelperDic[_mailAccountModel.MailAccount].GetMail(inboxFolder);
                    });
                }
                // Selects every stored mail of this account dated before the newly computed
                // cutoff.
                var list = _bllMail.GetListBeforeDate(_mailAccountModel.MailAccount, dateTime);
                if (list.Count > 0)
                {
                    if (isDefualtAccount)
                    {
                        // The message carries the list and is sent before the background deletion
                        // starts, so subscribers receive the mails while they may still be in
                        // storage.
                        MessagingCenter.Send<object, List<MailInfo>>(this, "MailDeleteSyncDays", list);
                    }
                    // Each mail and its body are deleted by Id on a background task, so the page
                    // closes without waiting for the deletion to finish.
                    Task.Run(() =>
                    {
                        var mailBodyBLL = BusinessFactory.GetInstance<MailBodyBLL>();
                        foreach (var item in list)
                        {
                            _bllMail.Delete(item.Id);
                            mailBodyBLL.Delete(item.Id);
                        }
                    });
                }
            }
        }
    }
}
