/*
 * Shows the mail attachments stored for the current default mail account in a list, with a search
 * box as the list header. InitBaseData resets the title and clears the list when the account has
 * changed. HandleAttach then reads the attachments on a background thread and binds them on the
 * main thread. On Android the first load waits for the "MailAttachFirstInitData" message and later
 * loads run on appearing; on iOS every appearance reloads. Tapping a row stores it in
 * MailAttachListmodel and opens an action sheet. OperateAttachment and DeleteAttach then act on
 * that stored row: viewing, opening its mail, or deleting.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Rentetra.Renderers;
using Rentetra.Controls;
using System.Threading.Tasks;
using Branenor.Portable.Business;
using Branenor.Portable.ViewModel;
using Rentetra.Views;
using MimeKit;
using Branenor.Portable.MSModel;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Rentetra.Views
{
	public class MailAttachPage : DoubleClickExitAppPage
	{
		MyAttachmentsListView _listView;
		/// <summary>
		/// Last tapped row, shared by AddAttachment, OperateAttachment and DeleteAttach; it starts
		/// as an empty model, not null.
		/// </summary>
		AttachmentListModel MailAttachListmodel = new AttachmentListModel();
		Label _tipLabel;
		/// <summary>
		/// Full unfiltered source. HandleAttach replaces the instance, so the search and
		/// DeleteAttach always read the latest one.
		/// </summary>
		ObservableCollection<AttachmentListModel> list = new ObservableCollection<AttachmentListModel>();
		MyRoundRadiusEntry searchEntry;
		bool _isFisrtClick = true;

		/// <summary>
		/// Account whose attachments are loaded; InitBaseData compares against it to decide whether
		/// to reset the page.
		/// </summary>
		string _defaultMailAccount;
		//解决更改账户之后再切其他模块时由于重新获取列表信息导致闪动的问题
		bool _isFirstInitData = true;
		/// <summary>
		/// Called with 2 and true on appearing and with 2 and false on disappearing.
		/// </summary>
		Action<int, bool> HiddenBackIcon;

		public MailAttachPage(Action<int, bool> hiddenBackIcon)
		{
			HiddenBackIcon = hiddenBackIcon;

			searchEntry = new MyRoundRadiusEntry
			{
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false
			};
			// The entry stays hidden until HandleAttach finds at least one attachment.
			searchEntry.TextChanged += SearchEntry_TextChanged;

			_listView = new MyAttachmentsListView()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowHeight = 85,
				Header = searchEntry
			};

			_listView.ItemTemplate = new DataTemplate(typeof(MailAttachPageCell));
			// Stores the tapped row for the sheet's actions, then clears SelectedItem so the row
			// loses its highlight.
			_listView.ItemTapped += (object sender, ItemTappedEventArgs args) =>
			{
				MailAttachListmodel = (AttachmentListModel)args.Item;
				AddAttachment();
				_listView.SelectedItem = null;
			};
			_listView.HasUnevenRows = true;
			// While a search is active ItemsSource is a List, not an ObservableCollection, so the
			// cast yields null and the long press does nothing. Every flag is reset so the
			// multi-select page starts from a clean state.
			_listView.LongPressMultiSelect += (int index) =>
			{
				if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(MutiSelectAttachmentsListPage))) { return; }
				var source = _listView.ItemsSource as ObservableCollection<AttachmentListModel>;
				if (source == null)
				{
					return;
				}

				source.ForEach((AttachmentListModel t) =>
				{
					t.IsSelected = false;
				});
				PageNavigationHelper.PushAsync(new MutiSelectAttachmentsListPage(source, index), Navigation, false);
			};
			_tipLabel = new Label()
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				HeightRequest = 40,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
			};
			StackLayout Content = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = {  _tipLabel, _listView }
			};
			base.Content = Content;

			MessagingCenter.Subscribe<object>(this, "ChangeLanguage", (sender) =>
			{
				ChangeLangague();
			});

			//Android only ，修复第一次启动APP时初始化数据时页面抖动的问题
			if (Device.RuntimePlatform == "Android")
			{
				// Android only: the first load waits for this message, and _isFirstInitData makes
				// it run once. After that, OnAppearing does the loading.
				MessagingCenter.Subscribe<object>(this, "MailAttachFirstInitData", (sender) =>
				{
					if (!_isFirstInitData) { return; }
					_isFirstInitData = false;
					InitBaseData();
					HandleAttach();
				});
			}
		}

		protected override void OnAppearing()
		{
			if (HiddenBackIcon != null)
			{
				HiddenBackIcon(2, true);
			}
			base.OnAppearing();
			// iOS reloads on every appearance; Android does so only once the first-init message
			// has cleared the flag.
			if (Device.RuntimePlatform == "iOS" || !_isFirstInitData)
			{
				InitBaseData();
				HandleAttach();
			}

		}

		protected override void OnDisappearing()
		{
			if (HiddenBackIcon != null)
			{
				HiddenBackIcon(2, false);
			}
			base.OnDisappearing();
			// The first-init subscription is removed only after it has fired; if the page
			// disappears before that, it stays subscribed.
			if (Device.RuntimePlatform != "Android") { return; }
			MessagingCenter.Unsubscribe<object>(this, "OptionDefaultAccout");
			if (!_isFirstInitData)
				MessagingCenter.Unsubscribe<object>(this, "MailAttachFirstInitData");
		}

		void InitBaseData()
		{
			// With an unchanged account the old rows stay visible while HandleAttach reloads. For
			// example, returning from another tab with account A skips the reset, but switching to
			// B retitles the page and clears the list.
			if (_defaultMailAccount == CurrentApp.DefaultAccountModel.MailAccount) { return; }
			_defaultMailAccount = CurrentApp.DefaultAccountModel.MailAccount;
			Title = AppResource.附件 + " ("+ _defaultMailAccount + ")";
			_tipLabel.Text = AppResource.正在加载数据;
			searchEntry.Placeholder = AppResource.搜索;
			// Clears the collection that may still be bound, so the previous account's rows vanish
			// before the reload.
			list.Clear();
		}

		void ChangeLangague()
		{
			// Refreshes only the texts of elements that are currently visible; hidden ones get
			// their text from InitBaseData or HandleAttach.
			_defaultMailAccount = CurrentApp.DefaultAccountModel.MailAccount;
			Title = AppResource.附件 + " (" + _defaultMailAccount + ")";
			if (_tipLabel.IsVisible)
			{
				_tipLabel.Text = AppResource.暂无数据;
			}
			if (searchEntry.IsVisible)
			{
				searchEntry.Placeholder = AppResource.搜索;
			}
		}

		void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			// The query is trimmed and lower-cased, then matched as a substring of the file name
			// or sender. For example, "  PDF" becomes "pdf" and matches "Report.PDF". The result
			// is a List snapshot; empty text rebinds the full list.
			if (!string.IsNullOrEmpty(searchEntry.Text))
			{
				var strSearch = searchEntry.Text.Trim().ToLowerInvariant();
				_listView.ItemsSource = list.Where((AttachmentListModel a) => a.FileName.ToLowerInvariant().Contains(strSearch)
				|| a.MailSender.ToLowerInvariant().Contains(strSearch)).ToList();
				return;
			}
			_listView.ItemsSource = list;
		}

		private void HandleAttach()
		{
			Task.Run(() =>
			{
				// Runs on the thread pool; records whose isDelete is -1 are left out.
				var mailAttachmentsSource = ViewModelHelper.ToViewModels(BusinessFactory.GetInstance<AttachmentListBLL>().GetListByAccount(_defaultMailAccount)
				.Where((AttachmentListInfo a) => a.isDelete != -1).ToList());
				if (mailAttachmentsSource == null || mailAttachmentsSource.Count == 0)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						_tipLabel.IsVisible = true;
						_tipLabel.Text = AppResource.暂无数据;
						//修复安卓从邮件列表添加附件时无法显示列表的问题
						searchEntry.IsVisible = false;
					});

					return;
				}
				// The new collection is built off the UI thread, but it is bound only inside the
				// main-thread callback.
				list = new ObservableCollection<AttachmentListModel>(mailAttachmentsSource);
				Device.BeginInvokeOnMainThread(() =>
				{
					_tipLabel.IsVisible = false;
					_listView.ItemsSource = list;
					searchEntry.IsVisible = true;
				});
			});
		}

		public void AddAttachment()
		{
			// The sheet passes the chosen option's text to OperateAttachment, which compares it
			// against the same resource strings.
			CustomAlertDialog.Instance.ShowSheetDialog(this, OperateAttachment
			    , AppResource.请选择, AppResource.取消, AppResource.删除, AppResource.查看附件, AppResource.查看所属邮件);
		}

		private async void OperateAttachment(string title)
		{
			//点击查看附件
			string path = "";
			// Lets the final dismiss be skipped so the malware warning stays on screen.
			bool malwareShown = false;
			if (title == AppResource.查看附件)
			{
				HUD.Instance.ShowProgress(AppResource.正在为您打开附件_请稍后, 0, false);
				await Task.Run(() =>
				{
					try
					{
						//每次点击查看附件，都删除temp文件夹下的内容
						FileOperate.DeleteFolder(FileOperate.GetCachePath("BraneNor/Temp"));

						if (MailAttachListmodel != null)
						{
							// Re-reads the full record by Id to get its bytes and scan state;
							// these are copied onto the tapped row for the scan below.
							var attachInfo = BusinessFactory.GetInstance<AttachmentListBLL>().Get(MailAttachListmodel.Id);
							MailAttachListmodel.Bytes = attachInfo.Bytes;
							MailAttachListmodel.IsScanning = attachInfo.IsScanning;
							var attachmentModel = new AttachmentModel
							{
								Size = attachInfo.FileSize,
								Bytes = attachInfo.Bytes,
								AbsolutePath = attachInfo.TempFullFilePath,
								AttachmentName = attachInfo.FileName,
								AttachmentExtension = attachInfo.ExtensionName
							};
							// C# string switch is case-sensitive, so only these exact lower-case
							// extensions take the MIME branches; anything else is scanned.
							switch (attachmentModel.AttachmentExtension)
							{
							//部分不安全的文件后缀名（p7m,mime,eml,p12,pfx等），必须进行解析内容，不能直接显示
							case "p7m":
							case "mime":
							case "eml":
								// These types are parsed from their bytes with MimeKit and handed
								// to the helper without a security scan.
								MimeEntity mimeEntity = MimeKit.MimeEntity.Load(new System.IO.MemoryStream(attachmentModel.Bytes), new System.Threading.CancellationToken());
								MailDetailHelper.ShowAttachment(attachmentModel, mimeEntity, this, MailAttachListmodel.Bytes, attachInfo.Account, false);
								break;
							case "p12":
							case "pfx":
								MimeEntity mimeEntityExt = MimeKit.MimeEntity.Load(new System.IO.MemoryStream(attachmentModel.Bytes), new System.Threading.CancellationToken());
								MailDetailHelper.ShowAttachment(attachmentModel, mimeEntityExt, this, attachmentModel.Bytes, attachInfo.Account, false);
								break;
							default:
								try
								{
									bool isScanningOk = false;
									// A stored IsScanning of 1 with IsSecured means the file
									// already passed a scan, so it opens without scanning again;
									// anything else triggers a scan first.
									if (MailAttachListmodel.IsScanning == 1 && attachInfo.IsSecured)
									{
										isScanningOk = true;
									}
									else
									{
										// Wraps the one attachment in a list for the scanner and
										// swaps the opening progress for the scanning progress.
										List<AttachmentModel> listWaitScanning = new List<AttachmentModel>();
										AttachmentModel onScanning = new AttachmentModel
										{
											Bytes = MailAttachListmodel.Bytes,
											AbsolutePath = MailAttachListmodel.TempFullFilePath,
											AttachmentName = MailAttachListmodel.FileName,
											AttachmentExtension = MailAttachListmodel.ExtensionName
										};
										HUD.Instance.Dismiss(false);
										listWaitScanning.Add(onScanning);
										HUD.Instance.ShowProgress(AppResource.正在为您扫描附件的安全性, 1, true);
										List<string> listMalware;
										// A false result means the scan itself failed and shows an
										// error. On true, the attachment counts as malware when
										// its file name appears in listMalware.
										if (SecurityScanHelper.ScanAttachments(_defaultMailAccount, listWaitScanning.Cast<AttachmentViewModel>().ToList(), out listMalware))
										{
											var bll = BusinessFactory.GetInstance<AttachmentListBLL>();
											var IsSecureMail = !listMalware.Contains(MailAttachListmodel.FileName);
											// The verdict is saved against this attachment's id,
											// so an infected file is scanned and refused again on
											// later taps.
											bll.UpdateSecuredFlagFoId(MailAttachListmodel.Id, MailAttachListmodel.FileName, IsSecureMail, 1);
											HUD.Instance.Dismiss(false);
											if (!IsSecureMail)
											{
												HUD.Instance.Show(AppResource.附件可能是恶意代码_建议删除此邮件_, true);
												malwareShown = true;
												return;
											}
											isScanningOk = true;
										}
										else
										{
											HUD.Instance.Dismiss(false);
											HUD.Instance.ShowError(AppResource.打开附件失败, false, 2);
											return;
										}
									}
									if (isScanningOk)
									{
										// Each view writes a fresh GUID-named file into the cache
										// folder; the extension "image" becomes ".jpg". For
										// example, "pdf" gives "<guid>.pdf".
										path = FileOperate.GetCachePath("BraneNor/Temp");
										FileOperate.DeleteFile(path);
										string fileName = "";
										if (attachmentModel.AttachmentExtension == "image")
										{
											fileName = Guid.NewGuid().ToString() + ".jpg";
										}
										else
										{
											fileName = Guid.NewGuid().ToString() + "." + attachmentModel.AttachmentExtension;
										}
										if (FileOperate.CreateFile(path, fileName, attachmentModel.Bytes))
										{
											// The path is set only after the write succeeds; a
											// failed write shows an error and returns instead.
											attachmentModel.AbsolutePath = path + "/" + fileName;
										}
										else
										{
											HUD.Instance.Dismiss(false);
											HUD.Instance.ShowError(AppResource.打开附件失败, false, 2);
											return;
										}
										MailDetailHelper.ShowAttachment(attachmentModel, null, this, null, attachInfo.Account, false);
									}
								}
								catch (Exception)
								{
									HUD.Instance.Dismiss(false);
									HUD.Instance.ShowError(AppResource.打开附件失败, false, 2);
									return;
								}
								break;
							}
						}
					}
					catch (Exception)
					{
					}

				});
				// Runs after the background task ends on every path except a malware warning,
				// including early returns and swallowed exceptions, so the progress HUD never stays on screen.
				if (!malwareShown)
				{
					HUD.Instance.Dismiss(false);
				}
			}
			else if (title == AppResource.查看所属邮件)
			{
				// A MailId of 0 is treated as having no owning mail.
				if (MailAttachListmodel != null && MailAttachListmodel.MailId != 0)
				{
					//跳转到邮件详情页
					if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(MailDetailPage))) { return; }
					PageNavigationHelper.PushAsync(new MailDetailPage(MailAttachListmodel.MailId), Navigation, true);
				}
				else
				{
					HUD.Instance.Show(AppResource.打开附件失败, false);
				}
			}
			else if (title == AppResource.删除)
			{
				// DeleteAttach is passed as the confirm callback and runs only if the user
				// confirms.
				CustomAlertDialog.Instance.ShowCustomDialog(this, DeleteAttach, null, AppResource.提示, AppResource.确定, AppResource.取消, AppResource.确定删除吗_, false);
			}
		}

		void DeleteAttach()
		{
			// Acts only if the tapped row is still in list by Id. The row is removed locally only
			// after the backend delete returns true. The removal shows on screen only while list
			// itself is bound, not during a search.
			if (MailAttachListmodel != null && list.Any((AttachmentListModel t) => t.Id == MailAttachListmodel.Id))
			{
				HUD.Instance.ShowProgress(AppResource.正在删除数据___, 0, false);
				//删除附件信息
				if (BusinessFactory.GetInstance<AttachmentListBLL>().DeleteAttrInfo(MailAttachListmodel.Id))
				{
					list.Remove(MailAttachListmodel);
				}
				HUD.Instance.Dismiss(false);
			}
		}
	}
}
