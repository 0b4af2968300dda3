/*
 * Shows the members of an Exchange group contact and opens a compose page for the whole group or
 * for a tapped member. The constructor builds the layout in InitPage, then InitData picks a path:
 * a contact with a RelationId has its stored members bound from the local group tables, and one
 * without has its list expanded on a background task, saved as a group with members, and then
 * bound. CurrentApp.IsDownLoading is a shared dictionary keyed by the contact's mail address that
 * marks a download in progress, so a second page for the same contact does not start another.
 * InitPage must run before InitData, because InitData and the binding code write to controls that
 * InitPage creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rentetra.Renderers;
using Branenor.Portable.Model;
using Rentetra.Helper;
using Rentetra.Controls;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using System.Collections.ObjectModel;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Res;
using Rentetra.Comm;
using Rentetra.Dependencies;

namespace Rentetra.Views
{
    /// <summary>
    ///  Exchange组详情
    /// </summary>
    public class ExchangeGroupShow : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// 名字
        /// </summary>
        private Label groupNameLbl;
        /// <summary>
        /// 下载中
        /// </summary>
        private Label downLoadLabel;
        /// <summary>
        /// 列表
        /// </summary>
        private CommonListView listView;
        /// <summary>
        /// 联系人
        /// </summary>
        private Branenor.Portable.Model.ContactInfo _contactInfo;
        /// <summary>
        /// 获取业务层
        /// </summary>
        private CertPublicKeyBLL bllCertPublicKey = BusinessFactory.GetInstance<CertPublicKeyBLL>();
        /// <summary>
        /// 成员集合
        /// </summary>
        private ObservableCollection<BranenorGroupMemberModel> _branenorGroupMemberObCollection = new ObservableCollection<BranenorGroupMemberModel>();
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="contact"></param>
        public ExchangeGroupShow(ContactInfo contact)
        {
            // Title is set before the null check, so a null contact gives a titled page with no
            // content.
            Title = CurrentApp.DefaultAccountModel.MailAccount;
            if (contact == null)
                return;
            _contactInfo = contact;

            // Order matters: InitData and BindingDataSource use groupNameLbl, downLoadLabel and
            // listView, which stay null until InitPage assigns them.
            InitPage();
            InitData();
        }
        /// <summary>
        /// 初始化页面
        /// </summary>
        public void InitPage()
        {
            ImageCircle groupIconImage = new ImageCircle
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill,
                Source = CommonHelper.GetImageSource("group_icon.png"),
                BackgroundColor = Color.FromHex("ECF2EE")
            };
            //群名称
            groupNameLbl = new Label
            {
                HeightRequest = 40,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = _contactInfo.NickName
            };
            // Header block holding the icon above the group name; it fills the grid's fixed
            // 100-unit first row.
            StackLayout currentR = new StackLayout
            {
                HeightRequest = 100,
                Padding = new Thickness(0, 15, 0, 0),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex("ECF2EE"),
                Children =
                {
                    groupIconImage,
                    groupNameLbl
                }
            };
            //群主：
            var label = new Label
            {
                HeightRequest = 40,
                Margin = new Thickness(8, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Text = AppResource.群主 + ":Exchange"
            };

            //正在下载
            downLoadLabel = new Label
            {
                HeightRequest = 40,
                Margin = new Thickness(8, 0),
                Text = AppResource.正在下载 + "...",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            // Hidden at first and made visible only by BindingDataSource once members are ready to
            // bind.
            listView = new CommonListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(8, 5),
                RowHeight = 35,
                ItemTemplate = new DataTemplate(typeof(ExchangeGroupShowCell)),
                BackgroundColor = Color.White,
                SeparatorColor = Color.FromHex("#dbdbdb"),
                IsVisible = false
            };
            // A tapped member opens a compose page addressed to that member alone.
            listView.ItemTapped += ListView_ItemTapped;

            // The corner radius is 25 on Android and 20 on every other platform.
            Button btnSendEmail = new Button
            {
                Text = AppResource.发送邮件,
                BackgroundColor = Color.FromHex("3bb777"),
                TextColor = Color.White,
                BorderRadius = Device.RuntimePlatform == Device.Android ? 25 : 20,
                Margin = new Thickness(20, 0, 20, 10),
                BorderColor = Color.FromHex("3bb777"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            //Grid
            Grid allFormGrid = new Grid
            {
                Margin = 0,
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.White,
                RowDefinitions = 
                {
                    new RowDefinition {Height = new GridLength(100, GridUnitType.Absolute)},
                    new RowDefinition {Height = new GridLength(40, GridUnitType.Absolute)},
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = new GridLength(50, GridUnitType.Absolute)}
                }
            };
            allFormGrid.Children.Add(currentR, 0, 0);
            allFormGrid.Children.Add(label, 0, 1);
            // downLoadLabel and listView share the star-sized row 2, so their IsVisible flags
            // decide which one the user sees.
            allFormGrid.Children.Add(downLoadLabel, 0, 2);
            allFormGrid.Children.Add(listView, 0, 2);
            allFormGrid.Children.Add(btnSendEmail, 0, 3);

            Content = allFormGrid;


            //写邮件
            btnSendEmail.Clicked += (sender, args) =>
            {
                // The push happens only when the helper check for WriteEmailPage returns true.
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage)))
                {
                    // The whole group contact is passed, so the compose page starts from the
                    // group's own address.
                    Navigation.PushAsync(new WriteEmailPage(_contactInfo));
                }
            };
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection removes the row highlight after each tap.
            listView.SelectedItem = null;
            BranenorGroupMemberModel member = e.Item as BranenorGroupMemberModel;
            if (member == null)
            {
                return;
            }
            // Same navigation check as the send button; a false result means no page is pushed.
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage)))
            {
                return;
            }
            if (!string.IsNullOrEmpty(member.NickName) && member.NickName != member.MailAddress)
            {
                member.NickName = member.NickName.Replace("(" + member.MailAddress + ")", string.Empty);
            }
            // The new contact carries only the address and the cleaned nick name.
            var writeEmailPage = new WriteEmailPage(new ContactInfo
            {
                MailAddress = member.MailAddress,
                NickName = member.NickName
            });
            Navigation.PushAsync(writeEmailPage);
        }

        /// <summary>
        /// 页面数据初始化
        /// </summary>
        public void InitData()
        {
            // Resets the name first, because BindingDataSource appends the member count to this
            // text.
            groupNameLbl.Text = _contactInfo.NickName;
            //如果MsGroupId为空
            if (string.IsNullOrEmpty(_contactInfo.RelationId))
            {
                // The shared dictionary is created on first use, and that first caller always
                // starts a download.
                if (CurrentApp.IsDownLoading == null)
                {
                    CurrentApp.IsDownLoading = new Dictionary<string, string>();
                    //下载
                    DownLoadGroupMember();
                }
                else
                {
                    // When a download for this address is already under way, nothing starts here,
                    // and both the list and the download label stay hidden.
                    if (!CurrentApp.IsDownLoading.Keys.Contains(_contactInfo.MailAddress))
                    {
                        //下载
                        DownLoadGroupMember();
                    }
                }

            }
            else//不为空绑定数据源
            {
                //绑定数据源
                BindingDataSource();
            }

        }
        /// <summary>
        /// 绑定数据源
        /// </summary>
        private void BindingDataSource()
        {
            // Swaps the download label for the list; with no stored group or no members, the list
            // shows empty and the name gets no count.
            downLoadLabel.IsVisible = false;
            listView.IsVisible = true;
            // RelationId is used as the id of the stored group record.
            var msGroupInfo = BusinessFactory.GetInstance<BranenorGroupBLL>().GetById(_contactInfo.RelationId);
            if (msGroupInfo != null)
            {
                var groupMembers = BusinessFactory.GetInstance<BranenorGroupMemberBLL>().GetByGroupId(msGroupInfo.Id);
                if (groupMembers != null && groupMembers.Count > 0)
                {
                    // E.g. a group named "Sales" with 3 members is shown as "Sales (3)".
                    groupNameLbl.Text += " (" + groupMembers.Count + ")";
                    foreach (var groupMember in groupMembers)
                    {
                        BranenorGroupMemberModel model = new BranenorGroupMemberModel(groupMember);
                        if (string.IsNullOrEmpty(model.NickName))
                        {
                            model.ShowName = model.MailAddress;
                        }
                        else
                        {
                            model.ShowName = model.NickName + "(" +
                              model.MailAddress + ")";
                        }
                        // One public-key count lookup per member, shown by the cell as CertNum.
                        model.CertNum = bllCertPublicKey.GetCertPublicKeyCount(model.MailAddress);
                        // Members accumulate in the field collection, which then becomes the list
                        // source.
                        _branenorGroupMemberObCollection.Add(model);
                    }
                    listView.ItemsSource = _branenorGroupMemberObCollection;
                }
            }
        }

        /// <summary>
        /// 通讯录页更新联系人
        /// </summary>
        private async void DownLoadGroupMember()
        {
            //判断邮箱是否为Exchange
            if (CurrentApp.MailHelperDic[CurrentApp.DefaultAccountModel.MailAccount].MailProtocolType == MailProtocolType.Exchange)
            {
                //显示下载中
                downLoadLabel.IsVisible = true;
                //添加到下载任务中
                CurrentApp.IsDownLoading.Add(_contactInfo.MailAddress, _contactInfo.MailAddress);
                // Set inside the background task and read after the await to choose between
                // binding and the failure UI.
                bool isDownLoadSuccess = false;
                // The expansion and database writes run on a thread-pool thread; the code after
                // the await updates the controls.
                await Task.Run(() =>
                {
                    // Every failure inside ends with isDownLoadSuccess false, and the finally
                    // block always clears the in-progress marker.
                    try
                    {

                        ContactBLL bllContact = BusinessFactory.GetInstance<ContactBLL>();
                        BranenorGroupBLL bllMsGroup = BusinessFactory.GetInstance<BranenorGroupBLL>();
                        BranenorGroupMemberBLL bllMsGroupMember = BusinessFactory.GetInstance<BranenorGroupMemberBLL>();

                        //下载联系人
                        var groupMemberDic = CurrentApp.MailHelperDic[CurrentApp.DefaultAccountModel.MailAccount].ExpandExchangeDL(CurrentApp.DefaultAccountModel.MailAccount, _contactInfo.MailAddress);
                        // A null or empty expansion result leaves isDownLoadSuccess false, so the
                        // page shows the failure message.
                        if (groupMemberDic != null && groupMemberDic.Count > 0)
                        {
                            // Same object as _contactInfo, so assigning RelationId below also
                            // updates the page's field that BindingDataSource reads.
                            ContactInfo contactInfo = _contactInfo;
                            // The group name falls back to the mail address when the contact has
                            // no nick name.
                            string groupName = string.IsNullOrEmpty(contactInfo.NickName) ? contactInfo.MailAddress : contactInfo.NickName;
                            List<BranenorGroupMemberInfo> members = new List<BranenorGroupMemberInfo>();

                            BranenorGroupInfo msGroup = bllMsGroup.GetById(contactInfo.RelationId);
                            // A stored group whose name differs is renamed in place; otherwise a
                            // new group with a fresh Guid id is created and linked to the contact.
                            if (msGroup != null && msGroup.GroupName != groupName)
                            {
                                msGroup.GroupCreateMailAccount = "Exchange";
                                msGroup.GroupName = groupName;
                                bllMsGroup.Update(msGroup);
                            }
                            else
                            {
                                msGroup = new BranenorGroupInfo
                                 {
                                     GroupCreateMailAccount = "Exchange",
                                     GroupName = groupName,
                                     GroupVerSion = 1,
                                     GroupCreateTime = DateTime.Now,
                                     Id = Guid.NewGuid().ToString()
                                 };
                                bllMsGroup.Add(msGroup);
                                // Saving the link means a later InitData for this contact takes
                                // the binding path instead of downloading.
                                contactInfo.RelationId = msGroup.Id;//给联系人添加组Id
                                bllContact.Update(contactInfo);
                            }

                            // Each dictionary entry maps a mail address (key) to a nick name
                            // (value), and all of them point at the group's id.
                            foreach (var item in groupMemberDic)
                            {
                                BranenorGroupMemberInfo member = new BranenorGroupMemberInfo
                                {
                                    MailAddress = item.Key,
                                    NickName = item.Value,
                                    MailGroupId = msGroup.Id
                                };
                                members.Add(member);
                            }
                            //删除现存联系人
                            bllMsGroupMember.DelAllByGroupId(msGroup.Id);

                            //添加到数据库
                            bllMsGroupMember.AddAll(members);

                            // Reached only after the old members are deleted and the new list is
                            // added without an exception.
                            isDownLoadSuccess = true;
                        }
                    }
                    catch
                    {
                        // The exception is swallowed; the failure shows only as the label text and
                        // the HUD error below.
                        isDownLoadSuccess = false;
                    }
                    finally
                    {
                        // Removing the marker whether the download worked or failed lets a later
                        // page open retry it.
                        if (CurrentApp.IsDownLoading.Keys.Contains(_contactInfo.MailAddress))
                        {
                            CurrentApp.IsDownLoading.Remove(_contactInfo.MailAddress);
                        }
                    }
                });
                //如果下载成功执行绑定数据源
                if (isDownLoadSuccess)
                {
                    // Reads the members just written back from the database and shows the list.
                    BindingDataSource();
                }
                else
                {
                    // On failure the list stays hidden and the label switches from the downloading
                    // text to the failure text.
                    downLoadLabel.IsVisible = true;
                    downLoadLabel.Text = AppResource.下载失败;
                    HUD.Instance.ShowError(AppResource.下载失败);
                }
            }

        }
    }
}
