/*
 * Builds, entirely in code, a read-only status page for an organization identity application. The
 * page is a scrolling stack of sections: a status header, an optional rejection reason, one action
 * button, staff details, organization details, uploaded proof materials and a cancel link. The
 * constructor stores the server result, detects whether the app is a Google Play package, and then
 * calls InitPageView once. InitPageView lays out every section and calls InitButton. InitButton
 * turns organization status, staff status, payment and upload flags into a single OperationType,
 * then sets the button's text and click handler. The click handlers start the follow-up flows:
 * payment or upload, reapplying, upgrading, or cancelling through the service. They read the
 * identity data and the Google Play flag kept in the fields.
 */
using System;
using Rentetra.SDK.Enum.Identity;
using Rentetra.Views;
using Xamarin.Forms;
using System.Text.RegularExpressions;
using Xamarin.Forms.Xaml;
using Branenor.Portable.Res;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Branenor.Server.Service.Identity;
using System.Threading.Tasks;
using Rentetra.SDK.Model.Identity;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.Identity.Helper;
using Rentetra.Renderers;

namespace Rentetra.Identity.Views
{
    public class V3ShowIdentityPage : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Staff card type that switches InitButton and CheckMaterialStatus into the payment,
        /// liveness and upload flow; an activated staff member with any other card type is offered
        /// the Upgrade button instead.
        /// </summary>
        private const string CardType_Upgrade = "VStaffU";//VIP可以回退为普通用户
        private readonly Color Color_ThemeGreen = Color.FromHex("#3bb777");
        private readonly string Text_Title = AppResource.单位认证申请状态;
        private readonly string Text_Auth_Status = AppResource.您当前账户的认证状态为_;

        /// <summary>
        /// Taken from the result in the constructor; the cancel and upgrade handlers read it again
        /// after the layout is built.
        /// </summary>
        private IdentityInfo _identityInfo = null;
        /// <summary>
        /// Set while BtnUpload_Clicked runs, so a second Clicked event raised during that call
        /// returns at once.
        /// </summary>
        private bool isClick = false;
        private IdentityGetResult _identityGetResult;
        /// <summary>
        /// Read by InitButton and CheckMaterialStatus, so it must be assigned before InitPageView
        /// runs.
        /// </summary>
        private bool _isGooglePlay = false;
        public V3ShowIdentityPage(IdentityGetResult identityGetResult)
        {
            // identityGetResult must not be null: these two lines run outside the try, so a null
            // result throws from the constructor itself.
            _identityGetResult = identityGetResult;
            _identityInfo = identityGetResult.IdentityInfo;

            try
            {
                // If package detection or layout building throws, the exception is swallowed and
                // Content is never assigned, so the page appears blank.
                _isGooglePlay = AppPackageInfo.IsGooglePlayPackage();
                InitPageView(_identityInfo);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        /// <param name="identityInfo"></param>
        private void InitPageView(IdentityInfo identityInfo)
        {
            // Each section is built in display order and only joined into mainLayout at the end.
            // Visibility flags are therefore read at that moment, after InitButton and the
            // disabled-staff check have run.
            Title = Text_Title;
            Padding = 0;

            #region HTML文本变色
            StackLayout htmlStackLayout = new StackLayout
            {
                Margin = new Thickness(10, 20),
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            // The label starts empty; the markup from IdentityDetailHelper is added right after,
            // and SetHtmlValue may replace it when the staff member is disabled.
            HtmlLabel htmlLayout = new HtmlLabel("", true)
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            IdentityDetailHelper helper = new IdentityDetailHelper(identityInfo);
            // The second argument is true only when staff details exist, so the helper can word
            // the status for a staff applicant or for the organization alone.
            var htmlString = helper.GetHtmlString(false, identityInfo.StaffInfo != null);
            htmlLayout.AddCharset(htmlString);
            htmlStackLayout.Children.Add(new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { htmlLayout }
            });
            #endregion

            // The rejection reason row appears only when the server sent a non-empty Remark.
            if (!string.IsNullOrEmpty(identityInfo.Remark))
            {
                htmlStackLayout.Children.Add(CreateLayoutRejectReason(identityInfo.Remark));
            }
            // Created hidden with no text; InitButton supplies both the caption and the handler,
            // or keeps it hidden.
            var button = CreateButton(string.Empty);
            InitButton(button, identityInfo);
            htmlStackLayout.Children.Add(button);

            #region 员工信息
            //员工信息
            StackLayout staffInfoLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 20),
                Padding = new Thickness(10, 20, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            // Without StaffInfo this layout stays empty but is still added to the page. The name
            // row is skipped when FormatName returns empty, which happens if either name part is
            // missing. The email row is always added, even for an empty email.
            if (identityInfo.StaffInfo != null)
            {
                var staffName = FormatName(identityInfo.StaffInfo.FirstName, identityInfo.StaffInfo.LastName);
                if (!string.IsNullOrEmpty(staffName))
                {
                    CreateLayoutLabel(staffInfoLayout, AppResource.姓名, staffName);
                }
                if (!string.IsNullOrEmpty(identityInfo.StaffInfo.Title))
                {
                    CreateLayoutLabel(staffInfoLayout, AppResource.职务, identityInfo.StaffInfo.Title);
                }
                CreateLayoutLabel(staffInfoLayout, AppResource.邮箱, identityInfo.StaffInfo.Email);
            }
            #endregion

            #region 单位信息
            StackLayout unitInfoLayout = new StackLayout
            {
                Margin = 0,
                Padding = new Thickness(10, 20, 10, 20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            unitInfoLayout.Children.Add(new Label
            {
                FontSize = 16,
                TextColor = Color.Black,
                Text = AppResource.单位基本信息
            });
            // OrgInfo and ApplicantInfo are dereferenced without checks, so both must be present;
            // each value is shown even if it is empty.
            CreateLayoutLabel(unitInfoLayout, AppResource.单位, identityInfo.OrgInfo.OrgName);
            CreateLayoutLabel(unitInfoLayout, AppResource.营业执照号, identityInfo.OrgInfo.OrgRegistID);
            CreateLayoutLabel(unitInfoLayout, AppResource.国家, identityInfo.OrgInfo.CountryCode);
            CreateLayoutLabel(unitInfoLayout, AppResource.省份, identityInfo.OrgInfo.State);
            CreateLayoutLabel(unitInfoLayout, AppResource.城市, identityInfo.OrgInfo.City);
            if (!string.IsNullOrEmpty(identityInfo.OrgInfo.Street))
            {
                CreateLayoutLabel(unitInfoLayout, AppResource.地址, identityInfo.OrgInfo.Street);
            }
            CreateLayoutLabel(unitInfoLayout, AppResource.申请人, FormatName(identityInfo.ApplicantInfo.FirstName, identityInfo.ApplicantInfo.LastName));
            CreateLayoutLabel(unitInfoLayout, AppResource.申请人邮箱, identityInfo.ApplicantInfo.Email);
            // The pattern gives year-month-day followed by a 24-hour hour and minute.
            CreateLayoutLabel(unitInfoLayout, AppResource.申请时间, identityInfo.CreateTime.ToString("yyyy-MM-dd HH:mm"));
            // An unset expiry keeps the default DateTime.MinValue; when the converted value equals
            // that default, the expiry row is left out.
            if (identityInfo.ExpireDate.ToUniversalTime() != DateTime.MinValue)
            {
                CreateLayoutLabel(unitInfoLayout, AppResource.到期时间, identityInfo.ExpireDate.ToString("yyyy-MM-dd HH:mm"));
            }
            CreateLayoutLabel(unitInfoLayout, AppResource.是否支付, identityInfo.IsPay ? AppResource.已支付 : AppResource.未支付);
            #endregion

            #region 证明材料
            StackLayout materialLayout = new StackLayout
            {
                Margin = 0,
                Padding = new Thickness(10, 20, 10, 40),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            materialLayout.Children.Add(new Label
            {
                FontSize = 16,
                TextColor = Color.Black,
                Text = AppResource.证明材料
            });
            PicModel orgShouQuanShuModel = null;
            PicModel staffShouQuanShuModel = null;
            PicModel staffZhengJianModel = null;
            PicModel huoTiRenzhengModel = null;
            bool hasEmployeeList = false;
            // Collects the newest picture of each type and adjusts them for the staff flow; only
            // the organization letter, liveness and credential models are drawn below.
            CheckMaterialStatus(identityInfo, out orgShouQuanShuModel, out staffShouQuanShuModel, out staffZhengJianModel, out huoTiRenzhengModel, out hasEmployeeList);
            // The organization's letter of authorization is listed only for administrators; the
            // other two rows appear whenever their model is not null.
            if (identityInfo.IsAdmin)
            {
                CreateLayoutMaterialStatus(materialLayout, AppResource.单位授权书, orgShouQuanShuModel);
            }
            CreateLayoutMaterialStatus(materialLayout, AppResource.刷脸认证, huoTiRenzhengModel);
            CreateLayoutMaterialStatus(materialLayout, AppResource.手持证件正面照片, staffZhengJianModel);
            // Each material adds a row and a separator, so a count of one means only the heading
            // is present and the whole section is hidden.
            if (materialLayout.Children.Count == 1)
            {
                materialLayout.IsVisible = false;
            }
            #endregion

            #region 取消申请
            StackLayout cancelLayout = new StackLayout
            {
                Margin = 0,
                Padding = new Thickness(10, 20, 10, 40),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                IsVisible = false
            };
            // Only an administrator can cancel, and only while the organization is Waiting,
            // ValidateFailed or Paying; in any other case the section and its separator stay
            // hidden.
            if (identityInfo.IsAdmin)
            {
                if (identityInfo.OrgInfo.Status == ValidStatus.Waiting.ToString()
                    || identityInfo.OrgInfo.Status == ValidStatus.ValidateFailed.ToString()
                    || identityInfo.OrgInfo.Status == ValidStatus.Paying.ToString())
                {
                    Label cancelLabel = CreateCancelLabel();
                    cancelLayout.Children.Add(cancelLabel);
                    cancelLayout.IsVisible = true;
                }
            }
            #endregion
            // Runs after InitButton, so a disabled staff member never sees an action button,
            // whatever InitButton chose, and the header is replaced with the disabled status.
            if (identityInfo.StaffInfo != null && !identityInfo.IsActive)
            {
                button.IsVisible = false;
                SetHtmlValue(htmlLayout, Text_Auth_Status, AppResource.已禁用);
            }
            // The grey separators copy the IsVisible value of their section at construction time,
            // so a hidden section does not leave an orphan separator.
            var scrollview = new ScrollView()
            {
                BackgroundColor = Color.White
            };
            //整体布局
            StackLayout mainLayout = new StackLayout()
            {
                Margin = 0,
                Padding = 0,
                BackgroundColor = Color.White,
                Children = 
                {
                    htmlStackLayout,
                    new BoxView(){ HeightRequest = 14, BackgroundColor = Color.FromHex("#ddd")},
                    staffInfoLayout,
                    unitInfoLayout,
                    new BoxView(){ HeightRequest = 14, BackgroundColor =Color.FromHex("#ddd"), IsVisible = materialLayout.IsVisible },
                    materialLayout,
                    new BoxView(){ HeightRequest = 14, BackgroundColor = Color.FromHex("#ddd"), IsVisible = cancelLayout.IsVisible },
                    cancelLayout
                }
            };
            scrollview.Content = mainLayout;
            Content = scrollview;
        }
        /// <summary>
        /// 按钮显示和绑定
        /// </summary>
        /// <param name="button"></param>
        /// <param name="identityInfo"></param>
        private void InitButton(Button button, IdentityInfo identityInfo)
        {
            // The checks run in sequence and later matches overwrite earlier ones. For example, an
            // administrator whose organization is Waiting, with IsPay true and IsUpload false,
            // ends with Upload; with IsPay false, Pay is chosen instead.
            OperationType operationType = OperationType.None;
            if (identityInfo.IsAdmin)
            {
                if (identityInfo.OrgInfo.Status == ValidStatus.Canceled.ToString())
                {
                    operationType = OperationType.Reapply;
                }
                //待提交材料
                if (identityInfo.OrgInfo.Status == ValidStatus.Waiting.ToString())
                {
                    if (!identityInfo.IsPay)
                    {
                        operationType = OperationType.Pay;
                    }
                    else if (!identityInfo.IsUpload)
                    {
                        operationType = OperationType.Upload;
                    }
                }
                if (identityInfo.OrgInfo.Status == ValidStatus.ValidateFailed.ToString())
                {
                    operationType = OperationType.ReUpload;
                }
                //已激活
                if (identityInfo.OrgInfo.Status == ValidStatus.Activated.ToString() && identityInfo.HasEmployeeList && !identityInfo.IsUploadEmployeeList)
                {
                    operationType = OperationType.UpdateEmployeeList;
                }
            }
            // The staff path runs only when the administrator checks chose nothing, and only for
            // an activated organization that has staff details.
            if (operationType == OperationType.None)
            {
                if (identityInfo.OrgInfo.Status == ValidStatus.Activated.ToString() && identityInfo.StaffInfo != null)
                {
                    if (identityInfo.StaffInfo.CardType == CardType_Upgrade)
                    {
                        if (identityInfo.StaffInfo.Status == ValidStatus.Waiting.ToString() ||
                           identityInfo.StaffInfo.Status == ValidStatus.ValidateFailed.ToString())
                        {
                            //申请V4是否支持活体检测
                            if (!_isGooglePlay && identityInfo.StaffInfo.CanLiveCheck)
                            {
                                //1.国内证件 
                                //第一步：护照，身份证，港澳通行证，台胞证照片
                                if ("CN".ToLowerInvariant() == identityInfo.StaffInfo.CountryCode?.ToLowerInvariant()
                                    && IdentityDetailHelper.IsChinese(identityInfo.StaffInfo.FirstName + identityInfo.StaffInfo.LastName)
                                    && (identityInfo.StaffInfo.IdCard?.Length == 18 || identityInfo.StaffInfo.IdCard?.Length == 15))
                                {
                                    //第二步：活体检测
                                    if (!identityInfo.IsLiveCheck)
                                    {
                                        //进行活体认证
                                        operationType = OperationType.Liveness;
                                    }
                                }
                                else //国外证件
                                {
                                    //进行护照照片上传
                                    if (!identityInfo.IsUpload)
                                    {
                                        // Outside mainland China, or when the name or the ID
                                        // length does not match, the staff member uploads a
                                        // passport photo instead of doing a liveness check.
                                        operationType = OperationType.Upload;
                                    }
                                }
                            }
                            else
                            {
                                //进行护照照片上传
                                if (!identityInfo.IsUpload)
                                {
                                    // Google Play builds, or staff without CanLiveCheck, always
                                    // use photo upload.
                                    operationType = OperationType.Upload;
                                }
                            }
                        }
                        // This check runs after the liveness and upload choice, so an unpaid
                        // upgrade shows Pay whatever the staff status. For example, a CN staff
                        // member with a Chinese name, an 18-character IdCard, IsLiveCheck false
                        // and IsPay true gets Liveness, but with IsPay false gets Pay.
                        if (!identityInfo.IsPay)
                        {
                            //进行支付
                            operationType = OperationType.Pay;
                        }
                    }
                    else if (identityInfo.StaffInfo.Status == ValidStatus.Activated.ToString())
                    {
                        //升级为V4
                        operationType = OperationType.Upgrade;
                    }
                }
            }
            // Made visible first so that each case only sets its text and handler; the default
            // case hides it again.
            button.IsVisible = true;
            switch (operationType)
            {
                case OperationType.Pay:
                    button.Text = AppResource.去支付;
                    button.Clicked += BtnUpload_Clicked;
                    break;
                case OperationType.Upload:
                // Liveness shares the upload caption and handler; OrganizationValidationHelper
                // decides from the full result which flow to open.
                case OperationType.Liveness:
                    button.Text = AppResource.拍照上传材料;
                    button.Clicked += BtnUpload_Clicked;
                    break;
                case OperationType.ReUpload:
                    button.Text = AppResource.重新上传;
                    button.Clicked += BtnUpload_Clicked;
                    break;
                case OperationType.Reapply:
                    button.Text = AppResource.重新申请;
                    button.Clicked += BtnReset_Clicked;
                    break;
                case OperationType.Upgrade:
                    button.Text = AppResource.申请V4签名证书;
                    button.Clicked += BtnUpgrade_Clicked;
                    break;
                // UpdateEmployeeList has no case of its own, so it ends here and the button stays
                // hidden.
                case OperationType.None:
                default:
                    button.IsVisible = false;
                    break;
            }
        }
        /// <summary>
        /// 重新申请单位认证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnReset_Clicked(object sender, EventArgs e)
        {
            // Inserting the fresh application page below this one and then popping replaces this
            // page on the stack, so Back does not return to the old status.
            Navigation.InsertPageBefore(new IdentityDetailPage(0, false, null), this);
            await Navigation.PopAsync();
        }
        /// <summary>
        /// 取消申请号第一步弹窗
        /// </summary>
        private void BtnStop_Clicked()
        {
            // The callback passed as the first argument does the whole cancellation; the trailing
            // strings are the dialog's title, the two button captions and the question.
            CustomAlertDialog.Instance.ShowCustomDialog(this, async () =>
            {
                // Stops before any progress indicator is shown, so an offline user only sees the
                // network message.
                if (!Comm.CurrentApp.IsNetworkConnected)
                {
                    HUD.Instance.Show(AppResource.网络连接失败_请在网络恢复后重试, false);
                    return;
                }
                HUD.Instance.ShowProgress(AppResource.正在取消申请, 0, false);
                IdentityCancelResult cancelResult = null;
                // The service call is blocking, so it runs on a worker thread; its result is
                // captured in cancelResult and read back on the awaiting context.
                await Task.Run(() =>
                {
                    cancelResult = IdentityService.CancelIdentity(Comm.CurrentApp.DefaultAccountModel.MailAccount, new IdentityCancelModel()
                    {
                        ValidationID = _identityInfo.OrgInfo.ValidationID
                    });
                });
                HUD.Instance.Dismiss(false);
                // Only a Canceled or InValid status counts as success; a null result or any other
                // status falls through to the failure message.
                if (cancelResult != null)
                {
                    if (cancelResult.Status == ValidStatus.Canceled.ToString() || cancelResult.Status == ValidStatus.InValid.ToString())
                    {
                        // Replaces this page with the success page in the same way as
                        // BtnReset_Clicked, so Back skips the cancelled application.
                        Navigation.InsertPageBefore(new CancelApplicationSuccessPage(AppResource.提交取消申请成功), this);
                        await Navigation.PopAsync();
                        return;
                    }
                }
                HUD.Instance.Show(AppResource.取消申请失败_请重试, false);
            }, null, AppResource.提示, AppResource.是, AppResource.否, AppResource.是否取消当前申请);
        }
        /// <summary>
        /// 拍照按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUpload_Clicked(object sender, EventArgs e)
        {
            // The flag is cleared as soon as HandleIdentityInfo returns, so it only blocks
            // re-entry during that synchronous call.
            if (isClick)
            {
                return;
            }
            isClick = true;
            OrganizationValidationHelper helper = new OrganizationValidationHelper();
            helper.HandleIdentityInfo(this, _identityGetResult, _isGooglePlay);
            isClick = false;
        }
        /// <summary>
        /// 跳转至认证网站
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnUpgrade_Clicked(object sender, EventArgs e)
        {
            LoginWebsiteHelper helper = new LoginWebsiteHelper();
            // StaffInfo is not null here, because InitButton attaches this handler only on the
            // path where it checked that StaffInfo exists.
            await helper.ViewIdentity(_identityInfo.StaffInfo.Email, "validation/info");
        }

        /// <summary>
        /// 创建一个分割线
        /// </summary>
        /// <param name="height"></param>
        /// <returns></returns>
        private BoxView CreateSeparatorLine(double height = 0.5)
        {
            // Defaults to a half-unit light grey line spanning the width;
            // CreateLayoutMaterialStatus uses it under each material row.
            return new BoxView
            {
                BackgroundColor = Color.FromRgb(0xDB, 0xDB, 0xDB),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = height
            };
        }
        /// <summary>
        /// 创建证明材料的布局元素
        /// </summary>
        /// <param name="layout"></param>
        /// <param name="labelName"></param>
        /// <param name="materialModel"></param>
        private void CreateLayoutMaterialStatus(StackLayout layout, string labelName, PicModel materialModel)
        {
            // A null model means the material is absent or was cleared by CheckMaterialStatus, so
            // no row is added.
            if (materialModel == null)
            {
                return;
            }
            // Only status 1 shows the pass icon; any other value shows the not-passed icon. For
            // example, the liveness model is built with status 1 when IsLiveCheck is true.
            bool isPass = materialModel.Status == 1;
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                Text = labelName
            };
            var nameStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = 0, Padding = 0, Children = { label } };
            var imageResult = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = isPass ? CommonHelper.GetImageSource("pass.png") : CommonHelper.GetImageSource("pass_not.png")
            };
            nameStackLayout.Children.Add(imageResult);
            layout.Children.Add(nameStackLayout);
            // Each call adds exactly two children, which the single-child check in InitPageView
            // relies on.
            layout.Children.Add(CreateSeparatorLine());
        }
        /// <summary>
        /// 创建布局标签
        /// </summary>
        /// <param name="fatherLayout"></param>
        /// <param name="labelName"></param>
        /// <param name="labelText"></param>
        private void CreateLayoutLabel(StackLayout fatherLayout, string labelName, string labelText)
        {
            // The caption is grey and the value black, joined by a colon and a non-breaking space;
            // a null value concatenates as empty, leaving only the caption.
            var htmlString = "<span style=\"color:gray\" >" + labelName + ":&nbsp;</span><span style=\"color:black\" >" + labelText + "</span>";
            fatherLayout.Children.Add(
                 new StackLayout
            {
                Margin = 0,
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { new HtmlLabel(htmlString, true) }
            });
        }
        /// <summary>
        /// 创建操作按钮
        /// </summary>
        /// <returns></returns>
        private Button CreateButton(string text)
        {
            // Created hidden, with a corner radius of 25 on Android and 20 elsewhere; its text is
            // filled in later by InitButton.
            Button button = new Button
            {
                BackgroundColor = Color_ThemeGreen,
                BorderRadius = Device.RuntimePlatform == Device.Android ? 25 : 20,
                BorderColor = Color_ThemeGreen,
                Margin = new Thickness(10, 0, 10, 10),
                Text = text,
                TextColor = Color.White,
                HeightRequest = 40,
                IsVisible = false
            };
            return button;
        }

        private StackLayout CreateLayoutRejectReason(string reason)
        {
            // The caption is grey and the server-supplied reason is red, with a space inside the
            // red span before the reason.
            string htmlString = "<span style=\"color:gray\" >" + AppResource.原因 + ":&nbsp;</span>"
                + "<span style=\"color:red\" > " + reason + "</span>";
            StackLayout stackLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new HtmlLabel(htmlString, true)
                }
            };
            return stackLayout;
        }

        //创建取消申请标签控件
        private Label CreateCancelLabel()
        {
            Label cancelLabel = new Label()
            {
                FontSize = 14,
                TextColor = Color.Red,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = AppResource.取消申请
            };

            // A Label raises no click event, so a tap recognizer forwards taps to the confirmation
            // dialog.
            var cancelTap = new TapGestureRecognizer();
            cancelTap.Tapped += (ser, e) =>
            {
                BtnStop_Clicked();
            };
            cancelLabel.GestureRecognizers.Add(cancelTap);
            return cancelLabel;
        }

        /// <summary>
        /// 富文本设置颜色
        /// </summary>
        public void SetHtmlValue(HtmlLabel htmlLabel, string title, string subject)
        {
            // Replaces the header with the title in grey and the subject in green; unlike the
            // initial call, it passes true as the second argument.
            htmlLabel.AddCharset("<span style=\"color:gray\" >" + title + "&nbsp;</span>" +
                                 "<span style=\"color:#3EB678\" >" + subject + "</span>", true);
        }

        private bool ChinaYesOrNo(string name)
        {
            // Matches only when the string is non-empty and every character lies in the ideograph
            // range between the two bounds; mixed, Latin or empty input returns false.
            Regex regex = new Regex("^[一-龥]+$");
            return regex.IsMatch(name);
        }

        /// <summary>
        /// Both parts are required, otherwise the result is empty. If either part is made only of
        /// those ideographs, the surname comes first with no space; otherwise given name, a space,
        /// then surname. For example, Ann and Lee gives "Ann Lee".
        /// </summary>
        private string FormatName(string firstName, string lastName)
        {
            if (!string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))
            {
                bool isFirstChina = ChinaYesOrNo(firstName);
                bool isLastChina = ChinaYesOrNo(lastName);
                if (isFirstChina || isLastChina)
                {
                    return lastName + firstName;
                }
                else
                {
                    return firstName + " " + lastName;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// 分别检查身份信息数据的材料
        /// </summary>
        /// <param name="identityInfo"></param>
        /// <param name="orgShouQuanShuModel"></param>
        /// <param name="staffShouQuanShuModel"></param>
        /// <param name="staffZhengJianModel"></param>
        /// <param name="huoTiRenzhengModel"></param>
        /// <param name="hasEmployeeList"></param>
        private void CheckMaterialStatus(IdentityInfo identityInfo, out PicModel orgShouQuanShuModel, out PicModel staffShouQuanShuModel, out PicModel staffZhengJianModel, out PicModel huoTiRenzhengModel, out bool hasEmployeeList)
        {
            // Every out value is reset first, so a missing Piclist leaves all materials null and
            // hasEmployeeList false.
            orgShouQuanShuModel = null;
            staffShouQuanShuModel = null;
            staffZhengJianModel = null;
            huoTiRenzhengModel = null;
            hasEmployeeList = false;
            if (identityInfo.Piclist != null)
            {
                // When several pictures share a type, the last one in the list wins.
                foreach (var pic in identityInfo.Piclist)
                {
                    if (pic.PicType == PicType.LetterOfAttorneyOfOrg)
                    {
                        orgShouQuanShuModel = pic;
                    }
                    if (pic.PicType == PicType.LetterOfAttorney)
                    {
                        staffShouQuanShuModel = pic;
                    }
                    if (pic.PicType == PicType.CredentialsPic)
                    {
                        staffZhengJianModel = pic;
                    }
                }
            }
            // Outside the upgrade flow the credential photo is cleared, so it appears only for an
            // upgrading staff member who is not on the domestic liveness path.
            if (identityInfo.OrgInfo.Status == ValidStatus.Activated.ToString() && identityInfo.StaffInfo != null
                && identityInfo.StaffInfo.CardType == CardType_Upgrade)
            {
                //申请V4是否支持活体检测
                if (!_isGooglePlay && identityInfo.StaffInfo.CanLiveCheck)
                {
                    //1.国内证件 
                    //第一步：护照，身份证，港澳通行证，台胞证照片
                    if ("CN".ToLowerInvariant() == identityInfo.StaffInfo.CountryCode?.ToLowerInvariant()
                        && IdentityDetailHelper.IsChinese(identityInfo.StaffInfo.FirstName + identityInfo.StaffInfo.LastName)
                        && (identityInfo.StaffInfo.IdCard?.Length == 18 || identityInfo.StaffInfo.IdCard?.Length == 15))
                    {
                        staffZhengJianModel = null;
                        // A local model that does not come from Piclist: on the domestic path it
                        // replaces the credential row, and its status mirrors IsLiveCheck so the
                        // pass icon shows once liveness is done.
                        huoTiRenzhengModel = new PicModel { PicType = PicType.Liveness, Status = identityInfo.IsLiveCheck ? 1 : 0 };
                    }
                }
            }
            else
            {
                staffZhengJianModel = null;
            }
        }
        /// <summary>
        /// 操作类型
        /// </summary>
        private enum OperationType
        {
            /// <summary>
            /// 无操作
            /// </summary>
            None,
            /// <summary>
            /// 去支付
            /// </summary>
            Pay,
            /// <summary>
            /// 上传图片
            /// </summary>
            Upload,
            /// <summary>
            /// 重新上传
            /// </summary>
            ReUpload,
            /// <summary>
            /// 更新员工名册
            /// </summary>
            UpdateEmployeeList,
            /// <summary>
            /// 重新申请
            /// </summary>
            Reapply,
            /// <summary>
            /// 升级为V4
            /// </summary>
            Upgrade,
            /// <summary>
            /// 认证用户的活体检测
            /// </summary>
            Liveness
        }
    }
}
