/*
 * Builds a Xamarin.Forms page that either creates a contact or edits an existing one, depending on
 * which constructor runs. Each field is an EntryStack row identified by its label text and a
 * ContactsFieldAdd value. Phone rows multiply: typing into the last one inserts a blank row below
 * it, and emptying an added row removes it. Save reads the rows back by label, validates and
 * normalises the values, and writes the contact through ContactBLL on a worker task. Save and
 * Cancel share one lock and flag, so only the first tap on either takes effect.
 */
using Xamarin.Forms;
using Rentetra.Renderers;
using Branenor.Portable.Model;
using System.Collections.Generic;
using System.Linq;
using System;
using Branenor.Portable.Res;
using Branenor.Portable.Common;
using Rentetra.Dependencies;
using Branenor.Portable.Business;
using System.Threading.Tasks;
using Branenor.Portable.Helper;
using Branenor.Portable.PKI;
using Rentetra.Controls;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mobile;
using Rentetra.Helper;
using System.Text.RegularExpressions;

namespace Rentetra.Views
{
    /// <summary>
    /// Page whose _contactInfo stays null in create mode. Save and IsImageCanVisible use that null
    /// to tell the two modes apart.
    /// </summary>
    public class ContactEdit : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Timeout handed to the saving progress HUD, 60 000 ms.
        /// </summary>
        const int MillisecondsTimeout = 60 * 1000;
        ContactInfo _contactInfo;
        /// <summary>
        /// 0 in create mode; in edit mode it holds the stored contact's type. Save turns 0 into
        /// type 5.
        /// </summary>
        int _contactType = 0;
        /// <summary>
        /// Remarks editor, shared by both page builders and read directly by Save.
        /// </summary>
        private MyEditor _remarks = new MyEditor(null, 128, false, false);
        /// <summary>
        /// Set by the first Save or Cancel tap. Save clears it again on validation or save failure
        /// so the user can retry; Cancel never clears it.
        /// </summary>
        private bool _isToolBarClicked = false;
        object _locToolBarkObj = new object();
        /// <summary>
        /// Create mode: the page is built without any stored contact, and the toolbar gets an extra
        /// scan button.
        /// </summary>
        public ContactEdit(string mailAccount)
        {
            this.Title = AppResource.新建联系人;
            InitNewContactPage();
            InitToolbar(true);
        }
        private bool _isCompanyCanEdit = true;
        private bool _isJobCanEdit = true;
        /// <summary>
        /// Edit mode: the stored contact and its type must be set before InitEditContactPage runs,
        /// because the builder reads them.
        /// </summary>
        public ContactEdit(string mailAccount, ContactInfo contactInfo, bool isCompanyCanEdit = true, bool isJobCanEdit = true, bool isPersonalCard = false)
        {
            this._contactInfo = contactInfo;
            _contactType = _contactInfo.Type;

            this.Title = AppResource.编辑;
            _isCompanyCanEdit = isCompanyCanEdit;
            _isJobCanEdit = isJobCanEdit;
            InitEditContactPage();
            InitToolbar(false);

        }

        /// <summary>
        /// Builds the edit form. Rows are registered for events before their stored values are
        /// written in. Writing the values therefore raises TextChanged and runs
        /// EntryStack_TextChanged on each row.
        /// </summary>
        private void InitEditContactPage()
        {
            StackLayout mainLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(20, 15, 20, 15)
            };

            // The fourth argument receives true, a check for an empty stored mail address, or the
            // company or job flags. Only the mail row depends on the stored data.
            EntryStack nickName = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.姓名 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 64 },
                IsImageVisable = !string.IsNullOrEmpty(_contactInfo.NickName)
            };
            EntryStack mailAddress = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.邮箱 + ":", ContactsFieldAdd.MailAddress, string.IsNullOrEmpty(_contactInfo.MailAddress))
            {
                Entry = { MaxLength = 128 },
                IsImageVisable = !string.IsNullOrEmpty(_contactInfo.MailAddress)
            };

            EntryStack company = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.单位 + ":", ContactsFieldAdd.Company, _isCompanyCanEdit)
            {
                Entry = { MaxLength = 128 },
                IsImageVisable = !string.IsNullOrEmpty(_contactInfo.Company)
            };
            EntryStack department = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.部门 + ":", ContactsFieldAdd.Department, true)
            {
                Entry = { MaxLength = 128 },
                IsImageVisable = !string.IsNullOrEmpty(_contactInfo.Department)
            };
            EntryStack job = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.职务 + ":", ContactsFieldAdd.Job, _isJobCanEdit)
            {
                Entry = { MaxLength = 128 },
                IsImageVisable = !string.IsNullOrEmpty(_contactInfo.Job)
            };
            // Address, zip code and both website rows reuse the NickName field value.
            // GetFieldValues therefore reads them back by label text alone and takes the first row
            // with that label.
            EntryStack address = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.通讯地址 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 128 },
                IsImageVisable = !string.IsNullOrEmpty(_contactInfo.Address)
            };
            EntryStack zipCode = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.邮编 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 32 },
                IsImageVisable = !string.IsNullOrEmpty(_contactInfo.ZipCode)
            };
            EntryStack website = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.单位网址 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 128 },
                IsImageVisable = !string.IsNullOrEmpty(_contactInfo.Website)
            };
            EntryStack personWebsite = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.个人网址 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 128 },
                IsImageVisable = !string.IsNullOrEmpty(_contactInfo.PersonWebsite)
            };

            mainLayout.Children.Add(nickName);

            mainLayout.Children.Add(mailAddress);
            // Phone numbers are stored as one semicolon-separated string and expanded into one row
            // per number, followed by a blank row.
            AddToEditLayout(mainLayout, _contactInfo.PhoneNumber, AppResource.电话 + ":", ContactsFieldAdd.PhoneNumber);
            mainLayout.Children.Add(company);
            mainLayout.Children.Add(department);
            mainLayout.Children.Add(job);
            mainLayout.Children.Add(address);
            mainLayout.Children.Add(zipCode);
            mainLayout.Children.Add(website);
            mainLayout.Children.Add(personWebsite);

            _remarks.HorizontalOptions = LayoutOptions.FillAndExpand;
            _remarks.BackgroundColor = Color.White;
            _remarks.Text = _contactInfo.Remarks;
            _remarks.HeightRequest = 100;
            // Android only: if the text with line breaks removed is longer than 128 characters, it
            // is replaced by its first 128 characters. Line breaks are also removed. The
            // assignment raises TextChanged again, which then finds 128 characters or fewer and
            // stops.
            _remarks.TextChanged += (s, e) =>
            {
                string newText = Regex.Replace(e.NewTextValue, @"[\n\r]", "");
                if (newText.Length > 128)
                {
                    if (Device.OS == TargetPlatform.Android)
                    {
                        _remarks.Text = newText.Substring(0, 128);
                    }
                }
            };
            var remarksLabel = new Label()
            {
                Text = AppResource.备注 + ":",
                HeightRequest = 35,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
            };


            // A grey stack with padding 1 around the white editor draws a one-unit grey border.
            StackLayout remarksHellen = new StackLayout()
            {
                BackgroundColor = Color.FromRgb(219, 219, 219),
                Padding = 1
            };

            remarksHellen.Children.Add(_remarks);

            mainLayout.Children.Add(remarksLabel);
            mainLayout.Children.Add(remarksHellen);
            RegisterEvent(nickName);

            RegisterEvent(mailAddress);
            RegisterEvent(company);
            RegisterEvent(department);
            RegisterEvent(job);
            RegisterEvent(address);
            RegisterEvent(zipCode);
            RegisterEvent(website);
            RegisterEvent(personWebsite);

            // The page content must be a ScrollView holding a StackLayout. The line add/remove
            // code and Save cast Content to exactly that shape.
            this.Content = new ScrollView() { Content = mainLayout };
            // Stored values are written about 200 ms later on the main thread, after the content
            // has been set. Each write goes through the text handlers registered above.
            Task.Delay(200).ContinueWith(t =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    nickName.Entry.Text = _contactInfo.NickName;
                    mailAddress.Entry.Text = _contactInfo.MailAddress;
                    // When company or job cannot be edited, the box is left empty instead of
                    // showing the stored value, and Save keeps the stored value.
                    company.Entry.Text = _isCompanyCanEdit ? _contactInfo.Company : string.Empty;
                    department.Entry.Text = _contactInfo.Department;
                    job.Entry.Text = _isJobCanEdit ? _contactInfo.Job : string.Empty;
                    address.Entry.Text = _contactInfo.Address;
                    zipCode.Entry.Text = _contactInfo.ZipCode;
                    website.Entry.Text = _contactInfo.Website;
                    personWebsite.Entry.Text = _contactInfo.PersonWebsite;
                });
            });
        }



        /// <summary>
        /// Builds the empty create form. It has a single phone row marked IsAddline, so typing in
        /// it grows the phone list.
        /// </summary>
        private void InitNewContactPage()
        {
            EntryStack nickName = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.姓名 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 64 }
            };
            EntryStack mailAddress = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.邮箱 + ":", ContactsFieldAdd.MailAddress, true)
            {
                Entry = { MaxLength = 128 }
            };
            EntryStack phoneNumber = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.电话 + ":", ContactsFieldAdd.PhoneNumber, true)
            {
                Entry = { MaxLength = 32 },
                IsAddline = true,
                IsImageVisable = false
            };
            EntryStack company = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.单位 + ":", ContactsFieldAdd.Company, true)
            {
                Entry = { MaxLength = 128 }
            };
            EntryStack department = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.部门 + ":", ContactsFieldAdd.Department, true)
            {
                Entry = { MaxLength = 128 }
            };
            EntryStack job = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.职务 + ":", ContactsFieldAdd.Job, true)
            {
                Entry = { MaxLength = 128 }
            };
            EntryStack address = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.通讯地址 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 128 }
            };
            EntryStack zipCode = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.邮编 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 32 }
            };
            EntryStack website = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.单位网址 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 128 }
            };
            EntryStack personWebsite = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), AppResource.个人网址 + ":", ContactsFieldAdd.NickName, true)
            {
                Entry = { MaxLength = 128 }
            };

            _remarks.HorizontalOptions = LayoutOptions.FillAndExpand;
            _remarks.BackgroundColor = Color.White;
            _remarks.HeightRequest = 100;
            // Same trimming as in edit mode, but the limit here is 256 characters after line
            // breaks are removed.
            _remarks.TextChanged += (s, e) =>
            {
                string newText = Regex.Replace(e.NewTextValue, @"[\n\r]", "");
                if (newText.Length > 256)
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        _remarks.Text = newText.Substring(0, 256);
                    }
                }
            };
            var remarksLabel = new Label()
            {
                Text = AppResource.备注 + ":",
                HeightRequest = 35,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
            };

            StackLayout remarksHellen = new StackLayout()
            {
                BackgroundColor = Color.FromRgb(219, 219, 219),
                Padding = 1
            };
            remarksHellen.Children.Add(_remarks);
            RegisterEvent(nickName);
            RegisterEvent(mailAddress);
            RegisterEvent(phoneNumber);
            RegisterEvent(company);
            RegisterEvent(department);
            RegisterEvent(job);
            RegisterEvent(address);
            RegisterEvent(zipCode);
            RegisterEvent(website);
            RegisterEvent(personWebsite);


            var scrllView = new ScrollView()
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            StackLayout mainLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(20, 15, 20, 15)
            };
            mainLayout.Children.Add(nickName);
            mainLayout.Children.Add(mailAddress);
            mainLayout.Children.Add(phoneNumber);
            mainLayout.Children.Add(company);
            mainLayout.Children.Add(department);
            mainLayout.Children.Add(job);
            mainLayout.Children.Add(address);
            mainLayout.Children.Add(zipCode);
            mainLayout.Children.Add(website);
            mainLayout.Children.Add(personWebsite);
            mainLayout.Children.Add(remarksLabel);
            mainLayout.Children.Add(remarksHellen);

            scrllView.Content = mainLayout;
            Content = scrllView;
        }

        /// <summary>
        /// Toolbar order is scan (create mode only), then Save, then Cancel.
        /// </summary>
        private void InitToolbar(bool isNew)
        {
            ToolbarItem save = new ToolbarItem { Text = AppResource.保存, Order = ToolbarItemOrder.Primary };
            ToolbarItem cancel = new ToolbarItem { Text = AppResource.取消, Order = ToolbarItemOrder.Primary };
            save.Clicked += toolbarSave_Clicked;
            // Cancel takes the shared flag under the lock. After one tap, later taps on Cancel or
            // Save are ignored while the page closes.
            cancel.Clicked += (s, e) =>
            {
                lock (_locToolBarkObj)
                {
                    if (_isToolBarClicked)
                        return;
                    _isToolBarClicked = true;
                }

                Navigation.PopAsync();
            };
            if (isNew)
            {
                ToolbarItem scan = new ToolbarItem { Text = AppResource.扫一扫, Order = ToolbarItemOrder.Primary };
                scan.Clicked += toolbarScan_Clicked;
                ToolbarItems.Add(scan);
            }

            ToolbarItems.Add(save);
            ToolbarItems.Add(cancel);

        }

        /// <summary>
        /// Opens the QR scan page. It returns early if PageNavigationHelper.CheckWhetherNavigation
        /// returns false or the camera cannot be accessed.
        /// </summary>
        private async void toolbarScan_Clicked(object sender, EventArgs e)
        {
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(QRCodeScanPage)))
                return;
            
            if (!await PermissionManager.CanAccessCamera())
            {
                // The camera message differs between iOS and other platforms.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    HUD.Instance.Show(AppResource.访问相机权限被禁止_请在系统设置中开启, false);
                }
                else
                {
                    HUD.Instance.Show(AppResource.请在设置_应用_权限中开启相机权限以正常使用密信的拍照_视频附件_扫码功能, false);
                }
                return;
            }
            var scanPage = new QRCodeScanPage(QRCodeType.Unknown_Type);
            PageNavigationHelper.PushAsync(scanPage, Navigation);
        }



        /// <summary>
        /// Splits mutiField on ';' and adds one filled row per part, then one blank row unless five
        /// or more were added. Example: "123;456" gives rows 123, 456 and a blank row; five numbers
        /// give five rows and no blank one.
        /// </summary>
        private void AddToEditLayout(StackLayout stackLayout, string mutiField, string name, ContactsFieldAdd contactsFieldAddEnum)
        {
            int index = 0;
            EntryStack entryStack = null;
            if (!string.IsNullOrEmpty(mutiField))
            {
                foreach (var item in mutiField.Split(';'))
                {
                    entryStack = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), name, contactsFieldAddEnum);
                    // Filled rows are marked HasAddline, so typing in them inserts no further row.
                    // Their rows are not counted in _fieldCountDict.
                    entryStack.IsAddline = true;
                    entryStack.IsImageVisable = true;
                    // Text is set before RegisterEvent, so this write does not reach
                    // EntryStack_TextChanged.
                    entryStack.Entry.Text = item;
                    entryStack.Entry.MaxLength = 32;
                    index++;
                    entryStack.HasAddline = true;
                    stackLayout.Children.Add(entryStack);
                    RegisterEvent(entryStack);
                }
            }
            if (index >= 5)
            {
                return;
            }
            // The trailing blank row is not marked HasAddline here. Typing into it can therefore
            // insert a new blank row through EntryStack_LineAdd.
            entryStack = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), name, contactsFieldAddEnum);
            entryStack.IsAddline = true;
            entryStack.IsImageVisable = false;
            entryStack.Entry.Text = string.Empty;
            entryStack.Entry.MaxLength = 32;
            stackLayout.Children.Add(entryStack);
            RegisterEvent(entryStack);
        }


        /// <summary>
        /// Every row gets the shared text handler, plus a clear-image handler that empties the
        /// entry and hides the image.
        /// </summary>
        private void RegisterEvent(EntryStack entryStack)
        {
            entryStack.TextChanged += EntryStack_TextChanged;
            entryStack.ImageClicked += (entry, sender, a) =>
            {
                entry.Entry.Text = string.Empty;
                entry.IsImageVisable = false;
            };
        }

        /// <summary>
        /// Updates the clear image for the row. For IsAddline rows it adds a row once the row has
        /// text and removes the row once it is emptied; HasAddline keeps each action from
        /// repeating.
        /// </summary>
        private void EntryStack_TextChanged(EntryStack entryStack, object sender, TextChangedEventArgs args)
        {
            if (entryStack == null)
                return;

            var isShowImaege = IsImageCanVisible(entryStack.Entry.Text, entryStack.ContactsFieldEnum);
            entryStack.IsImageVisable = isShowImaege;
            if (entryStack.IsAddline)
            {
                if (isShowImaege)
                {
                    if (!entryStack.HasAddline)
                    {
                        EntryStack_LineAdd(entryStack);
                        entryStack.HasAddline = true;
                    }
                }
                else
                {
                    if (entryStack.HasAddline)
                    {
                        entryStack.HasAddline = false;
                        EntryStack_LineRemove(entryStack);
                    }
                }
            }

            // Android only: the trimmed text is cut to MaxLength if it is longer. The trim also
            // removes the leading and trailing whitespace.
            var newText = entryStack.Entry.Text.Trim();
            if (newText.Length > entryStack.Entry.MaxLength)
            {
                if (Device.OS == TargetPlatform.Android)
                {
                    entryStack.Entry.Text = newText.Substring(0, entryStack.Entry.MaxLength);
                }
            }
        }

        /// <summary>
        /// The clear image is shown for non-empty text. On the mail row it stays hidden whenever
        /// the stored contact already has a mail address.
        /// </summary>
        private bool IsImageCanVisible(string text, ContactsFieldAdd contactsFieldAdd)
        {
            var isVisible = !string.IsNullOrEmpty(text);
            if (contactsFieldAdd == ContactsFieldAdd.MailAddress)
            {
                if (!string.IsNullOrEmpty(_contactInfo?.MailAddress))
                {
                    return false;
                }
            }

            return isVisible;
        }

        /// <summary>
        /// Number of rows inserted by EntryStack_LineAdd, keyed by the field value's name. Rows
        /// built by AddToEditLayout are not counted.
        /// </summary>
        private readonly Dictionary<string, int> _fieldCountDict = new Dictionary<string, int>();

        /// <summary>
        /// Removes only while the field has inserted rows, i.e. the count is above 0. Removal is
        /// deferred to the main thread after a 1 ms delay, outside the running TextChanged call.
        /// </summary>
        private void EntryStack_LineRemove(EntryStack sender)
        {
            if (_fieldCountDict.Keys.Contains(sender.ContactsFieldEnum.ToString()))
            {
                if (_fieldCountDict[sender.ContactsFieldEnum.ToString()] > 0)
                {
                    Task.Delay(1).ContinueWith(t =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The emptied row itself is removed. Focus then moves to the view that
                            // slides into its index, if that view is an EntryStack, and the
                            // field's count drops by one.
                            var indexTerm = ((StackLayout)((ScrollView)Content).Content).Children.IndexOf(sender);
                            ((StackLayout)((ScrollView)Content).Content).Children.Remove(sender);
                            (((StackLayout)((ScrollView)Content).Content).Children[indexTerm] as EntryStack)?.Entry.Focus();
                            _fieldCountDict[sender.ContactsFieldEnum.ToString()] = _fieldCountDict[sender.ContactsFieldEnum.ToString()] - 1;
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Inserts a blank copy of the row directly below the sender, keeping its label, field
        /// value, enabled state and image state. Once a field has 4 inserted rows, no more are
        /// added.
        /// </summary>
        private void EntryStack_LineAdd(EntryStack sender)
        {
            if (_fieldCountDict.Keys.Contains(sender.ContactsFieldEnum.ToString()))
            {
                if (_fieldCountDict[sender.ContactsFieldEnum.ToString()] >= 4)
                {
                    return;
                }
            }
            EntryStack entryStack = new EntryStack(CommonHelper.GetImageSource("attch_delete.png"), sender.LabelText, sender.ContactsFieldEnum);
            entryStack.IsAddline = sender.IsAddline;
            // The new row copies the sender's IsImageVisable. It is then shown with the image
            // state the sender had at that moment.
            entryStack.Entry.IsEnabled = sender.Entry.IsEnabled;
            entryStack.IsImageVisable = sender.IsImageVisable;
            entryStack.Entry.MaxLength = 32;
            entryStack.Entry.Text = string.Empty;
            RegisterEvent(entryStack);
            // The new row is inserted at the index just after the sender, so it appears directly
            // below the row being typed in.
            var indexTerm = ((StackLayout)((ScrollView)Content).Content).Children.IndexOf(sender);
            ((StackLayout)((ScrollView)Content).Content).Children.Insert(indexTerm + 1, entryStack);
            AddFieldCountDict(sender);
        }

        /// <summary>
        /// Starts the field's count at 1 on its first insertion, otherwise adds 1.
        /// </summary>
        private void AddFieldCountDict(EntryStack entryStack)
        {
            if (!_fieldCountDict.Keys.Contains(entryStack.ContactsFieldEnum.ToString()))
            {
                _fieldCountDict.Add(entryStack.ContactsFieldEnum.ToString(), 1);
            }
            else
            {
                _fieldCountDict[entryStack.ContactsFieldEnum.ToString()] = _fieldCountDict[entryStack.ContactsFieldEnum.ToString()] + 1;
            }
        }

        /// <summary>
        /// Saves the form. It takes the shared flag, reads each field by label, validates, and
        /// normalises the mail address to trimmed lower case. It then picks the record to write,
        /// removes other records with the same address, and saves on a worker task while waiting
        /// for the result.
        /// </summary>
        private void toolbarSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                lock (_locToolBarkObj)
                {
                    if (_isToolBarClicked)
                        return;
                    _isToolBarClicked = true;
                }


                // A snapshot of the rows, read in on-screen order.
                List<View> listEntryStack = ((StackLayout)((ScrollView)Content).Content).Children.ToList();
                var nickName = GetFieldValues(ContactsFieldAdd.NickName.ToString(), AppResource.姓名 + ":", listEntryStack);
                var mailAddress = GetFieldValues(ContactsFieldAdd.MailAddress.ToString(), AppResource.邮箱 + ":", listEntryStack);
                var phoneNumber = GetFieldValues(ContactsFieldAdd.PhoneNumber.ToString(), AppResource.电话 + ":", listEntryStack);
                var company = GetFieldValues(ContactsFieldAdd.Company.ToString(), AppResource.单位 + ":", listEntryStack);
                var department = GetFieldValues(ContactsFieldAdd.Department.ToString(), AppResource.部门 + ":", listEntryStack);
                var job = GetFieldValues(ContactsFieldAdd.Job.ToString(), AppResource.职务 + ":", listEntryStack);
                var address = GetFieldValues(ContactsFieldAdd.NickName.ToString(), AppResource.通讯地址 + ":", listEntryStack);
                var zipCode = GetFieldValues(ContactsFieldAdd.NickName.ToString(), AppResource.邮编 + ":", listEntryStack);
                var website = GetFieldValues(ContactsFieldAdd.NickName.ToString(), AppResource.单位网址 + ":", listEntryStack);
                var personWebsite = GetFieldValues(ContactsFieldAdd.NickName.ToString(), AppResource.个人网址 + ":", listEntryStack);
                // Blank or whitespace-only remarks are saved as an empty string, otherwise
                // trimmed.
                var remarks = string.IsNullOrWhiteSpace(_remarks.Text) ? "" : _remarks.Text.Trim();

                ContactInfo contactInfoTemp = new ContactInfo
                {
                    MailAccount = Rentetra.Comm.CurrentApp.DefaultAccountModel.MailAccount,
                    NickName = nickName,
                    MailAddress = mailAddress,
                    PhoneNumber = phoneNumber,
                    Company = _isCompanyCanEdit ? company : _contactInfo.Company,
                    Department = department,
                    Job = _isJobCanEdit ? job : _contactInfo.Job,
                    Address = address,
                    ZipCode = zipCode,
                    Website = website,
                    PersonWebsite = personWebsite,
                    Remarks = remarks
                };
                ContactCheckHelper copy = new ContactCheckHelper();
                // CheckFieldValue decides whether saving proceeds. On false the flag is cleared so
                // Save can be tapped again.
                if (!copy.CheckFieldValue(contactInfoTemp, true))
                {
                    _isToolBarClicked = false;
                    return;
                }
                contactInfoTemp.MailAddress = contactInfoTemp.MailAddress.Trim().ToLowerInvariant();
                var mailAccount = Rentetra.Comm.CurrentApp.DefaultAccountModel.MailAccount;
                var bllContact = Branenor.Portable.Business.BusinessFactory.GetInstance<ContactBLL>();
                // In create mode, a record with the same account and address whose status is
                // Deleted is reused. Only when none is found is a fresh record made.
                if (_contactInfo == null)
                {
                    _contactInfo = bllContact.Get(a => a.MailAccount == mailAccount && a.MailAddress == contactInfoTemp.MailAddress && a.Status == (int)ContactStatus.Deleted);
                    if (_contactInfo == null)
                    {
                        _contactInfo = new ContactInfo
                        {
                            MailAccount = mailAccount
                        };
                    }
                }
                //删除重复控系人
                var models = bllContact.GetList(a => a.Id != _contactInfo.Id && a.MailAccount == _contactInfo.MailAccount && a.MailAddress == contactInfoTemp.MailAddress);
                // The current record is excluded by Id, so only other records with the same
                // account and address are deleted.
                if (models != null)
                {
                    foreach (var item in models)
                    {
                        bllContact.Delete(item.Id, false);
                    }
                }

                HUD.Instance.ShowProgress(AppResource.正在保存, MillisecondsTimeout, false);
                // Copies the form values, including the default account, onto the chosen record
                // and recomputes its name sort keys.
                ModelAssignment(_contactInfo, contactInfoTemp);
                _contactInfo.IsModify = true;
                _contactInfo.IsDisplay = true;
                _contactInfo.Status = 0;
                // Create mode has _contactType 0, so new contacts get type 5; edited contacts keep
                // their type.
                _contactInfo.Type = _contactType == 0 ? 5 : _contactType;
                // ServerData holds a SHA-256 hash of the normalised mail address, computed by
                // PKIHelper.
                _contactInfo.ServerData = PKIHelper.ComputeHash(_contactInfo.MailAddress, "sha_256");
                var success = Task.Run(() =>
                {
                    // The key passed to SaveContactsInfo is RelationId for company members and the
                    // mail address for every other type.
                    bool saveSuccess = bllContact.SaveContactsInfo(_contactInfo, mailAccount, _contactInfo.Type == (int)ContactType.CompanyMember ? _contactInfo.RelationId : _contactInfo.MailAddress, false);
                    if (!saveSuccess)
                        return false;
                    // When the contact is the account's own address, the account's nickname is
                    // also updated in memory and through MailAccountBLL.
                    if (_contactInfo.MailAccount != _contactInfo.MailAddress)
                        return true;
                    Rentetra.Comm.CurrentApp.DefaultAccountModel.NickName = _contactInfo.NickName;
                    var accountBLL = BusinessFactory.GetInstance<MailAccountBLL>();
                    accountBLL.UpdateNickName(mailAccount, Rentetra.Comm.CurrentApp.DefaultAccountModel.NickName);
                    return true;
                }).Result;
                HUD.Instance.Dismiss(false);
                // On success the page closes and the flag stays set; on failure an error shows and
                // the flag is cleared so the user can retry.
                if (success)
                {
                    Navigation.PopAsync();
                }
                else
                {
                    HUD.Instance.ShowError(AppResource.保存失败, false, 2);
                    _isToolBarClicked = false;
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// For the NickName case, returns the text of the first row whose label matches, trimmed.
        /// Every other field joins all non-blank matching rows with ';'. Example: rows "123", "",
        /// "456" become "123;456;" and, after the last character is dropped, "123;456".
        /// </summary>
        private string GetFieldValues(string contactsFieldAddEnum, string name, List<View> listEntryStack)
        {
            string field = string.Empty;
            EntryStack stack = null;
            switch (contactsFieldAddEnum)
            {
                case nameof(ContactsFieldAdd.NickName):
                    {
                        foreach (View item in listEntryStack)
                        {
                            stack = item as EntryStack;
                            if (stack != null)
                            {
                                if (name == stack.LabelText)
                                {
                                    field = (item as EntryStack).Entry.Text;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                default:
                    {
                        foreach (View item in listEntryStack)
                        {
                            stack = item as EntryStack;
                            if (stack != null)
                            {
                                if (name == stack.LabelText)
                                {
                                    if (!string.IsNullOrWhiteSpace((item as EntryStack).Entry.Text))
                                        field = field + (item as EntryStack).Entry.Text + ";";
                                }
                            }
                        }
                    }
                    if (field.Contains(";"))
                    {
                        field = field.Remove(field.Length - 1);
                    }
                    break;
            }
            // The null-conditional covers a row whose Entry text is null in the NickName case.
            return field?.Trim();
        }

        /// <summary>
        /// Copies the twelve user-editable fields from the temporary record onto the record being
        /// saved, then recomputes its name sort keys.
        /// </summary>
        private void ModelAssignment(ContactInfo contactInfo, ContactInfo contactInfoTemp)
        {
            contactInfo.MailAccount = contactInfoTemp.MailAccount;
            contactInfo.NickName = contactInfoTemp.NickName;
            contactInfo.MailAddress = contactInfoTemp.MailAddress;
            contactInfo.PhoneNumber = contactInfoTemp.PhoneNumber;
            contactInfo.Company = contactInfoTemp.Company;
            contactInfo.Department = contactInfoTemp.Department;
            contactInfo.Job = contactInfoTemp.Job;
            contactInfo.Address = contactInfoTemp.Address;
            contactInfo.ZipCode = contactInfoTemp.ZipCode;
            contactInfo.Website = contactInfoTemp.Website;
            contactInfo.PersonWebsite = contactInfoTemp.PersonWebsite;
            contactInfo.Remarks = contactInfoTemp.Remarks;
            GetNickNamePingYin(contactInfo);
        }


        /// <summary>
        /// Stores the full pinyin, the initials and the first pinyin letter of the nickname, all in
        /// upper case. A null nickname is treated as empty.
        /// </summary>
        private void GetNickNamePingYin(ContactInfo contactInfo)
        {
            string nickName = contactInfo.NickName;
            nickName = nickName == null ? string.Empty : nickName;
            contactInfo.NamePinYin = HanziToPinyinHelper.GetPinyin(nickName).ToUpperInvariant();
            contactInfo.NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(nickName).ToUpperInvariant();
            contactInfo.NameFirstLetter = HanziToPinyinHelper.GetFirstPinyin(nickName).ToUpperInvariant();
        }




    }
}
