/*
 * Creates a new group or edits an existing one, keeping the group's members in one observable
 * collection that the list view shows and the add, delete and save handlers change. The
 * constructor either builds a fresh group whose only member is the current account, or loads the
 * stored members that are not deleted; InitPage then builds the name entry and the list. Only the
 * creator, or a caller that passes isAddMemberable, gets InitEditPage's Save and Cancel toolbar
 * items and the bottom bar for adding or deleting members. Saving runs in a group transaction that
 * either reconciles the stored group, members and group contact or inserts them all. A background
 * task then sends the change to the server and marks the records uploaded on success.
 */
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum.Mobile;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Branenor.Portable.Helper;
using Rentetra.Comm;
using Branenor.Portable.PKI;
using Rentetra.Helper;
using Branenor.Portable.Business;
using Rentetra.Renderers;
using Rentetra.Dependencies;
using Rentetra.SDK.Enum;
using System.Collections.ObjectModel;

namespace Rentetra.Views
{
	public class GroupEdit : ClearIOSBackButtonTitlePage
	{
		private ListView listview;
		/// <summary>
		/// Name entry; InitPage caps it at 64 characters and RemarkName_TextChanged cuts longer
		/// text back to that length.
		/// </summary>
		private EntryStack remarkName = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.群名称, ContactsFieldAdd.Enable, true);
		private BranenorGroupInfo _branenorGroupInfo;
		public ObservableCollection<BranenorGroupMemberModel> _branenorGroupMemberObCollection = new ObservableCollection<BranenorGroupMemberModel>();
		/// <summary>
		/// Rebuilt on every tap of the add bar and keyed by mail address, so the picker callback
		/// can find the row of a contact that was deselected.
		/// </summary>
		public Dictionary<string, BranenorGroupMemberModel> memberModelDict = new Dictionary<string, BranenorGroupMemberModel>();
		/// <summary>
		/// Empty for a new group. When the current account is not the creator, it is handed to the
		/// contact picker as its last argument.
		/// </summary>
		public List<string> GroupMemberEmailList = new List<string>();
		/// <summary>
		/// Set by the first Cancel click under _locToolBarkObj and never cleared, so later Cancel
		/// clicks do nothing.
		/// </summary>
		bool _isToolBarClicked;
		readonly object _locToolBarkObj = new object();
		/// <summary>
		/// True when the current account created the group; it gates row toggling, the delete
		/// button and the checkbox flags in ChangeCheckBoxVisible.
		/// </summary>
		readonly bool _isGreater;
		/// <summary>
		/// Timeout passed to the progress HUD while saving: 60000 ms is one minute.
		/// </summary>
		private int millisecondsTimeout = 60000;

		/// <summary>
		/// isAddMemberable lets a viewer who is not the creator still get the edit layout with the
		/// add bar.
		/// </summary>
		public GroupEdit(BranenorGroupInfo branenorGroupInfo, bool isAddMemberable = false)
		{
			// With no group passed in, the new group has version 0 and the current account as
			// creator, and that account is seeded as the only list row.
			if (branenorGroupInfo == null)
			{
				Title = AppResource.新建群;
				_branenorGroupInfo = new BranenorGroupInfo()
				{
					Id = Guid.NewGuid().ToString(),
					GroupCreateMailAccount = Comm.CurrentApp.DefaultAccountModel.MailAccount,
					GroupCreateTime = DateTime.Now,
					GroupVerSion = 0
				};//ID可以获取，因为群id 保存到服务器时并没有返回，所以此处生成的id  要与服务器的一致哦
				_branenorGroupMemberObCollection.Add(new BranenorGroupMemberModel()
				{
					ShowName = Comm.CurrentApp.DefaultAccountModel.NickName + "(" + Comm.CurrentApp.DefaultAccountModel.MailAccount + ")",
					NickName = Comm.CurrentApp.DefaultAccountModel.NickName,
					MailAddress = Comm.CurrentApp.DefaultAccountModel.MailAccount,
					MailGroupId = _branenorGroupInfo.Id,
					IsSelected = false,
					IsGroupCreater = true
				});
			}
			else
			{
				Title = Comm.CurrentApp.DefaultAccountModel.MailAccount;
				_branenorGroupInfo = branenorGroupInfo;
				// The stored rows include deleted members, so both the address list and the rows
				// built below filter on status.
				var members = Branenor.Portable.Business.BusinessFactory.GetInstance<BranenorGroupMemberBLL>().GetByGroupId(_branenorGroupInfo.Id);

				// Leaves out members whose status is -1; the save compares against it to decide
				// whether membership changed.
				GroupMemberEmailList = members.Where(a => a.Status != (int)Branenor.Portable.Common.Enum.ContactStatus.Deleted).Select(a => a.MailAddress).ToList();
				if (members != null && members.Count > 0)
				{
					members = members.Where(a => a.Status != (int)Branenor.Portable.Common.Enum.ContactStatus.Deleted).ToList();//线上群，成员时不用考虑已删除的
					foreach (var member in members)
					{
						BranenorGroupMemberModel memberModel = new BranenorGroupMemberModel(member);
						if (string.IsNullOrEmpty(memberModel.NickName))
						{
							memberModel.ShowName = memberModel.MailAddress;
						}
						else
						{
							memberModel.ShowName = memberModel.NickName + "(" + memberModel.MailAddress + ")";
						}
						memberModel.IsGroupCreater = memberModel.MailAddress == branenorGroupInfo.GroupCreateMailAccount;
						_branenorGroupMemberObCollection.Add(memberModel);
					}
				}
			}
			// Computed after both branches; for a new group it is always true, because the creator
			// was just set to the current account.
			_isGreater = _branenorGroupInfo.GroupCreateMailAccount == Comm.CurrentApp.DefaultAccountModel.MailAccount;
			// Runs before InitPage binds the list, so rows are already flagged when the cells are
			// first built.
			ChangeCheckBoxVisible();
			InitPage(isAddMemberable);
		}

		public void InitPage(bool isAddMemberable = false)
		{
			remarkName.Entry.MaxLength = 64;
			remarkName.Entry.Placeholder = AppResource.必填;
			remarkName.Entry.FontSize = 16;
			remarkName.TextChanged += RemarkName_TextChanged;
			// Rows are fixed at 35 units and drawn by BranenorGroupItemsCell; RecycleElement
			// reuses cells as the list scrolls.
			listview = new CommonListView(ListViewCachingStrategy.RecycleElement)
			{
				Margin = 0,
				RowHeight = 35,

				BackgroundColor = Color.White,
				SeparatorColor = Color.FromHex("#dbdbdb"),

				ItemTemplate = new DataTemplate(typeof(BranenorGroupItemsCell))
			};
			// Binding the ObservableCollection directly makes adds and removes from the handlers
			// show up in the list without a refresh.
			listview.ItemsSource = _branenorGroupMemberObCollection;
			
			if (_isGreater)
			{
				// Only the creator can toggle selection. Tapping their own row is ignored, so the
				// creator can never be checked for deletion.
				listview.ItemTapped += (s, e) => {
					var model = e.Item as BranenorGroupMemberModel;
					if (model == null || model.MailAddress == Comm.CurrentApp.DefaultAccountModel.MailAccount)
					{
						return;
					}

					model.IsSelected = !model.IsSelected;
					// Clearing the selection lets the same row be tapped again to toggle it back.
					listview.SelectedItem = null;
				};
			}
			
			// Same test as _isGreater, widened by isAddMemberable.
			if (_branenorGroupInfo.GroupCreateMailAccount == Comm.CurrentApp.DefaultAccountModel.MailAccount || isAddMemberable)
			{
				InitEditPage();
			}
			else
			{
				// Read-only layout: name and list only, with no toolbar and no add or delete bar.
				ScrollView contentLayout = new ScrollView() { Margin = 0, Padding = 0 };
				StackLayout layout = new StackLayout()
				{
					Padding = new Thickness(10, 5),
					Spacing = 0,
					BackgroundColor = Color.White,
					HorizontalOptions = LayoutOptions.Fill,
				};

				layout.Children.Add(remarkName);
				layout.Children.Add(listview);
				contentLayout.Content = layout;
				Content = contentLayout;
			}

			// The group name is set 200 ms later on the main thread. For a new group GroupName is
			// unset, so the entry starts empty; setting the text also runs the length check.
			Task.Delay(200).ContinueWith(t => { Device.BeginInvokeOnMainThread(() => { remarkName.Entry.Text = _branenorGroupInfo.GroupName; }); });
		}

		/// <summary>
		/// Truncates pasted or typed text over MaxLength. For example, 70 characters become the
		/// first 64. Setting Text raises the event again, and the second pass finds 64 and stops.
		/// </summary>
		void RemarkName_TextChanged(EntryStack arg1, object arg2, TextChangedEventArgs arg3)
		{
			var txtTemp = remarkName.Entry.Text;
			if (txtTemp != null)
			{
				if (txtTemp.Length > remarkName.Entry.MaxLength)
				{
					remarkName.Entry.Text = txtTemp.Substring(0, remarkName.Entry.MaxLength);
				}
			}
		}

		/// <summary>
		/// Kept as a field so the width constraint in the non-creator layout can resize it.
		/// </summary>
		StackLayout layoutAddAccount;
		public void InitEditPage()
		{
			ToolbarItem btnSaveNew = new ToolbarItem
			{
				Text = AppResource.保存,
				Order = ToolbarItemOrder.Primary,
			};

			ToolbarItem btnCancel = new ToolbarItem()
			{
				Text = AppResource.取消,
				Order = ToolbarItemOrder.Primary,
			};

			btnSaveNew.Clicked += ToolbarSaveNew_Clicked;
			// Only Cancel uses the click guard; Save is not gated by it.
			btnCancel.Clicked += (s, e) =>
			{
				lock (_locToolBarkObj)
				{
					if (_isToolBarClicked)
					{
						return;
					}
					_isToolBarClicked = true;
				}
				Navigation.PopAsync(true);
			};

			ToolbarItems.Add(btnSaveNew);
			ToolbarItems.Add(btnCancel);

			 // Bottom padding adds App.SafeBottom so the label clears the device's bottom inset.
			 layoutAddAccount = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				HeightRequest = 50,
				Padding = new Thickness(0, 5, 0, 5 + App.SafeBottom),
				Children = {
					new Image { Source = CommonHelper.GetImageSource ("adduser.png") ,HorizontalOptions = LayoutOptions.Center,WidthRequest=25,HeightRequest=25},
					new Label{ Text = AppResource.添加群成员, TextColor =Color.FromHex("#3bb777"), HorizontalOptions = LayoutOptions.Center,FontSize=14}
				}
			};
			layoutAddAccount.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					// Returns early when the helper reports that navigating to ContactMultiSelect
					// should not happen.
					if (!Helper.PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ContactMultiSelect)))
					{
						return;
					}
					// Collects the stored contacts of current members as the picker's
					// preselection. Members with no stored contact are left out, and the list is
					// non-null whenever the collection has rows.
					memberModelDict = new Dictionary<string, BranenorGroupMemberModel>();
					List<ContactInfo> contactsInfoList = null;
					if (_branenorGroupMemberObCollection.Count > 0)
					{
						foreach (var item in _branenorGroupMemberObCollection)
						{
							memberModelDict.Add(item.MailAddress, item);
							var storedContact = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(Comm.CurrentApp.DefaultAccountModel.MailAccount, item.MailAddress);
							if (contactsInfoList == null)
							{
								
								contactsInfoList = new List<ContactInfo>();
								
							}
							if (storedContact != null)
							{
								contactsInfoList.Add(storedContact);
							}
						}
					}

					// The creator passes null as the last argument; others pass the addresses
					// loaded when the page opened.
					var cs = new ContactMultiSelect(Comm.CurrentApp.DefaultAccountModel.MailAccount,contactsInfoList,false, _isGreater?null: GroupMemberEmailList);
					
						// Each picked contact is struck from the preselected list, so what is left
						// are members the user deselected. Example: members Self, B and C; picks B
						// and D. D is added and B is struck, leaving Self and C. Self is kept
						// because it is the current account, and C's row is removed.
						cs.OnSelectCompleted += (selectedContacts) =>
						{
							if (selectedContacts != null && selectedContacts.Count > 0)
							{
								foreach (var item in selectedContacts)
								{
									if (contactsInfoList != null && contactsInfoList.Count > 0)
									{
										var preselectedContact = contactsInfoList.FirstOrDefault(t => t.MailAddress == item.MailAddress && t.MailAccount == item.MailAccount);
										if (preselectedContact != null)
										{
											contactsInfoList.Remove(preselectedContact);
										}
									}
									// New rows are only for addresses not already shown; their
									// ShowName always uses the "Nick(address)" form, even for an
									// empty nickname.
									if (!memberModelDict.Keys.Contains(item.MailAddress))
									{
										_branenorGroupMemberObCollection.Add(new BranenorGroupMemberModel()
										{
											ShowName = item.NickName + "(" + item.MailAddress + ")",
											NickName = item.NickName,
											MailAddress = item.MailAddress,
											MailGroupId = _branenorGroupInfo.Id,
											IsSelected = false
										});
									}
								}
							}

							if (contactsInfoList != null && contactsInfoList.Count > 0)
							{
								foreach (var item in contactsInfoList)
								{
									if (Comm.CurrentApp.DefaultAccountModel.MailAccount != item.MailAddress)
									{
										//从root域的表中获取有争议，因为你在编辑群组的时候，用户自己可能退群了，但是你没有时间去删除群成员
										//从服务器获取时是最好的
										_branenorGroupMemberObCollection.Remove(memberModelDict[item.MailAddress]);
									}
								}
							}
							// Reapplies the hidden-checkbox flag to rows the picker just added.
							ChangeCheckBoxVisible();
						};
					Navigation.PushAsync(cs);
				})
			});

			// Content takes the full height less the 49 + SafeBottom bar placed beneath it.
			var content = new RelativeLayout()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};
			var contentLayout = new ScrollView() { Padding = new Thickness(0), Margin = new Thickness(0) };
			StackLayout layout = new StackLayout()
			{
				Padding = new Thickness(10, 5),
				Spacing = 0,
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.Fill,
			};

			layout.Children.Add(remarkName);
			layout.Children.Add(listview);
			contentLayout.Content = layout;
			if (_isGreater)
			{
				// Three columns: delete, a 0.5-wide separator, and add, with the outer two sharing
				// the remaining width equally.
				Grid grid = new Grid()
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions=LayoutOptions.End,
					BackgroundColor = Color.FromRgb (230, 233, 238),
					RowSpacing = 0,
					ColumnSpacing = 0
				};
				grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength( 1,GridUnitType.Star)});
				grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength( 0.5)});
				grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength( 1,GridUnitType.Star)});

				var layoutDelAccount = new StackLayout
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.End,
					Orientation = StackOrientation.Vertical,
					HeightRequest = 50,
					Spacing = 0,
					Padding = new Thickness(0, 5, 0, 5 + App.SafeBottom),
					Children = {
						new Image { Source = CommonHelper.GetImageSource ("deleted.png") ,HorizontalOptions = LayoutOptions.Center,WidthRequest=25,HeightRequest=25},
						new Label{ Text = AppResource.删除, TextColor =Color.FromHex("3bb777"), HorizontalOptions = LayoutOptions.Center,FontSize=14}
					}
				};
				layoutDelAccount.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(() =>
					{
						// Checked rows are gathered first and removed afterwards, because removing
						// from the ObservableCollection while enumerating it throws.
						Dictionary<string, BranenorGroupMemberModel> selectedMembers = new Dictionary<string, BranenorGroupMemberModel>();
						foreach (var item in _branenorGroupMemberObCollection)
						{
							if (item.IsSelected)
							{
								selectedMembers.Add(item.MailAddress,item);
							}
						}

						if (selectedMembers.Count > 0)
						{
							foreach (var item in selectedMembers)
							{
								_branenorGroupMemberObCollection.Remove(item.Value);
							}
						}
					})
				});

				var separator = new BoxView
				{
					WidthRequest = 0.5,
					Color = Color.FromRgb(203, 205, 210),
					HeightRequest = 55,
					Margin = new Thickness(0, 0, 0, App.SafeBottom)
				};

				grid.Children.Add(layoutDelAccount, 0, 0);
				grid.Children.Add(separator, 1, 0);
				grid.Children.Add(layoutAddAccount, 2, 0);

				content.Children.Add (contentLayout, Constraint.RelativeToParent (parent => parent.X),
					Constraint.RelativeToParent (parent => parent.Y), Constraint.RelativeToParent (parent => parent.Width),
					Constraint.RelativeToParent (parent => parent.Height - 49- App.SafeBottom));

				// The width constraint also sets each grid child to half the width minus 1 as a
				// side effect. A width of 360 gives each child 179.
				content.Children.Add (grid,Constraint.Constant(0),
					Constraint.RelativeToParent (parent => parent.Height - 49-App.SafeBottom),
					Constraint.RelativeToParent (parent => 
					{
						var width = parent.Width;
						var w = width/2;
						foreach(var item in grid.Children)
						{
							item.WidthRequest = w-1;
						}
						return width;
					}),
					Constraint.Constant (49+App.SafeBottom));


			}
			else
			{

				// Without the delete button, the add bar alone spans the full width with the grey
				// bar colour.
				content.Children.Add (contentLayout, Constraint.RelativeToParent (parent => parent.X), Constraint.RelativeToParent (parent => parent.Y),
					Constraint.RelativeToParent (parent => parent.Width), Constraint.RelativeToParent (parent => parent.Height - 49- App.SafeBottom));

				content.Children.Add (layoutAddAccount, Constraint.Constant(0), Constraint.RelativeToParent (parent => parent.Height - 49- App.SafeBottom),
					Constraint.RelativeToParent (parent => 
					{
						var width = parent.Width;
						layoutAddAccount.WidthRequest = width;
						return width;
					}), Constraint.Constant (49+App.SafeBottom));
				layoutAddAccount.BackgroundColor = Color.FromRgb (230, 233, 238);
			}

			Content = content;
		}


		/// <summary>
		/// Checks run in order: empty name, over 128 characters, an '@' in the name, then fewer
		/// than 3 members. The current account counts, so a creator with one other member is
		/// rejected.
		/// </summary>
		void ToolbarSaveNew_Clicked(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(remarkName.Entry.Text))
			{
				HUD.Instance.Show(AppResource.群名称不能为空, false);
				return;
			}
			if(remarkName.Entry.Text.Length >128)
			{
				HUD.Instance.Show(AppResource.群名称长度超过限制, false);
				return;
			}
			if (remarkName.Entry.Text.Contains("@"))
			{
				HUD.Instance.Show(AppResource.群名称不能包含 + " '@'",false);
				return;
			}

			if (_branenorGroupMemberObCollection.Count < 3)
			{
				HUD.Instance.Show(AppResource.最少有3个群成员, false);
				return;
			}

			var bllContact = Branenor.Portable.Business.BusinessFactory.GetInstance<ContactBLL>();
			var bllBranenorGroup = Branenor.Portable.Business.BusinessFactory.GetInstance<BranenorGroupBLL>();
			var bllBranenorGroupMember = Branenor.Portable.Business.BusinessFactory.GetInstance<BranenorGroupMemberBLL>();
			// The HUD stays up while Transaction runs; saved is its result and decides between
			// leaving the page and showing the failure message.
			HUD.Instance.ShowProgress(AppResource.正在保存, millisecondsTimeout, false);
			var saved = bllBranenorGroup.Transaction(() =>
			    {
				    // A stored row with this id means update; a newly built group has none and
				    // takes the create branch.
				    var tempBranenorGroup = bllBranenorGroup.GetById(_branenorGroupInfo.Id);
				    if (tempBranenorGroup != null)
				    {
					    bool isModifyGroup = false;//群组是否被更改了名称

					    bool isModifyMember = false;//群组成员是否有更改
					    // The group's own contact entry, looked up under the current account and
					    // the group id.
					    var contact = bllContact.GetByGroupId(Comm.CurrentApp.DefaultAccountModel.MailAccount, tempBranenorGroup.Id);

					    // Compared after trimming, while the emptiness check above used the
					    // untrimmed text.
					    var tempGroupName = remarkName.Entry.Text.Trim();
					    if (tempBranenorGroup.GroupName != tempGroupName)
					    {
						    tempBranenorGroup.GroupName = tempGroupName;
						    isModifyGroup = true;
					    }

					    List<BranenorGroupMemberInfo> groupMemberInfoList = new List<BranenorGroupMemberInfo>();
						foreach(var item in _branenorGroupMemberObCollection)
						{
							groupMemberInfoList.Add(item.ToGroupMemberInfo());
						}

					    List<string> tempContactEmailList = groupMemberInfoList.Select(a => a.MailAddress).ToList();

					    // Compares address sets from the larger side. Old [A,B,C] with new [A,B,D]
					    // has equal counts, so old except new is {C} and membership changed. New
					    // [A,B,C,D] gives new except old {D}.
					    if (tempContactEmailList.Count > GroupMemberEmailList.Count())
					    {
						    if (tempContactEmailList.Except(GroupMemberEmailList).Count() > 0)
						    {
							    isModifyMember = true;
						    }
					    }
					    else
					    {
						    if (GroupMemberEmailList.Except(tempContactEmailList).Count() > 0)
						    {
							    isModifyMember = true;
						    }
					    }

					    //群信息编辑是否有改变
					    if (isModifyGroup | isModifyMember)
					    {
						    tempBranenorGroup.GroupVerSion += 1;
							if (contact != null)
							{
								// The group contact's address and nickname both hold the group
								// name, its pinyin fields are upper-cased, and ServerData is the
								// SHA-256 of that name.
								contact.MailAddress = tempGroupName;
								contact.NickName = tempGroupName;
								contact.NamePinYin = HanziToPinyinHelper.GetPinyin(tempGroupName).ToUpperInvariant();
								contact.NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(tempGroupName).ToUpperInvariant();
								contact.NameFirstLetter =HanziToPinyinHelper.GetFirstPinyin(tempGroupName).ToUpperInvariant();
								contact.IsModify = true;
								contact.ServerData = PKIHelper.ComputeHash(contact.MailAddress, "sha_256");
								bllContact.Update(contact, true);
							}

							bllBranenorGroup.Update(tempBranenorGroup, true);
					    }

					    List<BranenorGroupMemberInfo> listMemberChange = new List<BranenorGroupMemberInfo>();

					    if (isModifyMember)
					    {
						    // Stored rows include deleted members, so an address that comes back
						    // revives its old row instead of adding a duplicate.
						    var allMembers = bllBranenorGroupMember.GetByGroupId(_branenorGroupInfo.Id);
						    foreach (var item in groupMemberInfoList)
						    {
							    var storedMember = allMembers.FirstOrDefault(a => a.MailAddress == item.MailAddress);
							    if (storedMember != null)
							    {
								    // A nickname change or a revived deleted member marks the row
								    // NOT_UPLOADED and queues it in listMemberChange for the
								    // server.
								    if (storedMember.NickName != item.NickName | storedMember.Status == (int)Branenor.Portable.Common.Enum.ContactStatus.Deleted)
								    {
									    storedMember.NickName = item.NickName;
									    storedMember.IsUpload = (int)Branenor.Portable.Common.Enum.IsUploadEnum.NOT_UPLOADED;
									    storedMember.Status = storedMember.Status == (int)Branenor.Portable.Common.Enum.ContactStatus.Deleted ? (int)Branenor.Portable.Common.Enum.BranenorGroupAllowStatus.ALLOW : storedMember.Status;
									    bllBranenorGroupMember.Update(storedMember, false);
									    listMemberChange.Add(storedMember);
								    }
							    }

							    // An address with no stored row at all is inserted as a new member
							    // and queued.
							    if (storedMember == null)
							    {
								    BranenorGroupMemberInfo add = new BranenorGroupMemberInfo()
								    {
									    MailGroupId = _branenorGroupInfo.Id,
									    NickName = item.NickName,
									    MailAddress = item.MailAddress,
										//如果添加的群成员是群创建者，服务器会拿来验证是不是有权限增删群成员（目前好象是依照groupInfo中的groupcreater，群成员表中的群创建者这里注释，状态设为未删除也没有用）
									    Status =item.MailAddress==_branenorGroupInfo.GroupCreateMailAccount?0:1,
								    };
								    bllBranenorGroupMember.Add(add, false);
								    listMemberChange.Add(add);
							    }
						    }

						    // Deletes are stored members not in the new list and not already
						    // deleted. Each one's contact is marked deleted and hidden, and its
						    // member row is marked deleted and NOT_UPLOADED.
						    var deletes = allMembers.Where(a => !groupMemberInfoList.Select(t => t.MailAddress).Contains(a.MailAddress) && !(a.Status == (int)Branenor.Portable.Common.Enum.ContactStatus.Deleted)).ToList();
						    if (deletes.Count > 0)
						    {
							    listMemberChange.AddRange(deletes);
							    foreach (var item in deletes)
							    {
								    var ci = bllContact.GetByGroupId(item.MailAddress, item.MailGroupId);
								    if (ci != null)
								    {
									    ci.Status = (int)Branenor.Portable.Common.Enum.ContactStatus.Deleted;
									    ci.IsDisplay = false;
									    bllContact.Update(ci, false);
								    }

								    if (item.Status != (int)Branenor.Portable.Common.Enum.ContactStatus.Deleted)
								    {
									    item.Status = (int)Branenor.Portable.Common.Enum.ContactStatus.Deleted;
									    item.IsUpload = (int)Branenor.Portable.Common.Enum.IsUploadEnum.NOT_UPLOADED;
									    bllBranenorGroupMember.Update(item, false);
								    }
							    }
						    }
					    }

					    // Runs after the local writes. On server success, the contact is marked
					    // downloaded and no longer modified, and every queued member becomes
					    // UPLOADED. On failure, the local rows keep their NOT_UPLOADED state.
					    Task.Run(() =>
					    {
						    ContactServiceHelper _chelper = new ContactServiceHelper();
						    if (_chelper.GroupModify(contact.MailAccount, GroupModifyType.ModifyAll, contact, tempBranenorGroup, listMemberChange))
						    {
							    contact.IsDownload = true;
							    contact.IsModify = false;
							    bllContact.Update(contact, false);
							    if (listMemberChange != null && listMemberChange.Count > 0)
							    {
								    foreach (var item in listMemberChange)
								    {
									    item.IsUpload = (int)Branenor.Portable.Common.Enum.IsUploadEnum.UPLOADED;
									    bllBranenorGroupMember.Update(item, false);
								    }
							    }
						    }
					    });
				    }
				    else
				    {
						// Create path: the group is stored as a contact of type Group whose
						// address and nickname are the group name, linked through RelationId to
						// the group id.
						ContactInfo _contactInfo = new ContactInfo();
					    var txtVal = remarkName.Entry.Text.Trim ();	
					    _contactInfo.NickName = txtVal;
					    _contactInfo.MailAddress = txtVal;;
					    _contactInfo.MailAccount = Comm.CurrentApp.DefaultAccountModel.MailAccount;
					    _contactInfo.NamePinYin = HanziToPinyinHelper.GetPinyin(txtVal).ToUpperInvariant();
					    _contactInfo.NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(txtVal).ToUpperInvariant();
					    _contactInfo.NameFirstLetter =HanziToPinyinHelper.GetFirstPinyin(txtVal).ToUpperInvariant();
					    _contactInfo.RelationId = _branenorGroupInfo.Id;
					    _contactInfo.IsModify = true;
					    _contactInfo.Status = (int)Branenor.Portable.Common.Enum.BranenorGroupAllowStatus.ALLOW;
					    _contactInfo.Type = (int)Branenor.Portable.Common.Enum.ContactType.Group;
					    _contactInfo.IsDisplay = true;
					    _contactInfo.ServerData = PKIHelper.ComputeHash(_contactInfo.MailAddress, "sha_256");

					    List<BranenorGroupMemberInfo> groupMemberInfoList = new List<BranenorGroupMemberInfo>();
					    foreach(var item in _branenorGroupMemberObCollection)
					    {
						    var memberInfo = item.ToGroupMemberInfo ();
							// The current account's own member row gets status 0, the same value
							// the update path gives the creator.
							if (memberInfo.MailAddress == Comm.CurrentApp.DefaultAccountModel.MailAccount)
							{
								memberInfo.Status = 0;
							}
						    groupMemberInfoList.Add(memberInfo);
					    }


					    // Order of inserts: the group contact, then the group at version 1, then
					    // all members, before the Create request is sent in the background.
					    bllContact.SaveContactsInfo(_contactInfo, Comm.CurrentApp.DefaultAccountModel.MailAccount, _contactInfo.RelationId, true);

					    _branenorGroupInfo.GroupName = txtVal;
					    _branenorGroupInfo.GroupVerSion = 1;
					    bllBranenorGroup.Add(_branenorGroupInfo, true);

					    bllBranenorGroupMember.AddAll(groupMemberInfoList, true);

						Task.Run(() =>
						{
							ContactServiceHelper _chelper = new ContactServiceHelper();
							if (_chelper.GroupModify(_contactInfo.MailAccount, GroupModifyType.Create, _contactInfo, _branenorGroupInfo, groupMemberInfoList))
							{
								_contactInfo.IsDownload = true;
								_contactInfo.IsModify = false;
								bllContact.Update(_contactInfo, false);
								if (groupMemberInfoList != null && groupMemberInfoList.Count > 0)
								{
									foreach (var item in groupMemberInfoList)
									{
										item.IsUpload = (int)Branenor.Portable.Common.Enum.IsUploadEnum.UPLOADED;
										bllBranenorGroupMember.Update(item, false);
									}
								}
							}
						});
				   
				}
			});

			// Dismissed as soon as the transaction returns, without waiting for the background
			// server call.
			HUD.Instance.Dismiss(false);

			if (saved)
			{
				Navigation.PopAsync();
			}
			else
			{
				HUD.Instance.Show(AppResource.保存失败, false);
			}
		}

		/// <summary>
		/// When the viewer is not the creator, every row is flagged as creator, which the inline
		/// comment says hides its checkbox. For the creator, the flags set when the rows were built
		/// stay as they are.
		/// </summary>
		private void ChangeCheckBoxVisible()
		{
			if (!_isGreater)
			{//当前不是群的创建人，则全部置为true，将checkbox隐藏
				foreach(var item in _branenorGroupMemberObCollection)
				{
					item.IsGroupCreater = true;
				}
			}
		}
	}
}
