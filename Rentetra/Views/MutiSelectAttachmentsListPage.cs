/*
 * Lets the user tick several attachments from a list supplied by the caller, then either delete
 * them after a confirmation dialog or turn them into email attachment models and open a compose
 * page. Taps toggle each item's IsSelected flag and keep a separate selected collection in step,
 * with the selected count shown in the title. OnAppearing rebinds the list every time, but only on
 * the first appearance does it preselect the item at the 1-based index passed in and scroll to it.
 * Deletion removes items from the caller's own collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.MSModel;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using Xamarin.Forms;

namespace Rentetra.Views
{
	public class MutiSelectAttachmentsListPage:ClearIOSBackButtonTitlePage
	{
        #region Property

        private MyAttachmentsListView _listView;
        /// <summary>
        /// The caller's collection instance is kept, not copied, so removals in DeleteAttach change
        /// the same collection the caller holds; it is also the list's ItemsSource.
        /// </summary>
        private readonly ObservableCollection<AttachmentListModel> _attListModelList;
        /// <summary>
        /// Items currently ticked; ListView_ItemTapped checks by Id before adding, so each
        /// attachment appears at most once.
        /// </summary>
        private readonly ObservableCollection<AttachmentListModel> _selectedAttListModelList;
	    /// <summary>
	    /// 1-based position of an item to preselect; zero or less means none. Example: index 3
	    /// preselects _attListModelList[2].
	    /// </summary>
	    private readonly int _index;
	    /// <summary>
	    /// Set on the first OnAppearing so the preselection runs once and later appearances keep
	    /// the user's current ticks.
	    /// </summary>
	    private bool _isInitData;

        #endregion

        #region Constructor

	    public MutiSelectAttachmentsListPage(ObservableCollection<AttachmentListModel> attListModelList,int index)
	    {
	        _attListModelList = attListModelList;
	        _index = index;
	        _selectedAttListModelList =new ObservableCollection<AttachmentListModel>();
	        InitView();
	    }

	    #endregion

        #region Override Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();
            InitData();

            if (_isInitData)
            {
                return;
            }
            _isInitData = true;
            // The index must not exceed the list's count, or the lookup below throws.
            if (_index <= 0)
            {
                return;
            }
            var attModel = _attListModelList[_index-1];
            attModel.IsSelected = true;
            _selectedAttListModelList.Add(attModel);
            Title = AppResource.已选择 + $"({_selectedAttListModelList.Count})";

            // Android centres the preselected row and other platforms align it to the top; no
            // animation, so it is in place as the page shows.
            var scrollToPosition = Device.RuntimePlatform == "Android"
                ? ScrollToPosition.Center
                : ScrollToPosition.Start;
            _listView.ScrollTo(attModel, scrollToPosition, false);
        }

        #endregion

        #region Methods

        private void InitView()
        {
            Title = AppResource.选择附件;
            // HasUnevenRows lets each EnclosureCell size its own height.
            _listView = new MyAttachmentsListView
            {
                ItemTemplate = new DataTemplate(typeof(EnclosureCell)),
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
            var sendBar = new ToolbarItem
            {
                Text = AppResource.发送给,
                Order = ToolbarItemOrder.Primary
            };
            ToolbarItems.Add(sendBar);

            Content = _listView;
            deleteBar.Clicked += DeleteBar_Clicked;
            sendBar.Clicked += SendBar_Clicked;
            _listView.ItemTapped += ListView_ItemTapped;
        }

        private void InitData()
        {
            _listView.ItemsSource = _attListModelList;
        }

        /// <summary>
        /// With nothing ticked, shows a toast and stops; otherwise asks for confirmation and hands
        /// DeleteAttach to the dialog as the confirm action.
        /// </summary>
        private void DeleteBar_Clicked(object sender, EventArgs e)
        {
            if (_selectedAttListModelList.Count <= 0)
            {
                HUD.Instance.Show(AppResource.请选择附件, false);
                return;
            }
            var alert = CustomAlertDialog.Instance;
            alert.ShowCustomDialog(this, DeleteAttach, null, AppResource.提示, AppResource.确定, AppResource.取消,
                AppResource.确定删除吗_);
        }

        /// <summary>
        /// Deletes each ticked attachment by Id through the business layer and removes it from the
        /// shared list only when that call returns true, then hides the progress and pops the page.
        /// </summary>
        private async void DeleteAttach()
        {
            HUD.Instance.ShowProgress(AppResource.正在删除数据___, 0, false);
            await Task.Run(() =>
            {
                // The loop runs on the main thread because _attListModelList is bound to the list
                // view and its changes update the UI.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var att in _selectedAttListModelList)
                    {
                        var result = BusinessFactory.GetInstance<AttachmentListBLL>().DeleteAttrInfo(att.Id);
                        if (result)
                        {
                            _attListModelList.Remove(att);
                        }
                    }
                });
            });
            HUD.Instance.Dismiss(false);
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Builds one AttachmentModel per ticked item on a background thread and opens
        /// WriteEmailPage with them.
        /// </summary>
        private  async void SendBar_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_selectedAttListModelList.Count <= 0)
                {
                    HUD.Instance.Show(AppResource.请选择附件, false);
                    return;
                }
                HUD.Instance.ShowProgress("", 0, false);
                var selectedAttModelList = new List<AttachmentModel>();
                await Task.Run(() =>
                {
                    try
                    {
                        // Sorting by Id gives a fixed attachment order whatever order the items
                        // were tapped in. If a lookup throws, the catch below ends the loop and
                        // keeps the models built so far.
                        foreach (var att in _selectedAttListModelList.OrderBy(t => t.Id))
                        {
                            var attinfo = BusinessFactory.GetInstance<AttachmentListBLL>().Get(att.Id);
                            // Each send gets a fresh GUID as the attachment's content id.
                            var contentId = Guid.NewGuid().ToString();
                            var attmodel = new AttachmentModel
                            {
                                Id = attinfo.Id,
                                ContentId = contentId,
                                Size = attinfo.FileSize,
                                Bytes = attinfo.Bytes,
                                AbsolutePath = attinfo.TempFullFilePath,
                                AttachmentName = attinfo.FileName,
                                AttachmentExtension = attinfo.ExtensionName
                            };
                            selectedAttModelList.Add(attmodel);
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                });
                HUD.Instance.Dismiss(false);
                // Nothing was built, for example when the first lookup threw, so a failure toast
                // is shown instead of opening the compose page.
                if (selectedAttModelList.Count <= 0)
                {
                    HUD.Instance.Show(AppResource.操作失败, false);
                    return;
                }
                var writeEmailPage = new WriteEmailPage(selectedAttModelList, true);
                // Navigation is skipped when the helper returns false.
                if(!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage)))
                    return;
                await Navigation.PushAsync(writeEmailPage, true);
            }
            catch
            {
                // Any other failure only hides the progress indicator.
                HUD.Instance.Dismiss(false);
            }
        }

        /// <summary>
        /// Toggles the tapped item. Example: tapping unticked Id 5 finds no match, adds it, the
        /// title count goes from 0 to 1 and IsSelected becomes true; tapping it again removes it.
        /// </summary>
        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var attmodel = e.Item as AttachmentListModel;
            if (attmodel == null)
            {
                return;
            }
            if (attmodel.IsSelected)
            {
                var att = _selectedAttListModelList.FirstOrDefault(t => t.Id == attmodel.Id);
                if (att != null)
                {
                    _selectedAttListModelList.Remove(attmodel);
                }

            }
            else
            {
                var att = _selectedAttListModelList.FirstOrDefault(t => t.Id == attmodel.Id);
                if (att == null)
                {
                    _selectedAttListModelList.Add(attmodel);
                }
            }
            Title = AppResource.已选择 + $"({_selectedAttListModelList.Count})";
            attmodel.IsSelected = !attmodel.IsSelected;

            // Clears the list's own selection so the row does not stay highlighted; ticked state
            // lives in IsSelected instead.
            _listView.SelectedItem = null;
        }

        #endregion
    }
}
