/*
 * Sends a bug report for an account to the server and returns the resulting list, or null when
 * either the transport or the server-side execution reports failure.
 */
using Rentetra.SDK;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request.BugReport;
using System.Collections.Generic;

namespace Branenor.Server.Service
{
    /// <summary>
    /// BugList Services
    /// </summary>
    public class BugService : BaseService
    {
        /// <summary>
        /// 信件BUG上报
        /// </summary>
        /// <param name="email">账户</param>
        public static List<BugList> UploadBugReport(string email, BugModel model)
        {
            BugReportAddRequest request = new BugReportAddRequest()
            {
                BugModel = model
            };
            RandomHelper api = new RandomHelper();
            request.RequestType = api.UploadBugReport;
            request.Connect.Email = email;

            var info = Execute<BugReportResponse>(request);
            // Both flags must hold. If either is false the caller gets null, not an empty list, so
            // check for null before iterating.
            if (info.IsSuccess && info.IsSuccessExecute)
            {
                return info.Result;
            }
            else
                return null;

        }
    }
}
