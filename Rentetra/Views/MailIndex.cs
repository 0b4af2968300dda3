/*
 * Builds the app's main mail screen: a swipe-in master menu with account and folder lists, and a
 * bottom-tab detail page whose mail list shows the selected folder. On first appearance it loads
 * every stored account on a background thread, creates one mail helper per address in
 * CurrentApp.MailHelperDic, then on the UI thread fills the account list, binds the default
 * account's folders into a static collection and selects its inbox. Tapping an account or folder,
 * and messages from other pages (account added or deleted, folder updates, language change), rerun
 * parts of the same path. State is shared through CurrentApp statics, the static folder collection
 * and static locks, and a helper must be registered for an account before its folders are fetched
 * or its inbox is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.OAuth;
using Branenor.Portable.Rule;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Branenor.Server.Common;
using Rentetra.Certificate;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Identity.Helper;
using Rentetra.Renderers;
using MimeKit;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using FolderAttributeType = Branenor.Portable.Common.Enum.Mail.FolderAttributeType;

namespace Rentetra.Views
{
    public class MailIndex : MasterDetailPage
    {
        /// <summary>
        /// Guards the check-then-add in AddAccount on CurrentApp.MailAccountModelCollection; being
        /// static, it is shared by every MailIndex instance.
        /// </summary>
        private static object _lockAccount = new object();
        /// <summary>
        /// Guards InitServer's check-then-add on CurrentApp.MailHelperDic, so two threads cannot
        /// add the same address, which Dictionary.Add would reject with an exception.
        /// </summary>
        private static object _locHelper = new object();
        /// <summary>
        /// Taken around clears of the folder collection and also handed to
        /// MailFolderHelper.BindMailFolder, so every writer of that collection uses the same lock.
        /// </summary>
        private static object _lockFolder = new object();
        private CommonListView _accountListView;
        private CommonListView _mailFolderListView;
        /// <summary>
        /// Static folder collection bound as the folder list's ItemsSource; it holds only the
        /// current default account's folders and is cleared on every account switch, add or delete
        /// of the default.
        /// </summary>
        public static ObservableCollection<MailFolderModel> _mailFolederObCollection = new ObservableCollection<MailFolderModel>();
        private MailBLL _mailBLL = BusinessFactory.GetInstance<MailBLL>();
        private MailAccountBLL _mailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
        private MenuHeader _folderMenuHeader;
        private MenuHeader _accountMenuHeader;
        private StackLayout _accountFooter;
        private Label _addAccountLabel;
        public BottomTabbedPage _bottomTabbedPage;
        /// <summary>
        /// True while the account list is the visible one of the two overlapped lists; header taps
        /// flip it and closing the menu resets it to false.
        /// </summary>
        private bool isAccountListShow;
        /// <summary>
        /// Mail list tab taken from the bottom tabbed page; setting IsChangeFolder and NewFolderId
        /// on it tells it which folder to show next.
        /// </summary>
        private MailList mailListPage;
        /// <summary>
        /// The account currently treated as default; taps compare against its address to skip
        /// reselecting, and its address is used to disconnect the old helper when switching.
        /// </summary>
        private MailAccountModel _oldSelectMailModel;
        /// <summary>
        /// Currently selected folder; a tapped folder with the same Id is ignored, otherwise this
        /// one's IsSelected is cleared before the new one is marked.
        /// </summary>
        private MailFolderModel _oldSelecMailFolder;
        /// <summary>
        /// Helper passed to the constructor; InitData hands it to InitServer only for the default
        /// account, so that account is not given a freshly built helper.
        /// </summary>
        private IMailHelper _mailHelper;
        /// <summary>
        /// Makes InitData run only on the first OnAppearing, not each time the page reappears.
        /// </summary>
        private bool _isInitData;
        /// <summary>
        /// Static map cleared on each bind and filled by MailFolderHelper.BindMailFolder alongside
        /// the visible folder collection.
        /// </summary>
        public static Dictionary<int, List<MailFolderModel>> hiddenDict = new Dictionary<int, List<MailFolderModel>>();

        /// <summary>
        /// Makes the given account the default and builds the UI; any exception is logged and the
        /// page stays as far as it got.
        /// </summary>
        public MailIndex(MailAccountModel mailAccountModel, IMailHelper mailHelper, bool isFirstLogin = false)
        {
            try
            {
                // InitData and GetFolder read this flag: true means the folder list is fetched
                // from the server instead of loaded from the store.
                mailAccountModel.IsFirstLogin = isFirstLogin;
                _mailHelper = mailHelper;
                // Must be set before InitPage, which reads DefaultAccountModel.MailAccount for the
                // mail list title.
                CurrentApp.DefaultAccountModel = mailAccountModel;
                // Passes the account address and its SyncMailDatetime to
                // MSMailHelper.RemoveMailListBeforeDate before any list is shown.
                MSMailHelper.RemoveMailListBeforeDate(mailAccountModel.MailAccount,
                    mailAccountModel.SyncMailDatetime);
                InitPage();
            }
            catch (Exception ex)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("MailIndex throw a exception:" + ex.ToString());
            }
        }

        #region 初始化页面

        /// <summary>
        ///     初始化页面
        /// </summary>
        private void InitPage()
        {
            // Lets the master menu open by swipe; DisableMaster and the MasterGesture message can
            // turn this off later.
            IsGestureEnabled = true;
            //账户
            _accountMenuHeader = new MenuHeader()
            {
                AccountDropImg = { Source = "up.png" },
                TitleLabel = { Text = AppResource.账户}
            };
            // Kept as a field so the ChangeLanguage handler can reset its text.
            _addAccountLabel = new Label { Text = AppResource.添加电子邮箱, TextColor = Color.FromHex("#3bb777"), VerticalOptions = LayoutOptions.Center };
            _accountFooter = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                Children =
                {
                    new Image
                    {
                        Source = CommonHelper.GetImageSource("adduser.png"),VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 25,HeightRequest = 25
                    }, _addAccountLabel
                }
            };
            // ItemsSource is the shared CurrentApp.MailAccountModelCollection, so AddAccount and
            // the AccountDelete handler change the visible list directly.
            _accountListView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = 0,
                RowHeight = 45,
                HasUnevenRows = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                SeparatorColor = Color.FromHex("#dbdbdb"),
                ItemsSource = CurrentApp.MailAccountModelCollection,
                ItemTemplate = new DataTemplate(typeof(MailAccountCell)),
                Header = _accountMenuHeader,
                Footer = _accountFooter
            };

            //文件夹
            _folderMenuHeader = new MenuHeader
            {
                AccountDropImg = { Source = "down.png" },
                TitleLabel = { Text = AppResource.文件夹}
            };
            // Bound to the static folder collection, so BindMailFolder and the clears update this
            // list without resetting ItemsSource.
            _mailFolderListView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = 0,
                RowHeight = 45,
                HasUnevenRows = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                SeparatorColor = Color.FromHex("#dbdbdb"),
                ItemsSource = _mailFolederObCollection,
                ItemTemplate = new DataTemplate(typeof(MenuItemCell)),

                Header = _folderMenuHeader
            };

            //左菜单
            var grid = new Grid
            {
                Padding = 0,
                Margin = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Both lists share cell (0,0) and overlap; InitHeaderData, the header taps and the
            // IsPresentedChanged handler set IsVisible so only one of them shows.
            grid.Children.Add(_accountListView,0 , 0);
            grid.Children.Add(_mailFolderListView, 0, 0);

            // The DisableMaster callback lets the tabbed page lock or unlock the master menu.
            _bottomTabbedPage = new BottomTabbedPage(DisableMaster)
            {
                BackgroundColor = Color.White,
                BarBackgroundColor = Color.FromHex("#FCFCFC")
            };
            // Android-only platform settings that put the tab bar at the bottom and turn off
            // animated tab scrolling; other platforms ignore them.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetIsSmoothScrollEnabled(_bottomTabbedPage, false);
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetToolbarPlacement(_bottomTabbedPage, ToolbarPlacement.Bottom);

            // Taken once here; the account and folder handlers later set flags on this page
            // instead of looking it up again.
            mailListPage = _bottomTabbedPage.MailListPage;

            mailListPage.Title = CurrentApp.DefaultAccountModel.MailAccount;
            Detail = _bottomTabbedPage;

            // Title "Master" and this icon are what the DeleteAllAccountForLogin handler restores
            // after it blanks them.
            var folderPage = new ContentPage
            {
                Title = "Master",
                Icon = (FileImageSource)CommonHelper.GetImageSource("text_left.png"),
                BackgroundColor = Color.White,
                Content = grid
            };
            Master = folderPage;

            // On iOS the menu is pushed down by the status bar height, but never less than 50: a
            // height of 20 gives padding 50, a height of 88 gives 88.
            if (Device.RuntimePlatform == Device.iOS)
            {
                var delay = App.StatusBarHeight;

                if (delay < 50)
                {
                    delay = 50;
                }

                Master.Padding = new Thickness(0, delay, 0, 0);
                Master.BackgroundColor = Color.FromHex("3bb777");
            }

            // Both registrations come last because their handlers use the list views, headers and
            // footer created above.
            RegisterControlEvent();
            RegisterMessageCenter();
        }

        /// <summary>
        /// Used by the tabbed page and the DeleteAllAccountForLogin handler; true blocks the swipe,
        /// and on Android also disables the whole page, false undoes both.
        /// </summary>
        private void DisableMaster(bool isDisabled)
        {
            if (isDisabled)
            {
                IsGestureEnabled = false;
                if (Device.RuntimePlatform == Device.Android)
                {
                    IsEnabled = false;
                }
            }
            else
            {
                IsGestureEnabled = true;
                if (Device.RuntimePlatform == Device.Android)
                {
                    IsEnabled = true;
                }
            }
        }

        /// <summary>
        ///     注册控件事件
        /// </summary>
        private void RegisterControlEvent()
        {
            // Tapping an account switches the default account; tapping a folder changes the folder
            // shown in the detail page.
            _accountListView.ItemTapped += _accountListView_ItemTapped;
            _mailFolderListView.ItemTapped += _mailFolderListView_ItemTapped;
            // Each header gets its own recognizer from CreateTap, but both toggle the same
            // isAccountListShow field, so either header flips between the lists.
            _folderMenuHeader.GestureRecognizers.Add(CreateTap());
            _accountMenuHeader.GestureRecognizers.Add(CreateTap());
            _folderMenuHeader.NoticeImg.GestureRecognizers.Add(CreateNoticeTap());
            _accountMenuHeader.NoticeImg.GestureRecognizers.Add(CreateNoticeTap());
            // When the menu closes, the folder list is made visible again so the next opening
            // starts on folders.
            IsPresentedChanged += (ss, ee) =>
            {
                var mIndex = ss as MailIndex;
                if (mIndex == null)
                {
                    return;
                }
                if (!mIndex.IsPresented)
                {
                    isAccountListShow = false;
                    if (_accountListView.IsVisible)
                    {
                        _accountListView.IsVisible = false;
                    }
                    if (!_mailFolderListView.IsVisible)
                    {
                        _mailFolderListView.IsVisible = true;
                    }
                }
            };
            // Footer tap closes the menu, waits DelayHelper.GetDelayTimeForAdd(), then on the main
            // thread pushes AccountLogin("add") unless CheckWhetherNavigation returns false.
            var tap = new TapGestureRecognizer();
            tap.Command = new Command(() =>
            {
                IsPresented = false;
                Task.Delay(DelayHelper.GetDelayTimeForAdd()).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(AccountLogin)))
                        {
                            return;
                        }
                        PageNavigationHelper.PushAsync(new AccountLogin("add"),
                            PageNavigationHelper.GetCurrentNavigationPage().Navigation);
                    });
                });
            });
            _accountFooter.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// 创建点击事件
        /// </summary>
        /// <returns></returns>
        private TapGestureRecognizer CreateTap()
        {
            // Each tap flips the flag and sets both lists from it: false becomes true, showing
            // accounts and hiding folders; the next tap reverses it.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                isAccountListShow = !isAccountListShow;
                _accountListView.IsVisible = isAccountListShow;
                _mailFolderListView.IsVisible = !isAccountListShow;
            };
            return tap;
        }

        /// <summary>
        /// 创建点击事件
        /// </summary>
        /// <returns></returns>
        private TapGestureRecognizer CreateNoticeTap()
        {
            // Closes the menu and opens NoticePage for the current default address, unless
            // CheckWhetherNavigation returns false.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                IsPresented = false;
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(NoticePage)))
                {
                    return;
                }
                PageNavigationHelper.PushAsync(new NoticePage(CurrentApp.DefaultAccountModel.MailAccount),
                    PageNavigationHelper.GetCurrentNavigationPage().Navigation);
            };
            return tap;
        }

        /// <summary>
        /// Switches the default account: persists the change, updates model flags and headers,
        /// clears folders, disconnects the old helper, then binds the new account's folders and
        /// starts certificate and identity checks.
        /// </summary>
        private void _accountListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Set before any check, so it is true even when the same account is tapped again;
            // InitResolveCertificate sets it back to false on a real switch.
            CurrentApp.IsChangeAccount = true;
            IsPresented = false;
            try
            {
                var model = e.Item as MailAccountModel;
                // Tapping the account that is already default only closes the menu.
                if (null == model || model.MailAccount == _oldSelectMailModel.MailAccount)
                {
                    return;
                }
                HUD.Instance.ShowProgress(string.Empty);
                // ChangeDefaultAccount stores the switch; when it returns false the old selection
                // is restored and an error is shown instead.
                if (_mailAccountBLL.ChangeDefaultAccount(_oldSelectMailModel.MailAccount, model.MailAccount))
                {
                    // Resetting IsStartServie lets SetDefaultFolder start the Android service
                    // again for the new account; the certificate failure count restarts at zero.
                    CurrentApp.IsStartServie = false;
                    CurrentApp.CertificateFailTime = 0;
                    _oldSelectMailModel.IsDefault = false;
                    model.IsDefault = true;
                    model.IsFirstLogin = false;
                    mailListPage.IsChangeFolder = true;
                    CurrentApp.DefaultAccountModel = model;
                    RenewalHelper.ShowRenewalDialog(mailListPage);
                    mailListPage.Title = CurrentApp.DefaultAccountModel.MailAccount;
                    // Runs after DefaultAccountModel is replaced, because it reads that model for
                    // header labels and the notice badge.
                    InitHeaderData();
                    MSMailHelper.RemoveMailListBeforeDate(model.MailAccount, model.SyncMailDatetime);
                    // Clears folders, disconnects the old account's helper in the background and
                    // then replaces _oldSelectMailModel with the new model, so the old address
                    // must be read before this call.
                    ClearMailFolderObCollectionAndDisConnectOldAccount(_oldSelectMailModel.MailAccount, model);
                    MessagingCenter.Send<object, string>(this, "ClearMailList", model.MailAccount);
                    InitResolveCertificate(model.MailAccount);
                    // After DelayHelper.GetDelayTime() the new account's stored folders are bound
                    // on the main thread, or fetched if none exist, and only then is the progress
                    // indicator dismissed.
                    Task.Delay(DelayHelper.GetDelayTime()).ContinueWith(t =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BindingFolderOrGetFolder(model.MailAccount);
                            HUD.Instance.Dismiss(false);
                        });
                    });
                    MessagingCenter.Send(new object(), "OptionDefaultAccout");
                    // Certificate request runs on a worker thread so the tap handler returns at
                    // once.
                    Task.Run(() =>
                    {
                        RequestServerCert(model.MailAccount);
                    });
                    // Identity status and default certificate checks both start 3000 ms after the
                    // switch, independently of the folder binding.
                    Task.Delay(3000).ContinueWith(async t =>
                    {
                        var checkIdentity = new IdentityMsgHelper();
                        await checkIdentity.CheckIdentityStatus(model.MailAccount);
                    });
                    Task.Delay(3000).ContinueWith(t =>
                    {
                        var checkDefaultCert = new CheckDefaultCertStatus();
                        checkDefaultCert.CheckCert(this);
                    });
                }
                else
                {
                    // Failure path: the list selection goes back to the previous default account
                    // and the error message is shown.
                    _accountListView.SelectedItem = _oldSelectMailModel;
                    HUD.Instance.ShowError(AppResource.邮箱切换失败, false);
                    HUD.Instance.Dismiss(false);
                }
            }
            catch (Exception)
            {
                // Exceptions are not logged here; only the progress indicator is removed.
                HUD.Instance.Dismiss(false);
            }
        }

        /// <summary>
        /// Changes the folder shown in the detail page; exceptions, including a missing helper for
        /// the folder's account, are logged with the stack trace.
        /// </summary>
        private void _mailFolderListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                IsPresented = false;
                // When CheckStaticVariableIsNull reports true, the default account's server
                // records are reloaded before the helper is used.
                if (CommonHelper.CheckStaticVariableIsNull())
                {
                    AgainInitServer(CurrentApp.DefaultAccountModel);
                }
                var folder = (MailFolderModel) e.Item;
                // Tapping the already selected folder does nothing beyond closing the menu.
                if (folder.Id == _oldSelecMailFolder.Id)
                {
                    return;
                }
                // Needs a helper registered under the folder's account address in MailHelperDic.
                var iMailHelper = CurrentApp.MailHelperDic[folder.MailAccount];
                // POP3 helpers are left as they are; other protocols are told to change folder and
                // which folder Id to pull.
                if (CurrentApp.DefaultAccountModel.ReceiveMailServer.ServerType != MailProtocolType.POP3)
                {
                    iMailHelper.ChangeFolder();
                    iMailHelper.CurrentPullFolderId = folder.Id;
                }
                // Moves the selection mark from the old folder to the new one and remembers it for
                // the next comparison.
                _oldSelecMailFolder.IsSelected = false;
                folder.IsSelected = true;
                _oldSelecMailFolder = folder;
                CurrentApp.DefaultAccountModel.IsFirstLogin = false;
                mailListPage.IsChangeFolder = true;
                mailListPage.NewFolderId = folder.Id;
                // Setting the binding context hands the chosen folder to the detail page, along
                // with the NewFolderId and IsChangeFolder flags set above.
                Detail.BindingContext = folder;
            }
            catch (Exception ex)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("切换文件夹闪退:" + ex.Message + "堆栈错误:" + ex.StackTrace);
            }
        }

        //Pop3邮箱快捷邮箱点击不一定会重新获取一次server信息,所以此处做一个判断
        private void AgainInitServer(MailAccountModel mailAccountModel)
        {
            // Reloads the incoming server record; Exchange accounts use it for sending too, others
            // load their SMTP record separately.
            var icomingMailServer = BusinessFactory.GetInstance<MailServerBLL>()
                .GetIncomingMailServer(mailAccountModel.MailAccount);
            if (icomingMailServer.ServerType == MailProtocolType.EXCHANGE)
            {
                mailAccountModel.SmtpMailServer = icomingMailServer;
            }
            else
            {
                var smtpMailServer = BusinessFactory.GetInstance<MailServerBLL>()
                    .GetMailServer(mailAccountModel.MailAccount, MailProtocolType.SMTP);
                mailAccountModel.SmtpMailServer = smtpMailServer;
            }
            mailAccountModel.ReceiveMailServer = icomingMailServer;
        }

        /// <summary>
        /// Subscribes this page to messages from other pages; handlers run on the sender's thread
        /// unless they marshal to the main thread themselves.
        /// </summary>
        private void RegisterMessageCenter()
        {
            //解除绑定账户
            MessagingCenter.Subscribe<object, bool>(this, "DeleteAllAccountForLogin", (sender, arg) =>
            {
                IsPresented = false;
                var folderPage = Master as ContentPage;
                if (arg)
                {
                    DisableMaster(false);
                    folderPage.Title = "Master";
                    folderPage.Icon = (FileImageSource)CommonHelper.GetImageSource("text_left.png");
                }
                else
                {
                    DisableMaster(true);
                    folderPage.Title = string.Empty;
                    folderPage.Icon = string.Empty;
                }
            });

            // Lets other pages turn the menu swipe on or off directly.
            MessagingCenter.Subscribe<object, bool>(this, "MasterGesture", (sender, arg) => { IsGestureEnabled = arg; });

            //文件夹邮件数更新
            MessagingCenter.Subscribe<object, string>(this, "FolderMailCountChange", (sender, arg) =>
            {
                // The argument is an account address; HanderFolderMailCount skips the update if it
                // no longer matches the default account.
                HanderFolderMailCount(arg);
            });
            //更新通知
            MessagingCenter.Subscribe<object>(this, "ChangeNoticeImage", (sender) =>
            {
                // Refreshes the unread-notice icon on both headers.
                InitTabBadge();
            });
            //添加邮箱账户
            MessagingCenter.Subscribe<object, MailAccountModel>(this, "AddMailAccountModel", (sender, accountModel) =>
            {
                // A newly added account becomes the default: flags and headers are updated, its
                // helper and rules are created, it is marked default both in memory and in
                // storage, and its folders are requested from the server.
                try
                {
                    CurrentApp.IsChangeAccount = true;
                    CurrentApp.IsStartServie = false;
                    CurrentApp.CertificateFailTime = 0;
                    // The previous default loses its flag before
                    // ClearMailFolderObCollectionAndDisConnectOldAccount replaces
                    // _oldSelectMailModel below.
                    _oldSelectMailModel.IsDefault = false;
                    mailListPage.IsChangeFolder = true;
                    accountModel.IsDefault = true;
                    // IsFirstLogin true makes GetFolder fetch folders from the server instead of
                    // looking in the store.
                    accountModel.IsFirstLogin = true;
                    CurrentApp.DefaultAccountModel = accountModel;
                    InitHeaderData();
                    // The sync start date is derived from the account's SyncMailDays setting.
                    accountModel.SyncMailDatetime =
                        Branenor.Portable.Helper.MailHelper.SyncMailDatetime(accountModel.SyncMailDays);
                    // With background refresh on, any non-realtime pull frequency is changed to
                    // REALTIME and the change is persisted.
                    if (CurrentApp.BackgroundReflesh &&
                        accountModel.MailPullFrequency != MailRefreshFrequency.REALTIME)
                    {
                        accountModel.MailPullFrequency = MailRefreshFrequency.REALTIME;
                        BusinessFactory.GetInstance<MailAccountBLL>()
                            .UpdateMailPullFrequency(accountModel.MailAccount, accountModel.MailPullFrequency);
                    }
                    //收取邮件刷新时间            
                    accountModel.PullFrequency = MailHelper.RefreshFrequency(accountModel.MailPullFrequency);
                    // AddAccount ignores the model if an account with the same address is already
                    // in the collection.
                    AddAccount(accountModel);
                    mailListPage.Title = CurrentApp.DefaultAccountModel.MailAccount;
                    ClearMailFolderObCollectionAndDisConnectOldAccount(_oldSelectMailModel.MailAccount,
                        accountModel);
                    MessagingCenter.Send<object, string>(this, "ClearMailList", accountModel.MailAccount);
                    //规则
                    accountModel.MRuleManager = new MailRuleManager(accountModel.MailAccount);
                    //服务信息
                    InitServer(accountModel, null);
                    // InitServer with a null helper builds one from the stored incoming server
                    // type; it does nothing if the address already has a helper.
                    InitResolveCertificate(accountModel.MailAccount);
                    // Makes the new account the only default: it is set true, and any other
                    // account still flagged default is set false, in memory and via
                    // UpdateDefaultAccount.
                    foreach (var a in CurrentApp.MailAccountModelCollection)
                    {
                        if (a.MailAccount == accountModel.MailAccount)
                        {
                            a.IsDefault = true;
                            _mailAccountBLL.UpdateDefaultAccount(a.MailAccount, true, false);
                        }
                        else if (a.IsDefault)
                        {
                            a.IsDefault = false;
                            _mailAccountBLL.UpdateDefaultAccount(a.MailAccount, false, false);
                        }
                    }
                    //账户文件夹
                    GetFolder(accountModel.MailAccount);
                    //获取服务器证书
                    Task.Run(() =>
                    {
                        try
                        {
                            RequestServerCert(accountModel.MailAccount);
                            //checklist
                            var securityHelper = new SecurityHelper();
                            securityHelper.CheckAccountBlackList(true);
                        }
                        catch { }
                    });
                    //广播
                    MessagingCenter.Send(new object(), "AccountInited");
                }
                catch (Exception)
                {
                }
            });
            //删除账户
            MessagingCenter.Subscribe<object, string>(this, "AccountDelete", (sender, arg) =>
            {
                // Removes the account whose address is the argument; when it was the default, the
                // next stored default is chosen and its folders are bound, or the login page opens
                // if no accounts remain.
                try
                {
                    CurrentApp.IsChangeAccount = true;
                    var accountModelObcollection = CurrentApp.MailAccountModelCollection;
                    var account = accountModelObcollection.FirstOrDefault(t => t.MailAccount == arg);
                    // The account is taken out of the bound collection first, so the count checked
                    // below already excludes it.
                    accountModelObcollection.Remove(account);
                    if (account.IsDefault)
                    {
                        // Deleting the default account disconnects its helper, lets the Android
                        // service be started again and empties the folder list.
                        CurrentApp.MailHelperDic[arg].Disconnect();
                        CurrentApp.IsStartServie = false;
                        lock (_lockFolder)
                        {
                            _mailFolederObCollection.Clear();
                        }
                        // When storage reports several default accounts, the first is kept and the
                        // rest are reset: for [a, b, c], a stays default while b and c are updated
                        // to non-default.
                        var listDefaultAccount = _mailAccountBLL.GetListDefaultAccount();
                        if (null != listDefaultAccount && listDefaultAccount.Count > 0)
                        {
                            var defaultAccountInfo = listDefaultAccount[0];
                            if (listDefaultAccount.Count > 1)
                            {
                                listDefaultAccount.Remove(defaultAccountInfo);
                                foreach (var item in listDefaultAccount)
                                {
                                    _mailAccountBLL.UpdateDefaultAccount(item.MailAccount, false, false);
                                }
                            }
                            // The chosen default is looked up in the in-memory collection so the
                            // same model instance is shared by the list, _oldSelectMailModel and
                            // CurrentApp.
                            var mailAccountModel = accountModelObcollection.FirstOrDefault(
                                t => t.MailAccount == defaultAccountInfo.MailAccount);
                            mailAccountModel.IsDefault = true;
                            mailListPage.IsChangeFolder = true;
                            _oldSelectMailModel = mailAccountModel;
                            CurrentApp.DefaultAccountModel = mailAccountModel;
                            InitHeaderData();
                            InitResolveCertificate(mailAccountModel.MailAccount);
                            CurrentApp.CertificateFailTime = 0;
                            BindingFolderOrGetFolder(mailAccountModel.MailAccount);
                        }
                        // With no accounts left the login page is pushed in its
                        // "deleteAllFirstLogin" mode; otherwise navigation returns to the root
                        // page.
                        if (accountModelObcollection.Count == 0)
                        {
                            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(AccountLogin)))
                            {
                                return;
                            }
                            PageNavigationHelper.PushAsync(new AccountLogin("deleteAllFirstLogin"),
                                PageNavigationHelper.GetCurrentNavigationPage().Navigation);
                        }
                        else
                        {
                            PageNavigationHelper.PopToRootAsync(PageNavigationHelper.GetCurrentPage().Navigation, false);
                        }
                    }
                    else
                    {
                        PageNavigationHelper.PopToRootAsync(PageNavigationHelper.GetCurrentPage().Navigation, false);
                    }
                    // The deleted account's helper leaves the dictionary after navigation; the
                    // early return when login navigation is refused skips this and the broadcast.
                    CurrentApp.MailHelperDic.Remove(account.MailAccount);
                    MessagingCenter.Send(new object(), "AccountInited");
                }
                catch (Exception ex)
                {
                    BusinessFactory.GetInstance<LogBLL>()
                        .AddErrorLog("删除账号错误:" + ex.Message + ",堆栈信息" + ex.StackTrace);
                }
            });
            //语音切换
            MessagingCenter.Subscribe<object>(this, "ChangeLanguage", (sender) =>
            {
                // Header and footer texts are reread from AppResource; folder names are then
                // relocalized only when folders are bound.
                _accountMenuHeader.TitleLabel.Text = AppResource.账户;
                _folderMenuHeader.TitleLabel.Text = AppResource.文件夹;
                _addAccountLabel.Text = AppResource.添加电子邮箱;
                if (_mailFolederObCollection.Count <= 0)
                {
                    return;
                }
                foreach (var folder in _mailFolederObCollection)
                {
                    MailFolderHelper.MutiLanguageFolderName(folder);
                }
            });

            // The dictionary payload is not read; the default account's folders are reloaded from
            // storage on the main thread and rebound when at least one exists.
            MessagingCenter.Subscribe<object, Dictionary<string, List<MailFolderInfo>>>(this, "MailFolderUpdate",
                (sender, arg) =>
                {
                    //问题出在文件夹数据和账户不一致
                    try
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            var allFolder = BusinessFactory.GetInstance<MailFolderBLL>()
                                .GetAllByMailAccount(CurrentApp.DefaultAccountModel.MailAccount);
                            if (allFolder.Count > 0)
                            {
                                BindMailFolder(allFolder);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                    }
                });

            // Same reload-and-rebind as MailFolderUpdate, for a message that carries no payload.
            MessagingCenter.Subscribe<object>(this, "MailBraneNorFolderUpdate", (sender) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var allFolder = BusinessFactory.GetInstance<MailFolderBLL>()
                        .GetAllByMailAccount(CurrentApp.DefaultAccountModel.MailAccount);
                    if (allFolder.Count > 0)
                    {
                        BindMailFolder(allFolder);
                    }
                });
            });

            //过滤账户邮件时获取此账户所有文件夹
            MessagingCenter.Subscribe<object, List<MailFolderInfo>>(this, "GetFolder", (sender, arg) =>
            {
                // Handles a fetched folder list: each folder is saved, and only those whose Add
                // returns true are bound; an empty argument list does nothing.
                if (arg.Count > 0)
                {
                    var newFolderList = new List<MailFolderInfo>();
                    MailFolderBLL _mailFolderBLL = BusinessFactory.GetInstance<MailFolderBLL>();
                    foreach (var folder in arg)
                    {

                        // A folder whose FullName equals "MalMail" ignoring case is given the
                        // MAL_MAIL attribute before it is saved.
                        if (folder.FullName.ToLowerInvariant() == "MalMail".ToLowerInvariant())
                        {
                            folder.FolderAttribute = FolderAttributeType.MAL_MAIL;
                        }

                        if (_mailFolderBLL.Add(folder))
                        {
                            newFolderList.Add(folder);
                        }
                    }
                    if (newFolderList.Count <= 0)
                    {
                        return;
                    }
                    // The account is read from the first saved folder, so the list is treated as
                    // belonging to one account.
                    var mailAccount = newFolderList[0].MailAccount;
                    //账户依然是此账户
                    if (mailAccount != CurrentApp.DefaultAccountModel.MailAccount)
                    {
                        return;
                    }
                    BindMailFolder(newFolderList);
                    //账户依然是此账户
                    if (mailAccount != CurrentApp.DefaultAccountModel.MailAccount)
                    {
                        return;
                    }
                    // Selects the inbox from the folders just bound.
                    SetDefaultFolder();
                }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag makes InitData run on the first appearance only.
            if (!_isInitData)
            {
                _isInitData = true;
                CurrentApp.IsChangeAccount = true;
                InitData();
            }
        }

        #endregion

        #region 初始化数据

        /// <summary>
        ///     初始化数据
        /// </summary>
        private void InitData()
        {
            // Loads every stored account on a worker thread, prepares and registers a helper for
            // each, then fills the UI on the main thread and binds or fetches the default
            // account's folders.
            HUD.Instance.ShowProgress(AppResource.加载中);
            Task.Run(() =>
            {
                try
                {
                    var accountModel = CurrentApp.DefaultAccountModel;
                    //微软证书
                    InitResolveCertificate(accountModel.MailAccount);
                    InitActionUser();
                    var accountModelList = new List<MailAccountModel>();
                    var mailAccountList = _mailAccountBLL.GetAll();
                    if (null != mailAccountList)
                    {
                        foreach (var item in mailAccountList)
                        {
                            //传递进来的账户不需要解析，其它账户解析
                            var mailAccountModel = item.MailAccount == accountModel.MailAccount
                                ? accountModel
                                : new MailAccountModel(item);
                            //解密邮箱密码
                            if (!mailAccountModel.IsDecryptedPassword)
                            {
                                // The stored Priority value is decrypted; an empty result keeps
                                // the model's value and leaves IsDecryptedPassword false.
                                var password = Crypto.GetInstance().AesDecrypt(item.Priority);
                                if (!string.IsNullOrEmpty(password))
                                {
                                    mailAccountModel.Priority = password;
                                    mailAccountModel.IsDecryptedPassword = true;
                                }
                            }
                            //调取服务器时间前N天
                            mailAccountModel.SyncMailDatetime = Branenor.Portable.Helper.MailHelper.SyncMailDatetime(mailAccountModel.SyncMailDays);
                            //收取邮件刷新时间
                            mailAccountModel.PullFrequency = MailHelper.RefreshFrequency(mailAccountModel.MailPullFrequency);
                            accountModelList.Add(mailAccountModel);
                            mailAccountModel.MRuleManager = new MailRuleManager(mailAccountModel.MailAccount);
                        }
                        // Helpers are created only after every model is prepared; the default
                        // account receives the helper passed to the constructor, the rest get null
                        // and InitServer builds one.
                        foreach (var item in accountModelList)
                        {
                            InitServer(item, item.MailAccount == accountModel.MailAccount ? _mailHelper : null);
                        }
                    }
                    // Default certificate and identity checks start 3000 ms later, separately from
                    // the UI setup below.
                    Task.Delay(3000).ContinueWith(t =>
                    {
                        var checkDefaultCert = new CheckDefaultCertStatus();
                        checkDefaultCert.CheckCert(this);
                    });
                    Task.Delay(3000).ContinueWith(async t =>
                    {
                        var checkIdentity = new IdentityMsgHelper();
                        await checkIdentity.CheckIdentityStatus(accountModel.MailAccount);
                    });
                    // List views and the bound collections may only be changed on the main thread,
                    // hence the switch back here.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        InitHeaderData();
                        foreach (var item in accountModelList)
                        {
                            AddAccount(item);
                        }
                        HUD.Instance.Dismiss(false);
                        var accountModelObcollection = CurrentApp.MailAccountModelCollection;
                        // The in-memory default becomes the reference for later account switches;
                        // it is null if no account is flagged default.
                        _oldSelectMailModel = accountModelObcollection.FirstOrDefault(t => t.IsDefault);
                        //文件夹信息
                        GetFolder(accountModel.MailAccount);
                        // Not on first login, the stored folders are bound; isGetFolder false
                        // avoids a second fetch after GetFolder above.
                        if (!accountModel.IsFirstLogin)
                        {
                            BindingFolderOrGetFolder(accountModel.MailAccount, false);
                        }
                        //推送消息
                        MessagingCenter.Send(new object(), "AccountInited");
                    });
                }
                catch (Exception)
                {
                    // Any exception in the loading steps only removes the progress indicator.
                    HUD.Instance.Dismiss(false);
                }
            });
        }

        /// <summary>
        ///     初始化头部数据
        /// </summary>
        private void InitHeaderData()
        {
            // Shows the folder list, fills both headers with the default address and nickname, and
            // refreshes the notice icon.
            try
            {
                _accountListView.IsVisible = false;
                _mailFolderListView.IsVisible = true;
                // A null nickname falls back to the address; an empty one is shown as is.
                var nickName = CurrentApp.DefaultAccountModel.NickName ??
                               CurrentApp.DefaultAccountModel.MailAccount;
                _accountMenuHeader.AccountLabel.Text = CurrentApp.DefaultAccountModel.MailAccount;
                _accountMenuHeader.NickNameLable.Text = nickName;
                _folderMenuHeader.AccountLabel.Text = CurrentApp.DefaultAccountModel.MailAccount;
                _folderMenuHeader.NickNameLable.Text = nickName;
                InitTabBadge();
            }
            catch (Exception ex)
            {
                BusinessFactory.GetInstance<LogBLL>()
                    .AddErrorLog("MainIndex.InitHeaderData throw a exception:" + ex.ToString());
            }
        }

        private void InitTabBadge()
        {
            // Any unread notice for the default account gives both headers the unread icon; a
            // count of zero gives the read icon.
            if (BusinessFactory.GetInstance<NoticeBLL>().GetCount(CurrentApp.DefaultAccountModel.MailAccount,
                NoticeReadStatus.UNREAD) > 0)
            {
                _folderMenuHeader.NoticeImg.Source = "msg_notification_unread.png";
                _accountMenuHeader.NoticeImg.Source = "msg_notification_unread.png";
            }
            else
            {
                _folderMenuHeader.NoticeImg.Source = "msg_notification_read.png";
                _accountMenuHeader.NoticeImg.Source = "msg_notification_read.png";
            }
        }

        /// <summary>
        ///     添加账户
        /// </summary>
        /// <param name="accountModel"></param>
        private void AddAccount(MailAccountModel accountModel)
        {
            // Accounts are matched by address, so adding one that is already listed leaves the
            // collection unchanged.
            lock (_lockAccount)
            {
                if (
                    CurrentApp.MailAccountModelCollection.FirstOrDefault(
                        t => t.MailAccount == accountModel.MailAccount) == null)
                {
                    CurrentApp.MailAccountModelCollection.Add(accountModel);
                }
            }
        }

        /// <summary>
        ///     初始化服务器配置
        /// </summary>
        private void InitServer(MailAccountModel mailAccountModel, IMailHelper iMailHelper)
        {
            // Registers one helper per address: the server type picks a POP3, IMAP or Exchange
            // helper, and any other type gets IMAP; an address already in the dictionary is
            // skipped.
            lock (_locHelper)
            {
                //不存在服务器信息类时
                if (!CurrentApp.MailHelperDic.Keys.Contains(mailAccountModel.MailAccount))
                {
                    // Server records are loaded only when no helper is supplied; with a supplied
                    // helper the model's existing server records are used as they are.
                    if (null == iMailHelper)
                    {
                        var icomingMailServer = BusinessFactory.GetInstance<MailServerBLL>()
                            .GetIncomingMailServer(mailAccountModel.MailAccount);
                        switch (icomingMailServer.ServerType)
                        {
                            case MailProtocolType.POP3:
                                iMailHelper = new MailPop3Helper();
                                break;
                            case MailProtocolType.IMAP:
                                iMailHelper = new MailImapHelper();
                                break;
                            case MailProtocolType.EXCHANGE:
                                // Exchange uses a shared instance from GetInstance, while POP3 and
                                // IMAP get a new helper per account.
                                iMailHelper = ExchangeServer.GetInstance();
                                break;
                            default:
                                iMailHelper = new MailImapHelper();
                                break;
                        }
                        if (icomingMailServer.ServerType == MailProtocolType.EXCHANGE)
                        {
                            mailAccountModel.SmtpMailServer = icomingMailServer;
                        }
                        else
                        {
                            var smtpMailServer = BusinessFactory.GetInstance<MailServerBLL>()
                                .GetMailServer(mailAccountModel.MailAccount, MailProtocolType.SMTP);
                            mailAccountModel.SmtpMailServer = smtpMailServer;
                        }
                        mailAccountModel.ReceiveMailServer = icomingMailServer;
                    }
                    // The OAuth server type is set before InitServerConfiguration so the helper is
                    // configured with it.
                    mailAccountModel.OAServerType =
                        new BaseOAuthHelper().GetOAuthServerType(mailAccountModel.MailAccount);
                    iMailHelper.InitServerConfiguration(mailAccountModel);
                    CurrentApp.MailHelperDic.Add(mailAccountModel.MailAccount, iMailHelper);
                }
            }
        }

        /// <summary>
        ///     初始化微软认证
        /// </summary>
        private void InitResolveCertificate(string mailAccount)
        {
            // Both flags are cleared before the Microsoft certificate resolution for the account
            // is started.
            CurrentApp.IsChangeAccount = false;
            CurrentApp.IsCertInitCompleted = false;
            MSMailHelper.InitResolveCertificate(mailAccount);
        }

        /// <summary>
        ///     初始化公证服务器配置
        /// </summary>
        private void InitActionUser()
        {
            //log上传
            UploadLogHelper.CheckAndUpload();
            Task.Run(() =>
            {
                try
                {
                    var serverCertList = BusinessFactory.GetInstance<CertificateBLL>().GetAllServerSignCerts();
                    //公证证书集
                    if (null == serverCertList || serverCertList.Count <= 0)
                    {
                        //證書請求
                        RequestServerCert(CurrentApp.DefaultAccountModel.MailAccount);
                        return;
                    }
                    foreach (var item in serverCertList)
                    {
                        if (ActionUser.GetUser(item.CertAccount) == null)
                        {
                            // SubjectName is passed by reference and may be changed by
                            // GetPfxCertBytes, so the returned value is written back to the record
                            // before the key is read.
                            var tempSubjectName = item.SubjectName;
                            var certBytes = CertificatePCL.GetPfxCertBytes(item.CertAccount,
                                item.SerialNumber,
                                item.SubjectNumber,
                                ref tempSubjectName);
                            item.SubjectName = tempSubjectName;
                            // The private key comes from the PFX bytes and the public key from the
                            // certificate's Raw bytes; both are stored with the account and serial
                            // number.
                            string privateKey = InstallP12Helper.AnalysisKey(certBytes,
                                tempSubjectName);
                            var publicKey = InstallP12Helper.GetPublicKeyByByte(item.Raw);
                            ActionUser.SetUser(item.CertAccount, item.SerialNumber,
                                publicKey, privateKey);
                        }
                    }
                    //證書請求
                    RequestServerCert(CurrentApp.DefaultAccountModel.MailAccount);
                }
                catch (Exception ex)
                {
                }
            });
        }

        /// <summary>
        /// 获取账户的文件夹信息
        /// </summary>
        /// <param name="mailAccount"></param>
        private void GetFolder(string mailAccount)
        {
            // Exceptions, including a missing helper for the address, are swallowed.
            try
            {

                // First login always asks the server for folders, without checking storage.
                if (CurrentApp.DefaultAccountModel.IsFirstLogin)
                {
                    CurrentApp.MailHelperDic[mailAccount].GetMailFolder();
                    return;
                }
                var folderAccount =
                    BusinessFactory.GetInstance<MailFolderBLL>()
                        .GetByFolderAttribute(mailAccount, FolderAttributeType.INBOX);
                // No stored inbox means the stored folders are treated as incomplete: all of the
                // account's folders are deleted and fetched again.
                if (folderAccount == null)
                {
                    BusinessFactory.GetInstance<MailFolderBLL>().DeleteAllByMailAccount(mailAccount, false);
                    CurrentApp.MailHelperDic[mailAccount].GetMailFolder();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     账户变更时，动态给跟新绑定集合
        /// </summary>
        private void BindingFolderOrGetFolder(string mailAccount, bool isGetFolder = true)
        {
            //检测是否异常时数据库未存在folder数据
            if (BusinessFactory.GetInstance<MailFolderBLL>()
                .GetByFolderAttribute(mailAccount, FolderAttributeType.INBOX) != null)
            {
                var folderList = BusinessFactory.GetInstance<MailFolderBLL>().GetAllByMailAccount(mailAccount);
                BindMailFolder(folderList, true);
                SetDefaultFolder();
                HanderFolderMailCount(mailAccount);
                return;
            }
            //没有数据时重新获取文件夹数据
            if (!isGetFolder)
            {
                return;
            }
            GetFolder(mailAccount);
        }

        /// <summary>
        /// 设置默认的文件夹
        /// </summary>
        private void SetDefaultFolder()
        {
            // Selects the inbox, points the helper's pull at it and starts pulling: a timer fetch
            // on iOS, the background service on Android.
            try
            {
                //设置心跳开关状态 防止心跳突然中断的机率
                CurrentApp.DefaultAccountModel.IsPullingFolder = true;
                //通过默认账户获取收件箱
                var mailAccount = CurrentApp.DefaultAccountModel.MailAccount;
                //设置为收件箱文件夹
                var folder = _mailFolederObCollection.FirstOrDefault(t => t.FolderAttribute == FolderAttributeType.INBOX);
                // Without a bound inbox nothing else changes, including the current folder
                // selection.
                if (null == folder)
                {
                    return;
                }
                CurrentApp.MailHelperDic[mailAccount].CurrentPullFolderId = folder.Id;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS a worker thread clears PullMailSwitch and calls GetNewMailForTimer.
                    Task.Run(() =>
                    {
                        CurrentApp.MailHelperDic[mailAccount].PullMailSwitch = false;
                        CurrentApp.MailHelperDic[mailAccount].GetNewMailForTimer();
                    });
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android the service starts only when IsStartServie is false; account
                    // switches, additions and default deletions reset it so the next call starts
                    // it again.
                    if (!CurrentApp.IsStartServie)
                    {
                        //安卓心跳写在界面中
                        CurrentApp.IsStartServie = true;
                        CustomService.StartService();
                    }
                }
                // Same selection update as a folder tap, so the detail page opens the inbox.
                folder.IsSelected = true;
                _oldSelecMailFolder = folder;
                mailListPage.IsChangeFolder = true;
                mailListPage.NewFolderId = folder.Id;
                Detail.BindingContext = folder;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Empties the folder list, disconnects the old account's helper on a worker thread, then
        /// records the new account as the current one.
        /// </summary>
        private void ClearMailFolderObCollectionAndDisConnectOldAccount(string oldMailAccount,
            MailAccountModel mailAccountModel)
        {
            //清空原账户的收件箱集合
            lock (_lockFolder)
            {
                _mailFolederObCollection.Clear();
            }
            //没有旧账户只有一个账户时
            if ((null != _oldSelectMailModel)
                && CurrentApp.MailHelperDic.Any())
            {
                Task.Run(() => { CurrentApp.MailHelperDic[oldMailAccount].Disconnect(); });
            }
            _oldSelectMailModel = mailAccountModel;
        }

        /// <summary>
        /// 绑定邮件文件夹
        /// </summary>
        /// <param name="folderList"></param>
        /// <param name="isMutiLanguage"></param>
        private void BindMailFolder(List<MailFolderInfo> folderList, bool isMutiLanguage = false)
        {
            try
            {
                _mailFolederObCollection.Clear();
                hiddenDict.Clear();
                MailFolderHelper.BindMailFolder(CurrentApp.DefaultAccountModel.MailAccount, folderList,_mailFolederObCollection,hiddenDict, true, _lockFolder);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        ///     处理文件夹邮件数
        /// </summary>
        /// <param name="mailAccount"></param>
        private void HanderFolderMailCount(string mailAccount)
        {
            // Refreshes each bound folder's count on the main thread, only if folders are bound
            // and the address still matches the default account.
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (_mailFolederObCollection.Count > 0)
                    {
                        //账户依然是此账户
                        if (mailAccount != CurrentApp.DefaultAccountModel.MailAccount)
                        {
                            return;
                        }
                        foreach (var folder in _mailFolederObCollection)
                        {
                            // Outbox folders show the outbox count, draft folders the draft count,
                            // and every other folder its unread count.
                            if (folder.FolderAttribute == FolderAttributeType.MAL_OUTBOX)
                            {
                                folder.MailCount = _mailBLL.GetCountOfOutbox(mailAccount, folder.Id);
                            }
                            else if (folder.FolderAttribute == FolderAttributeType.SAL_DRAFTS)
                            {
                                folder.MailCount = _mailBLL.GetCountOfDrafts(mailAccount, folder.Id);
                            }
                            else
                            {
                                folder.MailCount = _mailBLL.GetUnreadCountForFolder(mailAccount, folder.Id);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 获取服务器证书
        /// </summary>
        private void RequestServerCert(string mailAccount)
        {
            // Starts ServerCertManager's server certificate check for the given address.
            ServerCertManager.StartCheckServerCert(mailAccount);
        }
        

        #endregion
    }
}
