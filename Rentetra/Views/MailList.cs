/*
 * Shows the mails of one folder, which arrives as the page's BindingContext, with tabs for all
 * mails, encrypted mails and unread mails, plus a search tab that opens another page. A
 * BindingContext change resets the page and, after a delay, DataBind reads batches of 40 mails
 * from the local store through MailBLL, inserts them in date order on the main thread, and starts
 * a server fetch for folders that allow pull-to-refresh. MessagingCenter subscriptions keep the
 * shared ObservableCollection in step with inserts, deletes, flag changes and send-status updates.
 * A background loop parses the visible rows into summaries and certificate results. A static
 * AutoResetEvent together with _isOneTimeLoadFinish lets only one batch load run at a time, and
 * the Encrypted and Unread tabs hand paging, resolving and long press to their helper objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Helper;
using MimeKit;
using Xamarin.Forms;
using Rentetra.Dependencies;
using Branenor.Portable.Business;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MailKit;
using Xamarin.Forms.Xaml;
using Branenor.Portable.Helper;
using Branenor.Portable.Common.Enum;
using Plugin.Connectivity.Abstractions;
using Rentetra.Renderers;

namespace Rentetra.Views
{
    public partial class MailList : DoubleClickExitAppPage
    {
        /// <summary>
        /// Main list for every folder except Outbox. It shares grid row 1 with _outboxListView, and
        /// MailList_BindingContextChanged shows exactly one of the two.
        /// </summary>
        MyListView _listView;
        MyListView _outboxListView;
        Label _noMailLabel;
        ActivityIndicator _indicator;
        ToolbarItem _writeMailBar;
        StackLayout _nullTipsLayout;
        StackLayout _tabSelectedLayout;
        /// <summary>
        /// Tab key to localized title, rebuilt by ResetTabLanguage. Other code in this class uses
        /// (int)key as the index into _tabSelectedLayout.Children, so each key's numeric value has
        /// to match its insertion position.
        /// </summary>
        Dictionary<MailListTabEnum, string> _tabDic = new Dictionary<MailListTabEnum, string>();
        /// <summary>
        /// Currently selected tab. Every callback from the list views (load more, resolve, cancel,
        /// scroll, long press) branches on this value.
        /// </summary>
        MailListTabEnum _mailListTab = MailListTabEnum.All;
        MailListEncryptedHelper _mailListEncryptedHelper;
        MailListUnreadHelper _mailListUnreadHelper;

        /// <summary>
        /// Static locks, so they are shared by every MailList instance. MailInsertList takes
        /// _lockInsertMail and then calls MailInsertOne, which takes _lockOneMail, so the two are
        /// always nested in that order.
        /// </summary>
        static readonly object _lockInsertMail = new object();
        static readonly object _lockOneMail = new object();
        /// <summary>
        /// Makes MailResolverPartialContent run one row at a time, whether it is called from the
        /// resolve loop or from a messaging handler.
        /// </summary>
        static object _resolverLockObj = new object();
        /// <summary>
        /// Gate for batch loads. It starts unsignaled and is opened by the constructor. DataBind
        /// and AllLoadMoreMail wait on it, and MailDataBind (in its finally) and MailInsertList
        /// (for batches from MailDataBind) signal it again. An AutoResetEvent lets one waiter
        /// through per Set, and a second Set before anyone waits has no extra effect.
        /// </summary>
        static AutoResetEvent _resetEvent = new AutoResetEvent(false);

        #region 双击返回相关标记属性
        private bool _isLoadFull = false;
        #endregion

        /// <summary>
        /// First row of the range to resolve. Together with _lastItemIndex it decides whether a
        /// ResoveOne message gets a full parse or only a certificate-saving parse.
        /// </summary>
        int _firstVisibleItemIndex;

        /// <summary>
        /// Static cancel flag for the All-tab resolve loop. AllBeginResolve sets it to true when
        /// its task starts, and NoticeCancel and AllLoadMoreMail clear it so that a running loop
        /// stops before its next row.
        /// </summary>
        static bool _isCanRsolve = true;
        /// <summary>
        /// Holds the last value reported through ActionUpOrDown while the All tab is shown. It
        /// starts as true, so AllLoadMoreMail and LoadMore do nothing until the list reports false.
        /// </summary>
        bool _isSliding = true;
        /// <summary>
        /// Static flag that is true once the last batch load has finished inserting.
        /// AllLoadMoreMail needs it to be true and clears it, and MailDataBind or MailInsertList
        /// sets it back.
        /// </summary>
        static bool _isOneTimeLoadFinish = false;
        /// <summary>
        /// When true, the insertion loops and the resolve loop stop early and MailInsertOne adds
        /// nothing. DataBind resets it to false at the start of each folder load.
        /// </summary>
        public bool IsChangeFolder { get; set; }
        bool isChangeLanguage;
        /// <summary>
        /// Folder id that incoming messages are compared against. Messages for any other folder id
        /// are ignored by most handlers below.
        /// </summary>
        public int NewFolderId { get; set; }
        /// <summary>
        /// Last row to resolve, 7 by default, which with _firstVisibleItemIndex 0 means rows 0
        /// through 7. _showCount is the size of the visible window that AllLoadMoreMail records on
        /// iOS.
        /// </summary>
        int _lastItemIndex = 7, _showCount;
        /// <summary>
        /// Last mail of the most recent non-empty batch. It is the paging anchor that
        /// GetBatchMailList passes to GetHistoryMails to read older mails.
        /// </summary>
        MailInfo _lastMail = null;
        MailBLL _mailBLL = BusinessFactory.GetInstance<MailBLL>();
        /// <summary>
        /// Single collection behind both list views on the All tab. The multi-select page also
        /// receives this same instance.
        /// </summary>
        public ObservableCollection<MailListModel> _mailListCollection = new ObservableCollection<MailListModel>();
        /// <summary>
        /// Folder whose mails are loaded. DataBind sets it only after the initial delay, so until
        /// then handlers still see the previous folder, or null on the first binding.
        /// </summary>
        MailFolderModel _currentFolder = null;

        /// <summary>
        /// Controls must exist before RegisterControlEvent attaches handlers to them. The last step
        /// signals the static gate, so the first DataBind, or one that follows an earlier page's
        /// load, can go ahead.
        /// </summary>
        public MailList()
        {
            InitPage();
            RegisterControlEvent();
            MessageCenterEvent();
            _resetEvent.Set();
        }

        /// <summary>
        /// Builds the controls: a tab strip in a fixed 40-unit row, and below it two list views, a
        /// loading indicator and an empty-folder hint that all overlap in one cell.
        /// </summary>
        private void InitPage()
        {
            BackgroundColor = Color.White;
            _mailListEncryptedHelper = new MailListEncryptedHelper();
            _mailListUnreadHelper = new MailListUnreadHelper();
            // Has to run before the loop below, which creates one TabLayout per dictionary entry.
            ResetTabLanguage();
            _writeMailBar = new ToolbarItem
            {
                Icon = (FileImageSource)CommonHelper.GetImageSource("writeemail.png"),
                Order = ToolbarItemOrder.Secondary,
                Text = AppResource.新邮件
            };
            ToolbarItems.Add(_writeMailBar);

            _tabSelectedLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 0, 0, 0), // 设置左端距离10的间距
                Spacing = 10, // 设置子元素之间的间距
            };
            // Tabs are added in dictionary order: All, Encrypted, Unread, Search. The Children
            // index of each tab therefore equals its position in _tabDic.
            foreach (var item in _tabDic)
            {
                _tabSelectedLayout.Children.Add(new TabLayout(item.Key, item.Value, TabSelectAction));
            }
            // Marks the first tab (All) as selected without going through TabSelectAction, so no
            // data load or ItemsSource change happens here.
            var firstTab = _tabSelectedLayout.Children[0] as TabLayout;
            firstTab.Selected();
            _mailListTab = firstTab.MailListTab;

            // The four callbacks are load-more, begin-resolve, cancel-resolve and
            // scroll-direction, and each of them routes on _mailListTab. Rows have a fixed height
            // of 116 because HasUnevenRows is false.
            _listView = new MyListView(ActionLoadMoreMail, BeginResolve, NoticeCancel, ActionUpOrDown)
            {
                BackgroundColor = Color.White,
                RowHeight = 116,
                HasUnevenRows = false,
                SeparatorColor = Color.FromHex("#dbdbdb"),
                ItemTemplate = new DataTemplate(typeof(MailListCell)),
                IsPullToRefreshEnabled = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // Outbox variant with taller rows of 139 and its own cell template. It starts hidden
            // and has pull-to-refresh off, and no Refreshing handler is attached to it.
            _outboxListView = new MyListView(ActionLoadMoreMail, BeginResolve, NoticeCancel, ActionUpOrDown)
            {
                IsVisible = false,
                BackgroundColor = Color.White,
                RowHeight = 139,
                HasUnevenRows = false,
                SeparatorColor = Color.FromHex("#dbdbdb"),
                ItemTemplate = new DataTemplate(typeof(MailListOutboxCell)),
                IsPullToRefreshEnabled = false,
                IsRefreshing = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            _indicator = new ActivityIndicator()
            {
                Color = Color.FromHex("3bb777"),
                WidthRequest = 200,
                IsRunning = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            _noMailLabel = new Label
            {
                Text = AppResource.没有邮件_休息一下,
                TextColor = Color.FromHex("#dbdbdb"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            _nullTipsLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical,
                IsVisible = false,
                Children = {
                    new Image{ Source = CommonHelper.GetImageSource("repose.png"), HorizontalOptions = LayoutOptions.Center, HeightRequest = 45, WidthRequest = 45},
                    _noMailLabel
                }
            };

            // Row 0 holds the tabs. Row 1 holds the lists, indicator and hint.
            var layOut = new Grid { RowSpacing = 0, ColumnSpacing = 0, Margin = 0 };
            layOut.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(40, GridUnitType.Absolute)//切换会话时残影
            });
            // On iOS row 1 gets an absolute height: the screen height minus 64, 40 and 49. A
            // 667-unit screen gives 667 - 153 = 514. Other platforms let the row take the
            // remaining space.
            if (Device.RuntimePlatform == "iOS")
            {
                layOut.RowDefinitions.Add(new RowDefinition//切换会话时残影
                {
                    Height = new GridLength(App.ScreenDipHeight - 64 - 40 - 49, GridUnitType.Absolute)
                });
            }
            else
            {
                layOut.RowDefinitions.Add(new RowDefinition//切换会话时残影
                {
                    Height = new GridLength(1, GridUnitType.Star)
                });
            }
            layOut.Children.Add(_tabSelectedLayout, 0, 0);
            // All four controls go into the same cell. Children added later are drawn on top, so
            // the indicator and the empty hint cover the lists when visible.
            layOut.Children.Add(_outboxListView, 0, 1);
            layOut.Children.Add(_listView, 0, 1);
            layOut.Children.Add(_indicator, 0, 1);
            layOut.Children.Add(_nullTipsLayout, 0, 1);

            Content = layOut;
        }

        /// <summary>
        /// Replaces the dictionary with titles from the current AppResource culture. It runs at
        /// startup and on every ChangeLanguage message, and keeps the same key order each time.
        /// </summary>
        private void ResetTabLanguage()
        {
            _tabDic = new Dictionary<MailListTabEnum, string>
            {
                 {MailListTabEnum.All,AppResource.全部},
                 {MailListTabEnum.Encrypted,AppResource.已加密},
                 {MailListTabEnum.Unread,AppResource.未读},
                 {MailListTabEnum.Search,AppResource.搜索}
            };
        }

        /// <summary>
        /// Switches tabs. The search tab pushes MailSearchPage and leaves the selection as it is.
        /// Any other tab updates the highlight, swaps the list's ItemsSource and tells the tab
        /// helpers to load or drop their data.
        /// </summary>
        private void TabSelectAction(MailListTabEnum mailListTab)
        {
            // Treats the last dictionary entry as the search tab: with four entries, Count - 1 =
            // 3, which is cast to the tab enum.
            if (mailListTab == (MailListTabEnum)(_tabDic.Count - 1))
            {
                // Leaves without pushing when the navigation helper returns false for
                // MailSearchPage.
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(MailSearchPage)))
                {
                    return;
                }
                // Passes the current folder and the tab that is still selected, so the search page
                // knows where it was opened from.
                PageNavigationHelper.PushAsync(new MailSearchPage(_currentFolder, _mailListTab), Navigation, false);
            }
            else
            {
                // Because of this early return, the TabSelectAction(All) call in
                // MailList_BindingContextChanged does nothing when All is already selected. That
                // method therefore sets ItemsSource itself.
                if (_mailListTab == mailListTab)
                {
                    return; // 如果是当前选中tab，返回
                }
                _mailListTab = mailListTab;
                // Highlights the chosen tab and clears every other one, the search tab included,
                // by indexing Children with the enum value.
                foreach (var item in _tabDic)
                {
                    if (item.Key == mailListTab)
                    {
                        (_tabSelectedLayout.Children[(int)item.Key] as TabLayout).Selected();
                    }
                    else
                    {
                        (_tabSelectedLayout.Children[(int)item.Key] as TabLayout).UnSelected();
                    }
                }

                switch (mailListTab)
                {
                    // Only the All tab allows pull-to-refresh. Each case drops the data of
                    // whichever helper is no longer shown, and the Encrypted and Unread cases set
                    // ItemsSource before asking the helper for its first load.
                    case MailListTabEnum.All:
                        _listView.IsPullToRefreshEnabled = true;
                        _mailListEncryptedHelper.DisposeData();
                        _mailListUnreadHelper.DisposeData();
                        _listView.ItemsSource = _mailListCollection;
                        break;
                    case MailListTabEnum.Encrypted:
                        _listView.IsPullToRefreshEnabled = false;
                        _mailListUnreadHelper.DisposeData();
                        _listView.ItemsSource = _mailListEncryptedHelper.EncryptedMailListCollection;
                        _mailListEncryptedHelper.FirstLoadData();
                        break;
                    case MailListTabEnum.Unread:
                        _listView.IsPullToRefreshEnabled = false;
                        _mailListEncryptedHelper.DisposeData();
                        _listView.ItemsSource = _mailListUnreadHelper.UnreadMailListCollection;
                        _mailListUnreadHelper.FirstLoadData();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Both list views share the tap and long-press handlers, which route on _mailListTab. Only
        /// _listView gets a Refreshing handler.
        /// </summary>
        private void RegisterControlEvent()
        {
            _writeMailBar.Clicked += WriteMailBar_Clicked;
            BindingContextChanged += MailList_BindingContextChanged;

            _listView.ItemTapped += listView_ItemTapped;
            _listView.Refreshing += listView_Refreshing;
            _listView.LongPressMultiSelect += listView_LongPressMultiSelect;

            _outboxListView.ItemTapped += listView_ItemTapped;
            _outboxListView.LongPressMultiSelect += listView_LongPressMultiSelect;
        }

        /// <summary>
        /// Subscribes this page to string-named MessagingCenter messages sent from elsewhere in the
        /// app. Most handlers check the folder id against NewFolderId and move changes to visible
        /// state onto the main thread.
        /// </summary>
        private void MessageCenterEvent()
        {
            MessagingCenter.Subscribe<object, string>(this, "ClearMailList", (sender, arg) =>
            {
                // Empties the shared list and hides the empty hint. The handler does not marshal
                // to the main thread.
                _mailListCollection.Clear();
                _nullTipsLayout.IsVisible = false;
            });

            MessagingCenter.Subscribe<object, List<MailInfo>>(this, "MailAddList", (sender, mails) =>
            {
                // A server batch goes in without starting a resolve, without being treated as
                // load-more, and without touching the load gate or _isOneTimeLoadFinish.
                MailInsertList(mails, false, false, false);

                if (_indicator.IsVisible)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Hides the indicator only when the batch is non-empty and its first mail
                        // belongs to the folder being shown. IsVisible is checked again inside the
                        // callback because another handler may have hidden it in the meantime.
                        if (mails == null || mails.Count <= 0 || NewFolderId != mails[0].MailFolderId)
                        {
                            return;
                        }
                        if (!_indicator.IsVisible)
                        {
                            return;
                        }
                        _indicator.IsVisible = false;
                        _indicator.IsRunning = false;
                    });
                }
            });

            // Single new mail. The model is built and inserted on the main thread because
            // MailInsertOne changes the bound collection.
            MessagingCenter.Subscribe<object, MailInfo>(this, "MailAddOne", (sender, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MailListModel mailModel = new MailListModel(arg);
                    MailInsertOne(mailModel);//添加邮件item

                    // Hides the loading indicator once a mail for the current folder arrives.
                    if (_indicator.IsVisible && _indicator.IsVisible && NewFolderId == arg.MailFolderId)
                    {
                        _indicator.IsVisible = false;
                        _indicator.IsRunning = false;
                    }
                });
            });

            // A mail's MIME content has become available. The existing row takes the new path and
            // security type. Rows inside the resolve window get a full parse, for example index 5
            // with window 0 to 7, while rows outside it, such as index 20, are only parsed for
            // certificates. This runs on the sender's thread.
            MessagingCenter.Subscribe<object, MailInfo>(this, "ResoveOne", (sender, arg) =>
             {
                 // Nothing is parsed until certificate initialization has completed, because both
                 // resolve paths depend on local certificates.
                 if (!Comm.CurrentApp.IsCertInitCompleted)
                 {
                     return;
                 }
                 if (arg.MailFolderId != NewFolderId)
                 {
                     return;
                 }

                 var mailListModel = _mailListCollection.FirstOrDefault(t => t.Id == arg.Id);
                 if (mailListModel == null)
                 {
                     return;
                 }

                 mailListModel.MimeMessagePath = arg.MimeMessagePath;
                 mailListModel.SecurityType = arg.SecurityType;

                 int index = _mailListCollection.IndexOf(mailListModel);

                 if (index >= _firstVisibleItemIndex && index <= _lastItemIndex)
                 {
                     MailResolverPartialContent(mailListModel);
                 }
                 else
                 {
                     MailResolveForSavePublicCert(mailListModel);
                 }
             });


            // An outbox or draft mail was saved or changed. The queued main-thread callback
            // removes any row with the same Id and inserts the new model, so it moves to its date
            // position.
            MessagingCenter.Subscribe<object, MailInfo>(this, "MailAddOutboxOrDrafts", (sender, arg) =>
            {
                if (arg.MailFolderId != NewFolderId)
                {
                    return;
                }

                MailListModel mailModel = new MailListModel(arg);
                var tempMoldel = _mailListCollection.FirstOrDefault(t => t.Id == mailModel.Id);
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (tempMoldel != null
                    && mailModel.MailFolderId == NewFolderId)
                    {
                        _mailListCollection.Remove(tempMoldel);
                    }
                    MailInsertOne(mailModel);
                });

                // The resolve below runs on the calling thread, independently of when the queued
                // insertion runs.
                if (!Comm.CurrentApp.IsCertInitCompleted)
                {
                    return;
                }

                MailResolverPartialContent(mailModel);
            });

            // Sent with a folder id once a fetch ends. It stops the pull-to-refresh spinner and
            // the indicator, and shows the empty hint only if the list is still empty at that
            // point.
            MessagingCenter.Subscribe<object, int>(this, "HideRefreshHeader", (sender, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (NewFolderId != arg)
                    {
                        return;
                    }

                    if (_listView.IsRefreshing)
                    {
                        _listView.IsRefreshing = false;
                    }
                    if (_indicator.IsVisible)
                    {
                        _indicator.IsRunning = false;
                        _indicator.IsVisible = false;
                    }
                    if (_mailListCollection.Count <= 0)
                    {
                        _nullTipsLayout.IsVisible = true;
                    }
                    else if (_nullTipsLayout.IsVisible)
                    {
                        _nullTipsLayout.IsVisible = false;
                    }
                });
            });

            // Removes the mail by Id from the main list and, when the Encrypted or Unread tab is
            // showing, from that helper's list as well.
            MessagingCenter.Subscribe<object, int>(this, "MailDeleteOne", (sender, id) =>
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var mailModel = _mailListCollection.FirstOrDefault(t => t.Id == id);
                        if (mailModel != null)
                        {
                            _mailListCollection.Remove(mailModel);
                        }

                        if (_mailListTab == MailListTabEnum.Encrypted && _mailListEncryptedHelper.EncryptedMailListCollection.Count > 0)
                        {
                            var mailEncryptedModel = _mailListEncryptedHelper.EncryptedMailListCollection.FirstOrDefault(t => t.Id == id);
                            if (mailEncryptedModel != null)
                            {
                                _mailListEncryptedHelper.EncryptedMailListCollection.Remove(mailEncryptedModel);
                            }
                        }

                        if (_mailListTab == MailListTabEnum.Unread && _mailListUnreadHelper.UnreadMailListCollection.Count > 0)
                        {
                            var mailUnreadModel = _mailListUnreadHelper.UnreadMailListCollection.FirstOrDefault(t => t.Id == id);
                            if (mailUnreadModel != null)
                            {
                                _mailListUnreadHelper.UnreadMailListCollection.Remove(mailUnreadModel);
                            }
                        }
                    });
                }
                catch (Exception)
                {
                }
            });

            // Removes every listed mail by Id. Unlike the single delete, this handler changes the
            // collection on the sender's thread.
            MessagingCenter.Subscribe<object, List<MailInfo>>(this, "MailDeleteSyncDays", (sender, arg) =>
            {
                try
                {
                    MailListModel mailModel = null;
                    foreach (var item in arg)
                    {
                        mailModel = _mailListCollection.FirstOrDefault(t => t.Id == item.Id);
                        if (mailModel != null)
                        {
                            _mailListCollection.Remove(mailModel);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });

            // Keys are folder ids and values are server uids. A row matches when its Uid string
            // equals the uid and its folder id equals the key, so {12: [345]} removes the row with
            // Uid "345" in folder 12.
            MessagingCenter.Subscribe<object, Dictionary<int, List<uint>>>(this, "MailSynchronousDelete", (sender, dic) =>
            {
                try
                {
                    if (dic.Count > 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            foreach (var item in dic)
                            {
                                foreach (var uid in item.Value)
                                {
                                    var mailModel = _mailListCollection.FirstOrDefault(t => t.Uid == uid.ToString() && t.MailFolderId == item.Key);
                                    if (mailModel != null)
                                    {
                                        _mailListCollection.Remove(mailModel);
                                    }
                                }
                            }
                        });
                    }
                }
                catch (Exception)
                {
                }
            });

            // Opens certificate selection for the given account.
            MessagingCenter.Subscribe<object, MailAccountModel>(this, "CheckDefaultCertStatus", async (sender, arg) =>
            {
                PageNavigationHelper.PushAsync(new CertificateChoose(arg), Navigation);
            });

            // The argument is split on '|': part 0 is parsed into a display name and address, and
            // part 1 becomes the notification text. A string with no '|' makes split[1] throw, and
            // the exception is swallowed.
            MessagingCenter.Subscribe<object, string>(this, "MailUpdateNotify", (sender, arg) =>
             {
                 string name = "";
                 string address = "";
                 try
                 {
                     var split = arg.Split('|');
                     StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail((split[0]).ToString(), ref name, ref address);
                     Notifications.GetInstance().SendNotify(name, split[1]);
                 }
                 catch (Exception)
                 {
                 }
             });

            // Both read handlers take folder id to uid strings and update the active tab's list as
            // well as the main list.
            MessagingCenter.Subscribe<object, Dictionary<int, List<string>>>(this, "MailFlagsRead", (sender, arg) =>
            {
                ChangeMailReadStatus(arg, MailReadStatus.Read);
            });
            MessagingCenter.Subscribe<object, Dictionary<int, List<string>>>(this, "MailFlagsUnRead", (sender, arg) =>
            {
                ChangeMailReadStatus(arg, MailReadStatus.Unread);
            });

            // Star changes follow the same pattern as the read flags, with the same dictionary
            // shape.
            MessagingCenter.Subscribe<object, Dictionary<int, List<string>>>(this, "StarMailStatus", (sender, arg) =>
            {
                ChangeStarMailStatus(arg, MailStarStatus.starmail);
            });
            MessagingCenter.Subscribe<object, Dictionary<int, List<string>>>(this, "UnStarMailStatus", (sender, arg) =>
            {
                ChangeStarMailStatus(arg, MailStarStatus.unstarmail);
            });

            // Uses numeric uids and marks matching rows as replied. Only the main collection is
            // updated.
            MessagingCenter.Subscribe<object, Dictionary<int, List<uint>>>(this, "MailAnswered", (sender, arg) =>
            {
                var dic = arg;
                ChangeMailAnswered(dic, true);
            });

            // Re-applies localized text: the empty hint, the tab titles, the folder title and the
            // outbox send-status labels. It then re-resolves from the top so that the placeholder
            // summaries, which are localized strings, are set again.
            MessagingCenter.Subscribe<object>(this, "ChangeLanguage", sender =>
            {
                _noMailLabel.Text = AppResource.没有邮件_休息一下;
                ResetTabLanguage();
                foreach (var item in _tabDic)
                {
                    (_tabSelectedLayout.Children[(int)item.Key] as TabLayout).SetTabName(item.Value);
                }
                // With no folder bound yet, only the tab titles and the hint are refreshed.
                var folder = BindingContext as MailFolderModel;
                if (folder == null)
                {
                    return;
                }

                MailFolderHelper.MutiLanguageFolderName(folder);
                Title = folder.FolderName + " (" + folder.MailAccount + ")";

                if (folder.FolderAttribute == FolderAttributeType.Outbox)
                {
                    try
                    {
                        //切换语言重新赋值 进行一次数据绑定刷新
                        foreach (var item in _mailListCollection)
                        {
                            // Assigning a different value and then the original one lets the
                            // bindings see a change, even though each row ends with the same
                            // status.
                            var tempSendStatus = item.SendStatus;
                            item.SendStatus = MailSendStatus.Sending_waiting;
                            item.SendStatus = tempSendStatus;
                        }
                    }
                    catch
                    {
                    }
                }

                // Resolves rows 0 to _lastItemIndex + 10, so with a last index of 7 that is rows 0
                // to 17. AllBeginResolve lowers the end to Count - 1 for shorter lists.
                _firstVisibleItemIndex = 0;
                BeginResolve(0, _lastItemIndex + 10);
            });

            MessagingCenter.Subscribe<object>(this, "AddCertWithInitCertBeginResolve", sender =>
            {
                // A certificate was added, so the current window is resolved again. Only rows with
                // an empty summary or a result that IsNeedResove flags are parsed again.
                BeginResolve(_firstVisibleItemIndex, _lastItemIndex);
            });

            MessagingCenter.Subscribe<object>(this, "RemoveCertWithInitCertBeginResolve", sender =>
            {
                // A certificate was removed. isNeedReparse forces a fresh parse of rows whose
                // stored result is NoSignCert, NoEncryptCert or DecryptError.
                BeginResolve(_firstVisibleItemIndex, _lastItemIndex, true);
            });

            MessagingCenter.Subscribe<object>(this, "getCertUsePassWord", sender =>
            {
                Task.Delay(2000).ContinueWith((t) =>
                {
                });
            });


            // Updates the send status of one row in the current folder, matched by Id.
            MessagingCenter.Subscribe<object, MailInfo>(this, "UpdateMailSendStatus", (sender, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (NewFolderId != arg.MailFolderId)
                    {
                        return;
                    }
                    var mailModel = _mailListCollection.FirstOrDefault(t => t.Id == arg.Id);
                    if (mailModel == null)
                    {
                        return;
                    }
                    mailModel.SendStatus = arg.SendStatus;
                });
            });

            // Applies one send status to every row when the message targets the current folder.
            MessagingCenter.Subscribe<object, SendStutusModel>(this, "UpdateAllMailSendStatus", (sender, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (NewFolderId != arg.FolderId)
                    {
                        return;
                    }
                    foreach (var mailModel in _mailListCollection)
                    {
                        mailModel.SendStatus = arg.SendStatus;
                    }
                });
            });

            #region 修改尚未发送状态为 发送失败
            // Reads the folder's mails from MailBLL on the main thread and applies the new status
            // to each listed row whose stored status is not Sended. Rows that the store already
            // records as sent keep their status.
            MessagingCenter.Subscribe<object, SendStutusModel>(this, "UpdateMailSendStatusForWait", (sender, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (NewFolderId != arg.FolderId)
                    {
                        return;
                    }

                    var mailList = _mailBLL.GetListByFolderId(arg.FolderId);
                    foreach (var mail in mailList)
                    {
                        var mailModel = _mailListCollection.FirstOrDefault(t => t.Id == mail.Id);
                        if (mailModel == null)
                        {
                            continue;
                        }


                        if (mail.SendStatus == MailSendStatus.Sended)
                        {
                            continue;
                        }

                        mailModel.SendStatus = arg.SendStatus;
                    }
                });
            });
            #endregion

            // Copies the answer status onto the matching row of the current folder.
            MessagingCenter.Subscribe<object, MailInfo>(this, "UpdateMailAnswerStatus", (sender, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (NewFolderId != arg.MailFolderId)
                    {
                        return;
                    }
                    var mailModel = _mailListCollection.FirstOrDefault(t => t.Id == arg.Id);
                    if (mailModel == null)
                    {
                        return;
                    }

                    mailModel.AnswerStatus = arg.AnswerStatus;
                });
            });

            // On iOS the busy flag set while binding a folder is cleared when this message
            // arrives.
            if (Device.RuntimePlatform == Device.iOS)
            {
                MessagingCenter.Subscribe<object>(this, "ChangePageBusy", sender =>
                {
                    IsBusy = false;
                });
            }

            // Opens the server settings page. UpdateAccountPasswardSuccess runs as its callback
            // after the password has been changed.
            MessagingCenter.Subscribe<object, MailAccountModel>(this, "ChangeAccountPassward", (sender, arg) =>
            {
                PageNavigationHelper.PushAsync(new OptionServer(arg, UpdateAccountPasswardSuccess, false), Navigation);
            });

            // A mail opened from search was read. SeenUnReadMail updates the store and the server,
            // then the matching rows in the active tab's list and in the main list are marked
            // Seen.
            MessagingCenter.Subscribe<object, MailListModel>(this, "MailSearchUnread", (sender, arg) =>
            {
                try
                {
                    // Throws if the account is not in MailHelperDic. The catch then skips
                    // everything else in the try.
                    var mailHelper = CurrentApp.MailHelperDic[arg.MailAccount];
                    SeenUnReadMail(mailHelper, arg);

                    switch (_mailListTab)
                    {
                        case MailListTabEnum.Encrypted:
                            var encryptedMaillist = _mailListEncryptedHelper.EncryptedMailListCollection.FirstOrDefault(t => t.Id == arg.Id);
                            if (encryptedMaillist != null)
                            {
                                encryptedMaillist.ReadStatus = MailReadStatus.Seen;
                            }

                            break;
                        case MailListTabEnum.Unread:
                            var unreadMaillist = _mailListUnreadHelper.UnreadMailListCollection.FirstOrDefault(t => t.Id == arg.Id);
                            if (unreadMaillist != null)
                            {
                                unreadMaillist.ReadStatus = MailReadStatus.Seen;
                            }
                            break;
                    }

                    var maillist = _mailListCollection.FirstOrDefault(t => t.Id == arg.Id);
                    if (maillist != null)
                    {
                        maillist.ReadStatus = MailReadStatus.Seen;
                    }
                }
                catch (Exception)
                {
                }

                // Runs even after a failure in the try, so the main list row is still marked Seen.
                var iosMaillist = _mailListCollection.FirstOrDefault(t => t.Id == arg.Id);
                if (iosMaillist != null)
                {
                    iosMaillist.ReadStatus = MailReadStatus.Seen;
                }
            });
        }

        /// <summary>
        /// After a password change, fetches mail again for the current folder, but only when the
        /// changed account is the default one. Outbox, Drafts and Starred are skipped, and the
        /// fetch runs on a background thread.
        /// </summary>
        private async void UpdateAccountPasswardSuccess(MailAccountModel mailAccountModel)
        {
            if (mailAccountModel.MailAccount != CurrentApp.DefaultAccountModel?.MailAccount)
            {
                return;
            }
            var folder = _currentFolder;
            if (folder.FolderAttribute == FolderAttributeType.Outbox ||
                folder.FolderAttribute == FolderAttributeType.Drafts ||
                folder.FolderAttribute == FolderAttributeType.Starred)
            {
                return;
            }
            await Task.Run(() =>
            {
                CurrentApp.MailHelperDic[mailAccountModel.MailAccount].GetMail(folder, mailAccountModel.IsFirstLogin);
            });
        }

        /// <summary>
        /// Opens a blank compose page. Without a default account it shows a not-logged-in message
        /// instead.
        /// </summary>
        private void WriteMailBar_Clicked(object sender, EventArgs e)
        {
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage)))
            {
                return;
            }
            if (!string.IsNullOrEmpty(CurrentApp.DefaultAccountModel?.MailAccount))
            {
                PageNavigationHelper.PushAsync(new WriteEmailPage(), Navigation);
            }
            else
            {
                new HUD().Show(AppResource.您当前还没有登录);
            }
        }

        /// <summary>
        /// Runs whenever a folder is bound. It resets tabs, resolve window, title, indicator and
        /// list, and picks the outbox or standard list view. After DelayHelper's delay it calls
        /// DataBind on a thread-pool thread.
        /// </summary>
        private void MailList_BindingContextChanged(object sender, EventArgs e)
        {
            IMailHelper defaultIMailHelper;
            MailAccountModel defaultAccountModel;
            MailFolderModel folder = null;
            try
            {
                // A BindingContext that is not a MailFolderModel throws here, and the outer catch
                // ends the method without changes.
                folder = (MailFolderModel)BindingContext;
                if (folder == null)
                {
                    return;
                }
                _mailListEncryptedHelper.FolderModel = folder;
                _mailListUnreadHelper.FolderModel = folder;
                TabSelectAction(MailListTabEnum.All);

                // The resolve window goes back to rows 0 to 7 for the new folder.
                _firstVisibleItemIndex = 0;
                _lastItemIndex = 7;
                _listView.IsRefreshing = false;
                var account = folder.MailAccount;
                var folderName = folder.FolderName;
                Title = folderName + " (" + account + ")";

                _nullTipsLayout.IsVisible = false;

                // Clearing comes before the indicator is shown, so the old folder's rows do not
                // remain visible under the indicator.
                _mailListCollection.Clear();
                _indicator.IsVisible = true;
                _indicator.IsRunning = true;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    IsBusy = true;
                }

                // Both branches set ItemsSource directly, because the TabSelectAction call above
                // may have returned early.
                if (folder.FolderAttribute == FolderAttributeType.Outbox)
                {
                    _listView.IsVisible = false;
                    _outboxListView.IsVisible = true;
                    _outboxListView.ItemsSource = _mailListCollection;
                }
                else
                {
                    _outboxListView.IsVisible = false;
                    _listView.IsVisible = true;
                    _listView.ItemsSource = _mailListCollection;
                }

                // For folders without pull-to-refresh (system folders, Outbox, Drafts) only the
                // All tab stays visible. Other folders show all four tabs.
                if (!IsCanPullToRefresh(folder))
                {
                    _tabSelectedLayout.IsVisible = true;
                    foreach (var item in _tabDic)
                    {
                        if (item.Key == MailListTabEnum.All)
                        {
                            continue;
                        }
                        (_tabSelectedLayout.Children[(int)item.Key] as TabLayout).IsVisible = false;
                    }
                    _listView.IsPullToRefreshEnabled = false;

                    //iOS解决刚进入邮件列表下拉导致界面加载不出数据的问题
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    foreach (var item in _tabDic)
                    {
                        if (item.Key == MailListTabEnum.All)
                        {
                            continue;
                        }
                        (_tabSelectedLayout.Children[(int)item.Key] as TabLayout).IsVisible = true;
                    }
                    _listView.IsPullToRefreshEnabled = true;
                }

                // Loading always uses the default account and its mail helper. If that account is
                // not in MailHelperDic the lookup throws and the outer catch ends the method.
                defaultAccountModel = CurrentApp.DefaultAccountModel;
                defaultIMailHelper = CurrentApp.MailHelperDic[defaultAccountModel.MailAccount];

                // DataBind first waits on the static gate, so it can hold this thread-pool thread
                // until a previous load signals. Any exception from DataBind shows a load-failed
                // message.
                Task.Delay(DelayHelper.GetDelayTime()).ContinueWith((t) =>
                {
                    try
                    {
                        DataBind(MailLoadType.FirstLogin, defaultIMailHelper, defaultAccountModel, folder);
                    }
                    catch (Exception)
                    {
                        HUD.Instance.Show(AppResource.邮件列表加载失败, true);
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shared tap handler for both lists. It refuses with an error message while the tapped
        /// item is null or no folder has been loaded yet, then routes on the current tab.
        /// </summary>
        private void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var mailModel = (MailListModel)e.Item;
                if (mailModel == null || _currentFolder == null)
                {
                    HUD.Instance.Show(AppResource.操作失败);
                    return;
                }
                switch (_mailListTab)
                {
                    case MailListTabEnum.All:
                        AllList_ItemTapped(mailModel, _currentFolder);
                        break;
                    case MailListTabEnum.Encrypted:
                        EncryptedList_ItemTapped(mailModel, _currentFolder);
                        break;
                    case MailListTabEnum.Unread:
                        UnreadList_ItemTapped(mailModel, _currentFolder);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// In Outbox a tap on an already sent mail does nothing. Drafts and Outbox mails open the
        /// compose page with the stored mail reloaded by Id, and other folders open the detail
        /// page. Every folder except Outbox marks the mail read first.
        /// </summary>
        private void AllList_ItemTapped(MailListModel mailModel, MailFolderModel folder)
        {
            if (folder != null && folder.FolderAttribute == FolderAttributeType.Outbox)
            {
                _outboxListView.SelectedItem = null;
                if (mailModel.SendStatus == MailSendStatus.Sended)
                {
                    return;
                }
            }
            else
            {
                _listView.SelectedItem = null;
            }

            // Drafts and Outbox open WriteEmailPage, so the navigation check is made against
            // whichever page type will be pushed.
            var isWriteEmail = folder.FolderAttribute == FolderAttributeType.Drafts ||
                folder.FolderAttribute == FolderAttributeType.Outbox;
            var type = isWriteEmail ? typeof(WriteEmailPage) : typeof(MailDetailPage);
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, type))
            {
                return;
            }

            IMailHelper mailHelper = CurrentApp.MailHelperDic[mailModel.MailAccount];
            if (folder.FolderAttribute != FolderAttributeType.Outbox)
            {
                SeenUnReadMail(mailHelper, mailModel);
            }
            if (isWriteEmail)
            {
                PageNavigationHelper.PushAsync(
                    new WriteEmailPage(new MailDetailModel(_mailBLL.Get(mailModel.Id)), folder.FolderAttribute), Navigation);
            }
            else
            {
                PageNavigationHelper.PushAsync(new MailDetailPage(mailModel, mailHelper, folder), Navigation);
            }
        }

        /// <summary>
        /// The detail page is pushed before marking read. The row with the same Id in
        /// _mailListCollection is then set to Seen so the All tab agrees when shown again.
        /// </summary>
        private void EncryptedList_ItemTapped(MailListModel mailModel, MailFolderModel folder)
        {
            _listView.SelectedItem = null;
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(MailDetailPage)))
            {
                return;
            }
            IMailHelper mailHelper = CurrentApp.MailHelperDic[mailModel.MailAccount];
            PageNavigationHelper.PushAsync(new MailDetailPage(mailModel, mailHelper, folder), Navigation);
            SeenUnReadMail(mailHelper, mailModel);

            var mail = _mailListCollection.FirstOrDefault(t => t.Id == mailModel.Id);
            if (mail != null)
            {
                mail.ReadStatus = MailReadStatus.Seen;
            }
        }

        /// <summary>
        /// Same flow as the encrypted tab, applied to the unread helper's list.
        /// </summary>
        private void UnreadList_ItemTapped(MailListModel mailModel, MailFolderModel folder)
        {
            _listView.SelectedItem = null;
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(MailDetailPage)))
            {
                return;
            }
            IMailHelper mailHelper = CurrentApp.MailHelperDic[mailModel.MailAccount];
            PageNavigationHelper.PushAsync(new MailDetailPage(mailModel, mailHelper, folder), Navigation);
            SeenUnReadMail(mailHelper, mailModel);

            var mail = _mailListCollection.FirstOrDefault(t => t.Id == mailModel.Id);
            if (mail != null)
            {
                mail.ReadStatus = MailReadStatus.Seen;
            }
        }

        /// <summary>
        /// Only affects Unread or Fresh mails that have a server Uid, so local-only mails are left
        /// unchanged. The row shows Read immediately, and the store update, the folder-count
        /// broadcast and, when online, the server Seen flag run in a background task.
        /// </summary>
        private void SeenUnReadMail(IMailHelper defaultMailHelper, MailListModel mailModel)
        {
            if (mailModel.ReadStatus == MailReadStatus.Unread || mailModel.ReadStatus == MailReadStatus.Fresh)
            {
                if (!string.IsNullOrEmpty(mailModel.Uid))
                {
                    mailModel.ReadStatus = MailReadStatus.Read;
                    Task.Run(() =>
                    {
                        try
                        {
                            // _currentFolder is read when the task runs, not when the tap
                            // happened, so the account comes from whatever folder is loaded by
                            // then.
                            var account = _currentFolder.MailAccount;
                            _mailBLL.UpdateReadStatusByUid(mailModel.MailFolderId, mailModel.Uid, MailReadStatus.Read, false);
                            MessagingCenter.Send<object, string>(this, "FolderMailCountChange", account);

                            // When offline only the local store is updated, and the server flag is
                            // not sent.
                            if (!CurrentApp.IsNetworkConnected)
                            {
                                return;
                            }

                            var uids = new List<string>
                            {
                                mailModel.Uid
                            };
                            var needModifyReadStatusMailList = new List<MailListModel>
                            {
                                mailModel
                            };
                            defaultMailHelper.FlaggedMailList(mailModel.MailFolderId, MessageFlags.Seen,
                                account, false, false, uids, needModifyReadStatusMailList);
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Pull-to-refresh fetches new mail from the server on a background thread. The spinner is
        /// stopped later by the HideRefreshHeader message.
        /// </summary>
        private async void listView_Refreshing(object sender, EventArgs e)
        {
            var folder = _currentFolder;

            // Refresh is ignored outside the All tab and for folders that cannot refresh. Only iOS
            // needs the spinner reset here.
            if (!IsCanPullToRefresh(folder) || _mailListTab != MailListTabEnum.All)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    _listView.IsRefreshing = false;
                }
                return;
            }

            // A folder from a non-default account returns here without resetting IsRefreshing.
            if (folder.MailAccount != CurrentApp.DefaultAccountModel?.MailAccount)
            {
                return;
            }

            IMailHelper defaultMailHelper = CurrentApp.MailHelperDic[folder.MailAccount];
            await Task.Run(() =>
            {
                try
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        IsBusy = true;
                    }
                    defaultMailHelper.GetMail(folder, false);
                }
                catch (Exception)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HUD.Instance.Show(AppResource.获取最新邮件失败);
                    });
                }
            });
        }

        /// <summary>
        /// Long press opens multi-select. The All tab is handled here, and the other tabs are
        /// handled by their helpers.
        /// </summary>
        private void listView_LongPressMultiSelect(int position)
        {
            switch (_mailListTab)
            {
                case MailListTabEnum.All:
                    listView_All_LongPressMultiSelect(position);
                    break;
                case MailListTabEnum.Encrypted:
                    _mailListEncryptedHelper.ListView_LongPressMultiSelect(position, Navigation);
                    break;
                case MailListTabEnum.Unread:
                    _mailListUnreadHelper.ListView_LongPressMultiSelect(position, Navigation);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Multi-select is offered for non-system folders and for Outbox and Drafts. Other system
        /// folders return silently.
        /// </summary>
        private void listView_All_LongPressMultiSelect(int position)
        {
            try
            {
                var folder = _currentFolder;
                if (folder == null)
                {
                    return;
                }
                if (folder.FolderType == FolderType.System &&
                    folder.FolderAttribute != FolderAttributeType.Outbox &&
                    folder.FolderAttribute != FolderAttributeType.Drafts)
                {
                    return;
                }
                // Selection flags on the shared models are cleared before they are handed to the
                // multi-select page, which receives the same collection.
                foreach (var item in _mailListCollection)
                {
                    item.IsSelected = false;
                }

                PageNavigationHelper.PushAsync(new MailListMulti(_mailListCollection, position, folder, true), Navigation, false);// 打开多选页面
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the scroll state for the All tab. Other tabs forward it to their helper.
        /// </summary>
        private void ActionUpOrDown(bool isUpOrDown)
        {
            switch (_mailListTab)
            {
                case MailListTabEnum.All:
                    _isSliding = isUpOrDown;
                    break;
                case MailListTabEnum.Encrypted:
                    _mailListEncryptedHelper.UpOrDown(isUpOrDown);
                    break;
                case MailListTabEnum.Unread:
                    _mailListUnreadHelper.UpOrDown(isUpOrDown);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called by the list with the index of the last shown row. It loads the next page for the
        /// current tab.
        /// </summary>
        private void ActionLoadMoreMail(int lastItemIndex)
        {
            switch (_mailListTab)
            {
                case MailListTabEnum.All:
                    AllLoadMoreMail(lastItemIndex);
                    break;
                case MailListTabEnum.Encrypted:
                    _mailListEncryptedHelper.PullUpMoreData(lastItemIndex);
                    break;
                case MailListTabEnum.Unread:
                    _mailListUnreadHelper.PullUpMoreData(lastItemIndex);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads the next 40 older mails from the local store when the user is near the bottom. It
        /// does nothing while scrolling is reported or while an earlier batch is still being
        /// inserted.
        /// </summary>
        private void AllLoadMoreMail(int lastItemIndex)
        {
            if (_isSliding || !_isOneTimeLoadFinish)
            {
                return;
            }

            var isStartLoadData = false;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS, reaching the very last row (Count - index == 1) records the visible
                // window size. For example, with rows 0 to 7 visible, _showCount is 7.
                var isStartLoadDataIosFirst = _mailListCollection.Count - lastItemIndex == 1;
                if (isStartLoadDataIosFirst)
                {
                    _showCount = (_lastItemIndex - _firstVisibleItemIndex);
                }

                // With Count 40 and _showCount 7, an index of 32 gives 40 - 7 - 32 = 1, which
                // starts the load.
                var isStartLoadDataIosSecond = _mailListCollection.Count - _showCount - lastItemIndex <= 1;
                isStartLoadData = isStartLoadDataIosFirst || isStartLoadDataIosSecond;
            }
            else
            {
                // Other platforms load once fewer than 7 rows are left: Count 40 with index 34
                // gives 6 and loads, while index 33 gives 7 and does not.
                isStartLoadData = (_mailListCollection.Count - lastItemIndex) < 7;
            }

            if (!isStartLoadData)
            {
                return;
            }

            // Stops any running resolve loop, because the rows it would visit are about to be
            // joined by new ones.
            _isCanRsolve = false;

            if (_isOneTimeLoadFinish)
            {
                _isOneTimeLoadFinish = false;
                // Blocks the calling thread until the gate is signaled. The gate is then held
                // until MailDataBind releases it.
                if (_resetEvent.WaitOne())
                {
                    if (_mailListCollection.Count > 0)
                    {
                        Task.Run(() =>
                        {
                            // _lastMail anchors the query, so only mails older than the last
                            // loaded one are read.
                            var data = GetBatchMailList(CurrentApp.DefaultAccountModel, MailLoadType.LoadMore, _lastMail, true);
                            MailDataBind(CurrentApp.MailHelperDic[CurrentApp.DefaultAccountModel.MailAccount],
                                CurrentApp.DefaultAccountModel, data, _lastMail, true);
                            // Fewer than 40 rows means the local store has run out, so LoadMore
                            // asks the server for earlier mail.
                            if (data.Count < 40)
                            {
                                LoadMore();
                            }
                        });
                    }
                    else
                    {
                        // Nothing to page from, so the flag and the gate are restored straight
                        // away.
                        _isOneTimeLoadFinish = true;
                        _resetEvent.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Asks the server for mail older than what is stored. It sets IsPullingEarlyMail before
        /// calling GetEarlyMail, so a repeated call does not start a second request, and this
        /// method never clears the flag.
        /// </summary>
        private void LoadMore()
        {
            if (_isSliding)
            {
                return;
            }
            var folder = _currentFolder;
            if (IsCanPullToRefresh(folder) && !folder.IsPullingEarlyMail)
            {
                folder.IsPullingEarlyMail = true;
                CurrentApp.MailHelperDic[CurrentApp.DefaultAccountModel.MailAccount].GetEarlyMail(folder);
            }
        }

        /// <summary>
        /// True only for non-system folders that are neither Outbox nor Drafts, and false for null.
        /// It decides the visible tabs, refresh, server fetches and early-mail pulls.
        /// </summary>
        private bool IsCanPullToRefresh(MailFolderModel folder)
        {
            if (folder == null)
            {
                return false;
            }
            return folder.FolderType != FolderType.System &&
                folder.FolderAttribute != FolderAttributeType.Outbox &&
                folder.FolderAttribute != FolderAttributeType.Drafts;
        }

        /// <summary>
        /// The list asks for resolving to stop. Each tab clears its own flag.
        /// </summary>
        private void NoticeCancel()
        {
            switch (_mailListTab)
            {
                case MailListTabEnum.All:
                    _isCanRsolve = false;
                    break;
                case MailListTabEnum.Encrypted:
                    _mailListEncryptedHelper.IsCanResolve(false);
                    break;
                case MailListTabEnum.Unread:
                    _mailListUnreadHelper.IsCanResolve(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resolves the rows from firstVisibleItemIndex to lastItemIndex in whichever list the
        /// current tab shows.
        /// </summary>
        private void BeginResolve(int firstVisibleItemIndex, int lastItemIndex, bool isNeedReparse = false)
        {
            switch (_mailListTab)
            {
                case MailListTabEnum.All:
                    AllBeginResolve(firstVisibleItemIndex, lastItemIndex, isNeedReparse);
                    break;
                case MailListTabEnum.Encrypted:
                    _mailListEncryptedHelper.BeginResolve(firstVisibleItemIndex, lastItemIndex, isNeedReparse);
                    break;
                case MailListTabEnum.Unread:
                    _mailListUnreadHelper.BeginResolve(firstVisibleItemIndex, lastItemIndex, isNeedReparse);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Records the window and parses its rows one by one in a background task. The end index is
        /// lowered to Count - 1, so Count 5 with end 7 gives 4, and an empty list gives -1, which
        /// skips the loop.
        /// </summary>
        private void AllBeginResolve(int firstVisibleItemIndex, int lastItemIndex, bool isNeedReparse = false)
        {
            if (!Comm.CurrentApp.IsCertInitCompleted)
            {
                return;
            }
            _firstVisibleItemIndex = firstVisibleItemIndex;
            if (_mailListCollection.Count <= lastItemIndex)
            {
                _lastItemIndex = _mailListCollection.Count - 1;
            }
            else
            {
                _lastItemIndex = lastItemIndex;
            }

            Task.Run(() =>
            {
                try
                {
                    _isCanRsolve = true;
                    // The loop reads the shared _lastItemIndex on every pass, so another call that
                    // changes it also moves this loop's end. A row index that has become out of
                    // range throws, and the catch ends the loop.
                    for (int i = firstVisibleItemIndex; i <= _lastItemIndex; i++)
                    {
                        // Checked before each row, so a cancel or a folder change stops the loop
                        // after the row in progress.
                        if (!_isCanRsolve || IsChangeFolder)
                        {
                            return;
                        }
                        else
                        {
                            MailResolverPartialContent(_mailListCollection[i], isNeedReparse);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Updates the active tab helper's list first, then always the main list, because both can
        /// hold a model for the same mail.
        /// </summary>
        private void ChangeMailReadStatus(Dictionary<int, List<string>> dic, MailReadStatus mailReadSatus)
        {
            switch (_mailListTab)
            {
                case MailListTabEnum.Encrypted:
                    ChangeMailReadStatus(dic, mailReadSatus, _mailListEncryptedHelper.EncryptedMailListCollection);
                    break;
                case MailListTabEnum.Unread:
                    ChangeMailReadStatus(dic, mailReadSatus, _mailListUnreadHelper.UnreadMailListCollection);
                    break;
                default:
                    break;
            }
            ChangeMailReadStatus(dic, mailReadSatus, _mailListCollection);
        }

        /// <summary>
        /// Matches rows on both the folder id key and the uid string, because uids are only unique
        /// within one folder.
        /// </summary>
        private void ChangeMailReadStatus(Dictionary<int, List<string>> dic, MailReadStatus mailReadSatus, ObservableCollection<MailListModel> mailLists)
        {
            MailListModel mailModel = null;
            foreach (var item in dic)
            {
                foreach (var uid in item.Value)
                {
                    mailModel = mailLists.FirstOrDefault(t => t.Uid == uid && t.MailFolderId == item.Key);
                    if (mailModel != null)
                    {
                        mailModel.ReadStatus = mailReadSatus;
                    }
                }
            }
        }

        private void ChangeStarMailStatus(Dictionary<int, List<string>> dic, MailStarStatus mailStarStatus)
        {
            switch (_mailListTab)
            {
                case MailListTabEnum.Encrypted:
                    ChangeStarMailStatus(dic, mailStarStatus, _mailListEncryptedHelper.EncryptedMailListCollection);
                    break;
                case MailListTabEnum.Unread:
                    ChangeStarMailStatus(dic, mailStarStatus, _mailListUnreadHelper.UnreadMailListCollection);
                    break;
                default:
                    break;
            }
            // Outside the All tab, a broadcast asks for the folder counts to be refreshed.
            if (_mailListTab != MailListTabEnum.All && _currentFolder != null)
            {
                MessagingCenter.Send<object, string>(this, "FolderMailCountChange", _currentFolder.MailAccount);
            }
            ChangeStarMailStatus(dic, mailStarStatus, _mailListCollection);
        }

        private void ChangeStarMailStatus(Dictionary<int, List<string>> dic, MailStarStatus mailStarStatus, ObservableCollection<MailListModel> mailLists)
        {
            MailListModel mailModel = null;
            foreach (var item in dic)
            {
                foreach (var uid in item.Value)
                {
                    mailModel = mailLists.FirstOrDefault(t => t.Uid == uid && t.MailFolderId == item.Key);
                    if (mailModel != null)
                    {
                        mailModel.StarMail = mailStarStatus;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the numeric uids with the rows' Uid strings through ToString.
        /// </summary>
        private void ChangeMailAnswered(Dictionary<int, List<uint>> dic, bool isMailReply)
        {
            MailListModel mailModel = null;
            foreach (var item in dic)
            {
                foreach (var uid in item.Value)
                {
                    mailModel = _mailListCollection.FirstOrDefault(t => t.Uid == uid.ToString() && t.MailFolderId == item.Key);
                    if (mailModel != null)
                    {
                        mailModel.MailReply = isMailReply;
                    }
                }
            }
        }

        /// <summary>
        /// Initial load for a folder. It waits on the gate with no timeout, records the folder,
        /// clears the paging anchor and IsChangeFolder, and then binds the newest batch.
        /// </summary>
        private void DataBind(MailLoadType mailLoadType, IMailHelper defaultIMailHelper,
            MailAccountModel defaultAccountModel, MailFolderModel folder)
        {
            if (_resetEvent.WaitOne())
            {
                _currentFolder = folder;
                _lastMail = null;
                IsChangeFolder = false;

                // With no anchor, GetBatchMailList reads the newest mails on or after the
                // account's sync date.
                var listMailInfo = GetBatchMailList(CurrentApp.DefaultAccountModel, mailLoadType);

                MailDataBind(defaultIMailHelper, defaultAccountModel, listMailInfo);

                // These folders get no server fetch below, so the empty hint is shown if nothing
                // was inserted. The check is queued after the insertion that MailDataBind queued.
                if (folder.FolderAttribute == FolderAttributeType.Outbox ||
                    folder.FolderAttribute == FolderAttributeType.Unread ||
                    folder.FolderAttribute == FolderAttributeType.Drafts ||
                    folder.FolderAttribute == FolderAttributeType.Starred)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (_mailListCollection.Count <= 0)
                        {
                            _nullTipsLayout.IsVisible = true;
                        }
                    });
                }
            }

            if (!IsCanPullToRefresh(folder))
            {
                return;
            }
            // Only folders that allow refresh, and only on the FirstLogin load type, start a
            // background server fetch, with errors ignored.
            if (mailLoadType == MailLoadType.FirstLogin)
            {
                Task.Run(() =>
                {
                    try
                    {
                        defaultIMailHelper.GetMail(folder, defaultAccountModel.IsFirstLogin);
                    }
                    catch
                    {
                    }
                });
            }
        }

        // 做绑定
        private void MailDataBind(IMailHelper defaultIMailHelper, MailAccountModel defaultAccountModel,
            List<MailInfo> listMailInfo, MailInfo lastMailInfo = null, bool isLoadMore = false)
        {
            // Records the paging anchor, hides the indicator once data exists, queues the
            // insertion, and always signals the gate in finally. That Set can run before the
            // queued main-thread insertion, but _isOneTimeLoadFinish stays false until the
            // insertion finishes.
            try
            {
                var folder = _currentFolder;
                if (listMailInfo.Count > 0)
                {
                    if (_indicator.IsVisible)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _indicator.IsVisible = false;
                            _indicator.IsRunning = false;
                        });
                    }
                    // The last mail of the batch becomes the anchor for the next page. An empty
                    // batch leaves the previous anchor in place.
                    _lastMail = listMailInfo.Last();
                }

                // With nothing loaded at all, the indicator is hidden right away for POP3 folders
                // other than the inbox and for non-POP3 folders without refresh. Otherwise it
                // waits for a server message to hide it.
                if (listMailInfo.Count == 0 && _lastMail == null)
                {
                    if (defaultAccountModel.ReceiveMailServer.ServerType == MailProtocolType.POP3 && folder.FolderAttribute != FolderAttributeType.Inbox && _indicator.IsVisible)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _indicator.IsVisible = false;
                            _indicator.IsRunning = false;
                        });
                    }

                    if (defaultAccountModel.ReceiveMailServer.ServerType != MailProtocolType.POP3
                        && !IsCanPullToRefresh(folder) && _indicator.IsVisible)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _indicator.IsVisible = false;
                            _indicator.IsRunning = false;
                        });
                    }
                }

                if (listMailInfo.Count > 0)
                {
                    // The batch is inserted with resolving on and marked as coming from here, so
                    // MailInsertList sets _isOneTimeLoadFinish and signals the gate once the rows
                    // are in.
                    MailInsertList(listMailInfo, isLoadMore, true, true);
                }
                else
                {
                    // Nothing to insert, so the load counts as finished straight away. The
                    // exception path below does the same.
                    _isOneTimeLoadFinish = true;
                }
            }
            catch (Exception ex)
            {
                _isOneTimeLoadFinish = true;
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog(string.Format("邮件列表MailDataBind出错  时间：{0}  错误信息:{1}", DateTime.Now, ex.Message + ex.StackTrace));
            }
            finally
            {
                _resetEvent.Set();
            }
        }

        /// <summary>
        /// Reads one page of 40 mails for the current folder, limited by the default account's sync
        /// date. Without an anchor it reads the newest mails, and with one it reads mails older
        /// than the anchor's Uid and date. Any error yields an empty list, which callers treat as
        /// no more data.
        /// </summary>
        private List<MailInfo> GetBatchMailList(MailAccountModel defaultAccountModel, MailLoadType mailLoadType = MailLoadType.LoadMore,
            MailInfo lastMailInfo = null, bool isLoadMore = false)
        {
            List<MailInfo> listMailInfo = new List<MailInfo>();
            try
            {
                int mailCount = 40;
                DateTime dt = CurrentApp.DefaultAccountModel.SyncMailDatetime;
                var folder = _currentFolder;
                if (lastMailInfo != null)
                {
                    listMailInfo = _mailBLL.GetHistoryMails(folder.Id, lastMailInfo.Uid, dt, lastMailInfo.MailDate, mailCount);
                }
                else
                {
                    listMailInfo = _mailBLL.GetNewMails(folder.Id, dt, mailCount);
                }
            }
            catch (Exception)
            {
            }
            return listMailInfo;
        }

        /// <summary>
        /// Converts the mails on the calling thread and inserts them on the main thread under
        /// _lockInsertMail. After a non-load-more batch with resolving on, it moves the resolve
        /// window and starts resolving.
        /// </summary>
        private void MailInsertList(List<MailInfo> mailList, bool isLoadMore = false, bool isReslove = true, bool isFromMailDataBind = false)
        {
            var mailModelList = ViewModelHelper.ToMailListModels(mailList);
            Device.BeginInvokeOnMainThread(() =>
            {
                lock (_lockInsertMail)
                {
                    try
                    {
                        foreach (var mailModel in mailModelList)
                        {
                            // A folder change stops the insertion midway. The return leaves the
                            // callback, and finally still runs.
                            if (IsChangeFolder)
                            {
                                return;
                            }
                            MailInsertOne(mailModel);//添加邮件item
                        }
                        if (isReslove && !IsChangeFolder && !isLoadMore)
                        {
                            // With fewer than 7 rows the end is set to Count: 4 rows give 4, which
                            // AllBeginResolve lowers to 3. Longer lists get an end of at least 7.
                            if (_mailListCollection.Count < 7)
                            {
                                _lastItemIndex = _mailListCollection.Count;
                            }
                            else if (_lastItemIndex < 7)
                            {
                                _lastItemIndex = 7;
                            }
                            BeginResolve(_firstVisibleItemIndex, _lastItemIndex);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Only batches from MailDataBind release the load state, so a server batch
                        // from MailAddList cannot unlock paging.
                        if (isFromMailDataBind)
                        {
                            _isOneTimeLoadFinish = true;
                            _resetEvent.Set();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// 只解析用于保存公钥的邮件
        /// </summary>
        /// <param name="mailListModel"></param>
        private void MailResolveForSavePublicCert(MailListModel mailListModel)
        {
            // Parses a row outside the visible window only for the side effects of ResolveMail.
            // The resolve results are not copied back onto the row. It needs completed certificate
            // setup, a downloaded message path and a stored body.
            if (!Comm.CurrentApp.IsCertInitCompleted)
            {
                return;
            }
            if (mailListModel.MimeMessagePath == null)
            {
                return;
            }
            var mailBody = BusinessFactory.GetInstance<MailBodyBLL>().GetByMailId(mailListModel.Id);
            if (mailBody?.BodyContent == null)
            {
                return;
            }
            // The stored body is parsed from memory as a full MIME message.
            MimeMessage mimeMessage = new MimeParser(new MemoryStream(mailBody.BodyContent), false).ParseMessage();
            if (mimeMessage == null)
            {
                return;
            }
            ResolveMailModel resolveMailModel = new ResolveMailModel
                (
                    mailListModel.MailAccount,
                    mailListModel.SecurityType,
                    mailListModel.ResolveResult,
                    mailListModel.MatchSenderSignCertEmail,
                    mailListModel.MatchSenderEncryptCertEmail,
                    mailListModel.MatchCurrentReceiverEncryptCertEmail,
                    mailListModel.CertAfterDate,
                    mailListModel.MailDate
                )
            {
                SenderMailAddress = StringFormatHelper.GetEmailAddress(mailListModel.MailFrom, true).ToLowerInvariant().Trim()
            };

            ResolveMailHelper.ResolveMail(mimeMessage, resolveMailModel);
        }

        /// <summary>
        /// 解析view可见（正在看的cell）的某几行cell的邮件
        /// </summary>
        /// <param name="isNeedReparse">为true的时候不需要采用缓存的解析结果，要刚刚根据本地证书进行一次解析</param>
        private void MailResolverPartialContent(MailListModel mailListModel, bool isNeedReparse = false)
        {
            // Works in order: a forced reparse for missing-certificate or decrypt-error results,
            // then a normal parse when the summary is empty or IsNeedResove flags the result and
            // the message is downloaded, then a placeholder for large undownloaded mail, then
            // localized text for empty or unparseable content. A reparse request on a row with any
            // other result falls through to the later branches.
            lock (_resolverLockObj)
            {
                if (!Comm.CurrentApp.IsCertInitCompleted)
                {
                    return;
                }
                if (isNeedReparse
                && (mailListModel.ResolveResult == ResolveMailResult.NoSignCert
                || mailListModel.ResolveResult == ResolveMailResult.NoEncryptCert
                || mailListModel.ResolveResult == ResolveMailResult.DecryptError))//解析结果是缺少发件人证书 或 缺少收件人公钥证书 或 需要解密但用户没有私钥证书，如果本地现在有证书了需要重新解析一次
                {
                    var mailBody = BusinessFactory.GetInstance<MailBodyBLL>().GetByMailId(mailListModel.Id);
                    if (mailBody?.BodyContent == null)
                    {
                        return;
                    }
                    MimeMessage mimeMessage = new MimeParser(new MemoryStream(mailBody.BodyContent), false).ParseMessage();
                    if (mimeMessage != null)
                    {
                        ResolveMailModel resolveMailModel = new ResolveMailModel
                            (
                                mailListModel.MailAccount,
                                mailListModel.SecurityType,
                                mailListModel.ResolveResult,
                                mailListModel.MatchSenderSignCertEmail,
                                mailListModel.MatchSenderEncryptCertEmail,
                                mailListModel.MatchCurrentReceiverEncryptCertEmail,
                                mailListModel.CertAfterDate,
                                mailListModel.MailDate
                            )
                        {
                            SenderMailAddress = StringFormatHelper.GetEmailAddress(mailListModel.MailFrom, true).ToLowerInvariant().Trim()
                        };

                        ResolveMailHelper.ResolveMail(mimeMessage, resolveMailModel);

                        // Summary and summary type are always taken from the new parse. The
                        // security fields are copied and saved only when the resolve result
                        // changed.
                        mailListModel.MailSummary = resolveMailModel.MailSummary;
                        mailListModel.SummaryType = resolveMailModel.SummaryType;
                        if (mailListModel.ResolveResult != resolveMailModel.ResolveResult)
                        {
                            UpdateResolveMailResult(mailListModel, resolveMailModel);
                        }
                        ChangeBingCertLevel(mailListModel);
                    }
                }
                else
                if ((string.IsNullOrEmpty(mailListModel.MailSummary) || MailHelper.IsNeedResove(mailListModel.ResolveResult))
                && mailListModel.MimeMessagePath != null)
                {
                    var mailBody = BusinessFactory.GetInstance<MailBodyBLL>().GetByMailId(mailListModel.Id);
                    if (mailBody?.BodyContent == null)
                    {
                        return;
                    }
                    MimeMessage mimeMessage = new MimeParser(new MemoryStream(mailBody.BodyContent), false).ParseMessage();
                    if (mimeMessage != null)
                    {
                        ResolveMailModel resolveMailModel = new ResolveMailModel
                            (
                                mailListModel.MailAccount,
                                mailListModel.SecurityType,
                                mailListModel.ResolveResult,
                                mailListModel.MatchSenderSignCertEmail,
                                mailListModel.MatchSenderEncryptCertEmail,
                                mailListModel.MatchCurrentReceiverEncryptCertEmail,
                                mailListModel.CertAfterDate,
                                mailListModel.MailDate
                            )
                        {
                            SenderMailAddress = StringFormatHelper.GetEmailAddress(mailListModel.MailFrom, true).ToLowerInvariant().Trim()
                        };

                        ResolveMailHelper.ResolveMail(mimeMessage, resolveMailModel);

                        mailListModel.MailSummary = resolveMailModel.MailSummary;
                        mailListModel.SummaryType = resolveMailModel.SummaryType;
                        if (mailListModel.ResolveResult != resolveMailModel.ResolveResult)
                        {
                            UpdateResolveMailResult(mailListModel, resolveMailModel);
                        }
                        ChangeBingCertLevel(mailListModel);
                    }
                }
                else
                if (mailListModel.MimeMessagePath == null && mailListModel.Size >= 1048576 && string.IsNullOrEmpty(mailListModel.MailSummary))
                {
                    if (!CurrentApp.IsNetworkConnected
                    || (CurrentApp.NetworkType != ConnectionType.WiFi && !CurrentApp.Download))
                    {
                        mailListModel.SummaryType = MailSummaryType.TooBig;
                        mailListModel.MailSummary = AppResource.此邮件大于1MB_点击下载;
                    }
                }
                else
                {
                    // Rows that were already resolved only get their placeholder text set again in
                    // the current language.
                    if (mailListModel.SummaryType == MailSummaryType.NoContent)
                    {
                        mailListModel.MailSummary = AppResource.此邮件没有文字内容;
                    }
                    else if (mailListModel.SummaryType == MailSummaryType.BadFormat)
                    {
                        mailListModel.MailSummary = AppResource.邮件格式解析失败;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the new security results onto the row, builds the binding strings the cells read,
        /// and saves the result through MailBLL.
        /// </summary>
        private void UpdateResolveMailResult(MailListModel mailListModel, ResolveMailModel resolveMailModel)
        {
            mailListModel.SecurityType = resolveMailModel.SecurityType;
            mailListModel.ResolveResult = resolveMailModel.ResolveResult;
            mailListModel.MatchSenderSignCertEmail = resolveMailModel.MatchSenderSignCertEmail;
            mailListModel.MatchSenderEncryptCertEmail = resolveMailModel.MatchSenderEncryptCertEmail;
            mailListModel.MatchCurrentReceiverEncryptCertEmail = resolveMailModel.MatchCurrentReceiverEncryptCertEmail;
            // A certificate level of 0 keeps the row's previous level.
            if (resolveMailModel.CertLevel != 0)
            {
                mailListModel.CertLevel = resolveMailModel.CertLevel;
            }
            // Joined as result|senderSignMatch|certLevel using the enum numbers. For example,
            // results 3 and 1 with level 2 give "3|1|2".
            mailListModel.BindingResolveResult = ((int)mailListModel.ResolveResult).ToString()
                + "|" + ((int)mailListModel.MatchSenderSignCertEmail).ToString()
                + "|" + mailListModel.CertLevel.ToString();

            var folder = _currentFolder;
            if (folder.Id == mailListModel.MailFolderId && folder.FolderAttribute == FolderAttributeType.BigEmail)
            {
                //下载的邮件内容里面（可能带回附件）需要解析，但收件箱里的大邮件附件数量仍然为none，这时候就不搜索附件数量，附加标记
                mailListModel.HasAttachment = false;
            }
            else
            {
                mailListModel.HasAttachment = resolveMailModel.HasAttachment;
            }

            mailListModel.TsaStatus = resolveMailModel.TsaStatus;
            _mailBLL.UpdateResolveResultForList(mailListModel.Id, resolveMailModel);
        }

        /// <summary>
        /// Builds "CertLevel|flag", where the flag is 1 when LastVerifytime is later than
        /// DateTime.MinValue plus two years, that is when a real time has been set. Level 2 with a
        /// verify time gives "2|1".
        /// </summary>
        private void ChangeBingCertLevel(MailListModel mailListModel)
        {
            int certTimeLevel = 0;
            if (mailListModel.LastVerifytime > DateTime.MinValue.AddYears(2))
            {
                certTimeLevel = 1;
            }
            mailListModel.BingCertLevel = mailListModel.CertLevel.ToString() + "|" + certTimeLevel.ToString();
        }

        /// <summary>
        /// Inserts one mail in date order if it belongs in the folder being shown. Callers must run
        /// it on the main thread because it changes the bound collection.
        /// </summary>
        public void MailInsertOne(MailListModel mailModel)
        {
            lock (_lockOneMail)
            {
                try
                {
                    // A mail with Id 0 from another account is dropped. If there is no default
                    // account, every Id 0 mail is dropped.
                    if (mailModel.MailAccount != CurrentApp.DefaultAccountModel?.MailAccount
                        && mailModel.Id == 0)
                    {
                        return;
                    }

                    string nickName;

                    //修改账号昵称
                    if (new MailHelper().SaveAccountNickName(mailModel.MailAccount, CurrentApp.DefaultAccountModel?.NickName, mailModel.MailFrom, mailModel.MailTo, out nickName))
                    {
                        BusinessFactory.GetInstance<MailAccountBLL>().UpdateNickName(mailModel.MailAccount, nickName);

                        //更新此账户发送者联系人信息 修改账户昵称时同步联系人
                        var contactBLL = BusinessFactory.GetInstance<ContactBLL>();
                        var contactInfo = contactBLL.GetByMailAddress(mailModel.MailAccount, mailModel.MailAccount);
                        if (contactInfo != null)
                        {
                            contactInfo.NickName = nickName;
                            // The contact's pinyin, initials and first letter are stored in upper
                            // case.
                            contactInfo.NamePinYin = HanziToPinyinHelper.GetPinyin(nickName).ToUpperInvariant();
                            contactInfo.NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(nickName).ToUpperInvariant();
                            contactInfo.NameFirstLetter = HanziToPinyinHelper.GetFirstPinyin(nickName).ToUpperInvariant();
                            contactBLL.Update(contactInfo, false);
                        }


                        CurrentApp.DefaultAccountModel.NickName = nickName;
                    }

                    var folder = _currentFolder;

                    // Duplicate Ids are skipped, and so are mails older than the sync cutoff. With
                    // no default account the lifted comparison is false, so nothing is inserted.
                    if (_mailListCollection.FirstOrDefault(t => t.Id == mailModel.Id) == null
                        && mailModel.MailDate >= CurrentApp.DefaultAccountModel?.SyncMailDatetime)
                    {
                        //解决列表无法显示
                        if ((mailModel.MailFolderId == folder.Id && mailModel.NewFolderId == 0)
                            || mailModel.NewFolderId == folder.Id
                            || (folder.FolderAttribute == FolderAttributeType.Starred
                            && (mailModel.StarMail == MailStarStatus.starmailLocal
                            || mailModel.StarMail == MailStarStatus.starmail))
                            || (folder.FolderAttribute == FolderAttributeType.Unread
                            && (mailModel.ReadStatus == MailReadStatus.Fresh
                            || mailModel.ReadStatus == MailReadStatus.Unread))
                            || mailModel.IsFiltered == 1)
                        {
                            // The insert position is the number of strictly newer rows, which
                            // keeps the list newest first. With dates 10, 8, 5, a mail dated 7
                            // goes to index 2, and one with an equal date goes before the existing
                            // equal rows.
                            var index = _mailListCollection.Count(t => t.MailDate > mailModel.MailDate);

                            if (mailModel.MailAccount != folder.MailAccount)
                            {
                                return;
                            }

                            if (IsChangeFolder)
                            {
                                return;
                            }

                            if (_mailListCollection.Count > 0 && _mailListCollection.Count == index)
                            {
                                _mailListCollection.Add(mailModel);
                            }
                            else
                            {
                                _mailListCollection.Insert(index, mailModel);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    BusinessFactory.GetInstance<LogBLL>().AddErrorLog(string.Format("邮件列表MailInsertOne出错  时间：{0}  错误信息:{1}",
                        DateTime.Now, ex.Message + ex.StackTrace));
                }
            }
            // Runs outside the lock, so the empty hint is hidden once any row exists, even after a
            // failed insert.
            if (_nullTipsLayout.IsVisible && _mailListCollection.Count > 0)
            {
                _nullTipsLayout.IsVisible = false;
            }
        }

        /// <summary>
        /// Broadcasts MasterGesture true while this page is shown and false when it goes away.
        /// </summary>
        protected override void OnAppearing()
        {
            MessagingCenter.Send<object, bool>(this, "MasterGesture", true);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Send<object, bool>(this, "MasterGesture", false);
            base.OnDisappearing();
        }
    }
}
