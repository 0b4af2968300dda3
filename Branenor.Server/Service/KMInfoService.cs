/*
 * Asks the server for key-management level and key information for a mail account. It returns the
 * result object and passes any server message out through errorMsg.
 */
using Rentetra.SDK;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Model.Result;
using Rentetra.SDK.Request.KM;

namespace Branenor.Server.Service
{
    /// <summary>
    /// 与密钥管理相关的信息
    /// </summary>
    public class KMInfoService : BaseService
    {
        /// <summary>
        /// 获取KM和Key的等级信息与密钥信息。
        /// </summary>
        /// <param name="mailAccount">邮件账户</param>
        public static KMInfoResult GetKMInfo(string mailAccount, out string errorMsg)
        {
            errorMsg = string.Empty;
            KMInfoGetRequest request = new KMInfoGetRequest();
            request.Connect.Email = mailAccount;
            RandomHelper api = new RandomHelper();
            request.RequestType = api.GetKmInfo;

            var response = Execute<KMInfoGetResponse>(request);
            if (!response.IsSuccess || !response.IsSuccessExecute)
            {
                errorMsg = response.ErrorMessage;
                return null;
            }
            // errorMsg is filled on both paths, so a successful call can still carry a message.
            // Only the null result marks failure.
            errorMsg = response.ErrorMessage;
            return response.Result;
        }
    }
}
