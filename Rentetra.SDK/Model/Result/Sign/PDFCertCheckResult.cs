/*
 * Check result with an integer status, a validation ID list and two lists, checks and sealChecks,
 * of PDFCertCheckModel entries, each giving one validation ID, its serial numbers and an integer
 * certificate type.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Result.Sign
{
    public class PDFCertCheckResult
    {
        public int Status { get; set; }

        public List<string> ValidationIds { get; set; }

        public List<PDFCertCheckModel> checks { get; set; }
        public List<PDFCertCheckModel> sealChecks { get; set; }
    }
    public class PDFCertCheckModel
    {
        public string validationId { get; set; }

        public List<string> serialNos { get; set; }
        public int certType { get; set; }
    }
}
