/*
 * Reply to the group certificate request, holding its result object.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model.Result;

namespace Rentetra.SDK.Request
{
    /// <summary>
    /// 获取群组证书结果
    /// </summary>
    public class GroupCertResponse : BaseResponse
    {
        public GroupCertResult result { get; set; }
    }
}
