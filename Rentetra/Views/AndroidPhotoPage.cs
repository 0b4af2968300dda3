/*
 * Shows one album's photos in a selectable grid and reports the selection through a callback
 * supplied by the caller. The grid replaces the stored selection list each time the selection
 * changes. The Done button passes the latest list to the callback on a background thread while a
 * progress indicator is shown. It then leaves both this page and the page beneath it.
 */
using System;
using Xamarin.Forms;
using Rentetra.Renderers;
using System.Collections.Generic;
using Rentetra.Dependencies;
using Branenor.Portable.Res;
using Rentetra.Helper;

using System.Threading.Tasks;
using Branenor.Portable.MSModel;

namespace Rentetra.Views
{
    /// <summary>
    /// Android相片选择页面
    /// </summary>
	public class AndroidPhotoPage : ClearIOSBackButtonTitlePage
    {
        readonly Branenor.Portable.Common.Enum.Mobile.AblumOrPhotoPage _pageType;
        readonly string _ablumName;
        List<AttachmentModel> _photoList;
        List<AttachmentModel> _selectedPhotos = new List<AttachmentModel>();
        
        readonly object _lockObj = new object();
        /// <summary>
        /// This flag is set once the Done handler starts, so later taps are ignored.
        /// </summary>
        bool _isClicked;

        /// <summary>
        /// 安卓照片显示页面
        /// </summary>
        /// <param name="ablumName">相册名称</param>
        /// <param name="selectedPhotosAction">图片选择回调</param>
        public AndroidPhotoPage(string ablumName, Action<List<AttachmentModel>, bool> selectedPhotosAction)
		{
            Title = ablumName;
            _ablumName = ablumName;
            _pageType = Branenor.Portable.Common.Enum.Mobile.AblumOrPhotoPage.PHOTO;

            var doneToolbarItem = new ToolbarItem { Text = AppResource.完成 };

            doneToolbarItem.Clicked += async (s, e) =>
            {
                // The lock makes the check and the set one step, so two quick taps can't both run
                // the callback.
                lock (_lockObj)
                {
                    if (_isClicked)
                        return;
                    _isClicked = true;
                }
                HUD.Instance.ShowProgress(AppResource.正在处理图片);
                await Task.Run(() =>
                {
                    // The callback runs on a thread-pool thread, not the UI thread.
                    selectedPhotosAction(_selectedPhotos, false);
                });
                HUD.Instance.Dismiss(false);
                // The entry just below this page is removed first, so the pop that follows goes
                // back two levels, past the album page.
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                await Navigation.PopAsync();
            };

            ToolbarItems.Add(doneToolbarItem);
	       
            GetPhotos();
        }

        async void GetPhotos()
        {
            await GetAblumPhotos();

			View grid = new AndroidGrid(_photoList,PhotoSelectedAction,_pageType);

            Content = grid;
        }

        async Task GetAblumPhotos()
        {
            await Task.Run(() => {
                _photoList = PhotoAndroid.GetAlbumPhoto(_ablumName);
            });
        }



        void PhotoSelectedAction(List<AttachmentModel> selectedPhotos) {
            // Stores the grid's list reference rather than a copy.
            _selectedPhotos = selectedPhotos;
        }
        
        
    }
}
