/*
 * Reply to the V5 certificate request, holding its result model.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    /// <summary>
    /// v5证书结果获取Response
    /// </summary>
    public class V5CertGetResponse : BaseResponse
    {
        public V5CertGetResult result { get; set; }
    }
}
