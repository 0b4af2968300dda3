/*
 * Update result holding the SignStamp list sent back.
 */
using System.Collections.Generic;
using Rentetra.SDK.Model.Sign;

namespace Rentetra.SDK.Model.Result.Sign
{
    public class SignStampsUpdateResult
    {
        public List<SignStamp> Stamps { get; set; }
    }
}
