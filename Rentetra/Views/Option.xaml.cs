/*
 * Builds the "me" page: one row per mail account with the default shown in bold, an add-account
 * row, and rows for settings, about, feedback, legal terms, purchase and website, plus a scan
 * button in the toolbar. The constructor only sets the title and toolbar and subscribes to three
 * MessagingCenter messages. The page body is built later, when "AccountInited" arrives, and that
 * step fills _optionItemList, _oldOptionItem and _website. The other two messages work on those
 * fields and do nothing until InitPage has run. Appearing and disappearing hide or show a back
 * icon on the host page through the callback passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Business;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// 我Page
    /// </summary>
    public class Option : DoubleClickExitAppPage
    {
        /// <summary>
        /// Callback supplied by the host page. This page passes it the fixed first argument 4, with
        /// true on appear and false on disappear; it is null-checked before each call.
        /// </summary>
        private readonly Action<int, bool> HiddenBackIcon;

        /// <summary>
        /// 添加账号按钮
        /// </summary>
        private StackLayout _layoutAddAccount;

        /// <summary>
        /// 购买按钮
        /// </summary>
        private Controls.OptionItem _buy;

        /// <summary>
        /// 官网按钮
        /// </summary>
        private Controls.OptionItem _website;

        /// <summary>
        /// 上一个设为默认Option
        /// </summary>
        private Controls.OptionItem _oldOptionItem;

        /// <summary>
        /// One row per mail account, in collection order. Stays null until InitPage runs, which
        /// ChangeDefalutAccout checks before using it.
        /// </summary>
        private List<Controls.OptionItem> _optionItemList;

        public Option(Action<int, bool> hiddenBackIcon)
        {
            HiddenBackIcon = hiddenBackIcon;

            InitTitleAndToolBar();

            // Each "AccountInited" message rebuilds the whole page content, replacing the row
            // list, _oldOptionItem, _buy and _website with new instances.
            MessagingCenter.Subscribe<object>(this, "AccountInited", (sender) => {
                InitPage();
            });

            MessagingCenter.Subscribe<object>(this, "OptionDefaultAccout", (sender) => {
                ChangeDefalutAccout();
            });

            // If IsShowIdentifyEntry is already true, the website row is shown without a lookup.
            // Otherwise the local RSA signing certificate decides, and the result is written back
            // to the model, so once it is true later messages skip the lookup.
            MessagingCenter.Subscribe<object>(this, "OptionFirstInitData", (sender) => {
                if (Comm.CurrentApp.DefaultAccountModel.IsShowIdentifyEntry)
                {
                    if (_website != null)
                    {
                        _website.IsVisible = true;
                    }
                }
                else
                {
                    // Before InitPage has run, _website is null, so neither the visibility nor the
                    // model flag is updated.
                    if (_website != null)
                    {
                        bool hasDefaultSignCert = CheckDefaultServerCert();

                        _website.IsVisible = hasDefaultSignCert;
                        Comm.CurrentApp.DefaultAccountModel.IsShowIdentifyEntry = hasDefaultSignCert;
                    }
                }
            });
        }

        protected override void OnAppearing()
        {
            //隐藏主页面的运营系统和我单界面共用的返回按钮
            HiddenBackIcon?.Invoke(4, true);
            base.OnAppearing();
        }

        protected override void OnDisappearing()//进入子界面出发此
        {
            //显示主页面的运营系统和我单界面共用的返回按钮
            HiddenBackIcon?.Invoke(4, false);
            base.OnDisappearing();
        }

        /// <summary>
        /// Finds the row for the current default account by exact MailAccount string match; with
        /// duplicates, the first row wins. If no row matches, nothing changes and the previous bold
        /// row stays bold.
        /// </summary>
        private void ChangeDefalutAccout()
        {
            if (_optionItemList != null)
            {
                //更新默认账号
                var item = _optionItemList.FirstOrDefault(t => t.ItemValue == Comm.CurrentApp.DefaultAccountModel.MailAccount);

                if (item == null) return;

                // Null when InitPage found no account marked IsDefault, so there is no earlier row
                // to un-bold.
                if (_oldOptionItem != null)
                {
                    _oldOptionItem.SetBlodText(false);
                }
                item.SetBlodText(true);
                _oldOptionItem = item;
            }
        }

        private void InitTitleAndToolBar()
        {
            Title = Branenor.Portable.Res.AppResource.我;

            var toolBarItem = new ToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                Icon = "scan.png",
                Text = Branenor.Portable.Res.AppResource.扫一扫
            };
            this.ToolbarItems.Add(toolBarItem);
            // The handler is attached only once, because it is added here in the constructor and
            // not in InitPage, which can run repeatedly.
            toolBarItem.Clicked += Scan_ItemClickEvent;
        }

        private void InitPage()
        {
            var choiceStackLayout = new StackLayout { Spacing = 0.5, Padding = new Thickness(10, 0) };
            //邮箱账号列表
            var mailAccountModelList = Comm.CurrentApp.MailAccountModelCollection;
            _optionItemList = new List<Controls.OptionItem>();
            // The lambda below captures the loop variable. C# foreach gives each pass its own
            // variable, so each row opens the account it was built for.
            foreach (var item in mailAccountModelList)
            {
                var optionItem = new Controls.OptionItem(Helper.CommonHelper.GetImageSource("checked"), item.MailAccount, item.MailAccount, Branenor.Portable.Res.AppResource.个性化 + @" ", Branenor.Portable.Common.Enum.OptionItemType.ValueGotoNextPage);
                // If several accounts are marked default, all of them are bolded, and
                // _oldOptionItem ends up as the last one.
                optionItem.SetBlodText(item.IsDefault);
                if (item.IsDefault)
                {
                    _oldOptionItem = optionItem;
                }

                _optionItemList.Add(optionItem);
                optionItem.ItemClickEvent += (sender, value) =>
                {
                    // Returns without pushing when the helper reports that navigation to
                    // OptionAccount should not go ahead.
                    if (!Helper.PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(OptionAccount))) return;

                    Helper.PageNavigationHelper.PushAsync(new OptionAccount(item), Navigation);
                };

                choiceStackLayout.Children.Add(optionItem);
            }


            //添加账号按钮
            _layoutAddAccount = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                Children =
                {
                    new Image
                    {
                        Source=Helper.CommonHelper.GetImageSource("adduser.png"),
                        VerticalOptions = LayoutOptions.Center,
                                WidthRequest = 25,HeightRequest = 25
                    },
                    new Label
                    {
                        Text =Branenor.Portable.Res.AppResource.添加电子邮箱,
                        TextColor = Color.FromHex("#3bb777"),
                        VerticalOptions = LayoutOptions.Center
                    },
                }
            };

            // These rows carry an empty image source and empty values; they react only through
            // their click handlers.
            var setting = new Controls.OptionItem(Helper.CommonHelper.GetImageSource(""), Branenor.Portable.Res.AppResource.设置, "", "", Branenor.Portable.Common.Enum.OptionItemType.GotoNextPage);
            setting.ItemClickEvent += Setting_ItemClickEvent;

            var itemabout = new Controls.OptionItem(Helper.CommonHelper.GetImageSource(""), Branenor.Portable.Res.AppResource.关于, "", "", Branenor.Portable.Common.Enum.OptionItemType.GotoNextPage);
            itemabout.ItemClickEvent += Itemabout_ItemClickEvent;

            var feedback = new Controls.OptionItem(Helper.CommonHelper.GetImageSource(""), Branenor.Portable.Res.AppResource.意见反馈, "", "", Branenor.Portable.Common.Enum.OptionItemType.GotoNextPage);
            feedback.ItemClickEvent += Feedback_ItemClickEvent;

            var privacyPolicy = new Controls.OptionItem(Helper.CommonHelper.GetImageSource(""), Branenor.Portable.Res.AppResource.法律条款, "", "", Branenor.Portable.Common.Enum.OptionItemType.GotoNextPage);
            privacyPolicy.ItemClickEvent += PrivacyPolicy_ItemClickEvent;

            _buy = new Controls.OptionItem(Helper.CommonHelper.GetImageSource(""), Branenor.Portable.Res.AppResource.购买服务, "", "", Branenor.Portable.Common.Enum.OptionItemType.GotoNextPage);
            _buy.ItemClickEvent += Buy_ItemClickEvent;

            _website = new Controls.OptionItem(Helper.CommonHelper.GetImageSource(""), Branenor.Portable.Res.AppResource.官网, "", "", Branenor.Portable.Common.Enum.OptionItemType.GotoNextPage);
            _website.ItemClickEvent += Website_ItemClickEvent;

            choiceStackLayout.Children.Add(_layoutAddAccount);
            choiceStackLayout.Children.Add(setting);
            choiceStackLayout.Children.Add(itemabout);
            choiceStackLayout.Children.Add(feedback);
            // The legal-terms and website rows are added on Android. On iOS they are added only
            // when no account has one fixed address. On any other platform neither is added, and
            // _website then exists but is not on screen, so changing its visibility has no visible
            // effect.
            if (Device.RuntimePlatform == Device.Android)
            {
                choiceStackLayout.Children.Add(privacyPolicy);
                choiceStackLayout.Children.Add(_website);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // Any matching account, that is a count of 1 or more, leaves both rows out.
                var otherCount = Comm.CurrentApp.MailAccountModelCollection.Count(a => a.MailAccount == "test2@review.example");
                if (otherCount <= 0)
                {
                    choiceStackLayout.Children.Add(privacyPolicy);
                    choiceStackLayout.Children.Add(_website);
                }
            }

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Content = choiceStackLayout,
            };

            Content = scrollView;

            // Must come after _layoutAddAccount is created above, because the tap recognizer is
            // attached to it.
            AddGestureRecognizer();
        }

        /// <summary>
        /// 是否显示问号
        /// </summary>
        /// <returns></returns>
        private bool CheckDefaultServerCert()
        {
            // Returns true only when the lookup for the default account's RSA signing certificate
            // gives back a non-null object.
            var localCert = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultSignCert(Comm.CurrentApp.DefaultAccountModel.MailAccount, Branenor.Portable.Common.Enum.CertAlgType.RSA);
            if (localCert == null)
            {//没有本地的证书
                return false;
            }

            return true;
        }

        private void AddGestureRecognizer()
        {
            var gr = new TapGestureRecognizer();
            gr.Command = new Command(() =>
            {
                if (!Helper.PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(AccountLogin))) return;

                // The string "add" is passed to the login page as its mode argument.
                Helper.PageNavigationHelper.PushAsync(new AccountLogin("add"), Navigation);
            });
            _layoutAddAccount.GestureRecognizers.Add(gr);
        }

        private void Setting_ItemClickEvent(object sender, string value)
        {
            if (!Helper.PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(Setting))) return;

            Helper.PageNavigationHelper.PushAsync(new Setting(), Navigation);
        }

        private void Itemabout_ItemClickEvent(object sender, string value)
        {
            if (!Helper.PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(AboutPage))) return;

            Helper.PageNavigationHelper.PushAsync(new AboutPage(), Navigation);
        }

        private void Feedback_ItemClickEvent(object sender, string value)
        {
            if (!Helper.PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage))) return;

            // Opens the compose page already filled with a fixed recipient and the localized
            // feedback subject, as a Feedback-type mail.
            var mailModel = new Branenor.Portable.ViewModel.MailDetailModel { MailTo = "bug@support.example", Subject = Branenor.Portable.Res.AppResource.意见反馈 };

            Helper.PageNavigationHelper.PushAsync(new WriteEmailPage(mailModel, Branenor.Portable.Common.Enum.Mail.WriteMailType.Feedback), Navigation);
        }

        private void PrivacyPolicy_ItemClickEvent(object sender, string value)
        {
            try
            {
                // The English legal path is the default. A culture of zh-CN or zh-TW switches to
                // the Chinese path; both are compared in lower case, so "ZH-tw" becomes "zh-tw",
                // matches, and gives "/zh-cn/legal". A null or empty culture keeps the English
                // path.
                var privacyPolicyUri = Branenor.Server.Common.Client.BuySite + "/en-us/legal";
                if (!string.IsNullOrEmpty(Comm.CurrentApp.CultureCode))
                {
                    if (Comm.CurrentApp.CultureCode.ToLowerInvariant() == "zh-CN".ToLowerInvariant() ||
                        Comm.CurrentApp.CultureCode.ToLowerInvariant() == "zh-TW".ToLowerInvariant())
                    {
                        privacyPolicyUri = Branenor.Server.Common.Client.BuySite + "/zh-cn/legal";
                    }
                }

                Device.OpenUri(new Uri(privacyPolicyUri));
            }
            catch (Exception ex)
            {
                // Errors from building the Uri or opening it are logged and not rethrown, so the
                // tap does not end in an unhandled exception.
                Helper.LogHelper.AddErrorLog(String.Format("PrivacyPolicy_ItemClickEvent throw a exception:{0}", ex));
            }
        }

        private async void Scan_ItemClickEvent(object sender, EventArgs e)
        {
            if (!Helper.PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(QRCodeScanPage))) return;

            // When camera access is not granted, a platform-specific hint is shown, and the scan
            // page is never pushed.
            if (!await Dependencies.PermissionManager.CanAccessCamera())
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Dependencies.HUD.Instance.Show(Branenor.Portable.Res.AppResource.访问相机权限被禁止_请在系统设置中开启);
                }
                else
                {
                    Dependencies.HUD.Instance.Show(Branenor.Portable.Res.AppResource.请在设置_应用_权限中开启相机权限以正常使用密信的拍照_视频附件_扫码功能);
                }
                return;
            }

            // The scanner is opened in OpenUrl mode.
            Helper.PageNavigationHelper.PushAsync(new QRCodeScanPage(Branenor.Portable.Common.Enum.QRCodeType.OpenUrl), Navigation);
        }

        private async void Buy_ItemClickEvent(object sender, string value)
        {
            // Opens the purchase flow for the current default account, with the extra flag set to
            // true.
            await new Helper.LoginWebsiteHelper().GoToBuyPage(Comm.CurrentApp.DefaultAccountModel.MailAccount, true);
        }

        private async void Website_ItemClickEvent(object sender, string value)
        {
            // Opens the website and signs in for the current default account, with an empty second
            // argument and a fixed third string.
            await new Helper.LoginWebsiteHelper().OpenAndLoginWeb(Comm.CurrentApp.DefaultAccountModel.MailAccount, "", "branenor");
        }
    }
}
