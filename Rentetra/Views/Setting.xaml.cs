using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.DeviceLockHelper;
using Rentetra.Helper;
using Rentetra.Renderers;
using System;
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Helper;
using Xamarin.Forms;
using Branenor.Portable.ComConst;
using Branenor.Portable.Common.Enum.Mail;


namespace Rentetra.Views
{
    /// <summary>
    /// Settings page. On iOS it builds plain SwitchCells handled by IosItemSetting_OnChanged; on
    /// other platforms it builds MySwithCell rows handled by ItemSetting_OnChanged. Each toggle is
    /// written to local storage and mirrored into CurrentApp.
    /// </summary>
    public class Setting : ClearIOSBackButtonTitlePage
    {
        bool _isClicked;

        private readonly object _lockObj = new object();

        private static object _lockSaveObj = new object();

        private List<AppSettingsInfo> _settingItemsList;

        private SwitchCell IosMailSetting = new SwitchCell()
        {
            Text = AppResource.新邮件提醒,
            On = CurrentApp.NewMialRemind
        };

        private SwitchCell IosVoiceSetting = new SwitchCell()
        {
            Text = AppResource.声音,
            On = CurrentApp.HasSound
        };


        private SwitchCell IosShakeSetting = new SwitchCell()
        {
            Text = AppResource.振动,
            On = CurrentApp.HasVibrate
        };

        private SwitchCell IosdownloSetting = new SwitchCell()
        {
            Text = AppResource.使用移动网络下载大邮件,
            On = CurrentApp.Download
        };

        private SwitchCell IosBackgroundRefleshloSetting = new SwitchCell()
        {
            Text = AppResource.后台刷新,
            On = CurrentApp.BackgroundReflesh
        };

        private MySwithCell MailSetting = new MySwithCell(AppResource.新邮件提醒, CurrentApp.NewMialRemind)
        {
            On = CurrentApp.NewMialRemind
        };

        MySwithCell VoiceSetting = new MySwithCell(AppResource.声音, CurrentApp.HasSound)
        {
            On = CurrentApp.HasSound
        };

        private MySwithCell ShakeSetting = new MySwithCell(AppResource.振动, CurrentApp.HasVibrate)
        {
            On = CurrentApp.HasVibrate
        };

        private MySwithCell DownloadSetting = new MySwithCell(AppResource.使用移动网络下载大邮件, CurrentApp.Download)
        {
            On = CurrentApp.Download
        };

        private MySwithCell BackgroundRefleshSetting = new MySwithCell(AppResource.后台刷新, CurrentApp.BackgroundReflesh)
        {
            On = CurrentApp.BackgroundReflesh
        };

        private MySwithCell DeviceLockSetting;

        private MySwitchCellNew DeviceLockSettingNew;


        SwitchCell IosDeviceLockSetting;

        bool isDeviceLockEnable = false;

        public Setting()
        {
            try
            {
                Title = AppResource.设置;

                _settingItemsList = BusinessFactory.GetInstance<AppSettingsBLL>().GetAll();
                // The fingerprint check must run before InitDeviceLockSetting, which reads
                // FingerprintVerifyResult to decide whether the device lock switch is usable.
                CurrentApp.FingerprintVerifyResult = DeviceLockHelper.DeviceLock.Check();
                // This has to come before the tables are built, because it creates the three
                // device lock cells that the sections below add.
                InitDeviceLockSetting();

                StackLayout stackLayout = new StackLayout();


                //多语言

                OptionItem set = new OptionItem(Helper.CommonHelper.GetImageSource(""),AppResource.多语言, "", "", Branenor.Portable.Common.Enum.OptionItemType.NormalCell, false);
                if (Device.RuntimePlatform == Device.Android)
                {
                    set.Margin = new Thickness(10, 0);
                }
                else
                {                    
                    set.lbl.FontSize = 17;
                    set.Margin = new Thickness(15, 0);
                }
                set.ItemClickEvent += async (sender, value) =>
                {
                    if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(LanguageSetting)) == false)
                        return;
                    await Navigation.PushAsync(new LanguageSetting());
                };
                ViewCell languageViewCell = new ViewCell { View = set };

                if (Device.RuntimePlatform == Device.iOS)
                {
                    //android的padding上方会多出一行空白
                    Padding = new Thickness(0, Device.OnPlatform<int>(-25, 0, 0), 0, 0);
                    CustomTableView tableView = new CustomTableView
                    {
                        Intent = TableIntent.Data,
                        Root = new TableRoot
                        {
                            new TableSection(" ")
                            {
                                languageViewCell,
                                IosMailSetting,
                                IosVoiceSetting,
                                IosShakeSetting,
                                IosdownloSetting,
                                IosDeviceLockSetting
                            }
                        },

                        HasUnevenRows = false
                    };

                    stackLayout.Children.Add(tableView);
                    StackLayout stackLayout1 = new StackLayout
                    {
                        //ios的top设为0
                        Margin = new Thickness(0, 0, 0, 0),
                        BackgroundColor = Color.White,
                        Children = { stackLayout },
                    };
                    Content = stackLayout1;

                    //ios更改设置                
                    IosMailSetting.OnChanged += IosItemSetting_OnChanged;
                    IosVoiceSetting.OnChanged += IosItemSetting_OnChanged;
                    IosShakeSetting.OnChanged += IosItemSetting_OnChanged;
                    IosdownloSetting.OnChanged += IosItemSetting_OnChanged;
                    IosBackgroundRefleshloSetting.OnChanged += IosItemSetting_OnChanged;
                    IosDeviceLockSetting.OnChanged += IosItemSetting_OnChanged;
                }
                else
                {
                    TableSection tableSection;
                    //android功能设置
                    if (isDeviceLockEnable)
                    {
                        tableSection = new TableSection() { languageViewCell, MailSetting, VoiceSetting, ShakeSetting, DownloadSetting, DeviceLockSetting };
                    }
                    else
                    {
                        var newStyleViewCell = new ViewCell { View = DeviceLockSettingNew };
                        tableSection = new TableSection() { languageViewCell, MailSetting, VoiceSetting, ShakeSetting, DownloadSetting, newStyleViewCell };
                    }

                    CustomTableView tableView = new CustomTableView
                    {
                        Intent = TableIntent.Data,
                        Root = new TableRoot
                        {
                           tableSection
                        },

                        HasUnevenRows = false
                    };

                    stackLayout.Children.Add(tableView);
                    StackLayout stackLayout1 = new StackLayout
                    {
                        BackgroundColor = Color.White,
                        Children = { stackLayout },
                    };
                    Content = stackLayout1;

                    MailSetting.OnChanged += ItemSetting_OnChanged;
                    VoiceSetting.OnChanged += ItemSetting_OnChanged;
                    ShakeSetting.OnChanged += ItemSetting_OnChanged;
                    DownloadSetting.OnChanged += ItemSetting_OnChanged;
                    BackgroundRefleshSetting.OnChanged += ItemSetting_OnChanged;
                    DeviceLockSetting.OnChanged += ItemSetting_OnChanged;

                    DeviceLockSettingNew.OnChangedCommand = new Command(OnChanged);
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the page is only logged, so the page may open with
                // partial or empty content instead of crashing.
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("Setting Error:" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs for the new-style device lock row, which is shown only when the device has no
        /// fingerprint or passcode. Turning it on is reverted at once and a message explains why.
        /// </summary>
        void OnChanged(object obj)
        {
            var args = obj as SwitchCellArgs;
            if (args == null)
            {
                return;
            }
            // Rows are told apart by their localized text, so two rows must never share the same
            // resource string.
            if (args.Text == AppResource.设备锁)
            {
                DeviceLockSettingNew.On = false;
                HUD.Instance.Show(AppResource.您的设备未设置指纹或密码, true);
            }
        }

        /// <summary>
        /// Sets isDeviceLockEnable and builds every device lock cell from
        /// CurrentApp.OpenedDeviceLock after any correction, so all three start in the same state.
        /// </summary>
        private void InitDeviceLockSetting()
        {
            isDeviceLockEnable = CurrentApp.FingerprintVerifyResult != FingerprintVerifyResult.None;

            var header = AppResource.设备锁;
            // If the lock was saved as on but the device no longer has a fingerprint or passcode,
            // the stored value is reset to off. Otherwise the switch would show on for a lock that
            // can't work.
            if (!isDeviceLockEnable)
            {
                if (CurrentApp.OpenedDeviceLock)
                {
                    CurrentApp.OpenedDeviceLock = false;
                    SaveAppConfig(AppSettingsType.OpenDeviceLock, false);
                }
            }
            DeviceLockSetting = new MySwithCell(header, CurrentApp.OpenedDeviceLock)
            {
                On = CurrentApp.OpenedDeviceLock
            };

            DeviceLockSettingNew = new MySwitchCellNew
            {
                On = CurrentApp.OpenedDeviceLock,
                Text = header,
                TextColor = Color.FromHex("#666666"),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40,
            };

            IosDeviceLockSetting = new SwitchCell()
            {
                Text = header,
                On = CurrentApp.OpenedDeviceLock
            };

        }

        /// <summary>
        /// Shared toggle handler for the non-iOS rows. It branches on the sender's text and reads
        /// each row's own field rather than the event argument.
        /// </summary>
        void ItemSetting_OnChanged(object sender, ToggledEventArgs e)
        {
            // The sender is assumed to be a MySwithCell. Any other sender gives null here and the
            // Text access below throws.
            MySwithCell switchCell = sender as MySwithCell;
            if (switchCell.Text == AppResource.振动)
            {

                SaveAppConfig(AppSettingsType.Vibrate, ShakeSetting.On);
                CurrentApp.HasVibrate = ShakeSetting.On;
            }
            else if (switchCell.Text == AppResource.声音)
            {

                SaveAppConfig(AppSettingsType.Voice, VoiceSetting.On);
                CurrentApp.HasSound = VoiceSetting.On;
            }
            else if (switchCell.Text == AppResource.新邮件提醒)
            {

                SaveAppConfig(AppSettingsType.NewMailRemind, MailSetting.On);
                CurrentApp.NewMialRemind = MailSetting.On;
                GlobaVariable.NewMialRemind = CurrentApp.NewMialRemind;
            }
            else if (switchCell.Text == AppResource.使用移动网络下载大邮件)
            {

                SaveAppConfig(AppSettingsType.Download, DownloadSetting.On);
                CurrentApp.Download = DownloadSetting.On;
                GlobaVariable.Download = CurrentApp.Download;
            }
            else if (switchCell.Text == AppResource.后台刷新)
            {
                // Only switching background refresh on shows the guide page and forces every
                // account to a ten-minute pull. Switching it off only saves the flag.
                if (BackgroundRefleshSetting.On)
                {
                    Helper.RunInBackgroundHelper.ShowGuidePage(Navigation);
                    UpdateRealTime();
                }
                SaveAppConfig(AppSettingsType.BackgroundReflesh, BackgroundRefleshSetting.On);
                CurrentApp.BackgroundReflesh = BackgroundRefleshSetting.On;

            }
            else if (switchCell.Text == AppResource.设备锁)
            {
                // No isDeviceLockEnable check is needed here, because this row is added to the
                // table only when a lock is available.
                SaveAppConfig(AppSettingsType.OpenDeviceLock, DeviceLockSetting.On);
                CurrentApp.OpenedDeviceLock = DeviceLockSetting.On;
            }
        }

        /// <summary>
        /// Shared toggle handler for the iOS SwitchCells. It has the same branching as
        /// ItemSetting_OnChanged, but also guards the device lock row.
        /// </summary>
        void IosItemSetting_OnChanged(object sender, ToggledEventArgs e)
        {
            SwitchCell switchCell = sender as SwitchCell;
            if (switchCell.Text == AppResource.振动)
            {

                SaveAppConfig(AppSettingsType.Vibrate, IosShakeSetting.On);

                CurrentApp.HasVibrate = IosShakeSetting.On;
            }
            else if (switchCell.Text == AppResource.声音)
            {

                SaveAppConfig(AppSettingsType.Voice, IosVoiceSetting.On);

                CurrentApp.HasSound = IosVoiceSetting.On;
            }
            else if (switchCell.Text == AppResource.新邮件提醒)
            {

                SaveAppConfig(AppSettingsType.NewMailRemind, IosMailSetting.On);
                CurrentApp.NewMialRemind = IosMailSetting.On;
                GlobaVariable.NewMialRemind = CurrentApp.NewMialRemind;
            }
            else if (switchCell.Text == AppResource.使用移动网络下载大邮件)
            {

                SaveAppConfig(AppSettingsType.Download, IosdownloSetting.On);
                CurrentApp.Download = IosdownloSetting.On;
                GlobaVariable.Download = CurrentApp.Download;
            }
            else if (switchCell.Text == AppResource.后台刷新)
            {
                if (IosBackgroundRefleshloSetting.On)
                {
                    UpdateRealTime();
                }
                SaveAppConfig(AppSettingsType.BackgroundReflesh, IosBackgroundRefleshloSetting.On);
                CurrentApp.BackgroundReflesh = IosBackgroundRefleshloSetting.On;
            }
            else if (switchCell.Text == AppResource.设备锁)
            {
                // On iOS the device lock row is always shown, so the availability check is made
                // here. Without a fingerprint or passcode the switch is turned back off and
                // nothing is saved.
                if (isDeviceLockEnable)
                {
                    SaveAppConfig(AppSettingsType.OpenDeviceLock, IosDeviceLockSetting.On);
                    CurrentApp.OpenedDeviceLock = IosDeviceLockSetting.On;
                }
                else
                {
                    // Setting On here can raise OnChanged again with false. That second pass takes
                    // the same branch, so when no lock is available it just shows the message
                    // again.
                    switchCell.On = false;
                    HUD.Instance.Show(AppResource.您的设备未设置指纹或密码, false);
                }
            }
        }

        /// <summary>
        /// Saves one setting as "1" or "0". It updates the matching cached row, or adds a new one
        /// when none exists yet. Nothing is saved if the initial load returned null.
        /// </summary>
        private void SaveAppConfig(AppSettingsType appConfigItem, bool isOn)
        {
            // The lock makes the lookup and the add run as one step, so a setting can't be added
            // twice to the list or the store.
            lock (_lockObj)
            {
                if (_settingItemsList != null)
                {
                    var appConfig = _settingItemsList.FirstOrDefault(p => p.ItemText == appConfigItem);
                    if (appConfig != null)
                    {
                        UpdateAppConfig(appConfig, appConfigItem, isOn);
                    }
                    else
                    {
                        AddAppConfig(appConfigItem, isOn);
                    }
                }
            }
        }

        /// <summary>
        /// Sets every account's pull frequency to TenMinute inside one transaction. The in-memory
        /// models and timers are changed only if the transaction reports success, so memory never
        /// moves ahead of storage.
        /// </summary>
        void UpdateRealTime()
        {
            var mailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
            if (mailAccountBLL.Transaction(() =>
            {
                foreach (var item in CurrentApp.MailAccountModelCollection)
                {
                    mailAccountBLL.UpdateMailPullFrequency(item.MailAccount, MailRefreshFrequency.TenMinute);
                }
            }))
            {
                foreach (var item in CurrentApp.MailAccountModelCollection)
                {
                    item.MailPullFrequency = MailRefreshFrequency.TenMinute;
                    // The frequency is converted to a numeric interval here, so each account's
                    // timer can be restarted with that value.
                    double number = MailHelper.RefreshFrequency(item.MailPullFrequency);
                    item.PullFrequency = number;
                    // The indexer throws if an account has no entry in MailHelperDic, so every
                    // account in the collection needs one.
                    CurrentApp.MailHelperDic[item.MailAccount].UpdateNewMailTimerInterval();
                }
            }
        }

        private void UpdateAppConfig(AppSettingsInfo appConfig, AppSettingsType appConfigItem, bool isOn)
        {
            // The key is written again so the row always matches the type it is saved under.
            appConfig.ItemText = appConfigItem;
            appConfig.ItemValue = isOn ? "1" : "0";
            if (appConfigItem == AppSettingsType.OpenDeviceLock)
            {
                // Only the device lock value is stored encrypted. It is the "1"/"0" string that
                // gets encrypted, so readers must decrypt before comparing.
                appConfig.ItemValue = Crypto.GetInstance().AesEncrypt(appConfig.ItemValue);
            }
            BusinessFactory.CreateInstance<AppSettingsBLL>().Update(appConfig, false);
        }

        private void AddAppConfig(AppSettingsType appConfigItem, bool isOn)
        {
            var appConfig = new AppSettingsInfo { ItemText = appConfigItem, ItemValue = isOn ? "1" : "0" };
            if (appConfigItem == AppSettingsType.OpenDeviceLock)
            {
                appConfig.ItemValue = Crypto.GetInstance().AesEncrypt(appConfig.ItemValue);
            }
            BusinessFactory.CreateInstance<AppSettingsBLL>().Add(appConfig, false);
            // The new row is cached so the next save of this setting updates it instead of adding
            // a second one.
            _settingItemsList.Add(appConfig);
        }
    }



    /// <summary> 
    /// 清空ios返回键后面的title
    /// </summary>
    public class ClearIOSBackButtonTitlePage : ContentPage
    {
        public ClearIOSBackButtonTitlePage()
        {
            // Only iOS shows the previous page's title beside the back arrow, so the title is
            // cleared there alone.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetBackButtonTitle(this, string.Empty);
            }
        }
    }
}
