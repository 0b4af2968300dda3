using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ToolbarItem = Xamarin.Forms.ToolbarItem;

namespace Rentetra.Views
{
    /// <summary>
    /// Shows the notices handed in by the caller with tappable selection and deletes the chosen
    /// ones after confirmation. The list is the caller's own collection, so rows removed here also
    /// disappear from the caller's list.
    /// </summary>
    public class NoticeMutiSelectedPage : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Same instance the caller passed in, not a copy; DeleteAttach removes deleted notices
        /// from it directly.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<NoticeModel> _noticeModels;
        /// <summary>
        /// Current selection, kept apart from each model's IsSelected flag; the title count and the
        /// delete loop both read this collection.
        /// </summary>
        private readonly ObservableCollection<NoticeModel> _selectedNoticeModels;
        private readonly string _noticeStr = AppResource.选择消息;
        /// <summary>
        /// Treated as 1-based: 0 or less means nothing is preselected, and a value of 3 preselects
        /// _noticeModels[2].
        /// </summary>
        private readonly int _index;
        private MyAttachmentsListView _listView;
        /// <summary>
        /// Ensures the preselection in OnAppearing runs once, even though the page can appear again
        /// after returning from another page.
        /// </summary>
        private bool _isInitData;

        public NoticeMutiSelectedPage(ObservableCollection<NoticeModel> noticeModels, int index)
        {
            _noticeModels = noticeModels;
            _index = index;
            _selectedNoticeModels = new ObservableCollection<NoticeModel>();
            InitView();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rebinds ItemsSource on every appearance, before the one-time guard below.
            InitData();
            if (_isInitData)
            {
                return;
            }
            _isInitData = true;
            if (_index <= 0)
            {
                return;
            }
            var model = _noticeModels[_index - 1];
            model.IsSelected = true;
            _selectedNoticeModels.Add(model);
            Title = AppResource.已选择 +
                    string.Format("({0})", _selectedNoticeModels.Count);
            // Jumps without animation to the preselected row, centred on Android and at the top
            // elsewhere.
            _listView.ScrollTo(model, Device.RuntimePlatform == "Android" ? ScrollToPosition.Center : ScrollToPosition.Start, false);
        }

        private void InitView()
        {
            Title = _noticeStr;
            _listView = new MyAttachmentsListView
            {
                ItemTemplate = new DataTemplate(typeof(NoticeMutiSelectCell)),
                BackgroundColor = Color.White,
                HasUnevenRows = true
            };
            var deleteBar = new ToolbarItem
            {
                Text = AppResource.删除,
                Icon = (FileImageSource)CommonHelper.GetImageSource("delete_new.png"),
                Order = ToolbarItemOrder.Primary
            };
            ToolbarItems.Add(deleteBar);
            Content = _listView;
            // Handlers are attached after the toolbar item and list view are built and placed on
            // the page.
            deleteBar.Clicked += DeleteBar_Clicked;
            _listView.ItemTapped += ListView_ItemTapped;
        }

        private void InitData()
        {
            _listView.ItemsSource = _noticeModels;
        }

        /// <summary>
        /// Updates the selection list according to the flag's state before the tap, then flips the
        /// flag. Lookups go by Id, so a model with an Id already in the list is not added twice;
        /// removal uses the tapped instance.
        /// </summary>
        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var model = (NoticeModel)e.Item;
            if (model == null)
            {
                return;
            }
            if (model.IsSelected)
            {
                var existingModel =
                    _selectedNoticeModels.FirstOrDefault(t => t.Id == model.Id);
                if (existingModel != null)
                {
                    _selectedNoticeModels.Remove(model);
                }
            }
            else
            {
                var existingModel =
                    _selectedNoticeModels.FirstOrDefault(t => t.Id == model.Id);
                if (existingModel == null)
                {
                    _selectedNoticeModels.Add(model);
                }
            }
            // The title count is taken after the list change, so selecting a second row shows (2).
            Title = AppResource.已选择 +
                    string.Format("({0})", _selectedNoticeModels.Count);
            model.IsSelected = !model.IsSelected;
            // Clearing the list view's selection drops the highlight and lets the same row be
            // tapped again to toggle it back.
            _listView.SelectedItem = null;
        }

        private void DeleteBar_Clicked(object sender, EventArgs e)
        {
            // With nothing selected, a prompt is shown and no confirmation dialog opens.
            if (_selectedNoticeModels.Count <= 0)
            {
                HUD.Instance.Show(AppResource.请选择消息, false);
                return;
            }
            // DeleteAttach runs as the callback for the confirm button; null is passed for the
            // other callback.
            CustomAlertDialog.Instance.ShowCustomDialog(this, DeleteAttach, null,
                AppResource.提示, AppResource.确定, AppResource.取消,
                AppResource.确定删除吗_);
        }

        /// <summary>
        /// Shows a progress indicator, then deletes each selected notice through NoticeBLL. A
        /// notice is removed from the shared list only when its Delete returns true, so failed ones
        /// stay visible. Afterwards the page hides the indicator and pops back.
        /// </summary>
        private async void DeleteAttach()
        {
            HUD.Instance.ShowProgress(AppResource.正在删除数据___);
            await Task.Run(() =>
            {
                // The loop is posted to the main thread because it changes a collection bound to a
                // list view.
                Device.BeginInvokeOnMainThread(() =>
                   {
                       foreach (var model in _selectedNoticeModels)
                       {
                           if (BusinessFactory.GetInstance<NoticeBLL>().Delete(model.Id))
                           {
                               _noticeModels.Remove(model);
                           }
                       }
                   });
            });
            HUD.Instance.Dismiss();
            await Navigation.PopAsync();
        }
    }

    /// <summary>
    /// Lists the notices of one mail account, fetching 40 at a time as the user scrolls to the last
    /// row. Tapping a row marks it read and opens its detail. Long-pressing a row opens the
    /// multi-select delete page, and a toolbar sheet clears all notices or marks them all read.
    /// </summary>
    public class NoticePage : ClearIOSBackButtonTitlePage
    {
        private MyAttachmentsListView _listView;
        private ObservableCollection<NoticeModel> _noticeModelCollection = new ObservableCollection<NoticeModel>();
        private ActivityIndicator _activityIndicator;
        private Label _footerLabel;
        private StackLayout _footerLayout;
        /// <summary>
        /// Turned off by DeleteAll so results of a fetch still running are not added to the emptied
        /// list.
        /// </summary>
        private bool _canAddData = true;
        private string _mailAccount;
        /// <summary>
        /// Guards the adding loop in AddModel.
        /// </summary>
        private object _lockObj = new object();
        private bool _isInit;
        private bool _isInitToolbar;
        private string loadingContent = AppResource.正在加载数据 + "...";
        /// <summary>
        /// Set by ReadAll; AddModel marks every later-loaded page as read while it is true.
        /// </summary>
        private bool _allRead;
        private string loadedAllStr = AppResource.已加载全部数据;
        private string noDataContent = AppResource.暂无数据;
        private string msgTitle = AppResource.我的消息;
        private string deleteStr = AppResource.清空消息;
        private string allReadStr = AppResource.全部已读;
        /// <summary>
        /// True only between finished AddModel passes; the paging check in _listView_ItemAppearing
        /// clears it before fetching.
        /// </summary>
        private bool _canLoadMore = false;
        /// <summary>
        /// Page size passed to GetNoticeInfos.
        /// </summary>
        public const int takeCount = 40;

        public NoticePage(string mailAccount)
        {
            _mailAccount = mailAccount;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_isInit)
            {
                _isInit = true;
                InitPage();
                // The first fetch uses Id 0 and a time one year from now as its cursor. If nothing
                // comes back, the footer shows the no-data text.
                LoadMoreData(0, DateTime.Now.AddYears(1), noDataContent);
                // A DeleteNoticeModel message carries a notice Id, which is deleted and removed
                // from this list.
                MessagingCenter.Subscribe<object, int>(this, "DeleteNoticeModel", (sender, arg) =>
                                                                                   {
                                                                                       DeleteNoticeModel(arg);
                                                                                   });
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<object, int>(this, "DeleteNoticeModel");
        }

        private void InitPage()
        {
            Title = msgTitle;
            _activityIndicator = new ActivityIndicator { HeightRequest = 16, WidthRequest = 16, Color = Color.FromHex("3bb777"), IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            // The footer label and spinner are changed later by LoadMoreData and DeleteAll to show
            // the load state.
            _footerLabel = new Label
            {
                Text = loadingContent,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            _footerLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 5.0,
                HeightRequest = 30,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    _activityIndicator,
                    _footerLabel
                }
            };
            _listView = new MyAttachmentsListView
            {
                BackgroundColor = Color.White,
                HasUnevenRows = false,
                IsPullToRefreshEnabled = true,
                IsRefreshing = false,
                RefreshAllowed = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(typeof(NoticeCell)),
                RowHeight = 80,
                Margin = 0.0d,
                Footer = _footerLayout,
                ItemsSource = _noticeModelCollection,
                SeparatorColor = Color.White
            };
            BackgroundColor = Color.FromHex("F2F2F2");
            Content = _listView;
            _listView.ItemTapped += _listView_ItemTapped;
            _listView.ItemAppearing += _listView_ItemAppearing;
            _listView.LongPressMultiSelect += _listView_LongPressMultiSelect;
        }

        private void InitToolBar()
        {
            // The toolbar item is added at most once, the first time the list holds any rows.
            if (_isInitToolbar)
            {
                return;
            }
            _isInitToolbar = true;
            var complaintBar = new ToolbarItem
            {
                Text = deleteStr,
                Icon = (FileImageSource)"notice_more.png",
                Order = ToolbarItemOrder.Primary
            };
            ToolbarItems.Add(complaintBar);
            complaintBar.Clicked += OperateBar_Clicked;
        }

        private void OperateBar_Clicked(object sender, EventArgs e)
        {
            // Opens a sheet with cancel, clear and mark-all-read choices; SheetOperate receives
            // the chosen button's text.
            CustomAlertDialog.Instance.ShowSheetDialog(this, SheetOperate, "",
                                         AppResource.取消, deleteStr, allReadStr);
        }

        private void SheetOperate(string title)
        {
            // Dispatch works by comparing the returned text with the same resource strings used to
            // build the sheet.
            if (title == AppResource.取消)
            {
                return;
            }
            if (title == deleteStr)
            {
                DeleteAll();
            }
            else if (title == allReadStr)
            {
                ReadAll();
            }
        }

        private void DeleteAll()
        {
            // An empty list is a no-op. On success, adding is stopped, the spinner is hidden, the
            // footer shows no data, and the rows and toolbar are cleared. ChangeNoticeImage is
            // then sent; on failure a message is shown instead.
            if (_noticeModelCollection.Count <= 0)
            {
                return;
            }
            if (BusinessFactory.CreateInstance<NoticeBLL>().DeleteAll(_mailAccount))
            {
                _canAddData = false;
                _activityIndicator.IsVisible = false;
                _footerLabel.Text = noDataContent;
                _noticeModelCollection.Clear();
                ToolbarItems.Clear();
                MessagingCenter.Send<object>(new object(), "ChangeNoticeImage");
            }
            else
            {
                HUD.Instance.Show(AppResource.操作失败, false);
            }
        }

        private void ReadAll()
        {
            if (_noticeModelCollection.Count <= 0)
            {
                return;
            }
            // Marks every notice of the account read in the store. Only on success are the loaded
            // rows updated and later pages forced to read.
            if (BusinessFactory.CreateInstance<NoticeBLL>().UpdateAllRead(_mailAccount, 1))
            {
                _allRead = true;
                _noticeModelCollection.ForEach(t => t.MsgReadStatus = NoticeReadStatus.Already);
                MessagingCenter.Send<object>(new object(), "ChangeNoticeImage");
            }
            else
            {
                HUD.Instance.Show(AppResource.操作失败, false);
            }
        }

        private void _listView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var list = _listView.ItemsSource as ObservableCollection<NoticeModel>;
            // Paging starts only when the last row appears and no fetch or AddModel pass is running.
            // _canLoadMore is false until the first batch has been added.
            if (list != null && e.Item == list[list.Count - 1] && _canLoadMore)
            {
                _canLoadMore = false;
                var model = list[list.Count - 1];
                LoadMoreData(model.Id, model.MsgTime, loadedAllStr);
            }
        }

        private async void _listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Returns early when the helper refuses navigation to NoticeDetail.
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(NoticeDetail)))
            {
                return;
            }
            var model = e.Item as NoticeModel;
            if (model == null)
            {
                return;
            }
            // The row's read state changes only if the store update succeeded. The detail page
            // opens either way, and ChangeNoticeImage is sent after the push.
            if (BusinessFactory.GetInstance<NoticeBLL>().UpdateRead(model.Id, 1))
            {
                model.MsgReadStatus = NoticeReadStatus.Already;
            }
            await Navigation.PushAsync(new NoticeDetail(model.Id));
            MessagingCenter.Send<object>(new object(), "ChangeNoticeImage");
        }

        private void _listView_LongPressMultiSelect(int position)
        {
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(MutiSelectAttachmentsListPage)))
            {
                return;
            }
            var list = _listView.ItemsSource as ObservableCollection<NoticeModel>;
            if (list == null)
            {
                return;
            }
            // Clears every row's flag so the multi-select page starts with only the pressed row
            // selected. The position goes to that page's constructor, which reads it as 1-based.
            list.ForEach(t => t.IsSelected = false);

            PageNavigationHelper.PushAsync(new NoticeMutiSelectedPage(list, position), Navigation, false);
        }

        private void DeleteNoticeModel(int id)
        {
            if (BusinessFactory.GetInstance<NoticeBLL>().Delete(id))
            {
                var model = _noticeModelCollection.FirstOrDefault(t => t.Id == id);
                if (model != null)
                {
                    _noticeModelCollection.Remove(model);
                }
                MessagingCenter.Send<object>(new object(), "ChangeNoticeImage");
            }
        }

        private async void LoadMoreData(int id, DateTime dateTime, string text)
        {
            // Example: the first load returns 40 rows and turns paging on. When the 40th row
            // appears, the next fetch uses that row's Id and MsgTime. A fetch returning 0 rows
            // sets the footer to the loaded-all text.
            var list = await GetData(id, dateTime);
            AddModel(list);
            // A null result leaves _canLoadMore false, because AddModel returns before resetting
            // it, so paging stops. An empty list re-enables paging.
            if (list == null || list.Count <= 0)
            {
                _activityIndicator.IsVisible = false;
                _footerLabel.Text = text;
            }
            if (_noticeModelCollection.Count > 0)
            {
                InitToolBar();
            }
        }

        private async Task<List<NoticeModel>> GetData(int id, DateTime dateTime)
        {
            // Both the query and the conversion run on a thread-pool thread; only the resulting
            // list returns to the caller.
            return await Task.Run(() =>
            {
                var noticeInfos =
                    BusinessFactory.GetInstance<NoticeBLL>()
                        .GetNoticeInfos(_mailAccount, takeCount, dateTime, id);
                return ConvertToModel(noticeInfos);
            });
        }

        private List<NoticeModel> ConvertToModel(List<NoticeInfo> noticeInfos)
        {
            // A null result from the query passes through as null, which LoadMoreData treats like
            // an empty page.
            if (noticeInfos == null)
            {
                return null;
            }
            var models = new List<NoticeModel>();
            foreach (var info in noticeInfos)
            {
                try
                {
                    // A notice whose NoticeModel constructor throws is skipped, so the result can
                    // hold fewer items than the query returned.
                    models.Add(new NoticeModel(info));
                }
                catch
                {
                    // ignored
                }
            }
            return models;
        }

        private void AddModel(List<NoticeModel> noticeModels)
        {
            if (noticeModels == null)
            {
                return;
            }
            lock (_lockObj)
            {
                // Paging stays off while rows are added, so ItemAppearing events raised during the
                // adds cannot start another fetch. It is turned back on after the loop.
                _canLoadMore = false;
                foreach (var model in noticeModels)
                {
                    try
                    {
                        // Stops adding the rest of the page once DeleteAll has cleared the list.
                        if (!_canAddData)
                        {
                            break;
                        }
                        if (_allRead)
                        {
                            model.MsgReadStatus = NoticeReadStatus.Already;
                        }
                        // An item whose add throws is skipped and the loop continues with the next
                        // one.
                        _noticeModelCollection.Add(model);
                    }
                    catch
                    {
                        // ignored
                    }
                }
                _canLoadMore = true;
            }
        }
    }
}
