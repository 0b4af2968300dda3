/*
 * Shows a first-run settings guide with two switches, background refresh and device lock, and
 * saves the user's choices. OpenSettingGuidePage shows the page only when no BackgroundReflesh
 * setting record exists; otherwise it runs the callback at once. The constructor loads every
 * settings record into _settingItemsList and builds the switches through InitDeviceLockSetting.
 * OnChanged reacts to each toggle. Confirm, or skip (which turns both switches off first), writes
 * both values to CurrentApp and to storage through SaveAppConfig, may raise mail pull frequency,
 * and then runs the callback. This writes the BackgroundReflesh record that OpenSettingGuidePage
 * checks for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class SettingGuidePage : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Guards SaveAppConfig's find-then-add on _settingItemsList, so two saves of one setting
        /// type running at once on this page cannot both add a record.
        /// </summary>
        private readonly object _lockObj = new object();

        /// <summary>
        /// Run after confirm or skip finishes; OpenSettingGuidePage runs the same kind of callback
        /// directly when the guide is not needed. It may be null.
        /// </summary>
        private Action _callback;

        /// <summary>
        /// In-memory copy of the settings records, loaded once in the constructor. SaveAppConfig
        /// searches it to choose between update and add, and AddAppConfig appends to it, so a
        /// second save of the same type updates the record.
        /// </summary>
        private List<AppSettingsInfo> _settingItemsList;

        /// <summary>
        /// May be null; its MailPullFrequency is changed in memory only on the confirm path where
        /// the app's account collection is null or empty.
        /// </summary>
        private MailAccountModel _currentAccount;

        private MySwitchCellNew BackgroundRefleshSetting;

        private MySwitchCellNew DeviceLockSetting;

        /// <summary>
        /// True when a fingerprint or passcode check is available (FingerprintVerifyResult is not
        /// None); set by InitDeviceLockSetting and used by OnChanged to refuse the device lock.
        /// </summary>
        private bool isDeviceLockEnable;

        /// <summary>
        /// Uses the existence of a BackgroundReflesh settings record as the sign that the guide has
        /// already been completed.
        /// </summary>
        public static void OpenSettingGuidePage(Action callback, MailAccountModel currentAccount = null)
        {
            var appSettingsBLL = BusinessFactory.GetInstance<AppSettingsBLL>();

            if (appSettingsBLL.GetBySettingType(AppSettingsType.BackgroundReflesh) == null)
            {
                var accountLogin = new SettingGuidePage(callback, currentAccount);

                // Replaces the app's root page, so there is no previous page to go back to from
                // the guide.
                App.Current.MainPage = new NavigationPage(accountLogin);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }
        }

        public SettingGuidePage(Action callback, MailAccountModel currentAccount)
        {
            _currentAccount = currentAccount;
            Title = AppResource.设置;
            // Read only once; settings saved elsewhere after this point are not seen by
            // SaveAppConfig's lookup.
            _settingItemsList = BusinessFactory.GetInstance<AppSettingsBLL>().GetAll();
            // Must run before the switch cells are used below, because it creates both of them; it
            // may also reset a stale OpenedDeviceLock.
            InitDeviceLockSetting();

            _callback = callback;
            var stack = new StackLayout();

            var contentStack = new StackLayout();
            contentStack.VerticalOptions = LayoutOptions.Fill;
            contentStack.Spacing = 0;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Device.OnPlatform takes the iOS value first, so inside this iOS check the top
                // padding is -25, which pulls the content up.
                Padding = new Thickness(0, Device.OnPlatform(-25, 0, 0), 0, 0);
            }

            //欢迎使用
            var lableWelcome = new Label()
            {
                Text = AppResource.欢迎您使用密信,
                FontSize = 26,
                TextColor = Color.Black,
                Margin = new Thickness(0, 40, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };

            // Both switches below share OnChanged, which tells them apart by the switch's Text.
            var lableProductFeature = new Label()
            {
                Text = AppResource.为了提升您的使用体验和邮件安全_建议您首先设置以下配置,
                FontSize = 14,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(10, 0, 10, 20),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };

            /// <summary>
            /// 后台刷新
            /// </summary>
            BackgroundRefleshSetting.OnChangedCommand = new Command(OnChanged);

            /// <summary>
            /// 设备锁
            /// </summary>
            DeviceLockSetting.OnChangedCommand = new Command(OnChanged);

            /// <summary>
            /// 确认设置
            /// </summary>
            var btnSend = new Button
            {
                Text = AppResource.确认设置,
                Margin = new Thickness(5, 15, 5, 10),
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("3bb777"),
                BorderColor = Color.FromHex("3bb777"),
                CornerRadius = 23,
                BorderWidth = 0.5,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };

            // Skip link. Its tap handler turns both switches off and runs the confirm path, so
            // skipping still saves both settings as off and runs the callback.
            var jumpSetting = new Label()
            {
                Text =AppResource.跳过,
                FontSize = 16,
                Margin =new Thickness(0,0,0,10),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            var tapjump = new TapGestureRecognizer();
            tapjump.Tapped += TapSkip_Tapped;
            jumpSetting.GestureRecognizers.Add(tapjump);


            contentStack.Children.Add(lableWelcome);
            contentStack.Children.Add(lableProductFeature);

            // Each switch is followed by its tip labels; the order of Children is the on-screen
            // order.
            contentStack.Children.Add(BackgroundRefleshSetting);
            ShowTip(AppResource.后台刷新提示, contentStack);

            contentStack.Children.Add(DeviceLockSetting);
            ShowTip(AppResource.设备锁提示,contentStack);

            stack.Children.Add(contentStack);
            stack.Children.Add(btnSend);
            stack.Children.Add(jumpSetting);

            // The scroll view lets the welcome text, switches, tips and buttons scroll when they
            // do not fit the screen.
            var layout = new ScrollView()
            {
                Content = stack
            };       
           
            btnSend.Clicked += BtnConfirm_Clicked;

            var rootStack = new StackLayout();

           rootStack.Margin = new Thickness(0, 0, 0, 0);
            rootStack.BackgroundColor = Color.White;
            rootStack.Children.Add(layout);

            Content = rootStack;
        }

        /// <summary>
        /// Passes null sender and args, which BtnConfirm_Clicked never reads.
        /// </summary>
        void TapSkip_Tapped(object sender, EventArgs e)
        {
            BackgroundRefleshSetting.On = false;
            DeviceLockSetting.On = false;
            BtnConfirm_Clicked(null,null);
        }

        /// <summary>
        /// Splits on the two-character text backslash-n, not on a real newline, and adds one label
        /// per piece. For example "A\nB" becomes labels "A" and "B", and "A\n\nB" also gives two
        /// labels because empty pieces are dropped. A blank tip adds nothing.
        /// </summary>
        private void ShowTip(string tip,StackLayout  stackLayout)
        {
            if (string.IsNullOrWhiteSpace(tip))
            {
                return;
            }

            var strs = tip.Split(new string[] { "\\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var str in strs)
            {
                var tipLabel = new Label()
                {
                    Text = str,
                    FontSize = 14,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Margin = new Thickness(10, 5, 10, 0)
                };

                stackLayout.Children.Add(tipLabel);
            }


        }

        /// <summary>
        /// Ons changed.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void OnChanged(object obj)
        {
            // Anything other than SwitchCellArgs is ignored.
            var eventObj = obj as SwitchCellArgs;
            if (eventObj == null)
            {
                return;
            }
            var text = eventObj.Text;
            if (text == AppResource.设备锁)
            {           
                // When no fingerprint or passcode is available, any toggle forces the switch back
                // off and shows a notice, so the device lock can never be turned on.
                if (!isDeviceLockEnable)
                {
                    DeviceLockSetting.On = false;
                    HUD.Instance.Show(AppResource.您的设备未设置指纹或密码, true);
                }
                else
                {
                    // A device lock change is saved right away, while background refresh is saved
                    // only on confirm.
                    SaveAppConfig(AppSettingsType.OpenedDeviceLock, DeviceLockSetting.On);
                    CurrentApp.OpenedDeviceLock = DeviceLockSetting.On;
                }
            }
            else if (text == AppResource.后台刷新)
            {
                // Only turning background refresh on, on Android, opens the run-in-background
                // guide; turning it off or toggling on iOS does nothing here.
                if (BackgroundRefleshSetting.On && Device.RuntimePlatform == Device.Android)
                {

                    RunInBackgroundHelper.ShowGuidePage(this.Navigation);
                }
            }
        }

        /// <summary>
        /// Inits the device lock setting.
        /// </summary>
        private void InitDeviceLockSetting()
        {
            isDeviceLockEnable = CurrentApp.FingerprintVerifyResult != DeviceLockHelper.FingerprintVerifyResult.None;
            // Clears a stored device lock that can no longer be used, both in memory and in
            // storage, so the switch below starts off.
            if (!isDeviceLockEnable && CurrentApp.OpenedDeviceLock)
            {
                CurrentApp.OpenedDeviceLock = false;
                SaveAppConfig(AppSettingsType.OpenedDeviceLock, false);
            }
            // Both switches start from the current CurrentApp values.
            BackgroundRefleshSetting = new MySwitchCellNew{

                On = Comm.CurrentApp.BackgroundReflesh,

                Text= AppResource.后台刷新,
                TextColor = Color.FromHex ("#666666"),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40,
                Margin = new Thickness(0,30,0,0),
                TextFontAttributes =FontAttributes.Bold,
                Padding =new Thickness(10,0,10,0),
            };
            DeviceLockSetting = new MySwitchCellNew{

                On = Comm.CurrentApp.OpenedDeviceLock,

                Text=AppResource.设备锁,
                TextColor = Color.FromHex ("#666666"),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40,
                Margin = new Thickness(0,30,0,0),
                TextFontAttributes =FontAttributes.Bold,
                Padding =new Thickness(10,0,10,0),

        };
        }

        /// <summary>
        /// Btns the confirm_ clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private async void BtnConfirm_Clicked(object sender, EventArgs e)
        {

            // Shows a progress HUD with empty text and waits 500 ms before saving; the HUD is not
            // hidden in this method.
            HUD.Instance.ShowProgress("");
            await Task.Delay(500);

            // In-memory values are set first and then persisted; the device lock value is written
            // again here even if OnChanged already saved it.
            CurrentApp.OpenedDeviceLock = DeviceLockSetting.On;
            CurrentApp.BackgroundReflesh = BackgroundRefleshSetting.On;

            SaveAppConfig(AppSettingsType.OpenedDeviceLock, DeviceLockSetting.On);
            SaveAppConfig(AppSettingsType.BackgroundReflesh, BackgroundRefleshSetting.On);

            // Only when background refresh is on, every account's pull frequency is set to every
            // five minutes.
            if (BackgroundRefleshSetting.On)
            {
                var mailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();

                // With accounts loaded in memory, storage is updated in one transaction. The
                // in-memory models change only if the transaction reports success, so the two stay
                // in step.
                if (Comm.CurrentApp.MailAccountModelCollection != null && Comm.CurrentApp.MailAccountModelCollection.Count > 0)
                {
                    var result = mailAccountBLL.Transaction(() =>
                                                             {
                                                                 foreach (var item in Comm.CurrentApp.MailAccountModelCollection)
                                                                 {
                                                                     mailAccountBLL.UpdateMailPullFrequency(item.MailAccount, Branenor.Portable.Common.Enum.Mail.MailRefreshFrequency.EveryFiveMinute);
                                                                 }
                                                             });

                    if (result)
                    {
                        foreach (var item in Comm.CurrentApp.MailAccountModelCollection)
                        {
                            item.MailPullFrequency = Branenor.Portable.Common.Enum.Mail.MailRefreshFrequency.EveryFiveMinute;
                        }
                    }
                }
                else
                {
                    ///邮箱列表为空  getAll
                  var accounts = mailAccountBLL.GetAll();
                  // The collection is null or empty, so accounts are read from storage. On
                  // success, the only in-memory model updated is _currentAccount, if one was
                  // given.
                  var getAllResult=   mailAccountBLL.Transaction(() =>
                        {
                           
                                  foreach (var item in accounts)
                                  {
                                      mailAccountBLL.UpdateMailPullFrequency(item.MailAccount, Branenor.Portable.Common.Enum.Mail.MailRefreshFrequency.EveryFiveMinute);
                                  }
                     
                        });

                    if (getAllResult&& _currentAccount!=null)
                    {
                        _currentAccount.MailPullFrequency = Branenor.Portable.Common.Enum.Mail.MailRefreshFrequency.EveryFiveMinute;
                    }
                }
            
            }

            // The callback runs whether or not the frequency transaction succeeded.
            if (_callback != null)
            {
                _callback();
            }
        }

        /// <summary>
        /// Looks up the cached record whose ItemText equals the setting type; if found it is
        /// updated, otherwise a new record is added.
        /// </summary>
        private void SaveAppConfig(AppSettingsType appConfigItem, bool isOn)
        {
            lock (_lockObj)
            {
                var appSettingsInfo = _settingItemsList.FirstOrDefault(p => p.ItemText == appConfigItem);

                if (appSettingsInfo != null)
                {
                    UpdateAppConfig(appSettingsInfo, appConfigItem, isOn);
                }
                else
                {
                    AddAppConfig(appConfigItem, isOn);
                }
            }
        }

        private void UpdateAppConfig(AppSettingsInfo appConfig, AppSettingsType appConfigItem, bool isOn)
        {
            appConfig.ItemText = appConfigItem;
            // Stored as "1" or "0". Only the device lock value is then AES-encrypted through
            // Crypto, so true is stored as the encryption of "1", while background refresh stays
            // plain.
            appConfig.ItemValue = isOn ? "1" : "0";
            if (appConfigItem == AppSettingsType.OpenedDeviceLock)
            {
                appConfig.ItemValue = Crypto.GetInstance().AesEncrypt(appConfig.ItemValue);
            }
            BusinessFactory.CreateInstance<AppSettingsBLL>().Update(appConfig, false);
        }

        /// <summary>
        /// Encodes the value the same way as UpdateAppConfig, then appends the new record to the
        /// cache so the next save of this type takes the update path.
        /// </summary>
        private void AddAppConfig(AppSettingsType appConfigItem, bool isOn)
        {
            var appConfig = new AppSettingsInfo();
            appConfig.ItemText = appConfigItem;
            appConfig.ItemValue = isOn ? "1" : "0";
            if (appConfigItem == AppSettingsType.OpenedDeviceLock)
            {
                appConfig.ItemValue = Crypto.GetInstance().AesEncrypt(appConfig.ItemValue);
            }
            BusinessFactory.CreateInstance<AppSettingsBLL>().Add(appConfig, false);
            _settingItemsList.Add(appConfig);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Set every time the page appears, including when it comes back after the
            // run-in-background guide.
            CurrentApp.GotoBackgroundSetting = true;
        }
    }
}
