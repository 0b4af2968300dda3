/*
 * Request to create a signing order: subject, creator name, remark, password, a Mode taking one of
 * the three values listed on it, the signers as Signer objects, and an expiry date held as a
 * string.
 */
using System.Collections.Generic;
using Rentetra.SDK.Model.Sign;

namespace Rentetra.SDK.Model.RequestModel.Sign
{
    public class SignOrderCreate
    {
        public string OrderId { get; set; }
        /// <summary>
        /// 文档标题
        /// </summary>
        public string Subject { get; set; }

        public string CreaterName { get; set; }

        public string Remark { get; set; }

        public string Password { get; set; }
        /// <summary>
        /// 1链式签署(A->B->C)
        /// 2混合签署(A，B，C)
        /// 3轮式签署(A->B->C	 A->B->C	 A->B->C	 A->B->C)
        /// </summary>
        public int Mode { get; set; }

        public List<Signer> SignerInfos { get; set; }

        public string ExpireDate { get; set; }
    }
}
