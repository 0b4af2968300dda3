/*
 * Lists the device's photo albums and hands the chosen album's name to a photo page. The
 * constructor stores the selection callback and starts loading in the background. Once the albums
 * arrive, a grid becomes the page content. Tapping an album pushes a photo page, which receives
 * the same callback unchanged.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Branenor.Portable.Res;
using Rentetra.Helper;
using Branenor.Portable.MSModel;
using Rentetra.Dependencies;
using System.Threading.Tasks;

using Rentetra.Renderers;
using Rentetra.ViewModel;

namespace Rentetra.Views
{
    /// <summary>
    /// 显示Android手机上的相册
    /// </summary>
	public class AndroidAblumPhotoPage : ClearIOSBackButtonTitlePage
    {
        Branenor.Portable.Common.Enum.Mobile.AblumOrPhotoPage pageType;
        List<AndriodAlbumModel> albumList;
        private Action<List<AttachmentModel>,bool> _selectedPhotosAction;

        /// <summary>
        /// 图片选择页面构造函数
        /// </summary>
        /// <param name="selectedPhotosAction">选择图片回调</param>
        public AndroidAblumPhotoPage(Action<List<AttachmentModel>,bool> selectedPhotosAction)
		{
            Title = AppResource.相册;
            pageType = Branenor.Portable.Common.Enum.Mobile.AblumOrPhotoPage.ABLUM;            
            _selectedPhotosAction = selectedPhotosAction;
            // This call is not awaited, so the constructor returns at once and the page has no
            // content until the albums load.
            GetAlbums();
        }

        async void GetAlbums()
        {
            await GetAlbumList();

            View grid = new AndroidGrid(albumList,PhotoShowAction,pageType);

            Content = grid;
        }


        async Task GetAlbumList()
        {
            // The album lookup runs off the UI thread, and albumList is read only after this await
            // completes.
            await Task.Run(() =>
            {
                albumList = PhotoAndroid.GetAlbums();
            });
        }


        void PhotoShowAction(string ablumName)
        {
            //检测路由(避免快速点击导致两次路由)
            if (!PageNavigationHelper.CheckWhetherNavigation(this.Navigation, typeof(AndroidPhotoPage)))
                return;
            Navigation.PushAsync(new AndroidPhotoPage(ablumName, _selectedPhotosAction));
        }
        
    }
}
