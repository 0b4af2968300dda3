/*
 * Request for the User/SaveScancode service carrying a scan-code model; only the base random check
 * validates it.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    public class ScancodeSaveRequest : BaseRequest<ScancodeSaveResponse>
    {
        public ScancodeSaveRequest() : base("User", "SaveScancode")
        {

        }

        /// <summary>
        /// 扫码Model
        /// </summary>
        public Model.SaveScancodeModel model { get; set; }
    }
}
