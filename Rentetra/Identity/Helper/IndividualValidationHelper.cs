/*
 * Drives the identity-verification flow once the server has returned a user's identity record.
 * HandleIdentityInfo either opens the identity website, does nothing, or offers face-liveness
 * detection to mainland applicants with a Chinese name and a 15- or 18-character ID number.
 * Accepting that offer runs FaceLivenessDetection. It checks camera permission and passes the
 * captured image to ServerValidation, which uploads it and then either retries detection or calls
 * GoToUpdateV2Page. That method pushes a success page or opens the website's upload page.
 * HandleIdentityInfo and the steps it starts are async void, so callers cannot await them or catch
 * their exceptions.
 */
using System;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Net.Http;

using Branenor.Server.Service;
using Branenor.Server.Service.Identity;

using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Model.Identity;

using Rentetra.Dependencies;
using Rentetra.Helper;



using Rentetra.Identity.Dependencies;
using Rentetra.Identity.Views;
using Rentetra.Identity.Agreement;
using Branenor.Portable.Res;


using Xamarin;
using Xamarin.Forms;

namespace Rentetra.Identity.Helper
{
    /// <summary>
    /// Individual（个人 证件）
    /// </summary>
    public class IndividualValidationHelper
    {
        /// <summary>
        /// Checks in this order: unpaid, Google Play or non-CN country, already uploaded, then
        /// mainland. An empty CountryCode without isGooglePlay skips the second branch and is
        /// treated as mainland. It then fails the CN test at the liveness gate and ends on the
        /// upload page.
        /// </summary>
        public async void HandleIdentityInfo(Page page, string mailAccount, IdentityGetResult identityGetResult, bool isGooglePlay = false)
        {
            var identityInfo = identityGetResult.IdentityInfo;

            var applicantInfo = identityGetResult.IdentityInfo.ApplicantInfo;
            if (!identityInfo.IsPay)
            {
                await new LoginWebsiteHelper().ViewIdentity(identityInfo.ApplicantInfo.Email, "validation");
            }
            else if (isGooglePlay || (!string.IsNullOrEmpty(applicantInfo.CountryCode) && "CN".ToLowerInvariant() != applicantInfo.CountryCode.ToLowerInvariant()))//非中国大陆 直接进入识别界面
            {
                this.GoToUpdateV2Page(identityGetResult.IdentityInfo);
            }
            else if (identityInfo.IsUpload)//中国大陆   认证信息和证件照的上传都要通过服务器后台审核
            {
            }
            else//中国大陆 证件认证
            {
                // Stays false unless a live check is already recorded, so the final call opens the
                // upload page rather than the success page.
                bool isLiveCheck = false;
                if (applicantInfo != null && applicantInfo.CanLiveCheck && "CN".ToLowerInvariant() == applicantInfo.CountryCode?.ToLowerInvariant()
                    && IdentityDetailHelper.IsChinese(applicantInfo.FirstName + applicantInfo.LastName))//中国人
                {
                    // With a null IdCard, ?. yields null, and null == 18 is false, so a missing ID
                    // number skips liveness.
                    if (applicantInfo.IdCard?.Length == 18 || applicantInfo.IdCard?.Length == 15)//身行证 18 OR 15图
                    {
                        if (!identityInfo.IsLiveCheck)//刷脸(可跳过)
                        {

                            var title = "提示";
                            var message = AgreementConst.Baidu_FaceLiveness_Agreement;
                            var destructive = "继续";
                            var cancel = "放弃";

                            if (Device.RuntimePlatform == Device.iOS)//iOS
                            {
                                // DisplayAlert resolves true for the accept button, so awaiting it
                                // holds this branch until the user chooses.
                                if (await page.DisplayAlert(title, message, destructive, cancel))//继续
                                {
                                    FaceLivenessDetection(mailAccount, identityInfo);
                                }
                                else//放弃 跳过
                                {
                                    // Clearing CanLiveCheck on the shared applicant object makes a
                                    // later call with the same record skip this prompt.
                                    applicantInfo.CanLiveCheck = false;
                                    this.GoToUpdateV2Page(identityGetResult.IdentityInfo, isLiveCheck);
                                }
                            }
                            else//Android
                            {
                                // Both choices are passed as callbacks, so they run whenever the
                                // dialog invokes them rather than inline here.
                                CustomAlertDialog.Instance.ShowCustomDialog(page,//继续
                                    () =>
                                         {
                                             FaceLivenessDetection(mailAccount, identityInfo);
                                         },
                                    //放弃 跳过
                                     () =>
                                       {
                                           applicantInfo.CanLiveCheck = false;
                                           this.GoToUpdateV2Page(identityGetResult.IdentityInfo, isLiveCheck);
                                       },
                                     title, destructive, cancel, message);
                            }
                            // Without it, the final GoToUpdateV2Page would also open the upload
                            // page on iOS after the prompt is dismissed.
                            return;//必须加return  跳过后 代码继续向下执行-----识别流程
                        }
                        // Reached only when a live check is already recorded, so this sets true
                        // and the final call pushes the success page.
                        isLiveCheck = identityInfo.IsLiveCheck;
                    }
                }
                //人工方式信用识别
                this.GoToUpdateV2Page(identityGetResult.IdentityInfo, isLiveCheck);
            }
        }


        /*
         * 获取用户认证信息
         */
        private async Task<IdentityGetResult> GetIdentityStatus(string mailAccount)
        {
            // Task.Run moves the service call off the calling thread.
            return await Task.Run(() => IdentityService.GetIdentity(mailAccount));
        }


        /// <summary>
        /// 刷脸
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="identityInfo"></param>
        private async void FaceLivenessDetection(string mailAccount, IdentityInfo identityInfo)
        {
            // Without camera access, nothing is captured or uploaded. A platform-specific message
            // is shown and the flow stops.
            if (!await PermissionManager.CanAccessCamera())
            {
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

            // The callback receives the captured image as a base64 string; ServerValidation
            // ignores an empty one.
            FaceLiveness.Check(_base64Img =>
            {
                this.ServerValidation(mailAccount, identityInfo, _base64Img);
            });
        }


        /*
         * 服务器检验身份证
         */
        private async void ServerValidation(string mailAccount, IdentityInfo identityInfo, string base64Img)
        {
            if (String.IsNullOrEmpty(base64Img))
            {
                return;//读卡超时--取消操作--清空操作
            }
            // The progress HUD covers the upload and is dismissed before the result is checked,
            // including when that result is null.
            HUD.Instance.ShowProgress("", 0, false);
            // Uploads the image as PicType.CERTIFICATE4 against the applicant's ValidationID, on a
            // background thread.
            var result = await Task.Run(() => IdentityService.UpLoadIdentityPic(mailAccount, identityInfo.ApplicantInfo.ValidationID, new PicModel() { PicType = PicType.CERTIFICATE4, Pic = base64Img }, false));
            HUD.Instance.Dismiss(false);
            // A null result ends the flow with no message and no navigation.
            if (result == null)
                return;

            if (result.Status == UploadStatus.Fail)//刷脸识别 -----任然可以继续进行 提交人工认证  -----也可以取消---退出认证
            {
                HUD.Instance.Show("刷脸认证失败失败，您还可以重试一次", false);
                // Restarts from the camera-permission check, so each Fail status starts another
                // capture.
                this.FaceLivenessDetection(mailAccount, identityInfo);
            }
            else
            {
                // Any status not matched below keeps this false, shows the failure message and
                // leads to the upload page.
                bool uploadAfterFacelivenessSuccess = false;

                if (result.Status == UploadStatus.RecognitionSuccess || result.Status == UploadStatus.Uploaded)
                {
                    uploadAfterFacelivenessSuccess = true;
                    // Written to the shared IdentityInfo, so the record now shows the completed
                    // check.
                    identityInfo.IsLiveCheck = true;
                }

                if (result.Status == UploadStatus.SubmitSuccess)
                {
                    uploadAfterFacelivenessSuccess = false;
                    // SubmitSuccess counts as not live-checked and turns off further liveness
                    // prompts for this applicant.
                    identityInfo.ApplicantInfo.CanLiveCheck = false;
                }

                if (uploadAfterFacelivenessSuccess)
                {
                    HUD.Instance.Show("刷脸认证成功", false);
                }
                else
                {
                    HUD.Instance.Show("刷脸认证失败", false);
                }

                this.GoToUpdateV2Page(identityInfo, uploadAfterFacelivenessSuccess);
            }
        }

        /*
         * 调转到正式认证页面
         */
        private async void GoToUpdateV2Page(IdentityInfo identityInfo, bool uploadAfterFacelivenessSuccess = false)
        {
            // On success, pushes FacelivenessSuccessPage onto the current page's navigation
            // without awaiting it. Otherwise it opens the website's upload step for the
            // applicant's email.
            if (uploadAfterFacelivenessSuccess)
            {
                PageNavigationHelper.PushAsync(new FacelivenessSuccessPage(identityInfo.Level, identityInfo.Role, identityInfo.IsAdmin), PageNavigationHelper.GetCurrentPage().Navigation);
            }
            else
            {
                await new LoginWebsiteHelper().ViewIdentity(identityInfo.ApplicantInfo.Email, "validation/uploaddoc");
            }
        }
    }
}
