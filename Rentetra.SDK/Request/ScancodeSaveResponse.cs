/*
 * Reply to the scan-code save, holding the result model the server returns.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    public class ScancodeSaveResponse : BaseResponse
    {
       /// <summary>
       /// 扫码回传字段
       /// </summary>
       public Rentetra.SDK.Model.SaveScancodeResult result { get; set; }
    }
}
