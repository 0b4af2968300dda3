/*
 * Lets the user pick stored mail attachments for the given account, pre-ticks those the calling
 * compose page already holds, and returns the picked ones through the callback. The constructor
 * builds a loading label, a search header and the list, then starts a background load that fills
 * the list on the main thread and adds the confirm toolbar item only when rows exist. Taps toggle
 * rows in ltSelectList, and the search box filters the loaded rows. Confirm reads each picked
 * attachment's bytes, writes them to a temp cache file, calls the callback and pops the page.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using Branenor.Portable.ViewModel;
using Rentetra.Renderers;
using Rentetra.Controls;
using Branenor.Portable.Model;
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.MSModel;
using Branenor.Portable.Helper;
using Branenor.Portable.Res;
using Rentetra.Dependencies;

namespace Rentetra.Views
{
    public class AttachmentsListPage : ClearIOSBackButtonTitlePage
    {
        ListView listview = new ListView();
        AttachmentListBLL bllAtt = new AttachmentListBLL();
        /// <summary>
        /// Full loaded set of rows, replaced on a worker thread by HanderAttach; search filters
        /// this list, not what is shown.
        /// </summary>
        List<AttachmentListModel> list = new List<AttachmentListModel>();
        ToolbarItem _writeMailBar;
        Label _tipLabel;
        MyRoundRadiusEntry searchEntry;

        /// <summary>
        /// Receives the picked attachments; when its Target is a WriteEmailPage, that page also
        /// supplies the already attached set.
        /// </summary>
        Action<List<AttachmentModel>, bool> _fileDetialsEvent;
        /// <summary>
        /// Attachments the compose page already has; used only to pre-tick rows whose Id matches.
        /// </summary>
        List<AttachmentModel> SetAttachModel = new List<AttachmentModel>();
        /// <summary>
        /// Set when any loaded row matched an existing attachment, so confirm can leave with no new
        /// taps.
        /// </summary>
        bool _isHasSelected = false;
        public bool DetailPageLoadComplete { get; set; }
        bool _isClickEnable = false;
        /// <summary>
        /// Rows tapped on this page, null until the first tap; pre-ticked rows join it only if
        /// tapped.
        /// </summary>
        public List<AttachmentListModel> ltSelectList { get; set; }
        Dictionary<string, AttachmentModel> AttachmentDict { get; set; }
        string _mailAccount;
        public AttachmentsListPage(Action<List<AttachmentModel>, bool> fileDetialsEvent, string mailAccount)
        {
            _mailAccount = mailAccount;
            this.Title = AppResource.选择附件;
            _fileDetialsEvent = fileDetialsEvent;
            // With any other callback target, nothing is pre-ticked.
            var page = _fileDetialsEvent.Target as WriteEmailPage;
            if (page != null)
            {
                var _dictAttachModel = page.AttachmentDict;
                if (_dictAttachModel.Count > 0)
                {
                    foreach (var item in _dictAttachModel)
                    {
                        SetAttachModel.Add(item.Value);
                    }
                }
            }
            _tipLabel = new Label()
            {
                Text = AppResource.正在加载数据,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White
            };
            searchEntry = new MyRoundRadiusEntry()
            {
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = AppResource.搜索,
            };
            this.DetailPageLoadComplete = true;
            searchEntry.IsVisible = false;
            HanderAttach();
            listview = new MyAttachmentsListView()
            {
                ItemTemplate = new DataTemplate(typeof(EnclosureCell)),
                Header = searchEntry,
                RowHeight = 85,
                BackgroundColor = Color.White
            };
            searchEntry.TextChanged += SearchEntry_TextChanged;
            // A tap adds the row to ltSelectList, or, if a row with the same Id is already there,
            // clears its tick and removes it, so two taps on a row cancel out.
            listview.ItemTapped += (object sender, ItemTappedEventArgs args) =>
            {
                var attmodel = args.Item as AttachmentListModel;
                attmodel.IsSelected = true;
                if (attmodel == null)
                    return;
                if (this.DetailPageLoadComplete)
                {
                    this.DetailPageLoadComplete = false;
                    if (ltSelectList == null)
                    {
                        ltSelectList = new List<AttachmentListModel>();
                        ltSelectList.Add(attmodel);
                    }
                    else
                    {
                        var readInfo = ltSelectList.FirstOrDefault(a => a.Id == attmodel.Id);
                        if (readInfo == null)
                        {
                            ltSelectList.Add(attmodel);
                        }
                        else
                        {
                            readInfo.IsSelected = false;
                            ltSelectList.Remove(readInfo);
                        }
                    }
                }
                this.DetailPageLoadComplete = true;
                // Clearing the list selection leaves IsSelected as the only mark on the row.
                listview.SelectedItem = null;
            };
            listview.HasUnevenRows = true;
            var content = new StackLayout()
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { _tipLabel, listview }
            };
            this.Content = content;
        }
        /// <summary>
        /// Static, so it is shared by every instance of this page.
        /// </summary>
        public readonly static object LockClickEnable = new object();
        /// <summary>
        /// Called only after a non-empty load, so an empty page never offers confirm.
        /// </summary>
        void AddToolBar()
        {
            _writeMailBar = new ToolbarItem()
            {
                Text = AppResource.确定,
                Order = ToolbarItemOrder.Secondary,
            };
            this.ToolbarItems.Add(_writeMailBar);
            _writeMailBar.Clicked += _writeMailBar_Clicked;
        }
        /// <summary>
        /// For example "  Rep " becomes "rep" and matches a file "Report.pdf" or a sender
        /// containing "rep"; whitespace-only text trims to empty, which every name contains.
        /// </summary>
        void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            //搜索符合条件的
            if (!string.IsNullOrEmpty(searchEntry.Text))
            {
                var strSearch = searchEntry.Text.Trim().ToLowerInvariant();
                listview.ItemsSource = list.Where((AttachmentListModel a) => a.FileName.ToLowerInvariant().Contains(strSearch) || a.MailSender.ToLowerInvariant().Contains(strSearch));
            }
            else
            {
                // An empty box shows the full loaded list again.
                listview.ItemsSource = list;
            }
        }
        async void _writeMailBar_Clicked(object sender, EventArgs e)
        {
            // The lock and flag let only one confirm run at a time, so a double tap cannot copy
            // files or invoke the callback twice. The flag is reset only when the user is asked to
            // pick something or the attachments could not be read; every other path leaves the page.
            lock (AttachmentsListPage.LockClickEnable)
            {
                if (_isClickEnable)
                    return;
                else
                    _isClickEnable = true;
            }
            // Only rows tapped here are copied; pre-ticked rows the user left alone are already
            // attached.
            if (this.ltSelectList != null && this.ltSelectList.Count > 0)
            {
                HUD.Instance.ShowProgress(AppResource.正在添加 + "...");
                bool isAdded = await Task.Run(() =>
                {
                    try
                    {
                        var liAttachModels = new List<AttachmentModel>();
                        AttachmentModel attModel = null;
                        // All copies go into one temp cache folder.
                        var rootPath = FileOperate.GetCachePath(@"BraneNor/Temp");
                        foreach (var item in ltSelectList)
                        {
                            var bll = BusinessFactory.GetInstance<AttachmentListBLL>();
                            // A fresh GUID name keeps two attachments with the same file name from
                            // overwriting each other; AttachmentName keeps the real name.
                            var fileName = Guid.NewGuid().ToString();
                            attModel = new AttachmentModel()
                            {
                                Id = item.Id,
                                AbsolutePath = System.IO.Path.Combine(rootPath, fileName),
                                AttachmentName = item.FileName,
                                Size = item.FileSize,
                                AttachmentExtension = item.ExtensionName,
                                MailId = item.MailId
                            };
                            // Bytes are loaded by Id for each row; any exception while reading
                            // falls to the outer catch and the confirm returns false.
                            var attm = bll.Get(item.Id);
                            attModel.Bytes = attm.Bytes;
                            liAttachModels.Add(attModel);
                            //创建附件
                            try
                            {
                                // A failed write is ignored: the model is still returned with its
                                // path and bytes.
                                FileOperate.CreateFile(rootPath, fileName, attm.Bytes);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (_fileDetialsEvent != null)
                        {
                            // The callback runs on the worker thread, with false as its second
                            // argument.
                            _fileDetialsEvent(liAttachModels, false);
                        }
                        return true;
                    }
                    catch (Exception)
                    {
                        // The page stays open with its ticks, and confirm can be tapped again.
                        HUD.Instance.Dismiss();
                        return false;
                    }
                });
                // Dismissed again here after the work returns, covering both outcomes.
                HUD.Instance.Dismiss();
                if (isAdded)
                    await Navigation.PopAsync();
                else
                    _isClickEnable = false;
            }
            else
            {
                // Nothing newly tapped but some rows were pre-ticked: leave without calling back,
                // so the compose page keeps what it has.
                if (_isHasSelected)
                {
                    await Navigation.PopAsync();
                }
                else
                {
                    _isClickEnable = false;
                    HUD.Instance.Show(AppResource.选择附件);
                }
            }
        }

        /// <summary>
        /// Loads the account's attachments off the main thread and does every UI change through
        /// BeginInvokeOnMainThread. With no rows it shows the no-data text and hides search;
        /// otherwise it adds the confirm item, ticks rows whose Id is in SetAttachModel and shows
        /// them.
        /// </summary>
        public void HanderAttach()
        {
            Task.Run(() =>
            {
                // Rows whose isDelete is -1 are left out.
                var resultList = BusinessFactory.GetInstance<AttachmentListBLL>().GetListByAccount(_mailAccount).Where(a => a.isDelete != -1).ToList();
                list = ViewModelHelper.ToViewModels(resultList);
                // Leaving here skips AddToolBar, so confirm cannot be reached with nothing to
                // pick.
                if (list == null || list.Count == 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        _tipLabel.Text = AppResource.暂无数据;
                        searchEntry.IsVisible = false;
                    });
                    return;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AddToolBar();
                    });
                    var SetList = new List<AttachmentListModel>();
                    foreach (var item in list)
                    {
                        if (SetAttachModel != null && SetAttachModel.Count > 0)
                        {
                            // Matching is by Id only; one match is enough to tick the row.
                            var readInfo = SetAttachModel.Where(a => a.Id == item.Id).ToList();
                            if (readInfo != null && readInfo.Count > 0)
                            {
                                item.IsSelected = true;
                                _isHasSelected = true;
                            }

                        }
                        SetList.Add(item);
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The loading label is hidden instead of removed, and the search header
                        // appears only once rows are shown.
                        _tipLabel.IsVisible = false;
                        listview.ItemsSource = SetList;
                        searchEntry.IsVisible = true;
                    });
                }
            });
        }
    }
}
