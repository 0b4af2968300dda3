/*
 * Lets the user pick how often new mail is pulled for one account. The options come from
 * GetSyncMailModels, and each tap saves the choice through MailAccountBLL at once. In
 * OnDisappearing, if the final choice differs from the initial one, the page notifies the caller,
 * converts the choice into the model's PullFrequency with MailHelper.RefreshFrequency and tells
 * the account's mail helper to update its new-mail timer interval.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Res;
using Rentetra.ViewModel;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Comm;
using System.Collections.ObjectModel;

namespace Rentetra.Views
{
    public class OptionSycnMailPullFrequency : ClearIOSBackButtonTitlePage
    {
        Action<string> updateSyncMailPullFrequency;
        MailAccountModel _mailAccountModel;
        SyncMailPullModel _initSyncMailItem;
        SyncMailPullModel _enabledSyncMailItem;
        MailAccountBLL _bllMailAccount = BusinessFactory.GetInstance<MailAccountBLL>();
        public OptionSycnMailPullFrequency(MailAccountModel accountModel, Action<string> updateSyncMailPullFrequency)
        {
            _mailAccountModel = accountModel;
            this.updateSyncMailPullFrequency = updateSyncMailPullFrequency;
            Title = AppResource.同步邮件频率;
            var listView = new ListView();
            listView.SeparatorColor = Color.FromHex("dbdbdb");
            listView.ItemTemplate = new DataTemplate(typeof(SycnMailItemCell));
            listView.ItemTapped += OptionListView_ItemTapped;

            // POP3 accounts get a list without the MailRefreshFrequency.Realtime option.
            ObservableCollection<SyncMailPullModel> syncMailInfoList = GetSyncMailModels(accountModel.ReceiveMailServer.ServerType == MailProtocolType.POP3);

            _enabledSyncMailItem = syncMailInfoList.FirstOrDefault(s => s.ItemText == accountModel.MailPullFrequency);
            if (_enabledSyncMailItem == null)
            {
                // Falls back to the MailRefreshFrequency.HalfHour entry when the stored value is
                // not in the list, for example a POP3 account whose stored value is Realtime. That
                // entry also becomes the initial item, so leaving without a tap changes nothing.
                _enabledSyncMailItem = syncMailInfoList.FirstOrDefault(t => t.ItemText == MailRefreshFrequency.HalfHour);
            }
            _enabledSyncMailItem.IsShow = true;
            _initSyncMailItem = _enabledSyncMailItem;
            listView.ItemsSource = syncMailInfoList;
            var layout = new StackLayout();
            layout.BackgroundColor = Color.White;
            layout.Children.Add(listView);
            this.Content = layout;
        }
        void OptionListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = (SyncMailPullModel)e.Item;
            // Same rule as the days page: the selected row does nothing, and the marker moves only
            // after a successful database update.
            if (_enabledSyncMailItem != item)
            {
                if (_bllMailAccount.UpdateMailPullFrequency(_mailAccountModel.MailAccount, item.ItemText))
                {
                    _enabledSyncMailItem.IsShow = false;
                    _mailAccountModel.MailPullFrequency = item.ItemText;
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
            // Detects a real change by ItemText, so returning to the starting option after other
            // taps leaves the timer untouched.
            if (_initSyncMailItem.ItemText != _enabledSyncMailItem.ItemText)
            {
                updateSyncMailPullFrequency?.Invoke(_enabledSyncMailItem.ItemName);
                double pullFrequency = MailHelper.RefreshFrequency(_mailAccountModel.MailPullFrequency);
                _mailAccountModel.PullFrequency = pullFrequency;
                // PullFrequency is assigned first, so this call happens after the model already
                // holds the new value.
                CurrentApp.MailHelperDic[_mailAccountModel.MailAccount].UpdateNewMailTimerInterval();
            }
        }
        ObservableCollection<SyncMailPullModel> GetSyncMailModels(bool isPop3Protocol)
        {
            var syncMailInfoList = new ObservableCollection<SyncMailPullModel>()
            {
                new SyncMailPullModel(){ItemText = MailRefreshFrequency.Realtime, ItemName = AppResource.实时, IsShow = false },
                new SyncMailPullModel(){ItemText = MailRefreshFrequency.HalfHour, ItemName = AppResource.十分钟, IsShow = false },
                new SyncMailPullModel(){ItemText = MailRefreshFrequency.OneHour, ItemName = AppResource.一小时, IsShow = false },
                new SyncMailPullModel(){ItemText = MailRefreshFrequency.Manual, ItemName = AppResource.手动, IsShow = false }
            };
            if (isPop3Protocol)
            {
                // This removes Realtime only because it is the first entry; reordering the list
                // above would remove a different option.
                syncMailInfoList.RemoveAt(0);
            }
            return syncMailInfoList;
        }
    }
}
