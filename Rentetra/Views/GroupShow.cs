using System;
using System.Collections.Generic;
using Rentetra.SDK.Enum;
using Rentetra.Helper;
using System.Collections.ObjectModel;
using Rentetra.Dependencies;
using Xamarin.Forms;
using Branenor.Portable.Res;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Rentetra.Renderers;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Branenor.Portable.Helper;
using System.Linq;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;

namespace Rentetra.Views
{
	public class GroupShow :ClearIOSBackButtonTitlePage
    {
        private Label groupNameLbl;
        private Label groupCreaterNickNameLbl;

        private BranenorGroupInfo _branenorGroupInfo = null;
        private BranenorGroupBLL bllBranenorGroup;
        private ContactBLL bllContact;
        private BranenorGroupMemberBLL bllMember;
        private CertPublicKeyBLL bllCertPublicKey;

        private ListView listView;
        public ObservableCollection<BranenorGroupMemberModel> _branenorGroupMemberObCollection;

        private bool _isCilckDelete = false;

        public GroupShow(BranenorGroupInfo branenorGroupInfo, bool isShowEdit = false, string contactString = null)
        {
            this.bllBranenorGroup = BusinessFactory.GetInstance<BranenorGroupBLL>();
            this.bllContact = BusinessFactory.GetInstance<ContactBLL>();
            this.bllMember = BusinessFactory.GetInstance<BranenorGroupMemberBLL>();
            bllCertPublicKey = BusinessFactory.GetInstance<CertPublicKeyBLL>();
            _branenorGroupMemberObCollection = new ObservableCollection<BranenorGroupMemberModel>();
            // With no group the page stays empty. InitPage is not called because it reads the
            // group's fields.
            if (branenorGroupInfo == null)
                return;
            this.Title = branenorGroupInfo.GroupName ?? string.Empty;
            _branenorGroupInfo = branenorGroupInfo;
            // The stored record is preferred over the passed-in one, so the page shows the latest
            // saved state.
            BranenorGroupInfo existModel = this.bllBranenorGroup.GetById(branenorGroupInfo.Id);
            if (existModel != null)
            {
                _branenorGroupInfo = existModel;
                //交换机制：有创建新群邀请，点击群管理，设置为已读
                if (existModel.Status == 1)
                {
                    // Opening the page marks a new-group invite as read. Status 1 is cleared to 0
                    // and saved.
                    existModel.Status = 0;
                    this.bllBranenorGroup.Update(existModel, true);
                }
            }
            InitPage(isShowEdit, contactString);
        }

        public void InitPage(bool isShowEdit, string contactString)
        {
            string groupCreateMailAccount = _branenorGroupInfo.GroupCreateMailAccount;
            // Ownership is decided by comparing the creator address with the default account's
            // address exactly, so case matters.
            bool isMyCreate = (groupCreateMailAccount == CurrentApp.DefaultAccountModel.MailAccount);
            ContactInfo contactMod = null;
            //群信息
            if (_branenorGroupInfo != null)
                contactMod = this.bllContact.GetByGroupId(CurrentApp.DefaultAccountModel.MailAccount, _branenorGroupInfo.Id);
            // The edit item shows for the owner of a group that has not been deleted (Status -1),
            // or whenever the caller asks for it through isShowEdit.
            if (((groupCreateMailAccount == CurrentApp.DefaultAccountModel.MailAccount)
                && ((contactMod == null) || (contactMod.Status != (int)ContactStatus.Deleted))) || isShowEdit)
            {
                ToolbarItem edit = new ToolbarItem()
                {
                    Text = AppResource.编辑,
                    Icon = "edit_contact.png",
                    Order = ToolbarItemOrder.Primary,
                };
                edit.Clicked += ToolbarEdit_Clicked;
                ToolbarItems.Add(edit);
            }

            ImageCircle img = new ImageCircle()
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill,
                Margin = new Thickness(0, 15, 0, 0),
                Source = CommonHelper.GetImageSource("group_icon.png"),
                BackgroundColor = Color.FromHex("ECF2EE")
            };
            //group name label
            groupNameLbl = new Label
            {
                Text = _branenorGroupInfo.GroupName,
                MinimumHeightRequest = 40,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap
            };

            var headerLayout = new StackLayout
            {
                MinimumHeightRequest = 100,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex("ECF2EE"),
                Children = { img, groupNameLbl }
            };

            //群主：xxx
            this.groupCreaterNickNameLbl = new Label
            {
                Text = (AppResource.群主 + ": "),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                MinimumHeightRequest = 40,
                Margin=new Thickness(8,5),
            };

            // ListView
            this.listView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(8, 0, 8, 0),
                RowHeight = 35,
                BackgroundColor = Color.White,
                ItemTemplate = new DataTemplate(typeof(Controls.BranenorGroupShowCell)),
                SeparatorColor = Color.FromHex("#dbdbdb"),

            };

            listView.ItemsSource = _branenorGroupMemberObCollection;
            listView.ItemTapped += ListView_ItemTapped;

            //添加按钮
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0
            };
            var btnWrite = new Button()
            {
                Text = AppResource.发送邮件,
                BackgroundColor = Color.FromHex("#3bb777"),
                BorderRadius =
                    (Device.RuntimePlatform == Device.Android) ? 25 : 20,
                Margin = new Thickness(20, 0, 20, 10),
                BorderColor = Color.FromHex("#3bb777"),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
            };
            btnWrite.Clicked += (sender, args) =>
            {
                // The group is addressed by its name and linked through RelationId, so the mail
                // page can expand it into its members.
                ContactInfo contact = new ContactInfo()
                {
                    MailAddress = _branenorGroupInfo.GroupName,
                    NickName = _branenorGroupInfo.GroupName,
                    Type = (int)MailAddressTypeEnum.GROUP,
                    RelationId = _branenorGroupInfo.Id
                };

                // Navigation only happens if the check allows it, so repeated taps do not stack
                // several mail pages.
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage)))
                    Navigation.PushAsync(new WriteEmailPage(contact));
            };
            // A contact Status of -1 (deleted group) hides writing. A missing contact row still
            // lets the user write.
            if ((contactMod == null) || contactMod.Status != (int)ContactStatus.Deleted)
                layout.Children.Add(btnWrite);

            //我创建的群
            if (isMyCreate)
            {
                if (contactMod == null || contactMod.Status != (int)ContactStatus.Deleted)
                {
                    var btnDeleteGroup = new Button()
                    {
                        Text = AppResource.删除群,
                        BackgroundColor = Color.FromHex("#DC5C5B"),
                        BorderRadius =
                            (Device.RuntimePlatform == Device.Android) ? 25 : 20,
                        BorderColor = Color.FromHex("#DC5C5B"),
                        Margin = new Thickness(20, 0, 20, 10),
                        TextColor = Color.White,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                    };
                    btnDeleteGroup.Clicked += BtnDeleteGroup_Clicked;
                    layout.Children.Add(btnDeleteGroup);
                }
            }

            //不是我创建的群
            if (!isMyCreate)
            {
                if (contactMod == null || contactMod.Status != (int)ContactStatus.Deleted)
                {
                    //退出群
                    var exitGroupBtn = new Button()
                    {
                        Text = AppResource.退出群,
                        BackgroundColor = Color.FromHex("#DC5C5B"),
                        BorderRadius =
                            (Device.RuntimePlatform == Device.Android) ? 25 : 20,
                        BorderColor = Color.FromHex("#DC5C5B"),
                        Margin = new Thickness(20, 0, 20, 10),
                        TextColor = Color.White,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                    };
                    exitGroupBtn.Clicked += BtnExitGroup_Clicked;
                    layout.Children.Add(exitGroupBtn);
                }
            }

            //加入他人创建的群
            if (_branenorGroupInfo != null && contactMod != null && contactMod.Type == (int)MailAddressTypeEnum.GROUP && contactMod.Status == (int)BranenorGroupAllowStatus.INVITE)
            {
                // An open invite replaces all buttons built above with accept and decline, so an
                // invited user cannot write to, delete or leave the group before answering.
                layout.Children.Clear();
                var joinBtn = new Button()
                {
                    Text = AppResource.同意,
                    BackgroundColor = Color.FromHex("#3bb777"),
                    BorderRadius =
                        (Device.RuntimePlatform == Device.Android) ? 25 : 20,
                    Margin = new Thickness(20, 0, 20, 10),
                    BorderColor = Color.FromHex("#3bb777"),
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                };
                joinBtn.Clicked += (s, e) =>
                {
                    // Accepting makes the group visible again and flags it as locally modified and
                    // not yet downloaded, so the background sync knows it still has to be sent.
                    contactMod.Status = (int)BranenorGroupAllowStatus.ALLOW;
                    contactMod.IsModify = true;
                    contactMod.IsDisplay = true;
                    contactMod.IsDownload = false;
                    bllContact.Update(contactMod, false);
                    // The member row is looked up by group id and this account's address. It may
                    // be missing, and in that case only the contact row changes.
                    BranenorGroupMemberInfo member = bllMember.GetByEmail(contactMod.RelationId, contactMod.MailAccount);
                    if (member != null)
                    {
                        member.Status = (int)BranenorGroupAllowStatus.ALLOW;
                        member.IsUpload = (int)IsUploadEnum.NOT_UPLOADED;
                        bllMember.Update(member, false);
                    }
                    // The server sync runs off the UI thread and the page pops at once, so the
                    // local rows are already marked as joined and flagged for upload; only a
                    // successful call clears IsModify and sets IsDownload and UPLOADED, so a
                    // failed call leaves them pending for a later sync.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        ContactServiceHelper contactHelper = new ContactServiceHelper();
                        bool isSuccess = contactHelper.GroupAction(contactMod.MailAccount, contactMod.RelationId, GroupModifyType.JOIN);
                        if (isSuccess)
                        {
                            contactMod.IsDownload = true;
                            contactMod.IsModify = false;
                            bllContact.Update(contactMod, false);
                            member.IsUpload = (int)IsUploadEnum.UPLOADED;
                            bllMember.Update(member, false);
                        }
                    });

                    Navigation.PopAsync();
                };
                layout.Children.Add(joinBtn);

                var refuseBtn = new Button()
                {
                    Text = AppResource.拒绝,
                    BackgroundColor = Color.FromHex("#DC5C5B"),
                    BorderRadius =
                        (Device.RuntimePlatform == Device.Android) ? 25 : 20,
                    BorderColor = Color.FromHex("#DC5C5B"),
                    Margin = new Thickness(20, 0, 20, 10),
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                };
                refuseBtn.Clicked += (s, e) =>
                {
                    contactMod.Status = (int)BranenorGroupAllowStatus.REFUSE;
                    contactMod.IsModify = true;
                    contactMod.IsDisplay = false;
                    contactMod.IsDownload = false;
                    bllContact.Update(contactMod, false);
                    BranenorGroupMemberInfo member = bllMember.GetByEmail(contactMod.RelationId, contactMod.MailAccount);
                    if (member != null)
                    {
                        member.Status = (int)BranenorGroupAllowStatus.REFUSE;
                        member.IsUpload = (int)IsUploadEnum.NOT_UPLOADED;
                        bllMember.Update(member, false);
                    }
                    // Declining is sent to the server as a QUIT action. The local rows were
                    // already set to REFUSE and hidden before this runs, so the group disappears
                    // from the list even if the call fails.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        ContactServiceHelper contactHelper = new ContactServiceHelper();
                        bool isSuccess = contactHelper.GroupAction(contactMod.MailAccount, contactMod.RelationId, GroupModifyType.QUIT);
                        if (isSuccess)
                        {
                            contactMod.IsDownload = true;
                            contactMod.IsModify = false;
                            bllContact.Update(contactMod, false);
                            member.IsUpload = (int)IsUploadEnum.UPLOADED;
                            bllMember.Update(member, false);
                        }
                    });

                    Navigation.PopAsync();
                };
                layout.Children.Add(refuseBtn);
            }

            //页面布局
            var all = new StackLayout()
            {
                Padding = new Thickness(0, 0),
                Spacing = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                Children = {
                    headerLayout,
                    groupCreaterNickNameLbl,
                    listView,
                    layout
                }
            };

            Content = all;

            //如果是确定加入群的话，不只显示同意的群成员，所有发起方写的群成员
            List<BranenorGroupMemberInfo> members = new List<BranenorGroupMemberInfo>();
            // When a recipient string is given, the list shows every address named there, not only
            // members who accepted. Refused members are still left out. Entries are separated by
            // ';' and may be quoted or written as "name <address>".
            if (!string.IsNullOrEmpty(contactString))
            {
                List<string> toMailAddressList = contactString.Trim(';').Split(';').ToList();
                List<string> toEmails = new List<string>();

                foreach (string toMailAddress in toMailAddressList)
                {
                    string fromName = string.Empty;
                    string fromEmail = string.Empty;
                    // A bare address is used as it is after removing quotes and spaces. Anything
                    // else is parsed into a name and an address, and entries without an address
                    // are skipped.
                    if (StringFormatHelper.IsEmailAddress(toMailAddress.Replace("\"", "").Trim()))
                        fromEmail = toMailAddress.Replace("\"", "").Trim();
                    else
                        StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail(toMailAddress, ref fromName, ref fromEmail);
                    if (!string.IsNullOrEmpty(fromEmail))
                        toEmails.Add(fromEmail);
                }

                var allMembers = bllMember.GetByGroupId(_branenorGroupInfo.Id);
                allMembers = allMembers.Where(a => a.Status != (int)BranenorGroupAllowStatus.REFUSE).ToList();
                // If no entry holds a valid address, members stays empty and the count shows (0).
                if (toEmails.Count > 0)
                    members = allMembers.Where(a => toEmails.Contains(a.MailAddress)).ToList();
            }
            else
            {
                // Without a recipient string, the members are loaded through MailHelper for this
                // account and group.
                members = MailHelper.GetGroupMembers(CurrentApp.DefaultAccountModel.MailAccount, _branenorGroupInfo.Id, false);
            }

            var allMembers1 = bllMember.GetByGroupId(_branenorGroupInfo.Id);

            string _groupCreaterNick = string.Empty;
            // The owner sees their own nickname from the account settings. Other users take the
            // owner's name from the member list and fall back to the bare creator address.
            if (isMyCreate)
            {
                if (string.IsNullOrEmpty(CurrentApp.DefaultAccountModel.NickName))
                    _groupCreaterNick = groupCreateMailAccount;
                else
                    _groupCreaterNick = CurrentApp.DefaultAccountModel.NickName + " (" + groupCreateMailAccount + ")";
            }
            else
            {
                if (members != null && members.Count > 0)
                {
                    var model = members.FirstOrDefault(t => t.MailAddress == groupCreateMailAccount);
                    if (model != null)
                    {
                        if (string.IsNullOrEmpty(model.NickName))
                            _groupCreaterNick = model.MailAddress;
                        else
                            _groupCreaterNick = model.NickName + "(" + model.MailAddress + ")";
                    }
                    else
                        _groupCreaterNick = groupCreateMailAccount;
                }
                else
                    _groupCreaterNick = groupCreateMailAccount;
            }

            if (members != null && members.Count > 0)
            {
                foreach (var model in members)
                {
                    BranenorGroupMemberModel listModel = new BranenorGroupMemberModel(model);
                    if (string.IsNullOrEmpty(listModel.NickName))
                        listModel.ShowName = listModel.MailAddress;
                    else
                    {
                        if (listModel.Status == (int)BranenorGroupAllowStatus.INVITE)
                            listModel.ShowName = listModel.NickName + "(" + listModel.MailAddress + ")";
                        else
                            listModel.ShowName = listModel.NickName + "(" + listModel.MailAddress + ")";
                    }
                    // Loads the number of stored public certificates for the member, for display
                    // in the cell.
                    listModel.CertNum = bllCertPublicKey.GetCertPublicKeyCount(listModel.MailAddress);
                    _branenorGroupMemberObCollection.Add(listModel);
                }
            }

            // The member count is added to the group name, e.g. a group named Team with 3 members
            // shows "Team(3)".
            groupNameLbl.Text = groupNameLbl.Text + "(" + members.Count.ToString() + ")";
            if (!string.IsNullOrEmpty(_groupCreaterNick))
                groupCreaterNickNameLbl.Text = groupCreaterNickNameLbl.Text + " " + _groupCreaterNick;
        }

        void BtnExitGroup_Clicked(object sender, EventArgs e)
        {
            ContactInfo contactMod = this.bllContact.GetByGroupId(CurrentApp.DefaultAccountModel.MailAccount, _branenorGroupInfo.Id);
            contactMod.Status = (int)BranenorGroupAllowStatus.REFUSE;
            contactMod.IsModify = true;
            contactMod.IsDisplay = false;
            contactMod.IsDownload = false;
            bllContact.Update(contactMod, false);
            BranenorGroupMemberInfo member = bllMember.GetByEmail(contactMod.RelationId, contactMod.MailAccount);
            if (member != null)
            {
                member.Status = (int)BranenorGroupAllowStatus.REFUSE;
                member.IsUpload = (int)IsUploadEnum.NOT_UPLOADED;
                bllMember.Update(member, false);
            }
            // Same pattern as declining an invite: local state is written first, and only a
            // successful QUIT call marks the contact and member as synced. The page pops without
            // waiting for the result.
            System.Threading.Tasks.Task.Run(() =>
            {
                ContactServiceHelper contactHelper = new ContactServiceHelper();
                bool isSuccess = contactHelper.GroupAction(contactMod.MailAccount, contactMod.RelationId, GroupModifyType.QUIT);
                if (isSuccess)
                {
                    contactMod.IsDownload = true;
                    contactMod.IsModify = false;
                    bllContact.Update(contactMod, false);
                    member.IsUpload = (int)IsUploadEnum.UPLOADED;
                    bllMember.Update(member, false);
                }
            });

            Navigation.PopAsync();
        }

        private async void ToolbarEdit_Clicked(object sender, EventArgs e)
        {
            // The edit page is put under this one and this page is popped, so the edit page
            // replaces it without a push animation and Back does not return here.
            GroupEdit groupEdit = new GroupEdit(_branenorGroupInfo, true);
            //添加到前面，弹出，这个过程没有动画
            Navigation.InsertPageBefore(groupEdit, this);
            //出栈，显示添加的群编辑页面
            await Navigation.PopAsync();
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            BranenorGroupMemberModel groupContactModel = e.Item as BranenorGroupMemberModel;
            if (groupContactModel == null)
                return;
            // The "(address)" suffix is removed from the nickname before writing. This changes the
            // list item itself, so its nickname stays without the suffix afterwards.
            if (!string.IsNullOrEmpty(groupContactModel.NickName) && groupContactModel.NickName != groupContactModel.MailAddress)
                groupContactModel.NickName = groupContactModel.NickName.Replace("(" + groupContactModel.MailAddress + ")", string.Empty);
            ContactInfo contactMod = new ContactInfo()
            {
                MailAddress = groupContactModel.MailAddress,
                NickName = groupContactModel.NickName
            };

            if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage)))
            {
                WriteEmailPage writeEmailPage = new WriteEmailPage(contactMod);
                Navigation.PushAsync(writeEmailPage);
            }

            //取消选中
            listView.SelectedItem = null;
        }

        private void BtnDeleteGroup_Clicked(object sender, EventArgs e)
        {
            // Guards against double taps. The flag is cleared when the dialog is cancelled, and it
            // is never cleared after a confirmed delete because the page closes.
            if (_isCilckDelete)
                return;

            _isCilckDelete = true;
            CustomAlertDialog.Instance.ShowCustomDialog(this, DeleteGroup, () =>
            {
                _isCilckDelete = false;
            }, AppResource.提示, AppResource.是, AppResource.否, AppResource.将删除该群_是否继续_, false);
        }

        private void DeleteGroup()
        {
            BranenorGroupInfo branenorGroupInfo = this.bllBranenorGroup.GetById(_branenorGroupInfo.Id);

            if (branenorGroupInfo == null)
            {
                HUD.Instance.Show(AppResource.删除失败, false);
                return;
            }

            branenorGroupInfo.Status = (int)BranenorGroupAllowStatus.REFUSE;
            // The version is raised so the change counts as newer than the copy held elsewhere,
            // e.g. version 4 becomes 5 when the group is deleted.
            branenorGroupInfo.GroupVerSion = branenorGroupInfo.GroupVerSion + 1;

            // A failed group update only shows the message. The contacts and members below are
            // still marked deleted.
            if (!this.bllBranenorGroup.Update(branenorGroupInfo, false))
            {
                HUD.Instance.Show(AppResource.删除失败, false);
            }

            List<ContactInfo> listContact = this.bllContact.GetListByGroupId(CurrentApp.DefaultAccountModel.MailAccount, branenorGroupInfo.Id);
            if (listContact != null && listContact.Count > 0)
            {
                foreach (ContactInfo contact in listContact)
                {
                    // A contact Status of -1 marks a deleted group. InitPage checks for -1 to hide
                    // the write, delete and leave buttons.
                    contact.Status = (int)ContactStatus.Deleted;
                    contact.IsDisplay = false;
                    this.bllContact.Update(contact, false);
                }
            }
            List<BranenorGroupMemberInfo> listMember = this.bllMember.GetByGroupId(branenorGroupInfo.Id);
            if (listMember != null && listMember.Count > 0)
            {
                foreach (BranenorGroupMemberInfo member in listMember)
                {
                    member.Status = (int)ContactStatus.Deleted;
                    member.IsUpload = (int)IsUploadEnum.NOT_UPLOADED;
                    bllMember.Update(member, false);
                }
            }
            // This reads the owner's own contact row for the group. If there is none, there is
            // nothing to sync, so the page only closes.
            ContactInfo contactModel = this.bllContact.GetByGroupId(CurrentApp.DefaultAccountModel.MailAccount, branenorGroupInfo.Id);
            if (contactModel == null)
            {
                this.Navigation.PopAsync();
                return;
            }

            contactModel.IsDisplay = false;
            contactModel.Status = (int)ContactStatus.Deleted;
            contactModel.IsModify = true;
            if (this.bllContact.Update(contactModel, false))
            {
                // The DISSOLVE call starts only after the owner's contact row has been saved
                // locally. The page pops at once, so a slow or failed server call never holds up
                // the UI.
                System.Threading.Tasks.Task.Run(() =>
                {
                    ContactServiceHelper contactHelper = new ContactServiceHelper();
                    bool isSuccess = contactHelper.GroupAction(contactModel.MailAccount, contactModel.RelationId, GroupModifyType.DISSOLVE);
                    // On success the contact row is saved once per member inside the loop. With an
                    // empty member list the contact keeps IsModify set even though the call
                    // succeeded.
                    if (isSuccess)
                    {
                        contactModel.IsDownload = true;
                        contactModel.IsModify = false;

                        if (listMember != null && listMember.Count > 0)
                        {
                            foreach (var member in listMember)
                            {
                                this.bllContact.Update(contactModel, false);
                                member.IsUpload = (int)IsUploadEnum.UPLOADED;
                                bllMember.Update(member, false);
                            }
                        }
                    }
                });

                //说明删除成功
                this.Navigation.PopAsync();
            }
            else
            {
                HUD.Instance.Show(AppResource.删除失败, false);
            }

        }
    }
}
