/*
 * Names the KM area's GetKmInfo action, which sends no fields of its own; the response exposes the
 * returned data as a KMInfoResult.
 */
using Rentetra.SDK.Model.Result;

namespace Rentetra.SDK.Request.KM
{
    public class KMInfoGetRequest : BaseRequest<KMInfoGetResponse>
    {
        public KMInfoGetRequest() : base("KM", "GetKmInfo") { }

        public override void Validate()
        {
            base.Validate();
        }
    }

    public class KMInfoGetResponse : BaseResponse
    {
        public KMInfoResult Result { get; set; }
    }
}
