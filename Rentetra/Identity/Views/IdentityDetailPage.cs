/*
 * Shows the signed-in account's identity verification status, with an optional banner about a mail
 * sender's level above it. On first appearance the page builds its scrolling layout and header,
 * then checks the network and fetches the account's identity on a worker thread. A failure leaves
 * a message under the header and stops there. A successful result is wrapped in
 * IdentityDetailHelper, and the body controls are created. InitData then walks a tree of level and
 * status switches that fill the status label, show or hide the details button and set the apply
 * text; only then are handlers attached and the body added. The details button swaps this page for
 * a V2 or V3 identity page, and the apply text opens the website through LoginWebsiteHelper.
 */
using System;
using Rentetra.Helper;
using Rentetra.SDK.Model;
using Rentetra.Views;
using Rentetra.SDK.Model.Identity;
using Rentetra.Controls;
using Xamarin.Forms;
using System.Threading.Tasks;
using Rentetra.Identity.Helper;
using Rentetra.Renderers;
using Branenor.Portable.Res;
using Branenor.Server.Service.Identity;
using Branenor.Server.Common;
using Rentetra.Comm;

namespace Rentetra.Identity.Views
{
    /// <summary>
    /// All controls and loaded state live in fields filled during the first OnAppearing; the
    /// constructor only stores arguments and prepares text.
    /// </summary>
    public class IdentityDetailPage : ClearIOSBackButtonTitlePage
    {
        //头部布局
        StackLayout _headerLayout;

        //发件人信息
        Label _senderIdentityLabel;

        /// <summary>
        /// Divider under the sender banner; InitHeaderData hides it together with the banner.
        /// </summary>
        BoxView _line1;

        //错误显示界面
        Label _errorLabelTip;
        /// <summary>
        /// Starts running as soon as InitPageHeader creates it; every outcome of the first load in
        /// OnAppearing stops and hides it.
        /// </summary>
        ActivityIndicator _activityIndicator;

        //身份认证状态
        Label _currentTitleLabel;

        //当前认证状态
        HtmlLabel _currentVLabel;
        /// <summary>
        /// Bottom HTML text that gets _applyTip in every status branch that renders; tapping it
        /// opens the website.
        /// </summary>
        HtmlLabel _applyLabel;
        BoxView _line3;

        /// <summary>
        /// Details button; CreateButton makes it hidden, and only the status handlers make it
        /// visible.
        /// </summary>
        Button _btn;

        StackLayout _mainLayout;

        /// <summary>
        /// Sender level passed by the caller: 2 and 3/4 pick specific banner texts, and any other
        /// value, including the default 0, picks the fallback text.
        /// </summary>
        int _sernderLevel;

        //发信人邮箱
        string _senderMailAddress;

        /// <summary>
        /// Mail account of the default account, read once in the constructor; used for the identity
        /// query, the header comparison and the website login.
        /// </summary>
        string _currentAccount;

        /// <summary>
        /// Set by the first OnAppearing that gets past the network check, and read later by the
        /// status handlers and the button handler.
        /// </summary>
        IdentityGetResult _identityGetResult;

        IdentityDetailHelper _identityDetailHelper;

        //是否取消
        bool hasCanceled = false;

        //个人 企业 机构等级
        int level = 0;

        /// <summary>
        /// Holds the raw resource text here; the constructor replaces it with HTML from
        /// GetHtmlAccess, so that resource needs a {0} placeholder for the link.
        /// </summary>
        string _applyTip = AppResource.请访问密信官网_了解身份认证详情;

        string _authStatus = AppResource.您当前账户的认证状态为_;

        /// <summary>
        /// Makes OnAppearing build and load the page only once; later appearances just reopen the
        /// button guard.
        /// </summary>
        bool isInitPage = false;

        bool _isShowSenderIdentity;

        /// <summary>
        /// Re-entry guard for the details button, set under _lockObj and cleared on OnAppearing or
        /// when a tap does not navigate.
        /// </summary>
        bool _isReviewDetailClick = false;

        object _lockObj = new object();

        /// <summary>
        /// Shared vertical margin used by most controls and by the button and frame tops.
        /// </summary>
        double _spacing = 15.0f;

		/// <summary>
		/// No controls exist yet, so nothing here may touch them; they are all built in
		/// OnAppearing.
		/// </summary>
		public IdentityDetailPage(int sernderLevel = 0, bool isShowSenderIdentity = true, string senderMailAddress = null)
        {
            _sernderLevel = sernderLevel;

            _senderMailAddress = senderMailAddress;

            _isShowSenderIdentity = isShowSenderIdentity;

            _currentAccount = CurrentApp.DefaultAccountModel.MailAccount;

            Title = AppResource.了解密信身份认证;

            // The HTML wrapping happens once here, so every later SetHtmlText call reuses the same
            // finished string.
            _applyTip = GetHtmlAccess(_applyTip);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Coming back to the page, for example after a refused navigation, lets the details
            // button be tapped again.
            _isReviewDetailClick = false;

            if(isInitPage)
            {
                return;
            }

            // Set before the await below, so an appearance during the query does not rebuild the
            // page.
            isInitPage = true;

            //初始化页面信息
            InitPage();
            // Order matters: InitPage creates _mainLayout, InitPageHeader adds to it, and
            // InitHeaderData fills the header controls just created.
            InitPageHeader();
            InitHeaderData();

            //如果没有网络直接返回
            if (!CurrentApp.IsNetworkConnected)
            {
                // Without a network the body is never built; the page keeps only the header, this
                // message and the stopped spinner.
                _errorLabelTip.IsVisible = true;
                _errorLabelTip.Text = AppResource.网络连接失败_请在网络恢复后重试;

                _activityIndicator.IsVisible = false;
                _activityIndicator.IsRunning = false;
                return;
            }

            // GetIdentity turns any service exception into null, which is handled just below.
            _identityGetResult = await GetIdentity();

            _activityIndicator.IsVisible = false;
            _activityIndicator.IsRunning = false;

            if(null == _identityGetResult)
            {
                _errorLabelTip.IsVisible = true;
                _errorLabelTip.Text = AppResource.查询失败;
                return;
            }

            // A result that exists but does not report Ok gets the same message as a null one.
            if(IdentityGetStatus.Ok != _identityGetResult.Status)
            {
                _errorLabelTip.IsVisible = true;
                _errorLabelTip.Text = AppResource.查询失败;
                return;
            }

            // Created before InitData because every status handler builds its HTML through this
            // helper.
            _identityDetailHelper = new IdentityDetailHelper(_identityGetResult);

            //初始化页面信息
            InitPageBody();
            // InitData needs the controls from InitPageBody; RegisterEvent then attaches to them,
            // and AddViews finally inserts them and sets the title text.
            InitData();
            RegisterEvent();
            AddViews();
        }

        void InitPage()
        {
            // Root vertical stack with no spacing; every later section is appended to it in call
            // order.
            _mainLayout = new StackLayout()
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,

                BackgroundColor = Color.FromHex("#F2F2F2"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var scrollView = new ScrollView()
            {
                Padding = 0,
                Margin = new Thickness(0, 0, 0, 0),
                Content = _mainLayout,

                BackgroundColor = Color.FromHex("#F2F2F2"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The scroll view becomes the page content, so the whole stack scrolls as one.
            Content = scrollView;
        }

        void InitPageHeader()
        {
            // White header stack holding the sender banner and its divider; InitHeaderData may
            // hide the whole stack.
            _headerLayout = new StackLayout()
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,

                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            //发件人身份信息
            _senderIdentityLabel = CreateLabel(Color.Gray, new Thickness(0, _spacing, 0, _spacing), TextAlignment.Center, LayoutOptions.Center);

            //发件人身份信息 分割线
            _line1 = CreateLine(1.0, Color.FromHex("DEDEDE"), new Thickness(0, 0, 0, 0));

            //ActivityIndicator
            _activityIndicator = new ActivityIndicator
            {
                Color = Color.FromHex("3bb777"),
                WidthRequest = 200,
                IsRunning = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // Bold error label, hidden until OnAppearing reports a network or query failure.
            _errorLabelTip = CreateLabel(Color.Black, new Thickness(0, _spacing, 0, 0), TextAlignment.Center, LayoutOptions.Center, true);
            _errorLabelTip.IsVisible = false;

            _headerLayout.Children.Add(_senderIdentityLabel);  
            _headerLayout.Children.Add(_line1);

            // Header, error label and spinner are added now; the body frame, button and apply
            // label follow them in AddViews.
            _mainLayout.Children.Add(_headerLayout);
            _mainLayout.Children.Add(_errorLabelTip);
            _mainLayout.Children.Add(_activityIndicator);

        }

        /// <summary>
        /// Creates the body controls without adding them to the layout; AddViews does that after
        /// InitData has filled them.
        /// </summary>
        void InitPageBody()
        {
            //身份认证 ： 的标题
            _currentTitleLabel = CreateLabel(Color.Gray, new Thickness(0, _spacing, 0, _spacing), TextAlignment.Start, LayoutOptions.Start);
            _line3 = CreateLine(1.0, Color.FromHex("DEDEDE"), new Thickness(0, 0, 0, 0));

            // Centred HTML status label; its text is set only by the InitData handlers.
            _currentVLabel = CreateHtmlLabel(new Thickness(0, _spacing, 0, _spacing), Color.Black, TextAlignment.Center);
            _btn = CreateButton(AppResource.查看详情);
            // The apply label is bold and has no bottom margin, unlike the status label.
            _applyLabel = CreateHtmlLabel(new Thickness(0, _spacing, 0, 0), Color.Black, TextAlignment.Center, FontAttributes.Bold);
        }

        /// <summary>
        /// Horizontal rule whose thickness is the requested height.
        /// </summary>
        BoxView CreateLine(double height,Color backgroudColor, Thickness thickness)
        {
            return new BoxView()
            {
                BackgroundColor = backgroudColor,
                HeightRequest = height,

                Margin = thickness,

                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// HTML label that fills its row and word-wraps; only the margin, colour, horizontal
        /// alignment and font attributes vary.
        /// </summary>
        HtmlLabel CreateHtmlLabel(Thickness thickness, Color color, TextAlignment textAlignment, FontAttributes fontAttributes = FontAttributes.None)
        {
            return new HtmlLabel()
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = textAlignment,

                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,

                Margin = thickness,

                TextColor = color,

                FontAttributes = fontAttributes,
                LineBreakMode = LineBreakMode.WordWrap
            };
        }

        /// <summary>
        /// Plain word-wrapped label; isBlod selects bold, otherwise normal weight.
        /// </summary>
        Label CreateLabel(Color textColor, Thickness thickness, TextAlignment textAlignment, LayoutOptions layoutOptions, bool isBlod = false)
        {
            return new Label()
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = textAlignment,

                HorizontalOptions = layoutOptions,
                VerticalOptions = LayoutOptions.Center,

                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = textColor,
                Margin = thickness,

                FontAttributes = isBlod ? FontAttributes.Bold : FontAttributes.None
            };
        }

        /// <summary>
        /// Green rounded button, 40 high with 20 side margins; corner radius is 25 on Android and
        /// 20 elsewhere. It starts hidden.
        /// </summary>
        Button CreateButton(string text)
        {
            var btn = new Button
            {
                CornerRadius = Device.RuntimePlatform == "Android" ? 25 : 20,
                BackgroundColor = Color.FromHex("#3bb777"),
                BorderColor = Color.FromHex("#3bb777"),
                Padding = 0,

                HeightRequest = 40,
                Margin = new Thickness(20, _spacing, 20, 0),

                Text = text,
                TextColor = Color.White,

                IsVisible = false,
            };

            return btn;
        }

        /// <summary>
        /// Centred word-wrapped label; the colour is applied only when one is passed, otherwise the
        /// default text colour stays.
        /// </summary>
        Label CreateCenterLabel(Thickness thickness, Color? textColor = null)
        {
            Label value = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,

                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,

                LineBreakMode = LineBreakMode.WordWrap,
                Margin = thickness
            };

            if (textColor != null)
            {
                value.TextColor = textColor.Value;
            }

            return value;
        }

        /// <summary>
        /// Wraps the title, divider and status label in a white rounded frame, then appends the
        /// frame, button and apply label after the header, error label and spinner.
        /// </summary>
        void AddViews()
        {

            var statusLayout = new StackLayout()
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,

                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            statusLayout.Children.Add(_currentTitleLabel);
            statusLayout.Children.Add(_line3);
            statusLayout.Children.Add(_currentVLabel);

            // Frame side margins of 20 match the button's margins, so both line up.
            var masterFrame = new Frame
            {
                Margin = new Thickness(20, _spacing, 20, 0),
                Padding = new Thickness(10, 0, 10, 0),
                CornerRadius = 10.0f,
                BackgroundColor = Color.White,

                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,

                Content = statusLayout
            };

            _mainLayout.Children.Add(masterFrame);
            _mainLayout.Children.Add(_btn);
            _mainLayout.Children.Add(_applyLabel);

            // The title text is set here because the label did not exist before InitPageBody.
            _currentTitleLabel.Text = _authStatus;
        }

        void RegisterEvent()
        {
            if(null != _btn)
            {
                // A tap replaces this page only when identity info is loaded and no Closed status
                // was seen; every other path clears the guard so the button works again.
                _btn.Clicked += (object s, EventArgs e) =>
                {

                    // Only the check and set of the flag are inside the lock, so two quick taps
                    // cannot both pass this point.
                    lock (_lockObj)
                    { 
                        if(_isReviewDetailClick)
                        {
                            return;
                        }

                        _isReviewDetailClick = true;
                    }

                    // A status label without HasEvent makes the tap do nothing.
                    if (null == _currentVLabel || _currentVLabel.HasEvent == false)
                    {
                        _isReviewDetailClick = false;
                        return;
                    }

                    // hasCanceled is set by Closed statuses; such a tap skips navigation and falls
                    // through to clear the guard.
                    if(!hasCanceled)
                    {
                        if (null != _identityGetResult?.IdentityInfo)
                        {
                            // Level 2 goes to the V2 page; any other level, including 3 and 4,
                            // goes to the V3 page.
                            if (level == 2)
                            {
                                // When CheckWhetherNavigation refuses, the handler returns with
                                // the guard still set; the next OnAppearing clears it.
                                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(V2ShowIdentityPage)))
                                {
                                    return;
                                }

                                var v2IdentityPage = new V2ShowIdentityPage(_identityGetResult);

                                // Inserting the new page below this one and then popping replaces
                                // this page in the stack, so back from the detail page skips it.
                                // The pop is not awaited.
                                Navigation.InsertPageBefore(v2IdentityPage, this);

                                Navigation.PopAsync();
                            }
                            else
                            {
                                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(V3ShowIdentityPage)))
                                {
                                    return;
                                }

                                var v3IdentityPage = new V3ShowIdentityPage(_identityGetResult);

                                Navigation.InsertPageBefore(v3IdentityPage, this);

                                Navigation.PopAsync();
                            }

                            // After a navigation the guard stays set, keeping further taps out
                            // while the page leaves.
                            return;
                        }
                    }

                    _isReviewDetailClick = false;
                };
            }

            if(null != _applyLabel)
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += async (s, e) =>
                {
                    // level is still 0 when no identity info was returned, which selects the first
                    // login type; any loaded level selects the other.
                    var loginType = level == 0 ? "authentication_service" : "validation";

                    await new LoginWebsiteHelper().ViewIdentity(_currentAccount, loginType);
                };

                _applyLabel.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }
      
        void InitHeaderData()
        {
            // The banner is hidden when the caller turns it off or the sender is the current
            // account itself; the comparison is exact and case-sensitive.
            if(!_isShowSenderIdentity || _currentAccount == _senderMailAddress)
            {
                _senderIdentityLabel.IsVisible = false;
                _line1.IsVisible = false;
                _headerLayout.IsVisible = false;
                return;
            }

            switch(_sernderLevel)
            {
                case 2:
                    _senderIdentityLabel.Text = AppResource.发件人为个人认证_身份真实可信;
                    break;

                case 3:
                case 4:
                    _senderIdentityLabel.Text = AppResource.发件人为单位认证_身份真实可信;
                    break;

                default:
                    _senderIdentityLabel.Text = AppResource.发件人没有申请身份认证_请谨慎处理;
                    break;
            }
        }

        void InitData()
        {
            //V1身份
            if (null == _identityGetResult.IdentityInfo)
            {
                // No identity info means the account never applied; level stays 0, which the
                // apply-label tap relies on.
                NeverAuth();
                return;
            }

            // Stored in the field so the tap handlers see it later. Any level other than 2, 3 or 4
            // matches no branch, leaving the status label empty and the button hidden.
            level = _identityGetResult.IdentityInfo.Level;

            //V2身份
            if (2 == level)
            {
                V2Identity();
                return;
            }

            //V3 V4身份
            if(3 == level || 4 == level)
            {
                V3V4Identity();
                return;
            }
        }

        /// <summary>
        /// 从未认证
        /// </summary>
        void NeverAuth()
        {
            // Empty first and third parts leave a non-breaking space followed by the status text.
            _currentVLabel.SetHtmlText(GetHtmlUnauth(String.Empty, AppResource.身份未认证, String.Empty), true);
            _btn.IsVisible = false;
            _applyLabel.SetHtmlText(_applyTip, true);
        }

        void V2Identity()
        {
            // The match is case-sensitive, so statuses must arrive exactly as written, mixed case
            // included; any other value sets nothing on the page.
            switch (_identityGetResult.IdentityInfo.ApplicantInfo.Status)
            {
                case "requesting":
                case "pending":
                case "rejected":
                case "Canceling":
                case "valid":
                    V2Auth();
                    break;

                case "Closed":
                    // hasCanceled is set before rendering so a later tap cannot navigate.
                    hasCanceled = true;
                    CanceledV2Auth();
                    break;
            }
        }

        void V2Auth()
        {
            _currentVLabel.SetHtmlText(_identityDetailHelper.GetV2HtmlString(true, true), true);
            _btn.IsVisible = true;
            _applyLabel.SetHtmlText(_applyTip, true);
        }

        void CanceledV2Auth()
        {
            _currentVLabel.SetHtmlText(_identityDetailHelper.GetV2HtmlString(false, true), false);
            _btn.IsVisible = false;
            _applyLabel.SetHtmlText(_applyTip, true);
        }

        void V3V4Identity()
        {
            //是否填写了员工信息 人工录入
            if(_identityGetResult.IdentityInfo.HasEmployeeList)
            {                
                // HasEmployeeList chooses the manual-entry branch; otherwise the domain-binding
                // branch runs. Both read OrgInfo the same way but pass different first arguments
                // to GetV4HtmlString for some staff statuses.
                ManualEntry();
                return;
            }

            //使用域名绑定
            BindingDomain();
        }

        void ManualEntry()
        {
            // Only reached from V3V4Identity with level 3 or 4, so this switch always matches.
            switch(level)
            {
                case 3:
                case 4:
                    ManualIdentity();
                    break;

            }
        }

        void ManualIdentity()
        {
            // Pending-like values, valid and Closed each get their own view; any other status
            // leaves the body unset.
            switch (_identityGetResult.IdentityInfo.OrgInfo.Status)
            {
                case "requesting":
                case "pending":
                case "rejected":
                case "Canceling":
                    ManualSubmittedForUnitNoReviewed();
                    break;

                case "valid":
                    ManualUnitForValid();
                    break;

                case "Closed":
                    CanceledUnitAuth();
                    break;
            }
        }

        //认证已提交 未审核
        void ManualSubmittedForUnitNoReviewed()
        {
            switch (level)
            {
                case 3:
                case 4:

                    // Only the applicant gets the variant with a true first argument and a visible
                    // button; other members get a false first argument and no button.
                    if (_identityDetailHelper.IsApplicant())
                    {
                        _currentVLabel.SetHtmlText(_identityDetailHelper.GetV4HtmlString(true, true, true), true);
                        _btn.IsVisible = true;
                    }
                    else
                    {
                        _currentVLabel.SetHtmlText(_identityDetailHelper.GetV4HtmlString(false, true, true), false);
                        _btn.IsVisible = false;
                    }
                    break;

            }

            _applyLabel.SetHtmlText(_applyTip, true);
        }

        //单位审核通过
        void ManualUnitForValid()
        {
            // A valid organisation without staff info uses the variant whose second argument is
            // false, still with the button shown.
            if(null == _identityGetResult.IdentityInfo.StaffInfo)
            {
                ManualUnitForValidWithNoStaffInfo();
                return;
            }

            switch (_identityGetResult.IdentityInfo.StaffInfo.Status)
            {
                case "valid":
                    ManualUnitAndMembersAllReview();
                    break;

                case "requesting":
                case "pending":
                case "rejected":
                case "expired":
                case "Canceling":
                    ManualSubmittedForUnitReview();
                    break;

                case "Closed":
                    // A Closed staff record renders like a pending one with the button visible,
                    // but hasCanceled makes its taps do nothing.
                    hasCanceled = true;
                    ManualSubmittedForUnitReview();
                    break;
            }
        }

        void ManualUnitForValidWithNoStaffInfo()
        {
            _currentVLabel.SetHtmlText(_identityDetailHelper.GetV4HtmlString(true, false, true), true);
            _btn.IsVisible = true;
            _applyLabel.SetHtmlText(_applyTip, true);
        }

        //员工全部审核通过
        void ManualUnitAndMembersAllReview()
        {
            switch (level)
            {
                case 3:
                case 4:
                    _currentVLabel.SetHtmlText(_identityDetailHelper.GetV4HtmlString(true, true, true), true);
                    _btn.IsVisible = true;
                    _applyLabel.SetHtmlText(_applyTip, true);
                    break;
            }
        }

        //已提交 未审核
        void ManualSubmittedForUnitReview()
        {
            switch (level)
            {
                case 3:
                case 4:
                    _currentVLabel.SetHtmlText(_identityDetailHelper.GetV4HtmlString(true, true, true), true);
                    _btn.IsVisible = true;
                    _applyLabel.SetHtmlText(_applyTip, true);
                    break;
            }
        }

        void BindingDomain() //域名绑定
        {
            switch (level)
            {
                case 3:
                case 4:
                    BindingDomainIdentity();
                    break;
            }
        }

        void BindingDomainIdentity()
        {
            switch (_identityGetResult.IdentityInfo.OrgInfo.Status)
            {
                case "requesting":
                case "pending":
                case "rejected":
                case "Canceling":
                    BindingDomainSubmittedForUnitNoReviewed();
                    break;

                case "valid":
                    BindingDomainUnitForValid();
                    break;

                case "Closed":
                    CanceledUnitAuth();
                    break;
            }
        }

        //认证已提交 未审核
        void BindingDomainSubmittedForUnitNoReviewed()
        {
            switch (level)
            {
                case 3:
                case 4:

                    if (_identityDetailHelper.IsApplicant())
                    {
                        _currentVLabel.SetHtmlText(_identityDetailHelper.GetV4HtmlString(true, true, true), true);
                        _btn.IsVisible = true;
                    }
                    else
                    {
                        _currentVLabel.SetHtmlText(_identityDetailHelper.GetV4HtmlString(false, true, true), false);
                        _btn.IsVisible = false;
                    }
                    break;

            }

            _applyLabel.SetHtmlText(_applyTip, true);
        }

        //单位审核通过
        void BindingDomainUnitForValid()
        {
            // Same structure as ManualUnitForValid: missing staff info, valid, pending-like and
            // Closed staff statuses map to matching handlers.
            if(null == _identityGetResult.IdentityInfo.StaffInfo)
            {
                BindingDomainUnitForValidWithNoStaffInfo();
                return;
            }

            switch (_identityGetResult.IdentityInfo.StaffInfo.Status)
            {
                case "valid":
                    BindingDomainUnitAndMembersAllReview();
                    break;

                case "requesting":
                case "pending":
                case "rejected":
                case "expired":
                case "Canceling":
                    BindingDomainSubmittedForUnitReview();
                    break;

                case "Closed":
                    // As in the manual branch, Closed renders like pending while hasCanceled
                    // blocks navigation.
                    hasCanceled = true;
                    BindingDomainSubmittedForUnitReview();
                    break;
            }
        }

        void BindingDomainUnitForValidWithNoStaffInfo()
        {
                // Same output as the manual no-staff case: second argument false, button shown.
                _currentVLabel.SetHtmlText(_identityDetailHelper.GetV4HtmlString(true, false, true), true);
                _btn.IsVisible = true;
                _applyLabel.SetHtmlText(_applyTip, true);
        }

        //员工全部审核通过
        void BindingDomainUnitAndMembersAllReview()
        {
            switch (level)
            {
                case 3:
                case 4:
                    // Unlike the manual branch, valid staff here get false as the first argument,
                    // while the button stays visible.
                    var str = _identityDetailHelper.GetV4HtmlString(false, true, true);
                    _currentVLabel.SetHtmlText(str, true);
                    _btn.IsVisible = true;
                    _applyLabel.SetHtmlText(_applyTip, true);
                    break;
            }
        }

        //已提交 未审核
        void BindingDomainSubmittedForUnitReview()
        {
            switch (level)
            {
                case 3:
                case 4:
                    // Pending staff in the domain branch also get false as the first argument,
                    // unlike the manual branch.
                    _currentVLabel.SetHtmlText(_identityDetailHelper.GetV4HtmlString(false, true, true), true);
                    _btn.IsVisible = true;
                    _applyLabel.SetHtmlText(_applyTip, true);
                    break;
            }
        }

        //被取消
        void CanceledUnitAuth()
        {

            switch (level)
            {
                case 3:
                case 4:
                    // A Closed organisation shows the bare wrapper from GetUnitBingDomainHtml with
                    // the button hidden, in both the manual and domain branches.
                    _currentVLabel.SetHtmlText(GetUnitBingDomainHtml(""), true);
                    _btn.IsVisible = false;
                    _applyLabel.SetHtmlText(_applyTip, true);
                    break;
            }
        }

        string GetUnitBingDomainHtml(string status)
        {
            // The font is 18px on iOS and 16px elsewhere; the other HTML builders use the same
            // rule.
            var IntFontSize = Device.RuntimePlatform == Device.iOS ? 18 : 16;

            return "<html><head>" + "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head>" + "<body style=\"font-size:" + IntFontSize.ToString() + "px;" + "color:black" + "\">" + "<span>" + status + "</span>" + "</body></html>";
        }


        string GetHtmlUnauth(string text1, string text2, string text3)
        {
            var IntFontSize = Device.RuntimePlatform == Device.iOS ? 18 : 16;

            // Places text1, a non-breaking space, then text2 and text3 into a styled span,
            // concatenated as given.
            return "<html><head>" +
                      "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head>" +
                      "<body style=\"font-size:" + IntFontSize.ToString() + "px;" +
                      "color:black;" +
                      "\">" + "<span>" + text1 +
                       "&nbsp;" + text2 + text3
                      + "</span>" + "</body></html>";
        }

        string GetHtmlAccess(string text)
        {
            var IntFontSize = Device.RuntimePlatform == Device.iOS ? 18 : 16;

            var head = "<html><head>" +
                     "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head>" +
                     "<body style=\"font-size:" + IntFontSize.ToString() + "px;" +
                     "color:black" +
                     "\">" + "<span>" + text +
                     "</span>" + "</body></html>";

            // The site path segment follows the app language: Chinese gets one culture path, every
            // other language the English one.
            var cultureInfo = CurrentApp.IsChineseLang() ? "/zh-cn/" : "/en-us/";

            var link = "<a href=\"" + Client.BuySite + cultureInfo + "\">www.securemail.example</a>";

            // string.Format puts the anchor at {0} in the resource text; any other brace in that
            // text would make Format throw a FormatException.
            return string.Format(head, link);
        }

        //获取身份信息
        async Task<IdentityGetResult> GetIdentity()
        {
            // The service call runs on a thread-pool thread, so the UI is not blocked while
            // OnAppearing awaits it.
            return await Task.Run(() =>
                {
                    try
                    {
                        // Any exception from the service is swallowed and reported as null, which
                        // OnAppearing shows as a query failure.
                        return IdentityService.GetIdentity(_currentAccount);
                    }
                    catch
                    {

                    }

                    return null;
                });
        }
    }
}
