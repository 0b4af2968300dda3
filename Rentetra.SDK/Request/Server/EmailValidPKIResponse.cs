/*
 * IsValid defaults to false and is true only when the reply sets it.
 */
using Rentetra.SDK.Model.RequestModel.File;

namespace Rentetra.SDK.Request.Server
{
    public class EmailValidPKIResponse : BaseResponse
    {
        public bool IsValid { set; get; } = false;
    }
}
