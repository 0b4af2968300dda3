/*
 * Address-book page for the current default mail account, with a search box, a "new group" banner,
 * a contact list and toolbar buttons to add contacts and groups. On iOS, data loads on every
 * appearance. On Android it first loads when a "ContactsFirstInitData" message arrives, and on
 * every later appearance after that. InitBaseData rebuilds the state tied to one account only when
 * the default account has changed: title, empty list, ContactHelper and a background contact
 * download. InitData then fills the list with all contacts or with search results, and shows the
 * banner when new groups exist. Tapping a row looks up its ContactInfo and opens a page that
 * depends on the contact type.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Helper;
using Rentetra.Renderers;
using Rentetra.ViewModel;
using Xamarin.Forms;
using RecipientType = Branenor.Portable.Common.Enum.ContactType;

namespace Rentetra.Views
{
	public class Contacts : DoubleClickExitAppPage
	{
		private MyRoundRadiusEntry _radiusEntry;
		private StackLayout _newGroupLayout;
	    private ListView _lvContact;
	    /// <summary>
	    /// Account whose contacts are shown. InitBaseData compares it with the current default
	    /// account to detect a switch.
	    /// </summary>
	    private string _defaultMailAccount;
        /// <summary>
        /// Created per account in InitBaseData, and null until the first data load. The search
        /// handler checks for that null.
        /// </summary>
        private ContactHelper _contactHelper;
	    private readonly ContactBLL _bllContact;
	    private readonly CertificateBLL _bllCertificate;
	    /// <summary>
	    /// Invoked with 3 and true when the page appears, and with 3 and false when it disappears.
	    /// </summary>
	    private readonly Action<int, bool> HiddenBackIcon;
	    /// <summary>
	    /// Stays true on Android until the first "ContactsFirstInitData" message. Until then it
	    /// keeps OnAppearing from loading data.
	    /// </summary>
	    private bool _isFirstInitData = true;

        public Contacts(Action<int, bool> hiddenBackIcon)
		{
            HiddenBackIcon = hiddenBackIcon;
		    _bllContact = BusinessFactory.GetInstance<ContactBLL>();
		    _bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();
			InitPage();
            //语言切换
		    MessagingCenter.Subscribe<object>(this, "ChangeLanguage", sender =>
		    {
                // The title is rebuilt from the current account so it matches the new language.
                Title = AppResource.通讯录 + " (" + _defaultMailAccount + ")";
			    if (_radiusEntry != null)
			        _radiusEntry.Placeholder = AppResource.搜索;
		    });
            //第一次进来初始化数据
		    if (Device.RuntimePlatform == "Android")
		    {
                MessagingCenter.Subscribe<object>(this, "ContactsFirstInitData", sender =>
                {
                    // The guard makes the first load run once, however many messages arrive.
                    if (!_isFirstInitData) return;
                    _isFirstInitData = false;

                    InitBaseData();
                    InitData();
                });
		    }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            HiddenBackIcon?.Invoke(3, true);

            // iOS loads on every appearance. On Android, appearances before the first message are
            // skipped, because the message handler does that first load.
            if (Device.RuntimePlatform == "iOS" || !_isFirstInitData)
            {
                InitBaseData();
                InitData();
            }
        }

        private void InitData()
        {
            // An empty search box gives the full list. Otherwise the helper's collection is reset
            // and the current keyword is searched again, so the list matches the box text when the
            // page returns.
            if (string.IsNullOrEmpty(_radiusEntry.Text))
                GetContactsData();
            else
            {
                _contactHelper.SetContactsCollection();
                SearchData(_radiusEntry.Text);
            }
            // The banner is visible only when at least one new group exists for the account.
            var newGroupCount = _bllContact.GetNewGroupCount(_defaultMailAccount);
            _newGroupLayout.IsVisible = newGroupCount > 0;
        }

        protected override void OnDisappearing()
        {
            HiddenBackIcon?.Invoke(3, false);
            base.OnDisappearing();

            if (Device.RuntimePlatform == "Android")
            {
                // Android subscriptions are removed when the page is hidden; "ContactsFirstInitData"
                // stays subscribed until its first message has arrived.
                MessagingCenter.Unsubscribe<object>(this, "OptionDefaultAccout");
                if (!_isFirstInitData)
                    MessagingCenter.Unsubscribe<object>(this, "ContactsFirstInitData");
            }
        }

        private void InitBaseData()
        {
            // Returning to the page with the same account skips the rebuild, so the helper is not
            // recreated and no new download starts.
            if (_defaultMailAccount == CurrentApp.DefaultAccountModel.MailAccount)
                return;
            _defaultMailAccount = CurrentApp.DefaultAccountModel.MailAccount;

            Title = AppResource.通讯录 + " (" + _defaultMailAccount + ")";

            // Empties the list before the new account's data arrives, so the previous account's
            // contacts are not shown meanwhile.
            _lvContact.ItemsSource = new ObservableCollection<ContactModel>();

            _contactHelper = new ContactHelper(_defaultMailAccount);
            DownContact();
            
        }

        private void InitPage()
		{
			// The three views must exist before the StackLayout below lists them as children.
			CreateSearchLayout();
		    CreateNewGroupView();
		    CreateListView();
            var layout = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 2),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = {_radiusEntry, _newGroupLayout, _lvContact}
            };

		    InitToolBar();
			Content = layout;
		}

	    private void CreateNewGroupView()
	    {
            var newGroupTitleIcon = new ImageCircle
            {
                Source = CommonHelper.GetImageSource("group_icon.png"),
                HeightRequest = 40,
                WidthRequest = 40,
                Margin = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Aspect = Aspect.Fill,
            };
	        var titleLabel = new Label() {Margin = new Thickness(5, 0, 0, 0), HeightRequest = 40, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start,VerticalTextAlignment = TextAlignment.Center, Text = AppResource.新群};
            var newIcon = new Image
            {
                Margin = new Thickness(0,0,0,0),
                Source = CommonHelper.GetImageSource("newIcon.png"),
                HeightRequest = 10,
                WidthRequest = 10,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent
            };

            _newGroupLayout = new StackLayout()
            {
                Padding = new Thickness(10, 10),
                Margin = 0,
                Spacing = 0,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { newGroupTitleIcon, titleLabel, newIcon },
                IsVisible = false
            };
	        var clickGcr = new TapGestureRecognizer();
	        // The count is read again at tap time. Zero does nothing, exactly one opens that group
	        // directly, and more than one opens the list of new groups.
	        clickGcr.Tapped += (s, e) =>
	        {
                var count = _bllContact.GetNewGroupCount(_defaultMailAccount);
                if (count <= 0)
                    return;

                if (count == 1)
                    PushGroupShow();
                else
                    PushNewGroupPage();
            };
            _newGroupLayout.GestureRecognizers.Add(clickGcr);
	    }

        private void PushNewGroupPage()
        {
            // When CheckWhetherNavigation returns false, no page is pushed.
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(NewGroupPage)))
                return;

            var page = new NewGroupPage();
            PageNavigationHelper.PushAsync(page, Navigation);
        }

	    private void PushGroupShow()
	    {
	        ContactModel recentlyGroupData = null;
            // Only the first entry of the new-group data is used. The method stops silently when
            // there is none, when its RelationId is empty, or when no ContactInfo is found.
            var recentlyGroupCollection = _contactHelper.GetNewGroupData();
            if (recentlyGroupCollection.Count > 0)
            {
                recentlyGroupData = recentlyGroupCollection[0];
            }

            ContactInfo contactInfo = null;
            if (!string.IsNullOrEmpty(recentlyGroupData?.RelationId))
            {
                contactInfo = _bllContact.GetByGroupId(recentlyGroupData.MailAccount, recentlyGroupData.RelationId);
            }
	        if (contactInfo == null)
	            return;

            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(GroupShow)))
                return;
            // The group is loaded by the stored contact's RelationId, not by the list item.
            var groupInfo = BusinessFactory.GetInstance<BranenorGroupBLL>().GetById(contactInfo.RelationId);
            var page = new GroupShow(groupInfo);
            PageNavigationHelper.PushAsync(page, Navigation);
        }

        private void InitToolBar()
	    {
	        var addContacts = new ToolbarItem
	        {
	            Text = AppResource.新建联系人,
                Icon = (FileImageSource)CommonHelper.GetImageSource("addcon.png"),
                Order = ToolbarItemOrder.Primary
            };
	        addContacts.Clicked += (sender, e) =>
	        {
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ContactEdit)))
                    return;
                PageNavigationHelper.PushAsync(new ContactEdit(_defaultMailAccount), Navigation);
            };
            ToolbarItems.Add(addContacts);

            var newGroup = new ToolbarItem
            {
                Text = AppResource.新增,
                Icon = (FileImageSource)CommonHelper.GetImageSource("group.png"),
                Order = ToolbarItemOrder.Primary
            };
            newGroup.Clicked += (sender, e) =>
            {
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(GroupEdit)))
                    return;
                PageNavigationHelper.PushAsync(new GroupEdit(null), Navigation);
            };
            ToolbarItems.Add(newGroup);
	    }

	    private void CreateSearchLayout()
	    {
            _radiusEntry = new MyRoundRadiusEntry
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Placeholder = AppResource.搜索,
                BackgroundColor = Color.Transparent
            };
            // Text that is empty or only whitespace restores the full list. Any other text runs a
            // search on each change.
            _radiusEntry.TextChanged += (sender, e) =>
            {
                // Typing can happen before the first account init has made the helper.
                if (_contactHelper == null) return;
                var keyword = _radiusEntry.Text;
                if (string.IsNullOrWhiteSpace(keyword))
                    GetContactsData();
                else
                    SearchData(keyword);
            };
	    }

	    private void CreateListView()
	    {
	        // Android uses a flat list, with group headers added as rows (see GetContactsData).
	        // Other platforms use real grouping with RecycleElement caching, and each group header
	        // binds its "Key" through HandleTextConverter.
	        if (Device.RuntimePlatform == "Android")
	        {
	            _lvContact = new ListView
	            {
	                VerticalOptions = LayoutOptions.FillAndExpand,
	                HorizontalOptions = LayoutOptions.FillAndExpand,
	            };
	        }
	        else
	        {
	            _lvContact = new ListView(ListViewCachingStrategy.RecycleElement)
	            {
	                IsGroupingEnabled = true,
	                GroupDisplayBinding = new Binding("Key",  BindingMode.OneWay, new HandleTextConverter()),
	                SeparatorColor = Color.White,
	                BackgroundColor = Color.White,
	                VerticalOptions = LayoutOptions.FillAndExpand,
	                HorizontalOptions = LayoutOptions.FillAndExpand,
	                HasUnevenRows = true
	            };
	        }
	        _lvContact.ItemTemplate = Device.RuntimePlatform == "Android" ? new DataTemplate(typeof(ContactViewCell)) : new DataTemplate(typeof(ContactsCell));
	        _lvContact.GroupHeaderTemplate = new DataTemplate(typeof(ContactsHeaderCell));
	        _lvContact.ItemTapped += (sender, args) =>
	        {
	            _lvContact.SelectedItem = null;
	            var item = args.Item as ContactModel;
                if (string.IsNullOrEmpty(item?.MailAddress))
                    return;
                if (string.IsNullOrEmpty(item.MailAddress))
                    return;
	            ContactInfo contactInfo = null;
	            switch (item.Type)
	            {
                    case (int)RecipientType.ExchangeMail:
                        contactInfo = _bllContact.GetByMailAddress(_defaultMailAccount, item.MailAddress.ToLowerInvariant().Trim());
                        break;
                    case (int)RecipientType.BranenorGroup:
                        if (!string.IsNullOrEmpty(item.RelationId))
                            contactInfo = _bllContact.GetByGroupId(_defaultMailAccount, item.RelationId);
                        break;
                    default:
                        contactInfo = _bllContact.GetByMailAddress(_defaultMailAccount, item.MailAddress.ToLowerInvariant().Trim());
                        break;
                }

                if (contactInfo == null)
                    return;
	            // The target page is chosen by the stored ContactInfo.Type, not by the tapped
	            // item's Type. Exchange contacts open ExchangeGroupShow, groups open GroupShow,
	            // and all others open ContactDetail.
	            switch (contactInfo.Type)
	            {
	                case (int) RecipientType.ExchangeMail:
	                    if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ExchangeGroupShow)))
	                        return;
	                    var pageEx = new ExchangeGroupShow(contactInfo);
                        PageNavigationHelper.PushAsync(pageEx, Navigation);
	                    break;
	                case (int) RecipientType.BranenorGroup:
	                    if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(GroupShow)))
	                        return;
	                    var groupInfo = BusinessFactory.GetInstance<BranenorGroupBLL>().GetById(contactInfo.RelationId);
	                    var groupShowPage= new GroupShow(groupInfo, true);
                        PageNavigationHelper.PushAsync(groupShowPage, Navigation);
	                    break;
	                default:
	                    if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ContactDetail)))
	                        return;
	                    var contactDetailPage = new ContactDetail(contactInfo);
	                    PageNavigationHelper.PushAsync(contactDetailPage, Navigation);
                        break;
	            }
	            
            };
        }

        private void GetContactsData()
	    {
            // On Android the grouped data is flattened into one list. Each group adds a header
            // model with ContactsType 1 and NameFirstLetter set to the group key, followed by its
            // members with ContactsType 0. For example, groups A{Ann, Al} and B{Bob} become [A,
            // Ann, Al, B, Bob]. This branch runs the query on the calling thread.
            if (Device.RuntimePlatform == "Android")
            {
                var collections = _contactHelper.GetContactsData(true);
                var contactsInfoList = new ObservableCollection<ContactModel>();
                foreach (var contactsGroupItems in collections)
                {
                    contactsInfoList.Add(new ContactModel { NameFirstLetter = contactsGroupItems.Key, ContactsType = 1});
                    foreach (var contactModel in contactsGroupItems)
                    {
                        contactModel.ContactsType = 0;
                        contactsInfoList.Add(contactModel);
                    }
                }
                Device.BeginInvokeOnMainThread(() => _lvContact.ItemsSource = contactsInfoList);
            }
            else
            {
                // On other platforms the query runs on a background task that is not awaited, and
                // the grouped result is bound as-is. The ItemsSource assignment is sent back to
                // the main thread.
                Task.Run(() =>
                {
                    var collections = _contactHelper.GetContactsData(true);
                    Device.BeginInvokeOnMainThread(() => _lvContact.ItemsSource = collections);
                });
            }
	       
	    }

        private async void SearchData(string searchText)
        {
            // Android flattens results like GetContactsData. Other platforms bind the grouped
            // results directly.
            if (Device.RuntimePlatform == "Android")
                SearchDataAndroid(searchText);
            else
                await SearchDataIos(searchText);
        }

	    private async Task SearchDataIos(string searchText)
	    {
            await Task.Run(() =>
            {
                var collections = _contactHelper.GetContactsSearchData(searchText);
                Device.BeginInvokeOnMainThread(() => _lvContact.ItemsSource = collections);
            });
        } 

        private async void SearchDataAndroid(string searchText)
        {
            await Task.Run(() =>
            {
                // The helper is checked again inside the background task before it is used.
                if (_contactHelper == null) return;
                var collections = _contactHelper.GetContactsSearchData(searchText);
                var contactsInfoList = new ObservableCollection<ContactModel>();
                foreach (var contactsGroupItems in collections)
                {
                    // Same header-then-members flattening as GetContactsData.
                    contactsInfoList.Add(new ContactModel {NameFirstLetter = contactsGroupItems.Key, ContactsType = 1});
                    foreach (var contactModel in contactsGroupItems)
                    {
                        contactModel.ContactsType = 0;
                        contactsInfoList.Add(contactModel);
                    }
                }
                Device.BeginInvokeOnMainThread(() => _lvContact.ItemsSource = contactsInfoList);
            });
        }

	    private void DownContact()
	    {
	        // No download happens when CurrentApp.IsDownloadContact is set, or when the account
	        // has no default RSA signing certificate. The download itself runs on a background
	        // task that is not awaited.
	        if (CurrentApp.IsDownloadContact)
	            return;
            var signCert = _bllCertificate.GetDefaultSignCert(CurrentApp.DefaultAccountModel?.MailAccount, Branenor.Portable.Common.Enum.CertAlgType.RSA);
            if (signCert == null) return;
	        Task.Run(() =>
            {
                var contact = new ContactServiceHelper();
                var isExchange = false;
                // isExchange is true only when a receive server exists and its protocol is
                // Exchange.
                if (CurrentApp.DefaultAccountModel?.ReceiveMailServer != null && CurrentApp.DefaultAccountModel?.ReceiveMailServer.ServerType == MailProtocolType.Exchange)
                    isExchange = true;
                CertificateInfo certInfo;
	            bool isSetSignPriority;
                contact.ContactDownload(CurrentApp.DefaultAccountModel?.MailAccount, isExchange, out certInfo, out isSetSignPriority);
                // Upload follows only when the download produced a certificate with Raw data. The
                // isSetSignPriority value from the download is passed on unchanged.
                if (certInfo != null && certInfo.Raw != null)
                    contact.ContactUpload(CurrentApp.DefaultAccountModel?.MailAccount, certInfo, isSetSignPriority);
            });
	    }
	}
}
