/*
 * Shows the account's contacts as a grouped, searchable list in which taps add or remove contacts
 * and groups from a working selection, then hands that selection back through OnSelectCompleted.
 * The constructor builds the search bar, the list and the toolbar. OnAppearing and a blank search
 * box load the full list; any other text runs a search. Both loaders run off the UI thread, mark
 * rows already selected, drop the addresses in the original member list, and set ItemsSource back
 * on the main thread. The tap handler, the loaders and both toolbar buttons share the selection
 * list, and the scan page receives that same list object.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rentetra.Helper;
using Rentetra.ViewModel;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Renderers;
using Rentetra.Comm;

namespace Rentetra.Views
{
    public class ContactMultiSelect : ClearIOSBackButtonTitlePage
    {
        private string _mailAccount;
        private List<ContactInfo> _selectedContacts;
        /// <summary>
        /// Addresses to hide from every loaded list; null turns the filtering off.
        /// </summary>
        private List<string> _originalGroupMemberEmailList;

        private ContactBLL _bllContact;
        private ContactHelper _contactHelper;
        /// <summary>
        /// Passed to ContactHelper.GetContactsData when the full list loads; search results do not
        /// use it.
        /// </summary>
        private bool _isALL;

        /// <summary>
        /// Set by the first click on the done button and never cleared on this page, so the done
        /// action runs at most once.
        /// </summary>
        private bool _isClick = false;
        private readonly object _lockObj = new object();
        private ListView _lvContact;

        /// <summary>
        /// Raised with the working list itself rather than a copy, either by the done button or
        /// forwarded from the scan page.
        /// </summary>
        public event Action<List<ContactInfo>> OnSelectCompleted;

        public ContactMultiSelect(string mailAccount, List<ContactInfo> selectedContacts = null, bool isAll = true, List<string> originalGroupMemberEmailList = null)
        {
            // Throws for a null or empty account before any field is set.
            if (string.IsNullOrEmpty(mailAccount))
            {
                throw new ArgumentNullException("mailAccount");
            }
            _isALL = isAll;
            _mailAccount = mailAccount;
            _contactHelper = new ContactHelper(_mailAccount);
            _selectedContacts = new List<ContactInfo>();
            _originalGroupMemberEmailList = originalGroupMemberEmailList;
            // Copying into a new list means later toggles change only this page's list, never the
            // caller's.
            if (selectedContacts != null)
            {
                _selectedContacts.AddRange(selectedContacts);
            }

            _bllContact = BusinessFactory.GetInstance<ContactBLL>();

            InitPage();
            InitToolbar();
        }

        private void InitPage()
        {
            _lvContact = CreateListView();
            var searchBar = CreateSearchLayout();
            var mainBack = new StackLayout
            {
                Padding = new Thickness { Right = 0, Left = 0, Top = 0 },
                Spacing = 0,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    searchBar,
                    _lvContact
                }
            };

            Content = mainBack;
        }

        void InitToolbar()
        {
            //完成
            var btnComplate = new ToolbarItem { Text = AppResource.完成 };
            btnComplate.Clicked += (sender, e) =>
                                   {
                                       // The lock makes checking and setting the flag one step, so
                                       // a fast repeated click returns here instead of reporting
                                       // twice.
                                       lock (_lockObj)
                                       {
                                           if (_isClick)
                                           {
                                               return;
                                           }
                                           _isClick = true;
                                       }

                                       // With no subscriber the flag stays set and the page is not
                                       // popped, so later clicks do nothing.
                                       if (OnSelectCompleted != null)
                                       {
                                           OnSelectCompleted(_selectedContacts);
                                           Navigation.PopAsync();
                                       }
                                   };

            //扫码
            var btnScan = new ToolbarItem { Text = AppResource.扫一扫 };
            btnScan.Clicked += async (sender, e) =>
                               {
                                   //页面没有过渡完成的时候禁止跳转
                                   if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(QRCodeScanPage))) return;

                                   //判断是否开启相机权限
                                   bool canAccess = await PermissionManager.CanAccessCamera();
                                   if (!canAccess)
                                   {
                                       // The message differs by platform because the place to
                                       // re-enable the camera permission differs.
                                       if (Device.RuntimePlatform == Device.iOS)
                                           HUD.Instance.Show(AppResource.访问相机权限被禁止_请在系统设置中开启);
                                       else
                                           HUD.Instance.Show(AppResource.请在设置_应用_权限中开启相机权限以正常使用密信的拍照_视频附件_扫码功能);
                                       return;
                                   }

                                   var page = new QRCodeScanPage(Branenor.Portable.Common.Enum.QRCodeType.AddContact);
                                   // The scan page gets this same list object, not a copy.
                                   page._selectedContacts = _selectedContacts;
                                   page.OnScanCompleted += scanpageSele =>
                                   {
                                       OnSelectCompleted?.Invoke(scanpageSele);
                                   };
                                   // Inserting the scan page below this one and then popping
                                   // replaces this page in the stack, so going back from the scan
                                   // page returns to the page before the selector.
                                   Navigation.InsertPageBefore(page, this);
                                   Navigation.PopAsync();
                               };

            ToolbarItems.Add(btnScan);
            ToolbarItems.Add(btnComplate);
        }

        Xamarin.Forms.StackLayout CreateSearchLayout()
        {
            var entryKey =
            new MyRoundRadiusEntry
            {
                HeightRequest = 40,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                Margin = 0,
                Placeholder = AppResource.搜索,
                BackgroundColor = Color.Transparent
            };

            //搜索框改变
            entryKey.TextChanged += (s, e) =>
                                    {
                                        string searchText = entryKey.Text;
                                        // Whitespace-only text counts as blank and reloads the
                                        // full list.
                                        if (string.IsNullOrWhiteSpace(searchText))
                                        {
                                            GetContactsData();
                                        }
                                        else
                                        {
                                            SearchData(searchText);
                                        }
                                    };

            var stackKey = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Spacing = 0,
                Children =
                {
                    entryKey
                }
            };
            return stackKey;

        }

        ListView CreateListView()
        {
            ListView contactListView = new ListView();

            // Rows are grouped, and each group's Key is shown through HandleTextConverter in a
            // ContactsHeaderCell.
            contactListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsGroupingEnabled = true,
                GroupDisplayBinding = new Binding("Key", BindingMode.OneWay, new HandleTextConverter()),
                SeparatorColor = Color.White,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
            };
            contactListView.GroupHeaderTemplate = new DataTemplate(typeof(ContactsHeaderCell));
            contactListView.ItemTemplate = new DataTemplate(typeof(ContactsSelectCell));
            contactListView.ItemTapped += (s, e) =>
                {
                    // Taps on anything other than a ContactModel are ignored.
                    ContactModel model = e.Item as ContactModel;
                    if (model == null)
                    {
                        return;
                    }
                    // The row's flag flips before the lookup, so if neither lookup finds a
                    // contact, the row shows the new state while _selectedContacts stays as it
                    // was.
                    model.IsSelected = !model.IsSelected;
                    ContactInfo contact;
                    // Groups are keyed by RelationId and other contacts by mail address, and the
                    // same key decides below whether the contact is already selected. For example,
                    // tapping a contact whose address is already in the list removes that entry,
                    // and tapping it again adds the newly loaded ContactInfo.
                    if (model.Type == (int)ContactType.Group)
                    {
                        contact = _bllContact.GetByGroupId(_mailAccount, model.RelationId);
                    }
                    else
                    {
                        contact = _bllContact.GetByMailAddress(_mailAccount, model.MailAddress);
                    }
                    if (contact != null)
                    {
                        ContactInfo selectedContact;
                        if (contact.Type == (int)ContactType.Group)
                        {
                            selectedContact = _selectedContacts.FirstOrDefault(c => c.RelationId == contact.RelationId);
                        }
                        else
                        {
                            selectedContact = _selectedContacts.FirstOrDefault(c => c.MailAddress == contact.MailAddress);
                        }
                        if (selectedContact == null)
                        {
                            _selectedContacts.Add(contact);
                        }
                        else
                        {
                            _selectedContacts.Remove(selectedContact);
                        }
                    }
                    // Clearing the native selection leaves the row's look to IsSelected alone.
                    contactListView.SelectedItem = null;
                };
            return contactListView;

        }

        void GetContactsData()
        {
            // Loading runs on a worker thread and the caller does not wait for it.
            Task.Run(() =>
            {
                ObservableCollection<ContactsGroupItem<string, ContactModel>> data = _contactHelper.GetContactsData(_isALL);
                if (_selectedContacts != null && _selectedContacts.Count > 0)
                {
                    foreach (var item in data)
                    {
                        foreach (var itemValue in item)
                        {
                            // A row is marked when a non-group entry shares its address or a group
                            // entry shares its RelationId. A row is never unmarked here, since its
                            // flags come fresh from the helper.
                            if (_selectedContacts.Any(info => info.Type != (int)ContactType.Group && itemValue.MailAddress == info.MailAddress))
                            {
                                itemValue.IsSelected = true;
                            }
                            if (_selectedContacts.Any(info => info.Type == (int)ContactType.Group && itemValue.RelationId == info.RelationId))
                            {
                                itemValue.IsSelected = true;
                            }
                        }
                    }
                }

                // Filtering happens before binding, so hidden members never appear, even briefly.
                FilterOriginalData(data);
                // ItemsSource must be set on the UI thread, hence the dispatch.
                Device.BeginInvokeOnMainThread(() => { _lvContact.ItemsSource = data; });
            });
        }

        /// <summary>
        /// Being async void, it cannot be awaited. Each keystroke starts its own search, and
        /// whichever finishes last sets ItemsSource.
        /// </summary>
        async void SearchData(string searchText)
        {
            await Task.Run(() =>
            {
                var data = _contactHelper.GetContactsSearchData(searchText);
                foreach (var item in data)
                {
                    foreach (var itemValue in item)
                    {
                        // Same matching rule as in GetContactsData, folded into one predicate.
                        if (_selectedContacts.Any(info => (info.Type != (int)ContactType.Group && itemValue.MailAddress == info.MailAddress)
                                                          || (info.Type == (int)ContactType.Group && itemValue.RelationId == info.RelationId)))
                        {
                            itemValue.IsSelected = true;
                        }
                    }
                }
                FilterOriginalData(data);
                Device.BeginInvokeOnMainThread(() => { _lvContact.ItemsSource = data; });
            });
        }

        /// <summary>
        /// Removes from the loaded groups each contact whose address is in the original member
        /// list, and drops any group this empties. For example, with list ["a@x"] and group "A"
        /// holding only a@x, that row is removed and "A" is dropped.
        /// </summary>
        private void FilterOriginalData(ObservableCollection<ContactsGroupItem<string, ContactModel>> data)
        {
            if (_originalGroupMemberEmailList != null)
            {
                List<ContactsGroupItem<string, ContactModel>> removedGroups = new List<ContactsGroupItem<string, ContactModel>>();
                foreach (var address in _originalGroupMemberEmailList)
                {
                    foreach (var group in data)
                    {
                        // Only the first group that holds the address loses a row, because both
                        // branches below break out of the group loop.
                        var contactModel = group.FirstOrDefault(t => t.MailAddress == address);
                        if (contactModel != null)
                        {
                            group.Remove(contactModel);
                            if (group.Count > 0)
                            {
                                break;
                            }
                            // Emptied groups are only recorded here, because removing from data
                            // while the inner loop enumerates it would throw.
                            removedGroups.Add(group);
                            break;
                        }
                    }
                }
                foreach (var group in removedGroups)
                {
                    data.Remove(group);
                }
            }
        }



        #region Override
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returns from pages pushed over this one, so the
            // list and its marks are rebuilt each time.
            GetContactsData();
        }
        #endregion
    }
}
