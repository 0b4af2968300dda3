/*
 * Routes an identity validation result either to an in-app face liveness check or to a web page
 * opened through LoginWebsiteHelper.ViewIdentity. HandleIdentityInfo picks the mail account and
 * starts StuffClassify, which tests conditions in a fixed order and stops at the first one that
 * applies. For eligible VStaffU users, FaceLivenessDetection runs the platform check, and
 * ServerValidation uploads the returned image and updates IsLiveCheck or CanLiveCheck on the
 * shared IdentityInfo. GoToBrowserUpload then chooses between FacelivenessSuccessPage and the
 * staff ID card web upload page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Identity.Agreement;
using Rentetra.Identity.Views;
using Rentetra.SDK;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Model.Identity;

using Branenor.Server.Service.Identity;

using Xamarin.Forms;
using Branenor.Server.Service;

namespace Rentetra.Identity.Helper
{
    public class OrganizationValidationHelper
    {
        public void HandleIdentityInfo(Page page, IdentityGetResult identityGetResult, bool isGooglePlay = false)
        {
            var identityInfo = identityGetResult.IdentityInfo;
            var applicant = identityInfo.ApplicantInfo;
            string mailAccount = "";
            if (identityInfo.StaffInfo == null){
                mailAccount = identityInfo.ApplicantInfo.Email;
            }else{
                mailAccount = identityInfo.StaffInfo.Email;
            }
            // Called without await because StuffClassify is async void, so this method returns
            // before any navigation happens.
            StuffClassify(page, identityGetResult, mailAccount, isGooglePlay);
        }

        private async void StuffClassify(Page page, IdentityGetResult identityGetResult, string mailAccount, bool isGooglePlay)
        {
            var identityInfo = identityGetResult.IdentityInfo;
            // Unpaid accounts go straight to the web: VStaffU staff get validation/info and
            // everyone else gets validation. None of the later checks are reached.
            if (!identityInfo.IsPay)
            {
                //调转到在线信息完善
                if(identityInfo.StaffInfo?.CardType == "VStaffU"){
                    await new LoginWebsiteHelper().ViewIdentity(mailAccount, "validation/info");
                }else{
                    await new LoginWebsiteHelper().ViewIdentity(mailAccount, "validation");
                }
                return;
            }

            if (identityInfo.Piclist != null && identityInfo.Piclist.Count > 0)
            {
                // Any picture of type 联合校验请求发往路由服务器图 sends the user to the validation/uploadorgdoc
                // page. The same page is used when an employee list is required but has not been
                // uploaded.
                var routeServerPic = identityInfo.Piclist.FirstOrDefault(t => t.PicType == PicType.联合校验请求发往路由服务器图);
                if (routeServerPic != null)
                {
                    await new LoginWebsiteHelper().ViewIdentity(mailAccount, "validation/uploadorgdoc");
                    return;
                }
            }

            if (identityInfo.HasEmployeeList && identityInfo.IsUploadEmployeeList == false)
            {
                await new LoginWebsiteHelper().ViewIdentity(mailAccount, "validation/uploadorgdoc");
                return;
            }


            // Only VStaffU cards continue. Other paid users with no pending picture or list get no
            // navigation from this method.
            if (identityInfo.StaffInfo?.CardType == "VStaffU"){
                var applicantInfo = identityInfo.ApplicantInfo;
                // The country test lowers both sides, so CountryCode "US" forces the web upload,
                // "cn" or "CN" stays in the app, and an empty code does not force the web at this
                // point.
                var staffInfoV2 = identityInfo.StaffInfo;

                //单证认证的用户，如果是Google Play版本，或不是中国用户，走web上传
                if (isGooglePlay || (!string.IsNullOrWhiteSpace(staffInfoV2?.CountryCode) && "CN".ToLowerInvariant() != staffInfoV2.CountryCode.ToLowerInvariant())){
                    //web界面上传
                    GoToBrowserUpload(mailAccount, identityInfo);
                    return;
                }

                // Stays false unless the user has already passed a liveness check. It chooses
                // between the success page and the web upload in the final GoToBrowserUpload call.
                var isLiveCheck = false;
                if(staffInfoV2 != null && staffInfoV2.CanLiveCheck){ //可以做刷脸检测
                    // The check is offered only when all of these hold: CanLiveCheck is set, the
                    // country is cn, IdentityDetailHelper.IsChinese accepts the name, and IdCard
                    // has 18 or 15 characters. If any of them fails, the flow ends in the web
                    // upload with isLiveCheck false.
                    if("CN".ToLowerInvariant() == staffInfoV2.CountryCode?.ToLowerInvariant()  &&   IdentityDetailHelper.IsChinese(staffInfoV2.FirstName + staffInfoV2.LastName)){  //是中国用户，    中文名字
                        if(staffInfoV2.IdCard?.Length == 18 ||   staffInfoV2.IdCard?.Length == 15){ 
                            if(!identityInfo.IsLiveCheck){ //上传过不需要检测
                                // Users who have not been checked must first accept the
                                // AgreementConst.Baidu_FaceLiveness_Agreement text, through
                                // DisplayAlert on iOS and CustomAlertDialog elsewhere. Declining
                                // clears CanLiveCheck on the shared IdentityInfo before the web
                                // upload.
                                var title = "提示";
                                var message = AgreementConst.Baidu_FaceLiveness_Agreement;
                                var ok = "继续";
                                var cancel = "放弃";
                                if(Device.RuntimePlatform == Device.iOS){
                                    if (await page.DisplayAlert(title, message, ok, cancel))
                                    {
                                        FaceLivenessDetection(mailAccount, identityInfo);
                                    }
                                    else
                                    {
                                        identityInfo.StaffInfo.CanLiveCheck = false;
                                        GoToBrowserUpload(mailAccount, identityInfo, isLiveCheck);
                                    }
                                }else{
                                    CustomAlertDialog.Instance.ShowCustomDialog(page, () => {
                                        FaceLivenessDetection(mailAccount, identityInfo);
                                    },  () => {
                                        identityInfo.StaffInfo.CanLiveCheck = false;
                                         GoToBrowserUpload(mailAccount, identityInfo, isLiveCheck);
                                    }, title, ok, cancel, message);
                                }
                                // The dialog callbacks continue the flow; without this return the
                                // final GoToBrowserUpload would run as well.
                                return;
                            }else{
                                isLiveCheck = identityInfo.IsLiveCheck;
                            }
                        }
                    }
                }
                GoToBrowserUpload(mailAccount, identityInfo, isLiveCheck);
            }
        }

   
        private async void FaceLivenessDetection(string mailAccount, IdentityInfo identityInfo)
        {
            // Without camera access the check does not start; the HUD message differs only in
            // wording between platforms.
            if (!await PermissionManager.CanAccessCamera()){
                if (Device.RuntimePlatform == Device.iOS){
                    HUD.Instance.Show(Branenor.Portable.Res.AppResource.访问相机权限被禁止_请在系统设置中开启, false);
                }else{
                    HUD.Instance.Show(Branenor.Portable.Res.AppResource.请在设置_应用_权限中开启相机权限以正常使用密信的拍照_视频附件_扫码功能, false);
                }
                return;
            }

            Identity.Dependencies.FaceLiveness.Check((base64Img) =>
            {
                ServerValidation(mailAccount, identityInfo, base64Img);
            });
        }

        private async void ServerValidation(string mailAccount, IdentityInfo identityInfo, string base64Img)
        {
            // An empty image string ends the flow with no navigation and no message.
            if (string.IsNullOrEmpty(base64Img)){
                return;
            }
            
            HUD.Instance.ShowProgress("", 0, false);
            // The upload runs on a worker thread while the progress HUD is shown, sent as a 人像照片
            // picture under the staff ValidationID.
            UploadPicResult result = await Task.Run(() => { return IdentityService.UpLoadIdentityPic(mailAccount, identityInfo.StaffInfo.ValidationID, new PicModel { PicType = PicType.人像照片, Pic = base64Img }, false);});
            HUD.Instance.Dismiss(false);
            if (result == null){
                return;
            }
           
            // A remote-call error shows a retry message and restarts FaceLivenessDetection,
            // beginning again from the permission check.
            if(result.Status == UploadStatus.调用远程接口出错){
                HUD.Instance.Show("刷脸认证失败，您还可以重试一次", false);
                FaceLivenessDetection(mailAccount, identityInfo);
                return;
            }

            var isFaceLiveness = false;
            // Only these two statuses count as success and set IsLiveCheck. 上传_校验失败 clears
            // CanLiveCheck, and any other status is reported as a failure without changing either
            // flag.
            if(result.Status == UploadStatus.上传_待人工校验 || result.Status == UploadStatus.上传_人工通过){
                isFaceLiveness = true;
                identityInfo.IsLiveCheck = true;
            }

            if(result.Status == UploadStatus.上传_校验失败){
                isFaceLiveness = false;
                identityInfo.StaffInfo.CanLiveCheck = false; //校验失败后，前端就不再去唤起活体检测
            }

            if(isFaceLiveness){
                HUD.Instance.Show("刷脸认证成功", false);
            }else{
                HUD.Instance.Show("刷脸认证失败", false);
            }

            GoToBrowserUpload(mailAccount, identityInfo, isFaceLiveness);
        }

        //去网页上传
        private async void GoToBrowserUpload(string mailAccount, IdentityInfo identityInfo, bool uploadAfterFacelivenessSuccess = false){
            if(uploadAfterFacelivenessSuccess){
               
                PageNavigationHelper.PushAsync(new FacelivenessSuccessPage(identityInfo.Level, identityInfo.Role, identityInfo.IsAdmin), PageNavigationHelper.GetCurrentPage().Navigation);
            }else{
                await new LoginWebsiteHelper().ViewIdentity(mailAccount, "validation/uploadstaffidcard");
            }
        }
    }
}
