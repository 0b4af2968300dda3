/*
 * Calls the Sign area's CheckPDFCert action, which sends no fields of its own, and returns a
 * PDFCertCheckResult; Validate adds nothing to the base checks.
 */
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class PDFCertCheckRequest : BaseRequest<PDFCertCheckResponse>
    {
        public PDFCertCheckRequest() : base("Sign", "CheckPDFCert") { }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class PDFCertCheckResponse : BaseResponse
    {
        public PDFCertCheckResult Result { get; set; }
    }
}
