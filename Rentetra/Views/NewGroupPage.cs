/*
 * Shows the default mail account's contacts with a search box on top, for building a new group.
 * Empty or whitespace search text loads the full list through ContactHelper.GetNewGroupData, and
 * any other text loads GetNewGroupSearch results. Both run on a background thread and assign
 * ItemsSource back on the main thread. Tapping a contact that has a mail address and a RelationId
 * looks up its group and opens GroupShow. Each appearance reloads the data, rerunning the current
 * search if there is one.
 */
using System;
using System.Threading.Tasks;
using Branenor;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Helper;
using Rentetra.Renderers;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class NewGroupPage : ClearIOSBackButtonTitlePage
    {
        #region Property

        private ListView _lvContact;
        /// <summary>
        /// Captured once at construction; the title and the helper both use it, so a later change
        /// of default account does not affect this page.
        /// </summary>
        private readonly string _defaultMailAccount;
        private readonly ContactBLL _bllContact = BusinessFactory.GetInstance<ContactBLL>();
        private MyRoundRadiusEntry _radiusEntry;
        private readonly ContactHelper _contactHelper; 
        #endregion

        #region Constructor

        public NewGroupPage()
        {
            _defaultMailAccount = CurrentApp.DefaultAccountModel.MailAccount;
            _contactHelper = new ContactHelper(_defaultMailAccount);
            Title = AppResource.新群 + "(" + _defaultMailAccount + ")";
            InitPage();
        }
        #endregion

        #region Methods
    
        private void InitPage()
        {
            var searchLayout = CreateSearchLayout();
            _lvContact = CreateListView();
            var grid = new StackLayout
            {
                Padding = new Thickness {Right = 0, Left = 0, Top = 0},
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = {searchLayout, _lvContact}
            };
            Content = grid;
        }

        /// <summary>
        /// 创建搜索栏
        /// </summary>
        private StackLayout CreateSearchLayout()
        {
            _radiusEntry = new MyRoundRadiusEntry
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Placeholder = AppResource.搜索,
                BackgroundColor = Color.Transparent,
            };
            // Runs on every keystroke; clearing the box, or leaving only spaces, restores the full
            // contact list.
            _radiusEntry.TextChanged += (sender, e) =>
            {
                var key = _radiusEntry.Text;

                if (string.IsNullOrWhiteSpace(key))
                {
                    GetContactsData();
                    return;
                }

                SearchData(key);
            };

            var searchLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Spacing = 0,
                Children = {_radiusEntry}
            };
            return searchLayout;
        }

        private ListView CreateListView()
        {
            // RecycleElement reuses cells while scrolling; RowHeight is fixed at 71 for every row.
            var listView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                SeparatorColor = Color.Gray,
                BackgroundColor = Color.White,
                ItemTemplate = new DataTemplate(typeof(NewGroupCell)),
                RowHeight = 71 
            };

            // Only a contact with a mail address and a RelationId can open a group; when
            // GetByGroupId finds nothing for the account and relation, the tap does nothing.
            listView.ItemTapped += (ss, ee) =>
            {
                var contactmodel = ee.Item as ContactModel;
                if (string.IsNullOrEmpty(contactmodel?.MailAddress)) return;

                ContactInfo contactinfo = null;
                var contactBll = BusinessFactory.GetInstance<ContactBLL>();
                if (!string.IsNullOrEmpty(contactmodel.RelationId))
                {
                    contactinfo = contactBll.GetByGroupId(contactmodel.MailAccount, contactmodel.RelationId);
                }
                if (contactinfo == null) return;
                if(!PageNavigationHelper.CheckWhetherNavigation(Navigation,typeof(GroupShow)))
                    return;
                // The group passed to GroupShow is loaded by the RelationId of the looked-up
                // contact record.
                var groupPage = new GroupShow(BusinessFactory.GetInstance<BranenorGroupBLL>().GetById(contactinfo.RelationId), false, null);
                Navigation.PushAsync(groupPage);
                // Reached only after a push, so the row is not left highlighted when the user
                // comes back.
                listView.SelectedItem = null;
            };

            return listView;
        }

        #endregion

        #region Override Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // With no search text, loads the full list; otherwise SetContactsCollection is called
            // first and the search reruns with the text still in the box.
            if (string.IsNullOrEmpty(_radiusEntry.Text))
            {
                GetContactsData();
                return;
            }
            _contactHelper.SetContactsCollection();
            SearchData(_radiusEntry.Text);
        }

        /// <summary>
        /// Fire-and-forget: the task is not awaited, so the method returns before the list is
        /// filled.
        /// </summary>
        private  void GetContactsData()
        {
            Task.Run(() =>
            {
                var data = _contactHelper.GetNewGroupData();
                Device.BeginInvokeOnMainThread(() =>
                {
                    _lvContact.ItemsSource = data;
                });
            });
        }

        private async void SearchData(string searchText)
        {
            await Task.Run(() =>
            {
                var data = _contactHelper.GetNewGroupSearch(searchText);
                Device.BeginInvokeOnMainThread(() =>
                {
                    _lvContact.ItemsSource = data;
                });
            });
        }
        #endregion
    }
}
