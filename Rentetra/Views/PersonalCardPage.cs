/*
 * Builds a contact card page from the contact record that the constructor looks up by passing the
 * account address as both arguments. The constructor only loads that record and adds toolbar
 * items; the layout itself is built by InitPage on the first OnAppearing. InitPage chooses a
 * signing certificate (the highest-level one, falling back to the local default) and a default
 * encryption certificate, and recomputes their thumbprints with BouncyCastle. It then stacks the
 * level icon, the thumbprints, the contact fields, web links and a QR code generated off the UI
 * thread inside a scrolling view. The _isInitPage flag links OnAppearing with the edit button:
 * editing clears it, so the card is rebuilt on return. After each build, the nickname is written
 * back to the account and the update callback runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Org.BouncyCastle.X509;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Helper;
using Rentetra.Renderers;
using MimeKit.Cryptography;
using Rentetra.Dependencies;
using Org.BouncyCastle.Utilities;
using CertLevel = Rentetra.SDK.Enum.CertLevel;

namespace Rentetra.Views
{
    /// <summary>
    /// 个人名片页面
    /// </summary>
    public class PersonalCardPage : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// When false, the next OnAppearing rebuilds the whole layout; when true, appearing again
        /// leaves the current layout untouched.
        /// </summary>
        private bool _isInitPage;
        /// <summary>
        /// 邮件账户模型
        /// </summary>
        private readonly MailAccountModel _mailAccountModel;
        /// <summary>
        /// 联系人信息
        /// </summary>
        private ContactInfo _contactInfo;
        /// <summary>
        /// Used by ToolbarSave_Clicked to persist the contact after a request is accepted.
        /// </summary>
        private ContactBLL _bllContact = BusinessFactory.GetInstance<ContactBLL>();
        /// <summary>
        /// Invoked with the current contact after each layout build in OnAppearing. A null callback
        /// is allowed and is skipped.
        /// </summary>
        private readonly Action<ContactInfo> _updateAction;
        /// <summary>
        /// Consulted only in InitConstructor, where a nonzero certificate count for the contact's
        /// address decides whether the Encrypt toolbar item is added.
        /// </summary>
        private CertPublicKeyBLL _bllCertPublicKey = BusinessFactory.GetInstance<CertPublicKeyBLL>();
        private SignCertPublicKeyInfoBLL _bllSignCertPublicKeyInfo = BusinessFactory.GetInstance<SignCertPublicKeyInfoBLL>();
        /// <summary>
        /// Supplies the encryption and signing certificate records that InitPage renders. Every
        /// lookup uses the lowercased, trimmed mail address and the account's AlgType.
        /// </summary>
        private CertificateBLL _bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();

        /// <summary>
        /// Only loads data and sets up the toolbar, so the page can be constructed cheaply. The
        /// title is the localized card caption followed by the contact's MailAccount in
        /// parentheses. Building the visual content is left to OnAppearing.
        /// </summary>
        public PersonalCardPage(MailAccountModel mailAccountModel, Action<ContactInfo> updateAction)
        {
            _updateAction = updateAction;
            _mailAccountModel = mailAccountModel;
			_contactInfo = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(mailAccountModel.MailAccount, mailAccountModel.MailAccount);
			Title = AppResource.个人名片 + " (" + _contactInfo.MailAccount + ")";
			InitConstructor(_contactInfo);
		}

        /// <summary>
        /// Toolbar items are added in a fixed order: Encrypt when at least one public key
        /// certificate is stored, Edit always, and Save only for a contact whose IsDisplay is
        /// false.
        /// </summary>
        private void InitConstructor(ContactInfo contactInfo)
        {
            _contactInfo = contactInfo;

            ToolbarItem tbiEncrypt = null;
            if (_bllCertPublicKey.GetCertPublicKeyCount(contactInfo.MailAddress) > 0)
            {
                tbiEncrypt = new ToolbarItem { Text = AppResource.加密 };
                tbiEncrypt.Icon = (FileImageSource)CommonHelper.GetImageSource("encrypt_icon.png");
                tbiEncrypt.Clicked += ToolbarEncrypt_Clicked;
                ToolbarItems.Add(tbiEncrypt);
            }
            ToolbarItem tbiEdit = new ToolbarItem { Text = AppResource.编辑 };
            tbiEdit.Icon = "edit_contact.png";
            tbiEdit.Clicked += ToolbarEdit_Clicked;
            ToolbarItems.Add(tbiEdit);

            //是请求联系人 显示保存按钮
            if (!contactInfo.IsDisplay)
            {
                ToolbarItem save = new ToolbarItem { Text = AppResource.保存 };
                save.Clicked += ToolbarSave_Clicked;
                ToolbarItems.Add(save);
            }
        }

        /// <summary>
        /// Pushes the public certificate list for the contact's address. CheckWhetherNavigation
        /// gates the push by target page type.
        /// </summary>
        private void ToolbarEncrypt_Clicked(object sender, EventArgs e)
        {
            if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(PublicCertListPage)))
            {
                Navigation.PushAsync(new PublicCertListPage(_contactInfo.MailAddress));//跳转到公钥证书列表页面   
            }
        }

        /// <summary>
        /// Builds the card top-down into one vertical StackLayout. The order of the Children.Add
        /// calls is the on-screen order: name header, signing level and thumbprint, encryption
        /// thumbprint, mail, phones, text fields, links, remarks, and finally the QR image once it
        /// is ready.
        /// </summary>
        private void InitPage()
        {
            var contactInfoLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // When the contact's address equals the owning account, the avatar shows "Me" instead
            // of the nickname's initial.
            var isMe = _contactInfo.MailAccount == _contactInfo.MailAddress;
            // RegTime must be resolved before CreateNameStack runs, because that method picks its
            // one-row or two-row layout from the value. The derived time is also stored back into
            // _contactInfo.
            _contactInfo.RegTime = GetRegTime();
            //显示姓名
            CreateNameStack(contactInfoLayout, _contactInfo.NickName,_contactInfo.RegTime, isMe);

            //显示证书
            string emailAddress = _contactInfo.MailAddress.ToLowerInvariant().Trim();

            CertPublicKeyInfo pkCert = null;
            SignCertPublicKeyInfo signPkCert = null;

            //加密证书
            var pkCertTuple = _bllCertificate.GetLocalDefaultEncryCert(emailAddress, _mailAccountModel.AlgType);
            // For a local default encryption certificate, the email is lowercased, the serial
            // number is uppercased, and the thumbprint is recomputed by parsing Raw as an X.509
            // certificate.
            if (pkCertTuple != null)
            {
                pkCert = new CertPublicKeyInfo
                {
                    CerEmail = pkCertTuple.CertAccount.ToLowerInvariant(),
                    Raw = pkCertTuple.Raw,
                    SerialNumber = pkCertTuple.SerialNumber?.ToUpperInvariant() // Biger SN
                };

                byte[] pkCertBytes = pkCertTuple.Raw;

                X509CertificateParser _parser = new X509CertificateParser();

                X509Certificate certificate = _parser.ReadCertificate(pkCertBytes);

                // The fingerprint is stored in lowercase here and uppercased only for display in
                // CreateCertLayout.
                pkCert.ThumbPrint = certificate.GetFingerprint()?.ToLowerInvariant();
            }

            //双证书 (有效V5+ 内证)
            bool isDoubleSignCert = false;
            //签名证书
            var signPkCertTuple = _bllCertificate.GetHighLevelSignCert(emailAddress, _mailAccountModel.AlgType);

            // Any non-empty list of valid V5 certificates marks the contact as holding double
            // certificates. This forces the "vp" descriptor in SignDetailDescription regardless of
            // algorithm.
            var autodetectCertList = _bllCertificate.GetALLV5Certs(emailAddress); //有效的内证书列表

            if (autodetectCertList != null && autodetectCertList.Count > 0) {
                isDoubleSignCert = true;
            }

            // Falls back from the highest-level signing certificate to the local default one. If
            // both lookups return null, no signing rows are shown.
            if (signPkCertTuple == null)
            {
                signPkCertTuple = _bllCertificate.GetLocalDefaultSignCert(emailAddress, _mailAccountModel.AlgType);
            }

            if (signPkCertTuple != null)
            {
                // CertLevel selects both the level icon and the level description below. The
                // thumbprint is filled in from the parsed Raw bytes right after this.
                signPkCert = new SignCertPublicKeyInfo
                {
                    Raw = signPkCertTuple.Raw,
                    SerialNumber = signPkCertTuple.SerialNumber?.ToUpperInvariant(),  // Biger SN
                    AfterDate = signPkCertTuple.AfterDate, CertLevel = signPkCertTuple.CertLevel
                };

                byte[] signPkCertBytes = signPkCertTuple.Raw;

                X509CertificateParser _parser = new X509CertificateParser();
                
                X509Certificate certificate = _parser.ReadCertificate(signPkCertBytes);
                
                signPkCert.ThumbPrint = certificate.GetFingerprint()?.ToLowerInvariant();
            }

            if (signPkCert != null)
            {
                // The thumbprint is persisted only when it is still empty and the record has a
                // nonzero Id. The object is passed by ref, so the helper may replace the instance
                // that the tap handler below captures.
                if (string.IsNullOrEmpty(signPkCert.ThumbPrint) && signPkCert.Id != 0)
                {
                    CommonHelper.SaveSignCertThumb(ref signPkCert);
                }

                // The level icon comes from MailCertHelper's cache and is paired with a wrapping
                // description label in one horizontal row.
                string imageResource = MailCertHelper.GetCertLevelImageInCache(signPkCert.CertLevel);

                var image_ = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.End,
                    Source = CommonHelper.GetImageSource(imageResource)
                };

                var certLevelDescriptionLabel = new Label
                {
                    FontSize = 13,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    VerticalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.Center
                };
                //设置签名描述
                SignDetailDescription(signPkCert, certLevelDescriptionLabel, isDoubleSignCert);

                var certGrid = new StackLayout { Orientation = StackOrientation.Horizontal };
                certGrid.Children.Add(image_);
                certGrid.Children.Add(certLevelDescriptionLabel);

                contactInfoLayout.Children.Add(certGrid);
                contactInfoLayout.Children.Add(CreateSeparatorLine());

                TapGestureRecognizer signImageTap = new TapGestureRecognizer();

                // The lambda captures the signPkCert variable, so the details page receives
                // whatever instance the variable holds at tap time.
                signImageTap.Tapped += (sender, e) =>
                {
                    if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(CertificateDetails)))
                    {
                        Navigation.PushAsync(new CertificateDetails(signPkCert)); // 签名证书
                    }
                };
                var iconName = "SenderSignature.png";
                var signCertFinger = signPkCert.ThumbPrint?.ToUpperInvariant();//转化大写
                // The recognizer is passed as layoutGesture and attached to the whole row, so a
                // tap on either the icon or the thumbprint text opens the details page.
                var certLayout = CreateCertLayout(signCertFinger, iconName, null, null, signImageTap);
                contactInfoLayout.Children.Add(certLayout);
                contactInfoLayout.Children.Add(CreateSeparatorLine());
            }
            // Mirrors the signing block for the encryption certificate, but with no level row;
            // only the icon and thumbprint are shown, and they link to the same details page.
            if (pkCert != null)
            {
                if (string.IsNullOrEmpty(pkCert.ThumbPrint) && pkCert.Id != 0)
                {
                    CommonHelper.SaveEncryptCertThumb(ref pkCert);
                }
                TapGestureRecognizer encryptImageTap = new TapGestureRecognizer();

                encryptImageTap.Tapped += (sender, e) =>
                {
                    if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(CertificateDetails)))
                    {
                        Navigation.PushAsync(new CertificateDetails(pkCert)); // 加密证书
                    }
                };


                var iconName = "SenderEncrypt.png";
                var encrypCertFinger = pkCert.ThumbPrint?.ToUpperInvariant();//转化大写
                var certLayout = CreateCertLayout(encrypCertFinger, iconName, null, null, encryptImageTap);

                contactInfoLayout.Children.Add(certLayout);
                contactInfoLayout.Children.Add(CreateSeparatorLine());
            }

            // The mail row is skipped only when the address is null, empty or whitespace. Tapping
            // its icon opens the compose page.
            CreateLayoutWithEndIcon(contactInfoLayout, AppResource.邮箱, _contactInfo.MailAddress, "maildefault_act.png", MailAddress_Click);

            if (!string.IsNullOrEmpty(_contactInfo.PhoneNumber))
            { 
                // PhoneNumber can hold several numbers separated by ';', and each one gets its own
                // row with a call icon. Example: "123;;456" splits into "123", "" and "456"; the
                // empty part is dropped by the whitespace check.
                var phoneNumbers = _contactInfo.PhoneNumber.Split(';');
                foreach (var phoneNumber in phoneNumbers)
                {
                    CreateLayoutWithEndIcon(contactInfoLayout, AppResource.电话, phoneNumber, "btn_contact_detail_phone.png", PhoneNumber_OnClick);
                }
            }
            // These rows are skipped only for null or empty values. Unlike the icon rows, a value
            // made only of whitespace still produces a row.
            CreateLayoutNotWithEndIcon(contactInfoLayout, AppResource.单位, _contactInfo.Company);
            CreateLayoutNotWithEndIcon(contactInfoLayout, AppResource.部门, _contactInfo.Department);
            CreateLayoutNotWithEndIcon(contactInfoLayout, AppResource.职务, _contactInfo.Job);
            CreateLayoutNotWithEndIcon(contactInfoLayout, AppResource.通讯地址, _contactInfo.Address);
            CreateLayoutNotWithEndIcon(contactInfoLayout, AppResource.邮编, _contactInfo.ZipCode);
            // Company and personal sites are shown as tappable HTML links that open in the system
            // browser.
            CreateWebLink(contactInfoLayout, AppResource.单位网址, _contactInfo.Website);
            CreateWebLink(contactInfoLayout, AppResource.个人网址, _contactInfo.PersonWebsite);

            //获取名片二维码
            CreateQrCodeImage(contactInfoLayout);

            // The QR image is appended asynchronously after the generation task finishes. It
            // therefore typically appears below this remarks row, not above it.
            CreateLayoutNotWithEndIcon(contactInfoLayout, AppResource.备注, _contactInfo.Remarks);

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Content = contactInfoLayout,
                Padding = new Thickness(20, 10, 20, 20)
            };

            // Assigning Content replaces any earlier layout, which is how a rebuild after editing
            // takes effect.
            Content = scrollView;
        }

        /// <summary>
        /// 创建名称
        /// </summary>
        /// <param name="contactInfoLayout"></param>
        /// <param name="nickName"></param>
        /// <param name="regTime"></param>
        /// <param name="isMe"></param>
        private void CreateNameStack(StackLayout contactInfoLayout, string nickName, DateTime regTime, bool isMe)
        {
            // The initial comes from _contactInfo.NickName rather than the nickName argument;
            // InitPage passes the same field for both. Example: "alice" gives "A".
            var nickNamePrex = string.Empty;
            if (!string.IsNullOrEmpty(_contactInfo.NickName))
            {
                nickNamePrex = _contactInfo.NickName.Substring(0, 1).ToUpperInvariant();
            }

            var labelFirstChar = new Label
            {
                Margin = 0,
                FontSize = 20,
                HeightRequest = 40,
                WidthRequest = 40,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = isMe ? "Me" : nickNamePrex
            };

            // A 40x40 Frame with CornerRadius 20 renders as a green circle that holds the initial
            // or "Me".
            var labelNickNameFirst = new Frame
            {
                Margin = 0,
                Padding = 0,
                BackgroundColor = Color.FromHex("#3EB678"),
                HeightRequest = 40,
                WidthRequest = 40,
                CornerRadius = 20,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Content = labelFirstChar
            };

            var labelNickName = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = nickName
            };

            // 没有注册时间时，不显示时间
            Grid grid;
            // Any time within one year of DateTime.MinValue counts as "no registration time".
            // GetRegTime returns MinValue when nothing is found, so that case gets the single-row
            // layout without the Since line.
            if (regTime <= DateTime.MinValue.AddYears(1))
            {
                grid = new Grid
                {
                    Margin = 0,
                    Padding = 0,
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 50 },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };
                grid.Children.Add(labelNickNameFirst, 0, 0);
                grid.Children.Add(labelNickName, 1, 0);
            }
            else
            {
                // The pattern yyyy.MM.dd gives a four-digit year, a two-digit month and a
                // two-digit day separated by dots, shown after "Since ".
                var regTimeLabel = regTime.ToString("yyyy.MM.dd");

                var labelRegTime = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    Text = "Since " + regTimeLabel
                };



                grid = new Grid
                {
                    Margin = 0,
                    Padding = 0,
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = 25 }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 50 },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };
                // The avatar spans column 0 across both rows (left 0, right 1, top 0, bottom 2),
                // so it sits centered beside both the name and the Since line.
                grid.Children.Add(labelNickNameFirst, 0, 1, 0, 2);
                grid.Children.Add(labelNickName,            1, 0);
                grid.Children.Add(labelRegTime,             1, 1);
            }

            contactInfoLayout.Children.Add(grid);
            contactInfoLayout.Children.Add(CreateSeparatorLine());
        }

        /// <summary>
        /// Adds a labelled row with an icon at its end. Only the icon carries the tap, which passes
        /// this row's value to clickAction. Null, empty or whitespace values add nothing.
        /// </summary>
        private void CreateLayoutWithEndIcon(StackLayout contactInfoLayout, string labelName, string value, string icon, Action<string> clickAction)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            var label = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                Text = labelName + ": " + value
            };
            var image = new Image { HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 25,
                HeightRequest = 25,
                Source = CommonHelper.GetImageSource(icon)
            };

            var stackLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                Children = { label, image }
            };

            contactInfoLayout.Children.Add(stackLayout);
            contactInfoLayout.Children.Add(CreateSeparatorLine());

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                clickAction?.Invoke(value);
            };
            image.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Adds a plain text row of the form "label: value" followed by a separator.
        /// </summary>
        private void CreateLayoutNotWithEndIcon(StackLayout contactInfoLayout, string labelName, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            var label = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                Text = labelName + ": " + value
            };

            contactInfoLayout.Children.Add(label);
            contactInfoLayout.Children.Add(CreateSeparatorLine());
        }

        /// <summary>
        /// Renders the value as an anchor inside an HtmlLabel, and opens it through the label's own
        /// tap recognizer.
        /// </summary>
        private void CreateWebLink(StackLayout contactInfoLayout, string labelName, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            var label = new HtmlLabel(labelName + ": <a href=\"" + value + "\">" + value + "</a>", true)
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap
            };

            contactInfoLayout.Children.Add(label);
            contactInfoLayout.Children.Add(CreateSeparatorLine());

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (ser, e) =>
            {
                try
                {
                    if (!value.StartsWith("http://") && !value.StartsWith("https://"))
                    {
                        value = "http://" + value;
                    }
                    Device.OpenUri(new Uri(value.Trim()));
                }
                catch
                {
                }
            };
            label.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Draws the thin light-grey line placed after each row; the default height is 0.5.
        /// </summary>
        private BoxView CreateSeparatorLine(double height = 0.5)
        {
            var separatorLine = new BoxView
            {
                BackgroundColor = Color.FromRgb(219, 219, 219),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = height
            };

            return separatorLine;
        }

        /// <summary>
        /// InitPage does not wait for this async void method. Generation runs on a thread-pool
        /// thread with a target of 60% of the screen width in DIPs (for example, 360 gives 216).
        /// The size actually reported through realWidth and realHeight is used for the Image. Any
        /// exception leaves qrStream null, and then no image is added.
        /// </summary>
        private async void CreateQrCodeImage(StackLayout stackLayout)
        {
            int width = (int)(App.ScreenDipWidth * 0.6);
            int realWidth = 0, realHeight = 0;
            System.IO.Stream qrStream = null;
            await Task.Run(() =>
            {
                try
                {
                    qrStream = QRHelper.GenerateQRByPlatform(_contactInfo, width, width, out realWidth, out realHeight, 0);
                }
                catch
                {

                }
            });
            if (qrStream != null)
            {
                var image = new Image
                {
                    WidthRequest = realWidth,
                    HeightRequest = realHeight,
                    HorizontalOptions = LayoutOptions.Center
                };
                image.Source = ImageSource.FromStream(() =>
                {
                    return qrStream;
                });
                stackLayout.Children.Add(image);
            }
        }

        /// <summary>
        /// Builds a row with a 30x30 icon and the thumbprint text. Each optional recognizer
        /// attaches to the image, the label or the whole row; InitPage passes only the row-level
        /// one.
        /// </summary>
        private StackLayout CreateCertLayout(string thumbPrint, string imageName, TapGestureRecognizer imageGesture = null, TapGestureRecognizer labelGesture = null, TapGestureRecognizer layoutGesture = null)
        {
            var image = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                Source = CommonHelper.GetImageSource(imageName)
            };

            var label = new Label
            {
                Text = thumbPrint,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };

            var stackLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                Children = { image, label }
            };

            if (imageGesture != null)
            {
                image.GestureRecognizers.Add(imageGesture);
            }
            if (labelGesture != null)
            {
                label.GestureRecognizers.Add(labelGesture);
            }
            if (layoutGesture != null)
            {
                stackLayout.GestureRecognizers.Add(layoutGesture);
            }

            return stackLayout;
        }

        /// <summary>
        /// Opens a compose page built from _contactInfo, gated by CheckWhetherNavigation.
        /// </summary>
        private void MailAddress_Click(string address)
        {
            if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage)))
            {
                Navigation.PushAsync(new WriteEmailPage(_contactInfo), true);
            }

        }

        /// <summary>
        /// Hands the tapped number from its row to the platform dialer helper.
        /// </summary>
        private void PhoneNumber_OnClick(string phomeNumber)
        {
            MakeTelephoneCalls.OpenPhone(phomeNumber);
        }

        /// <summary>
        /// Clearing _isInitPage before the push makes OnAppearing rebuild the card from the edited
        /// contact when the editor pops back to this page.
        /// </summary>
        private void ToolbarEdit_Clicked(object sender, EventArgs e)
        {
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ContactEdit)))
            {
                return;
            }
            var contactEditPage = new ContactEdit(_contactInfo.MailAccount, _contactInfo, true, true, false);
            _isInitPage = false;
            Navigation.PushAsync(contactEditPage, true);

        }

        /// <summary>
        /// Accepts a contact request: the status is set to None, the contact is marked as modified
        /// and displayed, and the time is stamped before Update. On success the page pops; any
        /// exception keeps the page open and shows a save-failed HUD instead.
        /// </summary>
        private void ToolbarSave_Clicked(object sender, EventArgs e)
        {
            bool isSaved = true;
            try
            {
                _contactInfo.Status = (int)ContactRequestStatus.None;
                _contactInfo.IsModify = true;
                _contactInfo.IsDisplay = true;
                _contactInfo.UpdateTime = DateTime.Now;
                _bllContact.Update(_contactInfo,false);
            }
            catch (Exception)
            {
                isSaved = false;
            }

            if (isSaved)
            {
                Navigation.PopAsync(true);
            }
            else
            {
                HUD.Instance.Show(AppResource.保存失败, false);
            }
        }

        /// <summary>
        /// 设置正式注册时间
        /// </summary>
        private DateTime GetRegTime()
        {
            // Keeps an existing RegTime that is more than a year after MinValue. Otherwise it
            // scans the unexpired public key certificates and returns the local NotBefore of the
            // first one issued under a known intermediate. It returns MinValue when none match or
            // when anything throws.
            try
            {
                if (_contactInfo.RegTime > DateTime.MinValue.AddYears(1))
                {
                    return _contactInfo.RegTime;
                }

                var bll = BusinessFactory.GetInstance<CertPublicKeyBLL>();

                // 没有注册时间信息时，从加密证书中获取
                List<CertPublicKeyInfo> allCertInfoList = null;
                allCertInfoList = bll.GetAllCertsNotExpire(_contactInfo.MailAddress);

                if (allCertInfoList?.Count > 0)
                {
                    foreach (var certPublicKeyInfo in allCertInfoList)
                    {
                        var cert = new X509CertificateParser().ReadCertificate(certPublicKeyInfo.Raw);
                        // The certificate's authority key identifier is hashed with SHA-256 and
                        // looked up in BranenorIssueIntermediasAuthorityKeys. When several
                        // certificates match, list order decides which one wins.
                        var key = CertificateUtil.GetAuthrityKeyID(cert);
                        if (BranenorClientRoots.BranenorIssueIntermediasAuthorityKeys.Contains(PKIHelper.ComputeHash(key, "sha_256")))
                        {
                            return cert.NotBefore.ToLocalTime();
                        }
                    }
                }

                return DateTime.MinValue;
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Fills the label only while it is still blank. For levels above Level_UnSign, it parses
        /// the certificate for company, city, state and algorithm; lower levels keep the RSA
        /// default and empty fields. The descriptor is "vp" when isVP is set, otherwise "sm2" for
        /// an SM2 certificate, otherwise empty.
        /// </summary>
        private void SignDetailDescription(SignCertPublicKeyInfo signPkCert, Label certLevelDescriptionLabel,bool isVP)
        {
            if (!string.IsNullOrWhiteSpace(certLevelDescriptionLabel.Text))
            {
                return;
            }
            string subsCompany = string.Empty;
            string subsCity = string.Empty;
            string subsState = string.Empty;
            CertAlgType certAlgType = CertAlgType.RSA;
            if (signPkCert.CertLevel > (int)CertLevel.Level_UnSign)
            {
                X509CertificateParser _parser = new X509CertificateParser();
                X509Certificate certificate = _parser.ReadCertificate(signPkCert.Raw);
                var certSubject = CertificateUtil.AnalysisCertificateSubject(certificate);
                var isv4orv5 = CertificateUtil.GetBraneNorLevel(certificate,out certAlgType);
                MailCertHelper.ResolveCertFields(certSubject, isv4orv5, out subsCompany, out subsCity, out subsState);
            }

            string sdsc = "";
            if (isVP)
            {
                sdsc = "vp";
            }
            else if(certAlgType == CertAlgType.SM2)
            {
                sdsc = "sm2";
            }

            certLevelDescriptionLabel.Text = MailCertHelper.GetCertLevelDescription(signPkCert.CertLevel, subsCity, subsCompany, subsState, sdsc);
        }


        /// <summary>
        /// Builds the card once per visit. Each build then copies the contact's nickname into the
        /// account model, persists it through UpdateNickName and notifies the caller. Because only
        /// editing clears the flag, these writes happen on first show and after each edit.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_isInitPage)
            {
                return;
            }
            _isInitPage = true;
            InitPage();

            _mailAccountModel.NickName = _contactInfo.NickName;
            BusinessFactory.GetInstance<MailAccountBLL>().UpdateNickName(_mailAccountModel.MailAccount, _mailAccountModel.NickName);
            _updateAction?.Invoke(_contactInfo);
        }
    }
}
