/*
 * Shows a fixed list of fifteen languages, marks the one in use and lets the user switch the app's
 * language. When the page is built, the stored or device culture code decides which row starts
 * marked. Tapping a row moves the mark and shows a Done button only if the tapped code differs
 * from the current one. Done applies the marked code to the app, the resource strings and the
 * platform locale, then saves it to app settings. It then announces the change through
 * MessagingCenter and returns to the root page.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Branenor.Portable.Res;
using System.Linq;
using Rentetra.Controls;
using System.Collections.ObjectModel;

using Branenor.Portable.ViewModel;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Rentetra.Helper;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Helper;
using ZXing.Net.Mobile.Forms;

namespace Rentetra.Views
{
    public class LanguageSetting : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Rows bound to the list. The choice is carried by IsSelected on each row, not by the
        /// ListView's SelectedItem.
        /// </summary>
        private ObservableCollection<LanguageModel> languageModels;
        /// <summary>
        /// On the toolbar only while the marked language differs from the current culture code.
        /// </summary>
        private ToolbarItem btnDone;
        /// <summary>
        /// Settings snapshot read once in the constructor. SaveAppConfig looks for the existing
        /// culture entry here to decide between update and add.
        /// </summary>
        private List<AppSettingsInfo> _settingItemsList;
        /// <summary>
        /// Serialized language list that BindLanguage parses into languageModels.
        /// </summary>
        private string _languageAll;
        /// <summary>
        /// Set on the first Done click and never cleared, so the language change runs at most once
        /// per page instance.
        /// </summary>
        private bool _isClicked = false;
        private readonly object _lockObj = new object();
        public LanguageSetting()
        {
            this.Title = AppResource.多语言;
            List<LanguageViewModel> lans = new List<LanguageViewModel>()
            {
                new LanguageViewModel
                {
                    Name = "简体中文",
                    NameShort = "zh-CN"
                },
                new LanguageViewModel
                {
                    Name = "English",
                    NameShort = "en-US"
                },
                new LanguageViewModel
                {
                    Name = "繁体中文",
                    NameShort = "zh-TW"
                },
                new LanguageViewModel
                {
                    Name = "Español",
                    NameShort = "es-ES"
                },
                new LanguageViewModel
                {
                    Name = "हिन्दी",
                    NameShort = "hi-IN"
                },
                new LanguageViewModel
                {
                    Name = "Português",
                    NameShort = "pt-BR"
                },
                new LanguageViewModel
                {
                    Name = "Русский",
                    NameShort = "ru-RU"
                },
                new LanguageViewModel
                {
                    Name = "日本語",
                    NameShort = "ja-JP"
                },
                new LanguageViewModel
                {
                    Name = "Deutsch",
                    NameShort = "de-DE"
                },
                new LanguageViewModel
                {
                    Name = "Tiếng Việt",
                    NameShort = "vi-VN"
                },
                new LanguageViewModel
                {
                    Name = "한국어",
                    NameShort = "ko-KR"
                },
                new LanguageViewModel
                {
                    Name = "Français",
                    NameShort = "fr-FR"
                },
                new LanguageViewModel
                {
                    Name = "Türkçe",
                    NameShort = "tr-TR"
                },
                new LanguageViewModel
                {
                    Name = "Italiano",
                    NameShort = "it-IT"
                },
                new LanguageViewModel
                {
                    Name = "Polski",
                    NameShort = "pl-PL"
                }
            };
            // Joins the string form of each LanguageViewModel with '|'. BindLanguage splits each
            // piece at a comma, taking the first part as the name and the second as the code, so
            // that string form must be "name,code".
            _languageAll = string.Join("|", lans);
            _settingItemsList = BusinessFactory.GetInstance<AppSettingsBLL>().GetAll();
            btnDone = new ToolbarItem();
            btnDone.Text = AppResource.完成;
            btnDone.Clicked += BtnDone_Clicked;
            // Must run before the ListView is built, because it creates the languageModels
            // collection the list binds to.
            this.BindLanguage();
            ListView listview = new ListView
            {
                ItemsSource = this.languageModels,
                Margin = 0,
                RowHeight = 40,
                BackgroundColor = Color.White,
                SeparatorColor = Color.FromHex("#dbdbdb"),
                ItemTemplate = new DataTemplate(typeof(SettingItemCell))
            };

            listview.ItemTapped += ListView_ItemTapped;
            this.Content = listview;
        }
        private void BtnDone_Clicked(object sender, EventArgs e)
        {
            lock (_lockObj)
            {
                if (_isClicked)
                    return;

                _isClicked = true;
            }

            try
            {
                LanguageModel lan = languageModels.FirstOrDefault(t => t.IsSelected == true);
                if (lan != null)
                {
                    string languageCode = lan.Code;
                    // The global culture code is set first, then the resource lookup and platform
                    // locale are switched. The code is saved and announced only after that, so
                    // ChangeLanguage and AccountInited listeners run after the switch.
                    Rentetra.Comm.CurrentApp.CultureCode = languageCode;
                    LanHelper.ChangeLanguage(languageCode);
                    DependencyService.Get<Rentetra.Dependencies.ILocalize>().ChangeLocale(Rentetra.Comm.CurrentApp.CultureCode);
                    SaveAppConfig(AppSettingsType.CultureCode, languageCode);
                    MessagingCenter.Send<object>(this, "ChangeLanguage");
                    MessagingCenter.Send<object>(new object(), "AccountInited");
                    PageNavigationHelper.PopToRootAsync(this.Navigation, false, true);
                }
                else
                {
                    // With no marked row nothing is changed; the failure message is shown and the
                    // page still returns to the root.
                    Rentetra.Dependencies.HUD.Instance.Show(AppResource.设置失败, false);
                    PageNavigationHelper.PopToRootAsync(this.Navigation, false, true);
                }
            }
            catch (Exception ex)
            {
                // Any exception gives the same message and navigation as the no-selection case;
                // steps that already ran are not undone.
                Rentetra.Dependencies.HUD.Instance.Show(AppResource.设置失败, false);
                PageNavigationHelper.PopToRootAsync(this.Navigation, false, true);
            }
        }

        public void BindLanguage()
        {
            // Overwrites the app-wide culture code with the saved setting. If none is saved,
            // GetLanguage returns an empty string and the device culture is used instead.
            Rentetra.Comm.CurrentApp.CultureCode = this.GetLanguage();
            if (string.IsNullOrEmpty(Rentetra.Comm.CurrentApp.CultureCode))
            {
                Rentetra.Comm.CurrentApp.CultureCode = DependencyService.Get<Rentetra.Dependencies.ILocalize>().GetCurrentCultureInfo().Name;
            }
            languageModels = new ObservableCollection<LanguageModel>();
            string[] her = _languageAll.Split('|');
            foreach (string s in her)
            {
                string[] t = s.Split(',');
                languageModels.Add(new LanguageModel()
                {
                    Name = t[0],
                    Code = t[1]
                });
            }
            // Exact, case-sensitive match. A device culture such as en-GB matches none of the
            // codes, so no row starts marked.
            LanguageModel lan = languageModels.Where(t => t.Code == Rentetra.Comm.CurrentApp.CultureCode).FirstOrDefault();
            if (lan != null)
            {
                lan.IsSelected = true;
            }
        }

        
        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ListView listview = sender as ListView;
            var item = e.Item as LanguageModel;
            if (listview == null)
                return;
            var languageList = listview.ItemsSource as ObservableCollection<LanguageModel>;

            {
                // The Done button is removed and then added back only for a real change, so
                // tapping the current language again hides it.
                this.ToolbarItems.Clear();
                if (Rentetra.Comm.CurrentApp.CultureCode != item.Code)
                {
                    this.ToolbarItems.Add(btnDone);
                }
            }
            foreach (var language in languageList)
            {
                // Marks the tapped row and clears every other row.
                language.IsSelected = language.Code.Equals(item.Code);
            }
            // Clears the list's own highlight, since the choice is kept in IsSelected.
            listview.SelectedItem = null;
        }
        private void SaveAppConfig(Branenor.Portable.Common.Enum.AppSettingsType appConfigItem, string code)
        {
            // ItemText holds the setting type, so this finds the existing culture entry if there
            // is one.
            var setting = _settingItemsList.FirstOrDefault(p => p.ItemText == appConfigItem);
            if (setting != null)
            {
                setting.ItemText = appConfigItem;
                setting.ItemValue = code;
                BusinessFactory.CreateInstance<AppSettingsBLL>().Update(setting, false);
            }
            else
            {
                setting = new AppSettingsInfo();
                setting.ItemText = appConfigItem;
                setting.ItemValue = code;

                BusinessFactory.CreateInstance<AppSettingsBLL>().Add(setting, false);
            }
        }
        /// <summary>
        /// Returns the saved culture code, or an empty string when none is stored, which
        /// BindLanguage treats as no saved preference.
        /// </summary>
        public string GetLanguage()
        {
            var content = BusinessFactory.GetInstance<AppSettingsBLL>().GetBySettingType(AppSettingsType.CultureCode);
            if (content == null)
            {
                return "";
            }
            return content.ItemValue;
        }

    }
}
