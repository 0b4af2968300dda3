/*
 * Result with an integer status, two PDFCertModel lists, Certs and SealCerts, and a dbCerts string
 * sent with them.
 */
using System.Collections.Generic;
using Rentetra.SDK.Model.Sign;

namespace Rentetra.SDK.Model.Result.Sign
{
    public class PDFCertGetNewResult
    {
        public int Status { get; set; }

        public List<PDFCertModel> Certs { get; set; }
        /// <summary>
        /// 企业印章证书
        /// </summary>
        public List<PDFCertModel> SealCerts { get; set; }

        public string dbCerts { get; set; }
    }
}
