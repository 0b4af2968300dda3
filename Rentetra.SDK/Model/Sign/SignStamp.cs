/*
 * A stamp entry with client and stamp IDs, stamp content, and integer type and status.
 */
using System;

namespace Rentetra.SDK.Model.Sign
{
    public class SignStamp
    {
        public string ClientId { get; set; }

        public string StampId { get; set; }

        public string Stamp { get; set; }

        public int Type { get; set; }

        public int Status { get; set; }
    }
}
