/*
 * Carries a BugModel and passes "Bug" and "UploadBugReport" to the base request. Its validation
 * adds nothing beyond the base checks.
 */
using Model = Rentetra.SDK.Model;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.BugReport
{
    public class BugReportAddRequest : BaseRequest<BugReportResponse>
    {
        public BugReportAddRequest() : base("Bug", "UploadBugReport")
        {
        }

        public BugModel BugModel { get; set; }

        public override void Validate()
        {
            base.Validate();
        }
    }
}
