/*
 * Query result holding the matching SignOrder list.
 */
using System.Collections.Generic;
using Rentetra.SDK.Model.Sign;

namespace Rentetra.SDK.Model.Result.Sign
{
    public class SignOrdersGetResult
    {
        public List<SignOrder> SignOrders { get; set; }
    }
}
