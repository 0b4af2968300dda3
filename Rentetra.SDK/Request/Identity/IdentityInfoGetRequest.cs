/*
 * Defines the Identity area's GetIdentityInfo action. The request carries a list of emails, and
 * the response wraps the returned IdentityInfoGetResult. Validate adds no checks beyond the base.
 */
using Rentetra.SDK.Model.Identity;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Identity
{
    public class IdentityInfoGetRequest : BaseRequest<IdentityInfoGetResponse>
    {
        public IdentityInfoGetRequest() : base("Identity", "GetIdentityInfo") { }



        public List<string> emails { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class IdentityInfoGetResponse : BaseResponse
    {
        public IdentityInfoGetResult Result { get; set; }
    }
}
