/*
 * Sends token, userToken and nonce to the seal action; the response returns sealData entries that
 * hold seal images, seal IDs and certificates.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Request.TelneLia
{
    public class SealRequest : TelneLiaBaseRequest
    {
        public string token { get; set; }
        public string userToken { get; set; }
        public string nonce { get; set; }
    }

    public class SealResponse : TelneLiaBaseResponse
    {
        public List<sealData> sealData { get; set; }
    }
}
