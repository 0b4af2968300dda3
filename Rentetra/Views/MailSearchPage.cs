/*
 * Builds a mail search screen: a green header with a back arrow, a search bar and a filter button,
 * and below it one grid cell where the search history list, a no-results label, the mail result
 * list and a filter menu overlap and are shown or hidden by toggling visibility. The searching
 * itself is delegated to MailSearchHelper, whose MailListModels and SearchHistoryInfos collections
 * are bound directly as the two lists' ItemsSource. Filters live in the search text as bracketed
 * tokens: picking a filter in the menu appends its token, and typing or deleting a token selects
 * or clears the filter. The page and the helper share _selectedFilterModelList, so filter changes
 * reach the helper without being passed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branenor.Portable.Common.Enum.Mail;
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
    public class MailSearchPage : ContentPage
    {
        private ListView _mailLv;
        private CommonListView _searchHistoryLv;
        private Label _searchFotter;
        private Label _noSearchReusltlabel;
        private CustomSearchBar _searchBar;
        private FilterView _filterView;
        private SearchLanguage _searchLanguage;
        /// <summary>
        /// The three filter definitions built in FilterLanguage; the same instances are handed to
        /// FilterView and have their IsSelected flag updated here.
        /// </summary>
        private List<FilterModel> _filterModels;
        /// <summary>
        /// Passed by reference to MailSearchHelper in InitData; AddOrRemoveFilterModel keeps at
        /// most one entry per MailSearchFilter kind in it.
        /// </summary>
        private readonly List<FilterModel> _selectedFilterModelList = new List<FilterModel>();

        /// <summary>
        /// Text of the last search that was run; search-button, history-tap and filter paths return
        /// early when the bar text still equals it, so pressing search twice on "abc" runs one
        /// search.
        /// </summary>
        private string _lastSearchText;
        public MailSearchHelper MSHelper { get; private set; }

        public MailSearchPage(MailFolderModel folderModel, MailListTabEnum mailListTab)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Must run before InitPageView, because InitPageView passes _filterModels to the
            // FilterView constructor; swapping the order would hand it null.
            FilterLanguage();
            InitPageView(folderModel);
            // Runs last because it binds ItemsSource on lists and reads the footer label that
            // InitPageView creates, and the event handlers rely on MSHelper being set.
            InitData(folderModel, mailListTab);
        }

        private void InitPageView(MailFolderModel folderModel)
        {
            #region 顶部返回按钮区域
            // Sizes differ per platform; on iOS the header height adds App.StatusBarHeight, since
            // the navigation bar is hidden and the header sits under the status bar.
            var imgUrl = Device.RuntimePlatform == Device.iOS ? "iosbackarrow@2x.png" : "actionBarleft_arrow.png";
            var iconW = Device.RuntimePlatform == Device.iOS ? 30 : 35;
            var iconH = Device.RuntimePlatform == Device.iOS ? 20 : 30;
            var toolbarH = Device.RuntimePlatform == Device.iOS ? 30 : 35;
            var searchbarW = Device.RuntimePlatform == Device.iOS
                ? App.ScreenDipWidth - 70
                : App.ScreenDipWidth - 80;
            var mainStackH = Device.RuntimePlatform == Device.iOS ? 30 + App.StatusBarHeight : 55;
            var mainStackPadding = Device.RuntimePlatform == Device.iOS
                ? new Thickness(0, 0, 5, 10)
                : new Thickness(0, 0, 5, 10);

            var imgLeft = new Image
            {
                Margin    = 0,
                WidthRequest = iconW,
                HeightRequest = iconH,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Source = imgUrl
            };

            var imgLeftStack = new StackLayout
            {
                HeightRequest = iconH + 5,
                WidthRequest = iconW + 5,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Margin = 0,
                Spacing = 0,
                Children =
                {
                    imgLeft
                }
            };

            _searchBar = new CustomSearchBar
            {
                WidthRequest = searchbarW,
                HeightRequest = toolbarH,
                Placeholder = AppResource.搜索,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.White
            };

            var rightToolBtn = new Button
            {
                TextColor = Color.White,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                BorderWidth = 0,
                CornerRadius = 0,
                WidthRequest = toolbarH,
                HeightRequest = toolbarH,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(5, 0, 5, 0),
                ImageSource = "filter.png"
            };
          
            var topHead = new StackLayout
            {
                HeightRequest = mainStackH,
                Padding = mainStackPadding,
                Margin = 0,
                Spacing = 0,
                BackgroundColor = Color.FromHex("3bb777"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    imgLeftStack,
                    _searchBar,
                    rightToolBtn
                }
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Back tap: clears the helper's results and in-memory history before popping without
            // animation, then turns the navigation bar back on for this page.
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                MSHelper.DisposeData();
                MSHelper.SearchHistoryInfos.Clear();
                Navigation.PopAsync(false);
                NavigationPage.SetHasNavigationBar(this, true);
            };
            imgLeftStack.GestureRecognizers.Add(tapGestureRecognizer);

            #endregion
            //没有搜索结果
            _noSearchReusltlabel = new Label
            {
                Text = AppResource.没有搜索结果,
                IsVisible = false,
                TextColor = Color.Gray,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            //邮件列表
            _mailLv = new MyListView(ActionLoadMoreMail,BeginResolve,NoticeCancel,ActionUpOrDown)
            {
                BackgroundColor = Color.White,
                Margin = 0,
                RowHeight = 116,
                IsVisible = false,
                HasUnevenRows = false,
                ItemTemplate = new DataTemplate(typeof(Controls.MailListCell)),
                SeparatorColor = Color.FromHex("#dbdbdb"),
                IsPullToRefreshEnabled = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            //搜索历史列表
            _searchHistoryLv = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.White,
                Margin = 0,
                ItemTemplate = new DataTemplate(typeof(SearchHistoryCell)),
                RowHeight = 40,
                SeparatorColor = Color.FromHex("#dbdbdb"),
                HasUnevenRows = false,
                IsPullToRefreshEnabled = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            //清空历史记录
            _searchFotter = new Label
            {
                Text = AppResource.清空历史记录,
                TextColor = Color.Gray,
                Margin = new Thickness(0, 5, 0, 0),
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            // The clear-history label is the list footer, so it appears after the last history row
            // and scrolls with it.
            _searchHistoryLv.Footer = _searchFotter;

            _filterView = new FilterView(_filterModels, FilterAction);


            var grid = new Grid
            {
                Margin = 0,
                Padding = 0,
                BackgroundColor = Color.White,
                RowSpacing = 0,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                }
            };
            // The header takes the auto-sized row 0; the other four views all share row 1, and
            // because the filter view is added last it draws above the results when expanded.
            grid.Children.Add(topHead, 0, 0);
            grid.Children.Add(_searchHistoryLv, 0, 1);
            grid.Children.Add(_noSearchReusltlabel, 0, 1);
            grid.Children.Add(_mailLv, 0, 1);
            grid.Children.Add(_filterView, 0, 1);

            Content = grid;


            _searchBar.SearchButtonPressed += (sender, e) =>
            {
                // Ignores a search press when the text has not changed since the last search.
                if (_searchBar.Text == _lastSearchText) return;
                _lastSearchText = _searchBar.Text;
                SearchBtnPressed();
            };

            _searchBar.TextChanged += (sender, e) =>
            {
                var text = _searchBar.Text;
                // Empty text clears results, resets _lastSearchText so the same query can run
                // again, and shows history; whitespace-only text shows the no-results label; any
                // other text shows the mail list, though results only arrive after a search is
                // run.
                if (string.IsNullOrEmpty(text))
                {
                    MSHelper.DisposeData();
                    _lastSearchText = _searchBar.Text;
                    _noSearchReusltlabel.IsVisible = false;
                    _searchHistoryLv.IsVisible = true;
                    _mailLv.IsVisible = false;
                }
                else if (string.IsNullOrWhiteSpace(text))
                {
                    _noSearchReusltlabel.IsVisible = true;
                    _searchHistoryLv.IsVisible = false;
                    _mailLv.IsVisible = false;
                }
                else
                {
                    _noSearchReusltlabel.IsVisible = false;
                    _searchHistoryLv.IsVisible = false;
                    _mailLv.IsVisible = true;
                }
                // Re-derives every filter's selection from the text on each change, so deleting a
                // token by hand deselects its filter and typing one selects it.
                SetFilterSelected(_searchBar.Text,_searchLanguage.Signed, MailSearchFilterEnum.SignedFilter);
                SetFilterSelected(_searchBar.Text,_searchLanguage.Attach, MailSearchFilterEnum.AttachFilter);
                SetFilterSelected(_searchBar.Text,_searchLanguage.Flaged, MailSearchFilterEnum.FlagFilter);
            };
            rightToolBtn.Clicked += (sender, arg) =>
            {
                _filterView.ExpandMenu();
            };

            //列表邮件整条点击事件
            _mailLv.ItemTapped += (sender, e) =>
            {
                // Clearing the selection removes the row highlight after each tap.
                _mailLv.SelectedItem = null;
                // Stops here when the navigation helper reports that opening MailDetailPage should
                // not go ahead.
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(MailDetailPage))) return;

                var mailListModel = (MailListModel) e.Item;
                Navigation.PushAsync(
                    new MailDetailPage(
                        mailListModel,
                        CurrentApp.MailHelperDic[mailListModel.MailAccount],folderModel),
                    true);
                // Opening an unread mail (Unread or RecvUnread) is broadcast on MessagingCenter
                // under "MailSearchUnread" with the tapped model.
                if (mailListModel.ReadStatus == MailReadStatus.Unread ||
                    mailListModel.ReadStatus == MailReadStatus.RecvUnread)
                {
                    MessagingCenter.Send<object, MailListModel>(this, "MailSearchUnread", mailListModel);
                }
            };

            //搜索历史记录列表整条点击事件
            _searchHistoryLv.ItemTapped += (sender, e) =>
            {
                _mailLv.SelectedItem = null;
                var item = (MailSearchHistoryInfo) e.Item;
                if (item == null) return;
                if (string.IsNullOrWhiteSpace(item.SearchText)) return;
                // Assigning the text raises TextChanged, which switches to the mail list and syncs
                // the filter states before the search below.
                _searchBar.Text = item.SearchText;
                _searchBar.EvaluateAction?.Invoke();
                if (_searchBar.Text == _lastSearchText) return;
                _lastSearchText = _searchBar.Text;
                // The callback runs after the search and shows the no-results label when the
                // helper returns zero mails.
                MSHelper.Search(item.SearchText,
                                () => _noSearchReusltlabel.IsVisible = MSHelper.MailListModels.Count == 0); 
            };

            var footLabelTap = new TapGestureRecognizer();
            footLabelTap.Tapped += (sender, e) =>
            {
                // The footer is hidden only when ClearHistory reports success.
                if (MSHelper.ClearHistory())
                {
                    _searchFotter.IsVisible = false;
                }
            };
            _searchFotter.GestureRecognizers.Add(footLabelTap);
        }

        /// <summary>
        /// 设置筛选菜单的选中状态
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filterText"></param>
        /// <param name="mailSearchFilter"></param>
        private void SetFilterSelected(string text, string filterText, MailSearchFilterEnum mailSearchFilter)
        {
            // Case-insensitive substring match, with null text treated as empty; for example
            // "abc[x]" matches the filter token "[X]" because both sides are upper-cased first.
            var isSelected = (text ?? string.Empty).ToUpperInvariant().Contains(filterText.ToUpperInvariant());
            // The enum value is passed as an int to identify the filter item in FilterView.
            _filterView.SetSelected((int) mailSearchFilter, isSelected);
            // Finds the page's own model for this filter kind; all three kinds are created in
            // FilterLanguage, so a match is found.
            var fileModel = _filterModels.FirstOrDefault(t => t.MailSearchFilter == mailSearchFilter);
            AddOrRemoveFilterModel(fileModel, isSelected);
        }

        /// <summary>
        /// 搜索按钮处理
        /// </summary>
        private void SearchBtnPressed()
        {
            // Results are cleared before the blank check, so a whitespace-only search empties the
            // list without starting a new search.
            MSHelper.DisposeData();
            var text = _searchBar.Text;
            if (string.IsNullOrWhiteSpace(text)) return;
            MSHelper.Search(text, () => _noSearchReusltlabel.IsVisible = MSHelper.MailListModels.Count == 0);
            // Shows the clear-history footer again after any non-blank search, since clearing
            // history may have hidden it.
            if (!_searchFotter.IsVisible)
            {
                _searchFotter.IsVisible = true;
            }
        }
        
        /// <summary>
        /// 隐藏清空搜索记录按钮
        /// </summary>
        public void HidesearchFotter()
        {
            _searchFotter.IsVisible = false;
        }
        
        /// <summary>
        /// 过滤语言设置
        /// </summary>
        private void FilterLanguage()
        {
            _searchLanguage = new SearchLanguage();
            // Each filter's Text is the bracketed token written into the search bar, and Name is
            // the plain label; the order is signed, attachment, flagged.
            _filterModels = new List<FilterModel>
            {
                new FilterModel {
                    Name = _searchLanguage.SignedName,
                    Text = _searchLanguage.Signed,
                    ImageSource = "signature_icon.png",
                    MailSearchFilter = MailSearchFilterEnum.SignedFilter
                },
                new FilterModel {
                    Name = _searchLanguage.AttachName,
                    Text = _searchLanguage.Attach,
                    ImageSource = "attach_icon.png",
                    MailSearchFilter = MailSearchFilterEnum.AttachFilter
                },
                new FilterModel {
                    Name = _searchLanguage.FlagedName,
                    Text = _searchLanguage.Flaged,
                    ImageSource = "stat_icon.png",
                    MailSearchFilter = MailSearchFilterEnum.FlagFilter
                }
            };
        }

        private void InitData(MailFolderModel folderModel, MailListTabEnum mailListTab)
        {
            // The helper receives this page's own filter list instance, so later Add and Remove
            // calls on it are seen by the helper.
            MSHelper = new MailSearchHelper(folderModel, _selectedFilterModelList,mailListTab);
            _mailLv.ItemsSource = MSHelper.MailListModels;
            _searchHistoryLv.ItemsSource = MSHelper.SearchHistoryInfos;
            // The clear-history footer starts visible only when saved history exists.
            _searchFotter.IsVisible = MSHelper.SearchHistoryInfos.Count > 0;
        }

        private void ActionLoadMoreMail(int lastItemIndex)
        {
           // Called by the mail list when more rows are needed; the last item index is forwarded
           // so the helper knows where to continue.
           MSHelper.PullUpMoreData(lastItemIndex);
        }
        /// <summary>
        /// 判断是否加载图片或摘要
        /// </summary>
        /// <param name="firstVisibleItemIndex">第一个可见的索引</param>
        /// <param name="lastItemIndex">最后一个可见的索引</param>
        private void BeginResolve(int firstVisibleItemIndex, int lastItemIndex,bool isNeedReparse = false)
        {
            // Forwards the visible index range so the helper can resolve images or summaries for
            // those rows; isNeedReparse defaults to false.
            MSHelper.BeginResolve(firstVisibleItemIndex, lastItemIndex, isNeedReparse);
        }

        /// <summary>
        /// 需要告诉解析类不能更新数据源了
        /// </summary>
        private void NoticeCancel()
        {
            MSHelper.IsCanResolve(false);
        }

        /// <summary>
        /// 判断菜单栏是否隐藏和显示
        /// </summary>
        /// <param name="isUpOrDown">true 向下滑 false 向上滑</param>
        private void ActionUpOrDown(bool isUpOrDown)
        {
            MSHelper.UpOrDown(isUpOrDown);
        }

        /// <summary>
        /// Callback from FilterView after the user toggles a filter; selecting appends the token,
        /// and deselecting strips every occurrence of it with Replace.
        /// </summary>
        private void FilterAction(FilterModel filterModel)
        {
            if (filterModel.IsSelected)
            {
                // Changing the text raises TextChanged, which recomputes all filter selections
                // from the new text before the lines below run.
                _searchBar.Text += filterModel.Text;
            }
            else
            {
                _searchBar.Text = _searchBar.Text.Replace(filterModel.Text, string.Empty);
            }

            AddOrRemoveFilterModel(filterModel, filterModel.IsSelected);
            // Same change check as the search button: for example, text "abc" plus a newly
            // selected token differs from the last search, so a new search runs.
            _searchBar.EvaluateAction?.Invoke();
            if (_searchBar.Text  == _lastSearchText) return; 
            _lastSearchText = _searchBar.Text;
            SearchBtnPressed();
        }

        /// <summary>
        /// Sets IsSelected on the given model, adds it only when no entry of the same filter kind
        /// exists, and removes the existing entry matched by kind; calling it twice with the same
        /// arguments changes nothing more.
        /// </summary>
        private void AddOrRemoveFilterModel(FilterModel filterModel, bool isSelected)
        {
            var fileModel = _selectedFilterModelList.FirstOrDefault(t => t.MailSearchFilter == filterModel.MailSearchFilter);
            filterModel.IsSelected = isSelected;
            if (isSelected)
            {
                if (fileModel == null)
                {
                    _selectedFilterModelList.Add(filterModel);
                }
            }
            else
            {
                if (fileModel != null)
                {
                    _selectedFilterModelList.Remove(fileModel);
                }
            }
        }
    }



    /// <summary>
    /// One filter option: Text is the token put into the search text, Name the label, and
    /// IsSelected its current state.
    /// </summary>
    public class FilterModel
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string ImageSource { get; set; }
        public MailSearchFilterEnum MailSearchFilter { get; set; }
        public bool IsSelected { get; set; }
    }

    public class SearchLanguage
    {
        /// <summary>
        /// Each token is its localized label wrapped in square brackets; the fields are set when
        /// each instance is constructed.
        /// </summary>
        public string Signed = $"[{AppResource.已签名}]";
        public string SignedName = AppResource.已签名;
        public string Attach = $"[{AppResource.附件}]";
        public string AttachName = AppResource.附件;
        public string Flaged = $"[{AppResource.星标邮件}]";
        public string FlagedName = AppResource.星标邮件;
    }
}
