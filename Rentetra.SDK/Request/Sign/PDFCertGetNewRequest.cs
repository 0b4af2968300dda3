/*
 * Sends a PDFCertGet model to the GetPDFCertNew action and receives a PDFCertGetNewResult; it
 * shares its request model with PDFCertGetRequest but names a different action and result type.
 */
using Rentetra.SDK.Model.RequestModel.Sign;
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class PDFCertGetNewRequest : BaseRequest<PDFCertGetNewResponse>
    {
        public PDFCertGetNewRequest() : base("Sign", "GetPDFCertNew") { }


        public PDFCertGet RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class PDFCertGetNewResponse : BaseResponse
    {
        public PDFCertGetNewResult Result { get; set; }
    }
}
