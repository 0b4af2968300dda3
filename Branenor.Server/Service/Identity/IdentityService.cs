/*
 * Every identity call follows the same four steps. It builds the SDK request with its model, sets
 * the calling account in Connect.Email, picks the RequestType from RandomHelper, and runs the
 * request through the inherited Execute. A result is returned only when the response reports
 * success and is also marked executed; otherwise the caller gets null and must check for it.
 */
using Rentetra.SDK.Commom;
using Rentetra.SDK.Model;
using Rentetra.SDK.Model.Identity;
using Rentetra.SDK.Request.Identity;

namespace Branenor.Server.Service.Identity
{
    /// <summary>
    /// 身份认证通讯: each call returns the server's result, or null when the call or its
    /// execution did not succeed.
    /// </summary>
    public class IdentityService : BaseService
    {
        /// <summary>
        /// 获取用户认证信息
        /// </summary>
        public static IdentityGetResult GetIdentity(string mailAccount)
        {
            var request = new ApplyIdentityGetRequest();
            request.Connect.Email = mailAccount;
            // The get request uses the GetIdentity request type, as do the cancel and
            // picture-upload calls.
            request.RequestType = new RandomHelper().GetIdentity;
            var response = Execute<ApplyIdentityGetResponse>(request);
            // Both flags must hold. If either is false, the caller gets null rather than a partial
            // result.
            return response.IsSuccess && response.IsSuccessExecute ? response.IdentityResult : null;
        }

        /// <summary>
        /// 取消认证申请
        /// </summary>
        public static IdentityCancelResult CancelIdentity(string mailAccount, IdentityCancelModel model)
        {
            var request = new IdentityCancelRequest { Model = model };
            request.Connect.Email = mailAccount;
            // Cancel reuses the GetIdentity request type rather than a type of its own.
            request.RequestType = new RandomHelper().GetIdentity;
            var response = Execute<IdentityCancelResponse>(request);
            return response.IsSuccess && response.IsSuccessExecute ? response.Result : null;
        }

        /// <summary>
        /// 上传认证图片
        /// </summary>
        public static UploadPicResult UpLoadIdentityPic(string mailAccount, string applyId, PicModel pic, bool isOver)
        {
            // The apply ID, picture and isOver flag are passed into the request unchanged.
            var request = new UpLoadIdentityPicRequest { ApplyID = applyId, IdentityPicModel = pic, IsOver = isOver };
            request.Connect.Email = mailAccount;
            request.RequestType = new RandomHelper().GetIdentity;
            var response = Execute<UpLoadIdentityPicResponse>(request);
            return response.IsSuccess && response.IsSuccessExecute ? response.Result : null;
        }

        /// <summary>
        /// 检查是否有认证证书
        /// </summary>
        public static IdentityCertCheckResult CheckIdentityCert(string mailAccount)
        {
            var request = new IdentityCertCheckRequest();
            request.Connect.Email = mailAccount;
            // Checking and fetching the certificate use their own request types, CheckIdentityCert
            // and GetIdentityCert.
            request.RequestType = new RandomHelper().CheckIdentityCert;
            var response = Execute<IdentityCertCheckResponse>(request);
            return response.IsSuccess && response.IsSuccessExecute ? response.Result : null;
        }

        /// <summary>
        /// 获取认证证书
        /// </summary>
        public static IdentityCertGetResult GetIdentityCert(string mailAccount, IdentityCertGetModel model)
        {
            var request = new IdentityCertGetRequest { IdentityCertGetModel = model };
            request.Connect.Email = mailAccount;
            request.RequestType = new RandomHelper().GetIdentityCert;
            var response = Execute<IdentityCertGetResponse>(request);
            return response.IsSuccess && response.IsSuccessExecute ? response.Result : null;
        }
    }
}
