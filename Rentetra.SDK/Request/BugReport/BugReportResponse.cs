/*
 * Returns the bug entries as a list of BugList in Result.
 */
using Rentetra.SDK.Model;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.BugReport
{
    public class BugReportResponse: BaseResponse
    {
        public List<BugList> Result { get; set; }
    }
}
