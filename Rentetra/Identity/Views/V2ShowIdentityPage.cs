/*
 * Builds a scrollable read-only page for one identity application from an IdentityGetResult. There
 * are four sections divided by grey bars: an HTML summary with an optional reject reason and an
 * action button, the applicant's details, the material or face-check status, and an optional
 * cancel link. The application status string chooses which action the button offers and whether
 * cancelling is allowed. Upload, re-upload and pay all pass the stored result to
 * IndividualValidationHelper. Cancelling asks for confirmation, calls IdentityService on a
 * background thread, and on success replaces this page with a success page.
 */
using System;
using System.Text.RegularExpressions;

using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Views;

using Xamarin.Forms;
using System.Threading.Tasks;
using Branenor.Server.Service.Identity;
using Branenor.Portable.Model;
using Rentetra.Identity.Helper;

namespace Rentetra.Identity.Views
{
    public class V2ShowIdentityPage : ClearIOSBackButtonTitlePage
    {
        readonly Color Color_ThemeGreen = Color.FromHex("#3bb777");
        readonly string Text_Title = Branenor.Portable.Res.AppResource.个人认证申请状态;
        Rentetra.SDK.Model.Identity.IdentityGetResult _identityGetResult;
        Rentetra.SDK.Model.Identity.IdentityInfo _identityInfo;
        /// <summary>
        /// Read once in the constructor; it blocks the face-check branch in InitPageView and is
        /// passed to the validation helper on button taps.
        /// </summary>
        bool _isGooglePlay;
        /// <summary>
        /// Stops BtnUpload_Clicked from starting the helper again while an earlier call on the same
        /// path is still running.
        /// </summary>
        private bool isClick = false;
        public V2ShowIdentityPage(Rentetra.SDK.Model.Identity.IdentityGetResult identityGetResult)
        {
            _identityGetResult = identityGetResult;
            // The page reads everything from IdentityInfo, but it keeps the whole result as well
            // because the upload handler passes it to the validation helper.
            _identityInfo = identityGetResult.IdentityInfo;
            try
            {
                _isGooglePlay = AppPackageInfo.IsGooglePlayPackage();
                InitPageView(_identityInfo);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Each section is built into its own StackLayout, and they are stacked in order into one
        /// ScrollView so long material lists can scroll.
        /// </summary>
        void InitPageView(Rentetra.SDK.Model.Identity.IdentityInfo identityInfo)
        {
            Title = Text_Title;
            Padding = 0;


            StackLayout labelLayout = new StackLayout
            {
                Margin = new Thickness(10, 20),
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };

            var htmlLabel = new Rentetra.Renderers.HtmlLabel(string.Empty, true)
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            IdentityDetailHelper helper = new IdentityDetailHelper(identityInfo);
            // The helper renders the summary HTML from the same identityInfo; AddCharset then
            // loads it into the bold label, which was created with empty text.
            var detailString = helper.GetHtmlString(false, true);
            htmlLabel.AddCharset(detailString, false);

            labelLayout.Children.Add(new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { htmlLabel }
            });

            // The reject reason row appears only when Remark has text; a null or empty remark adds
            // nothing.
            if (!string.IsNullOrEmpty(identityInfo.Remark))
            {
                labelLayout.Children.Add(CreateLayoutRejectReason(identityInfo.Remark));
            }

            // The button starts hidden with no text; InitButton sets the text, the handler and the
            // visibility from the status.
            var identityButton = CreateButton(string.Empty);
            InitButton(identityButton, identityInfo);
            labelLayout.Children.Add(identityButton);

            StackLayout layout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 20),
                Padding = new Thickness(10, 20, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            // FormatName returns an empty string when either name part is missing, so the row can
            // show a label with no value.
            CreateLayoutLabel(layout, Branenor.Portable.Res.AppResource.姓名, FormatName(identityInfo.ApplicantInfo.FirstName, identityInfo.ApplicantInfo.LastName));
            CreateLayoutLabel(layout, Branenor.Portable.Res.AppResource.国家, identityInfo.ApplicantInfo.CountryCode);
            CreateLayoutLabel(layout, Branenor.Portable.Res.AppResource.省份, identityInfo.ApplicantInfo.State);
            CreateLayoutLabel(layout, Branenor.Portable.Res.AppResource.城市, identityInfo.ApplicantInfo.City);
            CreateLayoutLabel(layout, Branenor.Portable.Res.AppResource.邮箱, identityInfo.ApplicantInfo.Email);
            CreateLayoutLabel(layout, Branenor.Portable.Res.AppResource.申请时间, identityInfo.CreateTime.ToString("yyyy-MM-dd HH:mm"));
			// The expiry row is added only when the converted date is not DateTime.MinValue, i.e.
			// when an expiry appears to be set.
			if (identityInfo.ExpireDate.ToUniversalTime() != DateTime.MinValue)
			{
				CreateLayoutLabel(layout, Branenor.Portable.Res.AppResource.到期时间, identityInfo.ExpireDate.ToString("yyyy-MM-dd HH:mm"));
			}

            CreateLayoutLabel(layout, Branenor.Portable.Res.AppResource.是否支付, identityInfo.IsPay ? Branenor.Portable.Res.AppResource.已支付 : Branenor.Portable.Res.AppResource.未支付);

            StackLayout filePicLayout = new StackLayout
            {
                Margin = 0,
                Padding = new Thickness(10, 20, 10, 40),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };


            // The face-check row replaces the document rows only when all of these hold: the build
            // is not a Google Play package, CanLiveCheck is true, the country code equals "cn"
            // ignoring case, the helper judges the full name Chinese, and IdCard has 15 or 18
            // characters. A null IdCard gives null lengths, which fail both comparisons.
            if (!_isGooglePlay && identityInfo.ApplicantInfo.CanLiveCheck && "CN".ToLowerInvariant() == identityInfo.ApplicantInfo.CountryCode.ToLowerInvariant() && IdentityDetailHelper.IsChinese(identityInfo.ApplicantInfo.FirstName + identityInfo.ApplicantInfo.LastName) &&
                (identityInfo.ApplicantInfo.IdCard?.Length == 18 || identityInfo.ApplicantInfo.IdCard?.Length == 15))
            {
                SDK.Model.PicModel face = new SDK.Model.PicModel()
                {
                    PicType = SDK.Enum.PicType.Face,
                    Status = identityInfo.IsLiveCheck ? 1 : -1
                };
                CreateLayoutMaterialStatus(filePicLayout, Branenor.Portable.Res.AppResource.刷脸认证, face);
            }
            else
            {
                // Each output can be null when Piclist lacks that type, and
                // CreateLayoutMaterialStatus then skips that row entirely.
                CheckMaterialStatus(identityInfo, out SDK.Model.PicModel id1, out SDK.Model.PicModel id2, out SDK.Model.PicModel other);

                CreateLayoutMaterialStatus(filePicLayout, Branenor.Portable.Res.AppResource.请手持身份证件正面拍照_有姓名和照片的一面, id1);
                CreateLayoutMaterialStatus(filePicLayout, Branenor.Portable.Res.AppResource.请手持身份证件反面拍照, id2);

                CreateLayoutMaterialStatus(filePicLayout, Branenor.Portable.Res.AppResource.请拍照上传第二份证明材料, other);
            }

            StackLayout stackLayout = new StackLayout
            {
                Margin = 0,
                Padding = new Thickness(10, 20, 10, 40),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };

            // Cancelling is offered only for timed-out, rejected, or waiting-for-upload
            // applications; for every other status this section stays empty.
            if (identityInfo.ApplicantInfo.Status == SDK.Enum.Identity.ValidStatus.identityTimeOut.ToString() ||
                identityInfo.ApplicantInfo.Status == SDK.Enum.Identity.ValidStatus.unpass.ToString() ||
                identityInfo.ApplicantInfo.Status == SDK.Enum.Identity.ValidStatus.waitUploaded.ToString())
            {
                Label label = CreateCancelLabel();
                stackLayout.Children.Add(label);
            }



            ScrollView scrollView = new ScrollView
            {
                BackgroundColor = Color.White
            };
            StackLayout totalLayout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                BackgroundColor = Color.White
            };
            totalLayout.Children.Add(labelLayout);
            totalLayout.Children.Add(new BoxView
            {
                HeightRequest = 14,
                BackgroundColor = Color.FromHex("#ddd")
            });
            totalLayout.Children.Add(layout);
            totalLayout.Children.Add(new BoxView
            {
                HeightRequest = 14,
                BackgroundColor = Color.FromHex("#ddd")
            });
            totalLayout.Children.Add(filePicLayout);
            totalLayout.Children.Add(new BoxView
            {
                HeightRequest = 14,
                BackgroundColor = Color.FromHex("#ddd")
            });
            totalLayout.Children.Add(stackLayout);
            scrollView.Content = totalLayout;
            Content = scrollView;
        }

        /// <summary>
        /// initialize Bottom button
        /// </summary>
        /// <param name="button">Button.</param>
        /// <param name="identityInfo">Identity info.</param>
        void InitButton(Button button, Rentetra.SDK.Model.Identity.IdentityInfo identityInfo)
        {
            // The checks run in order and a later match overwrites an earlier one, though each
            // compares the same status string, so at most one status branch applies. Example:
            // status waitUploaded, IsPay true, IsFillInfo true, IsUpload false gives Upload; the
            // same case with IsUpload true leaves None, and the button stays hidden.
            OperationType type = OperationType.None;
            if (_identityInfo.ApplicantInfo.Status == SDK.Enum.Identity.ValidStatus.histotyCancel.ToString())
            {
                type = OperationType.Reapply;
            }

            if (identityInfo.ApplicantInfo.Status == SDK.Enum.Identity.ValidStatus.unpass.ToString())
            {
                type = OperationType.ReUpload;
            }

            if (identityInfo.ApplicantInfo.Status == SDK.Enum.Identity.ValidStatus.waitUploaded.ToString())
            {
                if (identityInfo.IsPay)
                {
                    if (identityInfo.IsFillInfo && !identityInfo.IsUpload)
                    {
                        type = OperationType.Upload;
                    }
                }
                else
                {
                    type = OperationType.Pay;
                }
            }

            // Made visible first, then hidden again in the Reapply and None cases, so only the
            // three actionable types show the button.
            button.IsVisible = true;
            switch (type)
            {
                case OperationType.Upload:
                    button.Text = Branenor.Portable.Res.AppResource.拍照上传材料;
                    // Upload, ReUpload and Pay all share BtnUpload_Clicked; the helper, given the
                    // full result, decides which flow to open, and only the button text differs.
                    button.Clicked += BtnUpload_Clicked;
                    break;
                case OperationType.ReUpload:
                    button.Text = Branenor.Portable.Res.AppResource.重新上传;
                    button.Clicked += BtnUpload_Clicked;
                    break;
                case OperationType.Pay:
                    button.Text = Branenor.Portable.Res.AppResource.去支付;
                    button.Clicked += BtnUpload_Clicked;
                    break;
                case OperationType.Reapply:
                    button.IsVisible = false;
                    break;
                case OperationType.None:
                default:
                    button.IsVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Inserting the detail page before this one and then popping swaps the current page out,
        /// so going back skips this status page.
        /// </summary>
        async void BtnReset_Clicked(object sender, EventArgs e)
        {
            Navigation.InsertPageBefore(new IdentityDetailPage(0, false), this);
            await Navigation.PopAsync();
        }
        void BtnStop_Clicked()
        {
            // All of the cancel work runs inside the async callback handed to the custom dialog,
            // after the user answers the prompt.
            CustomAlertDialog.Instance.ShowCustomDialog(this, async () =>
            {
                // Checked before the progress HUD appears, so an offline device gets a message and
                // no service call is made.
                if (!Comm.CurrentApp.IsNetworkConnected)
                {
					HUD.Instance.Show(Branenor.Portable.Res.AppResource.网络连接失败_请在网络恢复后重试);
                    return;
                }

                HUD.Instance.ShowProgress(Branenor.Portable.Res.AppResource.正在取消申请);
                SDK.Model.Identity.IdentityCancelResult cancelResult = null;
                // The blocking service call runs on a worker thread so the UI stays responsive;
                // its result is captured in the outer variable and read after the await.
                await Task.Run(() =>
                {
                    // A null ApplicantInfo sends a null ValidationID instead of throwing here.
                    cancelResult = IdentityService.CancelIdentity(Comm.CurrentApp.DefaultAccountModel.MailAccount, new SDK.Model.Identity.IdentityCancelModel() { ValidationID = _identityInfo.ApplicantInfo?.ValidationID });
                });
                HUD.Instance.Dismiss();
                // Success means a non-null result whose status is cancel or histotyCancel; a null
                // result or any other status falls through to the failure message.
                if (cancelResult != null && (cancelResult.Status == SDK.Enum.Identity.ValidStatus.cancel.ToString() || cancelResult.Status == SDK.Enum.Identity.ValidStatus.histotyCancel.ToString()))
                {
                    // As with the reset path, the success page goes in beneath this page and then
                    // this page is popped, so back does not return to the cancelled application.
                    Navigation.InsertPageBefore(new CancelApplicationSuccessPage(Branenor.Portable.Res.AppResource.提交取消申请成功), this);
                    await Navigation.PopAsync();
                    return;
                }
				HUD.Instance.Show(Branenor.Portable.Res.AppResource.取消申请失败_请重试);
            }, null, Branenor.Portable.Res.AppResource.提示, Branenor.Portable.Res.AppResource.是, Branenor.Portable.Res.AppResource.否, Branenor.Portable.Res.AppResource.是否取消当前申请);
        }

        void BtnUpload_Clicked(object sender, EventArgs e)
        {
            // The flag is set before the helper call and cleared after it returns, so a second tap
            // is ignored only while that call is running on this path.
            if (isClick)
            {
                return;
            }
            isClick = true;
            IndividualValidationHelper helper = new IndividualValidationHelper();
            helper.HandleIdentityInfo(this, _identityInfo.ApplicantInfo.Email, _identityGetResult, _isGooglePlay);
            isClick = false;
        }

        void CreateLayoutMaterialStatus(StackLayout layout, string labelName, SDK.Model.PicModel materialModel)
        {
            // A missing material model adds no row and no separator.
            if (materialModel == null)
            {
                return;
            }
            // Only status 1 counts as passed; -1, 0 or any other value shows pass_not.png.
            var success = materialModel.Status == 1;
            Label label = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                Text = labelName,
            };
            StackLayout lable_image_layout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    label
                }
            };
            Image image = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = success ? CommonHelper.GetImageSource("pass.png") : CommonHelper.GetImageSource("pass_not.png")
            };
            lable_image_layout.Children.Add(image);
            layout.Children.Add(lable_image_layout);
            layout.Children.Add(CreateSeparatorLine());
        }


        /// <summary>
        /// The default height of 0.5 gives a hairline divider after each material row.
        /// </summary>
        BoxView CreateSeparatorLine(double height = 0.5)
        {
            return new BoxView
            {
                BackgroundColor = Color.FromRgb(219, 219, 219),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = height
            };
        }

        void CreateLayoutLabel(StackLayout fatherLayout, string labelName, string labelText)
        {
            // Only the value is HTML-encoded, e.g. "A&B" becomes "A&amp;B" so the HtmlLabel shows
            // it literally; the label name is a resource string and is inserted as it is.
            string labelContent = "<span style=\"color:gray\" >" + labelName + ":&nbsp;</span><span style=\"color:black\" >" + System.Net.WebUtility.HtmlEncode(labelText) + "</span>";
            fatherLayout.Children.Add(
                new StackLayout
                {
                    Margin = 0,
                    Padding = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children = {
						new Rentetra.Renderers.HtmlLabel(labelContent, true)
					}
                });
        }

        StackLayout CreateLayoutRejectReason(string reason)
        {
            // The same gray-name markup as CreateLayoutLabel, but the encoded reason is red and
            // preceded by an extra space.
            string reasonContent = "<span style=\"color:gray\" >" + Branenor.Portable.Res.AppResource.原因 + ":&nbsp;</span><span style=\"color:red\" > " + System.Net.WebUtility.HtmlEncode(reason) + "</span>";

            StackLayout layout = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = {
					new Rentetra.Renderers.HtmlLabel(reasonContent, true)
				}
            };

            return layout;
        }

        Button CreateButton(string text)
        {
            // The corner radius is 25 on Android and 20 elsewhere; the button is hidden until
            // InitButton decides to show it.
            Button button = new Button()
            {
                BackgroundColor = Color_ThemeGreen,
                BorderRadius = Device.RuntimePlatform == Device.Android ? 25 : 20,
                Margin = new Thickness(10, 0, 10, 10),
                BorderColor = Color_ThemeGreen,
                Text = text,
                TextColor = Color.White,
                HeightRequest = 40,
                IsVisible = false
            };

            return button;
        }

        Label CreateCancelLabel()
        {
            Label label = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Branenor.Portable.Res.AppResource.取消申请,
                TextColor = Color.Red,
                IsVisible = true
            };
            // The cancel text is a Label, so a tap gesture stands in for a button click and opens
            // the confirmation flow.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (ser, e) =>
            {
                BtnStop_Clicked();
            };
            label.GestureRecognizers.Add(tap);
            return label;
        }

        /// <summary>
        /// The regex needs the whole string to be one or more characters in the CJK range 一 to 龥,
        /// so "" and mixed text such as "李A" return false.
        /// </summary>
        bool ChinaYesOrNo(string name)
        {
            const string pattern = "^[一-龥]+$";
            Regex rg = new Regex(pattern);
            return rg.IsMatch(name);
        }

        /// <summary>
        /// 适配国语言顺序问题
        /// </summary>
        /// <returns>The name.</returns>
        /// <param name="firstName">First name.</param>
        /// <param name="lastName">Last name.</param>
        string FormatName(string firstName, string lastName)
        {
            // If both parts match, or either does, the result is lastName then firstName with no
            // space, e.g. "明" and "李" give "李明"; two non-matching parts give "John Smith". A null
            // or empty part on either side gives "".
            if (!string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))
            {
                bool isFirstChina = ChinaYesOrNo(firstName);
                bool isLastChina = ChinaYesOrNo(lastName);
                if (isFirstChina || isLastChina)
                {
                    return lastName + firstName;
                }
                if (!isFirstChina && !isLastChina)
                {
                    return firstName + " " + lastName;
                }
            }
            return string.Empty;
        }
        void CheckMaterialStatus(Rentetra.SDK.Model.Identity.IdentityInfo identityInfo, out SDK.Model.PicModel id1Pic, out SDK.Model.PicModel id2Pic, out SDK.Model.PicModel otherPic)
        {
            id1Pic = null;
            id2Pic = null;
            otherPic = null;
            // A null Piclist leaves all three outputs null; if a type appears more than once, the
            // last match in list order is kept.
            if (identityInfo.Piclist != null)
            {
                foreach (SDK.Model.PicModel pic in identityInfo.Piclist)
                {
                    if (pic.PicType == SDK.Enum.PicType.Num1)//ID1
                    {
                        id1Pic = pic;
                    }
                    if (pic.PicType == SDK.Enum.PicType.Num2)//ID2
                    {
                        id2Pic = pic;
                    }
                    if (pic.PicType == SDK.Enum.PicType.Other)
                    {
                        otherPic = pic;
                    }
                }
            }
        }
        /// <summary>
        /// Used only inside InitButton; Reapply and None both end with the button hidden.
        /// </summary>
        private enum OperationType
        {
            None,
            Upload,
            ReUpload,
            Pay,
            Reapply
        }
    }
}
