/*
 * Hosts the main screen as four tabs, each wrapped in a MainNavigationPage: a mail list, a
 * mail-attachment page, contacts and options. The three later tab pages receive HiddenBackIcon,
 * which lets them show or hide the back icon of their own navigation wrapper by 1-based tab index.
 * On every tab switch the page calls the disableMaster callback passed to its constructor. For
 * some tabs it also sends a MessagingCenter message so the page being shown can load its data.
 */
using System;
using Plugin.Connectivity;
using Xamarin.Forms;
using Rentetra.ViewModel;
using System.Collections.Generic;
using Rentetra.Dependencies;
using Rg.Plugins.Popup.Extensions;
using Branenor.Portable.Res;
using Rentetra.Helper;

namespace Rentetra.Views
{
    public class BottomTabbedPage : TabbedPage
    {
        /// <summary>
        /// Bindable flag, false by default, bound two-way so a bound view or renderer can write its
        /// value back.
        /// </summary>
        public static readonly BindableProperty IsHiddenBottomTabProperty = BindableProperty.Create("IsHiddenBottomTab", typeof(bool), typeof(BottomTabbedPage), false, BindingMode.TwoWay);
        public bool IsHiddenBottomTab
        {
            get
            {
                return (bool)GetValue(IsHiddenBottomTabProperty);
            }
            set
            {
                SetValue(IsHiddenBottomTabProperty, value);
            }
        }
        public Action HideBottomTab { get; set; }

        public Action ShowBottomTab { get; set; }
        private MainNavigationPage _tab1;
        private MainNavigationPage _tab2;
        private MainNavigationPage _tab3;
        private MainNavigationPage _tab4;
        public Dictionary<int, TabData> Tabs = new Dictionary<int, TabData>();
        public MailList MailListPage;
        /// <summary>
        /// Supplied by the owner and called on every tab change, with true whenever the tab shown
        /// is not the mail-list tab.
        /// </summary>
        Action<bool> DisableMaster;

        public BottomTabbedPage(Action<bool> disableMaster)
        {
            DisableMaster = disableMaster;
            MailListPage = new MailList();
            // Only the mail-list tab starts with its back icon shown; the order of the
            // Children.Add calls below fixes the indexes that HiddenBackIcon uses.
            _tab1 = new MainNavigationPage(MailListPage) { IconImageSource = "maildefault_act.png", IsHiddenBackIcon = false };
            _tab2 = new MainNavigationPage(new MailAttachPage(HiddenBackIcon)) { IconImageSource = "attachBar_act.png", IsHiddenBackIcon = true };
            _tab3 = new MainNavigationPage(new Contacts(HiddenBackIcon)) { IconImageSource = "addresslist_act.png", IsHiddenBackIcon = true };
            _tab4 = new MainNavigationPage(new Option(HiddenBackIcon)) { IconImageSource = "set_act.png", IsHiddenBackIcon = true };

            Children.Add(_tab1);
            Children.Add(_tab2);
            Children.Add(_tab3);
            Children.Add(_tab4);
            InitBadge();
            this.CurrentPageChanged += BottomTabbedPage_CurrentPageChanged;
        }


        /// <summary>
        /// The index is 1-based and matches tab order, so 2 targets the attachment tab; any value
        /// outside 1 to 4 changes nothing.
        /// </summary>
        private void HiddenBackIcon(int index, bool isHidden)
        {
            if (index == 1) _tab1.IsHiddenBackIcon = isHidden;
            else if (index == 2) _tab2.IsHiddenBackIcon = isHidden;
            else if (index == 3) _tab3.IsHiddenBackIcon = isHidden;
            else if (index == 4) _tab4.IsHiddenBackIcon = isHidden;
        }

        void InitBadge()
        {
        }

        //Disable FlyoutPage[ Master ]
        void BottomTabbedPage_CurrentPageChanged(object sender, EventArgs e)
        {
            // If sender is not a BottomTabbedPage, currPage is null, which differs from _tab1, so
            // the master is disabled.
            var currPage = (sender as BottomTabbedPage)?.CurrentPage;
            DisableMaster(currPage != _tab1);
            if (Device.RuntimePlatform == Device.Android)
            {
                //For Android, if the page is hidden, it can not receive message
                if (currPage == _tab2)
                    MessagingCenter.Send<object>(new object(), "MailAttachFirstInitData");
                else if (currPage == _tab3)
                    MessagingCenter.Send<object>(new object(), "ContactsFirstInitData");
            }
            // The options tab is messaged on every platform, not only on Android.
            if (currPage == _tab4)
                MessagingCenter.Send<object>(new object(), "OptionFirstInitData");
        }
    }
}
