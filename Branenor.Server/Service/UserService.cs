/*
 * Wraps user, contact, group, QR-login and settings calls in request objects sent through
 * BaseService.Execute, and maps each response to a plain return value. Most methods set
 * Connect.Email and a RequestType taken from a new RandomHelper; BaseService uses that type to
 * look up the matching stored random. GetContactInfo, SaveContactAndGroup and GroupModify retry
 * once by calling themselves. Each of the three uses its own static counter, which is reset to
 * zero after the final attempt and is shared by all callers and threads. Failures come back as
 * null, false or GroupModifyResultType.Fail rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetra.SDK.Model;
using Branenor.Server.Common;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Request.User;
using Rentetra.SDK.Request.Login;
using Branenor.Portable.PKI;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model.Group;
using Rentetra.SDK.Request;

namespace Branenor.Server.Service
{
    /// <summary>
    /// Has only static members; requests go through the inherited BaseService.Execute.
    /// </summary>
    public class UserService : BaseService
    {
        /// <summary>
        /// Counts failed GetContactInfo executions across calls, which limits the method to one
        /// recursive retry.
        /// </summary>
        private static int retryCountDownload = 0;

        public static IList<ContactInfoModel> GetContactInfo(string email, DateTime beginTime, int skipNum, int takeNum, bool exchangeGroup, ref List<GroupInfoModel> listGroup, ref List<GroupMemberInfoModel> listGroupMember, ref string sn, ref bool isSuccess)
        {
            // isSuccess starts false, so every early exit reports failure.
            isSuccess = false;

            var downloadRequest = new ContactInfosGetRequest() { Email = email, BeginTime = beginTime, SkipNum = skipNum, TakeNum = takeNum, ExchangeGroup = exchangeGroup };
            downloadRequest.Connect.Email = email;
            var helper = new RandomHelper();
            downloadRequest.RequestType = helper.GetContactInfo;
            var result = BaseService.Execute<ContactInfosGetResponse>(downloadRequest);
            
            // On IsSuccessExecute false the method calls itself once more. The first failure
            // raises the counter to 1 and retries. A second failure raises it to 2, which stops
            // the recursion. Example: fail then fail gives counter 1, then 2, then a reset to 0
            // and a null result.
            if (!result.IsSuccessExecute)
            {
                retryCountDownload++;

                if (retryCountDownload < 2)
                    return GetContactInfo(email, beginTime, skipNum, takeNum, exchangeGroup, ref listGroup, ref listGroupMember, ref sn, ref isSuccess);
            }
            
            // The reset runs after both success and the final failure, so the next call again gets
            // one retry.
            retryCountDownload = 0;
            if (result.IsSuccess && result.IsSuccessExecute)
            {
                isSuccess = true;
                sn = result.SerialNumber;
                // The ref lists are replaced, and become null when the response has no group data.
                listGroup = result.GroupInfos?.ToList();
                listGroupMember = result.GroupMemberInfos?.ToList();
                // ContactInfos is returned as is and may be null even when isSuccess is true.
                return result.ContactInfos;
            }

            return null;
        }

        /// <summary>
        /// 验证登录二维码.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="key"></param>
        /// <param name="errorMessage"></param>
        /// <param name="goToType"></param>
        /// <param name="pageParameters"></param>
        /// <returns></returns>
        public static bool LoginValidQR(string email, string key, out string errorMessage, string goToType = null, string pageParameters = null)
        {
            errorMessage = string.Empty;
            // With no local user for the email, no request is sent and "user is null" is appended.
            var user = ActionUser.GetUser(email);
            if (user != null)
            {
                var privateKey = user.PrivateKey;
                var signedBytes = Signer.GenerateSignature(privateKey, key, "SHA256WITHRSA");
                
                var loginKeyReq = new LoginKeyToNextSaveRequest()
                {
                    LoginKey = key,
                    LoginKeyAction = Rentetra.SDK.Enum.LoginKeyAction.Create,
                    GoToType = goToType,
                    PageParameters = pageParameters
                };

                loginKeyReq.Connect.Email = email;
                var helper = new RandomHelper();
                loginKeyReq.RequestType = helper.LoginValidQR;
                // The model lets Execute report whether the server was actually contacted; if it
                // was not, a note is appended to errorMessage.
                ExecuteRequestModel model = new ExecuteRequestModel();
                LoginKeyToNextSaveResponse result = BaseService.Execute<LoginKeyToNextSaveResponse>(loginKeyReq, executeRequest: model);
                if (model != null && !model.IsReallyRequested)
                {
                    errorMessage += $"未真正请求服务端。";
                }
                // Messages are appended, so the not-requested note and the failure details can
                // appear together; the response ErrorMessage is included.
                if (!result.IsSuccess || !result.IsSuccessExecute || !result.IsSaved)
                {
                    //如果错误，附带错误message.
                    errorMessage += $"请求结果失败：IsSuccess {result.IsSuccess}; IsSuccessExecute {result.IsSuccessExecute}; IsSaved {result.IsSaved};ErrorMessage {result.ErrorMessage}";
                }
                // IsSaved is returned only when the call itself succeeded; otherwise the result is
                // false.
                if (result.IsSuccess && result.IsSuccessExecute)
                {
                    return result.IsSaved;
                }
            }
            else
            {
                errorMessage += "user is null";
            }

            return false;
        }

        /// <summary>
        /// Follows the same flow as LoginValidQR but with the Confirm action and its own
        /// RequestType. It has no IsReallyRequested check, and errorMessage is assigned rather than
        /// appended and leaves out the response ErrorMessage.
        /// </summary>
        public static bool LoginConfirmQR(string email, string key, out string errorMessage, string goToType = null, string pageParameters = null)
        {
            errorMessage = string.Empty;
            var user = ActionUser.GetUser(email);
            if (user != null)
            {
                var privateKey = user.PrivateKey;
                var signedBytes = Signer.GenerateSignature(privateKey, key, "SHA256WITHRSA");

                var loginKeyReq = new LoginKeyToNextSaveRequest()
                {
                    LoginKey = key,
                    LoginKeyAction = Rentetra.SDK.Enum.LoginKeyAction.Confirm,
                    GoToType = goToType,
                    PageParameters = pageParameters
                };

                loginKeyReq.Connect.Email = email;
                var helper = new RandomHelper();
                loginKeyReq.RequestType = helper.LoginConfirmQR;
                LoginKeyToNextSaveResponse result = BaseService.Execute<LoginKeyToNextSaveResponse>(loginKeyReq);
                if (!result.IsSuccess || !result.IsSuccessExecute || !result.IsSaved)
                {
                    //如果错误，附带错误message.
                    errorMessage = "请求结果失败：IsSuccess " + result.IsSuccess.ToString() + "; IsSuccessExecute " + result.IsSuccessExecute.ToString() + "; IsSaved " + result.IsSaved.ToString();
                }
                if (result.IsSuccess && result.IsSuccessExecute)
                {
                    return result.IsSaved;
                }
            }
            else
            {
                errorMessage = "user is null";
            }

            return false;
        }

        /// <summary>
        /// Retry counter for SaveContactAndGroup, separate from the download counter.
        /// </summary>
        private static int retryCountUpload = 0;

        public static bool SaveContactAndGroup(string email, List<ContactInfoModel> listContact, List<GroupInfoModel> listGroup, List<GroupMemberInfoModel> listGroupMember, string sn, ref DateTime downloadTime)
        {
            var model = new ContactAndGroupSaveRequest()
            {
                Email = email,
                ListContact = listContact,
                ListGroup = listGroup,
                ListGroupMember = listGroupMember,
                SerialNumber = sn
            };

            model.Connect.Email = email;
            var helper = new RandomHelper();
            model.RequestType = helper.SaveContactAndGroup;
            var result = BaseService.Execute<ContactAndGroupSaveResponse>(model);


            // Same single retry as GetContactInfo. It triggers only on IsSuccessExecute false, not
            // on a false OperationResult.
            if (!result.IsSuccessExecute)
            {
                retryCountUpload++;

                if (retryCountUpload < 2)
                    return SaveContactAndGroup(email, listContact, listGroup, listGroupMember, sn, ref downloadTime);
            }
            
            retryCountUpload = 0;
            
            if (result.IsSuccess && result.IsSuccessExecute && result.OperationResult)
            {
                // downloadTime changes only on success and otherwise keeps the caller's value.
                downloadTime = result.DownloadTime;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends an otherwise empty LoginLinkSaveRequest for the email and returns the server's
        /// page flag, or null on failure.
        /// </summary>
        public static string GetClientPageFlag(string email)
        {
            var req = new LoginLinkSaveRequest();
            req.Connect.Email = email;
            var helper = new RandomHelper();
            req.RequestType = helper.GetClientPageFlag;
            var result = BaseService.Execute<LoginLinkSaveResponse>(req);
            if (result.IsSuccess && result.IsSuccessExecute)
            {
                return result.ClientPageFlag;
            }

            return null;
        }

        /// <summary>
        /// 更新功能使用数据.
        /// </summary>
        /// <param name="email"></param>
        public static bool UpdateUsedCount(string email, List<ClientUsedCount> useds)
        {
            // True only when the call succeeds and the server reports the usage list as saved.
            var req = new ClientUsedCountRequest();
            req.Connect.Email = email;
            req.UsedLists = useds;
            var helper = new RandomHelper();
            req.RequestType = helper.UpdateUsedCount;
            var result = BaseService.Execute<ClientUsedCountResponse>(req);
            return (result.IsSuccess && result.IsSuccessExecute && result.IsSaved);
        }

        /// <summary>
        /// 退群
        /// </summary>
        /// <returns><c>true</c>, if group was quited, <c>false</c> otherwise.</returns>
        /// <param name="email">Email.</param>
        /// <param name="listGroupId">需要退群的ID</param>
        /// <param name="listQuitId">最终退群的ID</param>
        public static bool QuitGroup(string email, List<string> listGroupId, ref List<string> listQuitId)
        {
            // No RequestType is set here, unlike the sibling methods, so the random lookup uses
            // whatever type the request carries by default.
            var request = new QuitGroupRequest() { Email = email, ListGroupId = listGroupId };
            request.Connect.Email = email;
            // T is inferred from the request type, and Execute is reached through BaseService
            // inheritance.
            var result = Execute(request);

            if (result.IsSuccess && result.IsSuccessExecute)
            {
                // listQuitId is replaced only on success and keeps its old value on failure.
                listQuitId = result.ListGroupId;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Retry counter for GroupModify, shared across all callers.
        /// </summary>
        private static int retryCountGroup = 0;

        /// <summary>
        /// 修改群基本信息
        /// </summary>
        /// <returns><c>true</c>, if modify and group was modifyd, <c>false</c> otherwise.</returns>
        /// <param name="email">Email.</param>
        /// <param name="model">Model.</param>
        public static GroupModifyResultType GroupModify(string email, GroupModifyModel model)
        {
            var request = new GroupModifyRequest() { ModifyModel = model };
            request.Connect.Email = email;
            var helper = new RandomHelper();
            request.RequestType = helper.GroupModify;
            var result = BaseService.Execute<GroupModifyResponse>(request);

            // Unlike the other retries, GroupModify also retries when the server answers with
            // ResultType Fail.
            if (!result.IsSuccessExecute || !result.IsSuccess || result.ResultType == GroupModifyResultType.Fail)
            {
                retryCountGroup++;
                if (retryCountGroup < 2)
                {
                    return GroupModify(email, model);
                }
            }
            
            retryCountGroup = 0;
            if (result.IsSuccess && result.IsSuccessExecute)
            {
                // On success the server's ResultType is returned, which can still be Fail after
                // the retry.
                return result.ResultType;
            }
            return GroupModifyResultType.Fail;
        }

        /// <summary>
        /// 拉取群的基本信息列表
        /// </summary>
        /// <returns>The download.</returns>
        /// <param name="email">Email.</param>
        /// <param name="groupIds">Group identifiers.</param>
        public static GroupGetModel GroupDownload(string email, List<string> groupIds)
        {
            // A null or empty id list returns null without contacting the server.
            if (groupIds == null || groupIds.Count <= 0)
            {
                return null;
            }

            var request = new GroupGetRequest() { GroupIds = groupIds };
            request.Connect.Email = email;
            var helper = new RandomHelper();
            request.RequestType = helper.GroupDownload;
            var result = BaseService.Execute<GroupGetResponse>(request);
            if (result.IsSuccess && result.IsSuccessExecute)
            {
                return result.Result;
            }

            return null;
        }

        #region 邮件页签

        /// <summary>
        /// 获取邮件签名页签设置
        /// </summary>
        /// <returns>The mail signature.</returns>
        /// <param name="request">Request.</param>
        public static FooterSettingsModifyResponse GetMailSignature(FooterSettingsModifyRequest request)
        {
            // Only RequestType is set here; Connect.Email and the settings come from the caller's
            // request.
            var helper = new RandomHelper();
            request.RequestType = helper.FooterSettingsModify;
            var result = BaseService.Execute<FooterSettingsModifyResponse>(request);

            if (result.IsSuccess && result.IsSuccessExecute)
            {
                // The full response is returned on success, otherwise null.
                return result;
            }
            return null;
        }

        #endregion 邮件页签

        #region 校验证书密码

        /// <summary>
        /// 校验证书密码.
        /// </summary>
        /// <returns>  </returns>
        /// <param name="request"> 校验证书密码请求 </param>
        public static VerifyCertPasswordResponse VerifyCertPassword(VerifyCertPasswordRequest request)
        {
            var helper = new RandomHelper();
            request.RequestType = helper.VerifyCertPassword;
            // T is inferred from the request. A failed call yields null instead of the default
            // response.
            var result = BaseService.Execute(request);

            if (result.IsSuccess && result.IsSuccessExecute)
            {
                return result;
            }

            return null;
        }

        #endregion
    }
}
