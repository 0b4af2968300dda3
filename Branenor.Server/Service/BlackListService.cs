using Rentetra.SDK;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request.Email;
using System.Collections.Generic;

namespace Branenor.Server.Service
{
    /// <summary>
    /// Black List service
    /// </summary>
    public class BlackListService : BaseService
    {
        #region 跨语言

        /// <summary>
        /// upload the mails of the black list
        /// </summary>
        /// <param name="mailAccount">User's mail account</param>
        /// <param name="blackList">Black list items</param>
        /// <returns>True:success,false:otherwise</returns>
        public static bool UpLoadBalckListByService(string mailAccount, List<BlackModel> blackList)
        {
            BlackAddRequest model_add = new BlackAddRequest()
            {
                MailAccount = mailAccount,
                blocklist = blackList
            };
            model_add.Connect.Email = mailAccount;
            RandomHelper api = new RandomHelper();
            model_add.RequestType = api.UpLoadBlackMail;

            var response = Execute<BlackAddResponse>(model_add);
            // The upload counts as done only when the call went through, the server ran it, and it
            // reports the items as added. A false result does not say which of these failed.
            return response.IsSuccess && response.IsSuccessExecute && response.IsAddSuccess;
        }

        /// <summary>
        /// to get the mails of the black list 
        /// </summary>
        /// <param name="mailAccount">User's mail account</param>
        ///<param name="localUpdateTime">Up to date</param>
        ///<param name="globalUpdateTime">last Up to date</param>
        public static List<BlackModel> GetBlackType(string mailAccount, ref long localUpdateTime, ref long globalUpdateTime)
        {
            BlackGetRequest getModel = new BlackGetRequest() { MailAccount = mailAccount };

            getModel.Connect.Email = mailAccount;
            // The caller's stored times are sent as they are. The response decides what the caller
            // stores next.
            getModel.LocalTime = localUpdateTime;
            getModel.GlobalTime = globalUpdateTime;
            RandomHelper api = new RandomHelper();
            getModel.RequestType = api.DownLoadBlackMail;

            var response = Execute<BlackGetResponse>(getModel);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                // Both times come back by ref only after a successful call. On failure the caller
                // keeps its old values, so the next call asks from the same point again.
                localUpdateTime = response.LocalTime;
                globalUpdateTime = response.GlobalTime;
                return response.blocklist;
            }
            // On failure this returns an empty list, never null. Callers cannot tell a failed call
            // from a server with nothing new.
            return new List<BlackModel>();
        }

        /// <summary>
        /// upload the mails of the white list
        /// </summary>
        /// <param name="mailAccount">User's mail account</param>
        /// <param name="whiteList">White list items</param>
        /// <returns>True:success,false:otherwise</returns>
        public static bool UpLoadWhiteMail(string mailAccount, List<WhiteModel> whiteList)
        {
            WhiteAddRequest model_add = new WhiteAddRequest()
            {
                MailAccount = mailAccount,
                allowlist = whiteList
            };
            model_add.Connect.Email = mailAccount;
            RandomHelper api = new RandomHelper();
            model_add.RequestType = api.UpLoadWhiteMail;

            var response = Execute<WhiteAddResponse>(model_add);
            // Success needs the call, the server run and the add flag all to be true.
            return response.IsSuccess && response.IsSuccessExecute && response.IsAddSuccess;
        }

        /// <summary>
        /// to get the mails of the white list
        /// </summary>
        /// <param name="mailAccount">User's mail account</param>
        ///<param name="lastUpdateTime">last Up to date</param>
        public static List<WhiteModel> DownLoadWhiteMail(string mailAccount, ref long lastUpdateTime)
        {
            WhiteGetRequest getModel = new WhiteGetRequest() { MailAccount = mailAccount };

            getModel.Connect.Email = mailAccount;
            getModel.LastUpdateTime = lastUpdateTime;
            RandomHelper api = new RandomHelper();
            getModel.RequestType = api.DownLoadWhiteMail;

            var response = Execute<WhiteGetResponse>(getModel);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                // The time is moved on only on success, so a failed download is asked for again
                // from the same point.
                lastUpdateTime = response.LastUpdateTime;
                return response.allowlist;
            }
            // As with the black list, failure gives an empty list, not null.
            return new List<WhiteModel>();
        }
        #endregion
    }
}
