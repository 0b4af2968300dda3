/*
 * Submits a PDFSign model to the PDFSignNew action and receives a PDFSignResult, the same model
 * and result types that PDFSignRequest uses with its own action.
 */
using Rentetra.SDK.Model.RequestModel.Sign;
using Rentetra.SDK.Model.Result.Sign;

namespace Rentetra.SDK.Request.Sign
{
    public class PDFSignNewRequest : BaseRequest<PDFSignNewResponse>
    {
        public PDFSignNewRequest() : base("Sign", "PDFSignNew") { }


        public PDFSign RequestModel { get; set; }


        public override void Validate()
        {
            base.Validate();
        }
    }

    public class PDFSignNewResponse : BaseResponse
    {
        public PDFSignResult Result { get; set; }
    }
}
