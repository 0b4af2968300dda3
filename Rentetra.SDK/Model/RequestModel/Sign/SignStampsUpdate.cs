/*
 * Request carrying a list of SignStamp entries to update.
 */
using System.Collections.Generic;
using Rentetra.SDK.Model.Sign;

namespace Rentetra.SDK.Model.RequestModel.Sign
{
    public class SignStampsUpdate
    {
        public List<SignStamp> Stamps { get; set; }
    }
}
