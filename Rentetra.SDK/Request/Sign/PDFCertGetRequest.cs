/*
 * Sends a PDFCertGet model to the GetPDFCert action and returns a PDFCertGetResult;
 * PDFCertGetNewRequest uses the same model with a different action and result.
 */
using Rentetra.SDK.Model.RequestModel.Sign;
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class PDFCertGetRequest : BaseRequest<PDFCertGetResponse>
    {
        public PDFCertGetRequest() : base("Sign", "GetPDFCert") { }


        public PDFCertGet RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class PDFCertGetResponse : BaseResponse
    {
        public PDFCertGetResult Result { get; set; }
    }
}
