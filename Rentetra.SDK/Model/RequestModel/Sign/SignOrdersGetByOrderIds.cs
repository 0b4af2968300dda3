/*
 * Query for signing orders named directly by their order IDs.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.RequestModel.Sign
{
    public class SignOrdersGetByOrderIds
    {
        public List<string> OrderIds { get; set; }
    }
}
