/*
 * Submits a PDFSign model to the Sign area's PDFSign action and returns a PDFSignResult;
 * PDFSignNewRequest differs only in its action name.
 */
using Rentetra.SDK.Model.RequestModel.Sign;
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class PDFSignRequest : BaseRequest<PDFSignResponse>
    {
        public PDFSignRequest() : base("Sign", "PDFSign") { }


        public PDFSign RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class PDFSignResponse : BaseResponse
    {
        public PDFSignResult Result { get; set; }
    }
}
