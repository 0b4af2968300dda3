/*
 * Query result holding the returned SignStamp list.
 */
using System.Collections.Generic;
using Rentetra.SDK.Model.Sign;

namespace Rentetra.SDK.Model.Result.Sign
{
    public class SignStampsGetResult
    {
        public List<SignStamp> Stamps { get; set; }
    }
}
