/*
 * Request for the File/TrustRootSynData service, passing the synchronisation time as a plain,
 * unvalidated string.
 */
using Rentetra.SDK.Model.Result;

namespace Rentetra.SDK.Request
{
    public class TrustRootSynDataRequest : BaseRequest<TrustRootSynDataResponse>
    {
        public TrustRootSynDataRequest() : base("File", "TrustRootSynData")
        {
        }

        /// <summary>
        /// 证书同步时间
        /// </summary>
        public string syndate { get; set; }
    }
}
