/*
 * Lets the user browse folders and pick one file, hands it back through the callback given to the
 * constructor, then closes the page. Each listing comes from DirectoryBrowse.GetCurrentDirectory,
 * with folders first and then sorted by name. Selecting a folder stores it in fileDetials, reloads
 * the list with its contents and shows a back row as the list header. Tapping that row runs
 * BackToParent, which trims the stored path by one level and reloads, hiding the row again at the
 * root. Selecting a file ends browsing.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using MimeKit;
using System.Linq;
using Branenor.Portable.MSModel;

using Rentetra.Controls;
using Rentetra.Helper;

using Branenor.Portable.Common;
using Branenor.Portable.Model;
using Plugin.Connectivity;
using ZXing.Net.Mobile.Forms;
using ZXing.Common;

using Branenor.Portable.Res;
using Branenor.Portable.Business;
using Branenor.Portable.Helper;
using Rg.Plugins.Popup.Extensions;
using Rentetra.Dependencies;
using Branenor.Portable.ViewModel;
using MailKit.Net.Imap;
using MailKit;
using MailKit.Search;
using MailKit.Security;
using Newtonsoft.Json;
using Branenor.Portable.DataAccess;
using Branenor.Portable.Crypto;

namespace Rentetra.Views
{
    public class DirectoryPage : ClearIOSBackButtonTitlePage
    {
        private ListView listView;
        /// <summary>
        /// The folder last opened or walked back to. BackToParent edits its AbsolutePath in place,
        /// so it also holds the current location.
        /// </summary>
        private AttachmentModel fileDetials;
        private StackLayout stack;

        /// <summary>
        /// Receives the picked file as a one-item list with false as the second argument. It may be
        /// null, in which case picking a file only closes the page.
        /// </summary>
        private Action<List<AttachmentModel>, bool> _fileDetialsEvent;
        /// <summary>
        /// Set by the first selection and cleared only when a folder is opened, so once a file is
        /// picked, later selections are ignored while the page closes.
        /// </summary>
        private bool _isClicked = false;
        private readonly object _lockObj = new object();
        public DirectoryPage(Action<List<AttachmentModel>, bool> fileDetialsEvent)
        {
            _fileDetialsEvent = fileDetialsEvent;

            {
                Image image = new Image
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Source = CommonHelper.GetImageSource("fileexplorer_file_icon_up.png"),
                    WidthRequest = 30,
                    HeightRequest = 30
                };
                Label label = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Text = AppResource.返回,
                    HeightRequest = 40,
                    WidthRequest = 150,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode=LineBreakMode.TailTruncation
                };

                // Back row: hidden and absent from the list until a folder is opened, so
                // fileDetials is already set whenever its tap handler can run.
                this.stack = new StackLayout()
                {
                    IsVisible = false,
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Silver,
                    HeightRequest = 40,
                    WidthRequest = 150,
                    Padding = new Thickness(10, 0, 10, 0),
                    Children = {
                        image,
                        label
                    }
                };
                var tapLableGestureRecognizer = new TapGestureRecognizer();
                tapLableGestureRecognizer.Tapped += (object sender, EventArgs e) => {
                    BackToParent();
                };
                stack.GestureRecognizers.Add(tapLableGestureRecognizer);

            }
            // Null asks for the starting listing. OrderByDescending on IsDirectory puts true
            // before false, so folders come first, and each group is ordered by AttachmentName.
            this.listView = new ListView
            {
                BackgroundColor = Color.White,
                ItemsSource = Rentetra.Dependencies.DirectoryBrowse.GetCurrentDirectory(null)
                .OrderByDescending(fileDetialsItem => fileDetialsItem.IsDirectory).ThenBy(fileDetialsItem => fileDetialsItem.AttachmentName)
            };

        
            var itemTemplate = new DataTemplate(typeof(DirectoryImageCell));
            this.listView.ItemTemplate = itemTemplate;

            this.listView.ItemSelected += ListView_ItemSelected;
            this.Content = this.listView;
        }

        private void BackToParent()
        {
            // Drops the last path segment at the platform's separator; for example,
            // /root/docs/photos becomes /root/docs.
            if (Device.OS.Equals(TargetPlatform.Windows))
            {
                this.fileDetials.AbsolutePath = this.fileDetials.AbsolutePath.Substring(0, this.fileDetials.AbsolutePath.LastIndexOf('\\'));
            }
            else
            {
                this.fileDetials.AbsolutePath = this.fileDetials.AbsolutePath.Substring(0, this.fileDetials.AbsolutePath.LastIndexOf('/'));
            }
            // Once the trimmed path is no longer than the root, the user is back at the top. The
            // path is reset to exactly the root, the back row is hidden and the header becomes a
            // one-pixel transparent spacer.
            if (this.fileDetials.AbsolutePath.Length <= this.fileDetials.RootOrOriginalPath.Length)
            {
                this.fileDetials.AbsolutePath = this.fileDetials.RootOrOriginalPath;
                this.stack.IsVisible = false;
                this.listView.Header = new BoxView { HeightRequest = 1, BackgroundColor = Color.Transparent };
            }
            // The same model is passed as the query for the parent folder, so it is marked as a
            // directory before listing.
            this.fileDetials.IsDirectory = true;
            this.listView.ItemsSource =  Rentetra.Dependencies.DirectoryBrowse.GetCurrentDirectory(this.fileDetials)
                .OrderByDescending(fileDetialsItem => fileDetialsItem.IsDirectory).ThenBy(fileDetialsItem => fileDetialsItem.AttachmentName);
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            // The lock stops two quick selections from both passing the check and running the
            // callback or PopAsync twice.
            lock (_lockObj)
            {
                if (_isClicked)
                    return;

                _isClicked = true;
            }
            this.fileDetials = e.SelectedItem as AttachmentModel;
            if (this.fileDetials.IsDirectory)
            {
                // Opening a folder keeps the page open, so the guard is released for the next
                // selection.
                _isClicked = false;
                this.listView.ItemsSource = Rentetra.Dependencies.DirectoryBrowse.GetCurrentDirectory(this.fileDetials)
                    .OrderByDescending(fileDetialsItem => fileDetialsItem.IsDirectory).ThenBy(fileDetialsItem => fileDetialsItem.AttachmentName);
                this.stack.IsVisible = true;
                listView.Header = stack;
            }
            else
            {
                if (_fileDetialsEvent != null)
                {
                    // The extension is filled in from the file name before the callback receives
                    // the model.
                    this.fileDetials.AttachmentExtension = ImageFormatHelper.GetFileExtension(fileDetials.AttachmentName);
                    List<AttachmentModel> attachmentList = new List<AttachmentModel>();
                    attachmentList.Add(fileDetials);
                    _fileDetialsEvent(attachmentList, false);
                }
                // Closes the page whether or not a callback was supplied.
                Navigation.PopAsync();
            }
        }
    }
}
