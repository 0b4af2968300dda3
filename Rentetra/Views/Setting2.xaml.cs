/*
 * Shows the app settings page. It has a language row that opens LanguageSetting, plus switches for
 * new-mail alerts, sound, vibration, large downloads over mobile data and, outside iOS, background
 * refresh. iOS uses SwitchCell and other platforms use MySwithCell; each has its own change
 * handler that finds the switch by its text and writes the value to CurrentApp and, for some
 * settings, GlobaVariable. Each value is saved through SaveAppConfig, which updates the row loaded
 * at construction or adds a new one. Turning background refresh on also sets every account to
 * realtime pulling.
 */
using Branenor.Portable.Business;
using Branenor.Portable.ComConst;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class Setting2 : ClearIOSBackButtonTitlePage
    {
        bool _isClicked = false;
        /// <summary>
        /// Holds the setting rows read once in the constructor. SaveAppConfig looks up entries here
        /// and appends new ones.
        /// </summary>
        List<Branenor.Portable.Model.AppSettingsInfo> _settingItemsList;

        /// <summary>
        /// These iOS switches each start from the matching CurrentApp value at the moment the page
        /// is built.
        /// </summary>
        SwitchCell IosMailSetting = new SwitchCell { Text = AppResource.新邮件提醒, On = CurrentApp.NewMialRemind };
        SwitchCell IosVoiceSetting = new SwitchCell { Text = AppResource.声音, On = CurrentApp.HasSound };
        SwitchCell IosShakeSetting = new SwitchCell { Text = AppResource.振动, On = CurrentApp.HasVibrate };
        SwitchCell IosdownloSetting = new SwitchCell { Text = AppResource.使用移动网络下载大邮件, On = CurrentApp.Download };
        SwitchCell IosBackgroundRefleshloSetting = new SwitchCell { Text = AppResource.后台刷新, On = CurrentApp.BackgroundReflesh };

        /// <summary>
        /// These are the non-iOS switches. Both the constructor argument and On take the current
        /// CurrentApp value.
        /// </summary>
        MySwithCell MailSetting = new MySwithCell(AppResource.新邮件提醒, CurrentApp.NewMialRemind) { On = CurrentApp.NewMialRemind };
        MySwithCell VoiceSetting = new MySwithCell(AppResource.声音, CurrentApp.HasSound) { On = CurrentApp.HasSound };
        MySwithCell ShakeSetting = new MySwithCell(AppResource.振动, CurrentApp.HasVibrate) { On = CurrentApp.HasVibrate };
        MySwithCell DownloadSetting = new MySwithCell(AppResource.使用移动网络下载大邮件, CurrentApp.Download) { On = CurrentApp.Download };
        MySwithCell BackgroundRefleshSetting = new MySwithCell(AppResource.后台刷新, CurrentApp.BackgroundReflesh) { On = CurrentApp.BackgroundReflesh };
        MySwithCell DeviceLockSetting;

        MySwitchCellNew DeviceLockSettingNew;
        SwitchCell IosDeviceLockSetting;
        private bool isDeviceLockEnable;
        /// <summary>
        /// Serializes SaveAppConfig so that the lookup and the add of a setting row cannot
        /// interleave.
        /// </summary>
        private readonly object _lockObj = new object();

        public Setting2()
        {
            this.Title = AppResource.设置;
            // The list is loaded before any handler is attached, because SaveAppConfig searches
            // it.
            _settingItemsList = BusinessFactory.GetInstance<AppSettingsBLL>().GetAll();

            StackLayout settingCpntent = new StackLayout();

            var itemLang = new OptionItem(CommonHelper.GetImageSource(""), AppResource.多语言, "", "", OptionItemType.NavigateDisclosure, false);
            // On Android the language row gets a 10-unit side margin. On other platforms it gets a
            // 15-unit margin and a 17-point label.
            if (Device.OS == TargetPlatform.Android)
            (itemLang as OptionItem).Margin = new Thickness(10, 0);
            else
            {
                (itemLang as OptionItem).lbl.FontSize = 17;
                (itemLang as OptionItem).Margin = new Thickness(15, 0);
            }
                
            (itemLang as OptionItem).ItemClickEvent += async (sender, value) =>
            {
                // The push happens only when CheckWhetherNavigation returns true for
                // LanguageSetting.
                if (!PageNavigationHelper.CheckWhetherNavigation(this.Navigation, typeof(LanguageSetting)))
                {
                    return;
                }

                await this.Navigation.PushAsync(new LanguageSetting());
            };

            ViewCell langCell = new ViewCell { View = itemLang };
            if (Device.RuntimePlatform == "iOS")
            {
                // Device.OnPlatform picks its first value, -25, on iOS, which gives the page a top
                // padding of -25. The cast turns the int into the double that Thickness needs.
                Padding = new Thickness(0, (double)Device.OnPlatform<int>(-25, 00, 00), 0, 0);

                settingCpntent.Children.Add(new CustomTableView
                {
                        Intent = TableIntent.Data,
                        HasUnevenRows = false,
                        Root = new TableRoot {
                            new TableSection(" ")
                            {
                                langCell,
                                IosMailSetting,
                                IosVoiceSetting,
                                IosShakeSetting,
                                IosdownloSetting,
                            }
                        }
                });
                var defaultMarginStackLayout = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    BackgroundColor = Color.White,
                    Children = { settingCpntent }
                };

                Content = defaultMarginStackLayout;

                // One handler serves every iOS switch and tells them apart by Text, so each
                // switch's text must stay distinct.
                IosMailSetting.OnChanged += IosItemSetting_OnChanged;
                IosVoiceSetting.OnChanged += IosItemSetting_OnChanged;
                IosShakeSetting.OnChanged += IosItemSetting_OnChanged;
                IosdownloSetting.OnChanged += IosItemSetting_OnChanged;
                IosBackgroundRefleshloSetting.OnChanged += IosItemSetting_OnChanged;
            }
            else
            {
                TableSection tableSection = new TableSection();
                if (isDeviceLockEnable)
                {
                    tableSection.Add(langCell);

                    tableSection.Add(MailSetting);
                    tableSection.Add(BackgroundRefleshSetting);
                    tableSection.Add(VoiceSetting);
                    tableSection.Add(ShakeSetting);
                    tableSection.Add(DownloadSetting);
                }
                else
                {
                    ViewCell lockCell = new ViewCell { View = DeviceLockSettingNew };
                    tableSection.Add(langCell);

                    tableSection.Add(MailSetting);
                    tableSection.Add(BackgroundRefleshSetting);
                    tableSection.Add(VoiceSetting);
                    tableSection.Add(ShakeSetting);
                    tableSection.Add(DownloadSetting);
                }

                settingCpntent.Children.Add(new CustomTableView
                {
                    Intent = TableIntent.Data,
                    HasUnevenRows = false,
                    Root = new TableRoot { tableSection}

                });

                var defaultMarginStackLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Children = { settingCpntent }
                };

                Content = defaultMarginStackLayout;

                // As on iOS, one handler serves every switch and matches it by its Text.
                MailSetting.OnChanged += ItemSetting_OnChanged;
                VoiceSetting.OnChanged += ItemSetting_OnChanged;
                ShakeSetting.OnChanged += ItemSetting_OnChanged;
                DownloadSetting.OnChanged += ItemSetting_OnChanged;
                BackgroundRefleshSetting.OnChanged += ItemSetting_OnChanged;
            }
        }

        private void OnChanged(object obj)
        {
            var args = obj as SwitchCellArgs;
            if (args == null) return;
            if (AppResource.设备锁 == args.Text)
            {
                DeviceLockSettingNew.On = false;
                HUD.Instance.Show(AppResource.您的设备未设置指纹或密码, true);
            }
        }

        void InitDeviceLockSetting()
        {
            isDeviceLockEnable = CurrentApp.FingerprintVerifyResult != DeviceLockHelper.FingerprintVerifyResult.None;
            var text = AppResource.设备锁;
            if (!isDeviceLockEnable && CurrentApp.OpenedDeviceLock)
            {
                CurrentApp.OpenedDeviceLock = false;
                SaveAppConfig(AppSettingsType.LOCKED, false);
            }

            DeviceLockSetting = new MySwithCell(text, CurrentApp.OpenedDeviceLock) { On = CurrentApp.OpenedDeviceLock };
            DeviceLockSettingNew = new MySwitchCellNew
            {
                On = CurrentApp.OpenedDeviceLock,
                Text = text,
                TextColor = Color.FromHex("#666666"),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            };

            IosDeviceLockSetting = new SwitchCell { Text = text, On = CurrentApp.OpenedDeviceLock };
        }

        /// <summary>
        /// The sender is cast with as and its Text is read directly, so it must be a MySwithCell.
        /// The saved value is read from the matched field's On, not from e.Value.
        /// </summary>
        void ItemSetting_OnChanged(object sender, ToggledEventArgs e)
        {
            var item = sender as MySwithCell;

            if (item.Text == AppResource.振动)
            {
                SaveAppConfig(AppSettingsType.Vibrate, ShakeSetting.On);
                CurrentApp.HasVibrate = ShakeSetting.On;
            }
            else if (item.Text == AppResource.声音)
            {
                SaveAppConfig(AppSettingsType.Sound, VoiceSetting.On);
                CurrentApp.HasSound = VoiceSetting.On;
            }
            else if (item.Text == AppResource.新邮件提醒)
            {
                SaveAppConfig(AppSettingsType.NewMailRemind, MailSetting.On);
                CurrentApp.NewMialRemind = MailSetting.On;
                GlobaVariable.NewMialRemind = CurrentApp.NewMialRemind;
            }
            else if (item.Text == AppResource.使用移动网络下载大邮件)
            {
                SaveAppConfig(AppSettingsType.Download, DownloadSetting.On);
                CurrentApp.Download = DownloadSetting.On;
                GlobaVariable.Download = CurrentApp.Download;
            }
            else if (item.Text == AppResource.后台刷新)
            {
                // Turning background refresh on first shows the guide page and sets all accounts
                // to realtime pulling. Turning it off only saves the value and leaves the pull
                // frequencies as they are.
                if (BackgroundRefleshSetting.On)
                {
                    RunInBackgroundHelper.ShowGuidePage(this.Navigation);
                    UpdateRealTime();
                }
                SaveAppConfig(AppSettingsType.BackgroundReflesh, BackgroundRefleshSetting.On);
                CurrentApp.BackgroundReflesh = BackgroundRefleshSetting.On;
            }
            else if (item.Text == AppResource.设备锁)
            {
                SaveAppConfig(AppSettingsType.LOCKED, DeviceLockSetting.On);
                CurrentApp.OpenedDeviceLock = DeviceLockSetting.On;
            }
        }

        void IosItemSetting_OnChanged(object sender, ToggledEventArgs e)
        {
            // Uses the same text matching as ItemSetting_OnChanged, but turning background refresh
            // on here does not show the guide page.
            var item = sender as SwitchCell;

            if (item.Text == AppResource.振动)
            {
                SaveAppConfig(AppSettingsType.Vibrate, IosShakeSetting.On);
                CurrentApp.HasVibrate = IosShakeSetting.On;
            }
            else if (item.Text == AppResource.声音)
            {
                SaveAppConfig(AppSettingsType.Sound, IosVoiceSetting.On);
                CurrentApp.HasSound = IosVoiceSetting.On;
            }
            else if (item.Text == AppResource.新邮件提醒)
            {
                SaveAppConfig(AppSettingsType.NewMailRemind, IosMailSetting.On);
                CurrentApp.NewMialRemind = IosMailSetting.On;
                GlobaVariable.NewMialRemind = CurrentApp.NewMialRemind;
            }
            else if (item.Text == AppResource.使用移动网络下载大邮件)
            {
                SaveAppConfig(AppSettingsType.Download, IosdownloSetting.On);
                CurrentApp.Download = IosdownloSetting.On;
                GlobaVariable.Download = CurrentApp.Download;
            }
            else if (item.Text == AppResource.后台刷新)
            {
                if (IosBackgroundRefleshloSetting.On)
                {
                    UpdateRealTime();
                }
                SaveAppConfig(AppSettingsType.BackgroundReflesh, IosBackgroundRefleshloSetting.On);
                CurrentApp.BackgroundReflesh = IosBackgroundRefleshloSetting.On;
            }
            else if (item.Text == AppResource.设备锁)
            {
                // The device-lock value is saved only when isDeviceLockEnable is true. Otherwise
                // the switch is set back to off and a message is shown.
                if (isDeviceLockEnable)
                {
                    SaveAppConfig(AppSettingsType.LOCKED, IosDeviceLockSetting.On);
                    CurrentApp.OpenedDeviceLock = IosDeviceLockSetting.On;
                }
                else
                {
                    item.On = false;
                    HUD.Instance.Show(AppResource.您的设备未设置指纹或密码, false);
                }
            }
        }


        /// <summary>
        /// 保存AppSetting 配置
        /// </summary>
        /// <param name="appConfigItem"></param>
        /// <param name="isOn"></param>
        private void SaveAppConfig(AppSettingsType appConfigItem, bool isOn)
        {
            // Rows are matched by AppSettingsType. An existing row is updated in place; a missing
            // row is added and appended to _settingItemsList, so the next save of the same type
            // takes the update path.
            lock (_lockObj)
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



        void UpdateRealTime()
        {
            var mailAccountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
            // Every account's pull frequency is written inside one Transaction call. The in-memory
            // account models and timers change only when that call returns true.
            if (mailAccountBLL.Transaction(() =>
            {
                foreach (var account in CurrentApp.MailAccountModelCollection)
                {
                    mailAccountBLL.UpdateMailPullFrequency(account.MailAccount, MailRefreshFrequency.Realtie);
                }
            }))
            {
                foreach (var account in CurrentApp.MailAccountModelCollection)
                {
                    account.MailPullFrequency = MailRefreshFrequency.Realtie;
                    // PullFrequency is set from MailHelper.RefreshFrequency before
                    // UpdateNewMailTimerInterval is called for the account.
                    var pullFrequency = MailHelper.RefreshFrequency(account.MailPullFrequency);
                    account.PullFrequency = pullFrequency;
                    CurrentApp.MailHelperDic[account.MailAccount].UpdateNewMailTimerInterval();
                }
            }
        }


        /// <summary>
        /// 保存配置项
        /// </summary>
        /// <param name="appConfig"></param>
        /// <param name="appConfigItem"></param>
        /// <param name="isOn"></param>
        private void UpdateAppConfig(AppSettingsInfo appConfig, AppSettingsType appConfigItem, bool isOn)
        {
            appConfig.ItemText = appConfigItem;
            // Values are stored as the text "1" or "0". For LOCKED, that text is AES-encrypted by
            // Crypto before saving, so anything reading this setting gets the encrypted form.
            appConfig.ItemValue = isOn ? "1" : "0";
            if (appConfigItem == AppSettingsType.LOCKED) 
            {
                appConfig.ItemValue = Crypto.GetInstance().AesEncrypt(appConfig.ItemValue);
            }
            BusinessFactory.CreateInstance<AppSettingsBLL>().Update(appConfig, false);           
        }
        void AddAppConfig(AppSettingsType appConfigItem, bool isOn)
        {
            var appConfig = new AppSettingsInfo
            {
                ItemText = appConfigItem,
                ItemValue = isOn ? "1" : "0"
            };
            // As in UpdateAppConfig, only the LOCKED value is encrypted before the new row is
            // added.
            if (appConfigItem == AppSettingsType.LOCKED)
            {
                appConfig.ItemValue = Crypto.GetInstance().AesEncrypt(appConfig.ItemValue);
            }
            BusinessFactory.CreateInstance<AppSettingsBLL>().Add(appConfig, false); 
            _settingItemsList.Add(appConfig);
        }
        private static object _lockSaveObj = new object();
    }
}
