/*
 * Result with integer status, a CertPFXModel list, and separate RSA and SM2 strings.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Result.Sign
{
    public class PDFCertGetResult
    {
        public int Status { get; set; }

        public List<CertPFXModel> Certs { get; set; }
        public string dbPDFCertRSA { get; set; }
        public string dbPDFCertSM2 { get; set; }
    }
}
