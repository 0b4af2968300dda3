/*
 * A signing order as returned by queries: ID and display number, subject, creator email, password,
 * Mode as listed below, integer status, its Signer list, and creation and expiry dates held as
 * strings rather than DateTime.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Sign
{
    public class SignOrder
    {
        public string OrderId { get; set; }

        public string OrderNumber { get; set; }

        public string Subject { get; set; }

        public string CreaterEmail { get; set; }

        public string Password { get; set; }
        /// <summary>
        /// 1链式签署(A->B->C)
        /// 2混合签署(A，B，C)
        /// 3轮式签署(A->B->C	 A->B->C	 A->B->C	 A->B->C)
        /// </summary>
        public int Mode { get; set; }

        public int Status { get; set; }

        public List<Signer> SignerInfos { get; set; }

        public string CreateDate { get; set; }

        public string ExpireDate { get; set; }
    }
}
