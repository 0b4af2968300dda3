/*
 * Request for PDF certificates, carrying sn and sign plus two ID lists, validationIds and
 * sealValidationIds, to look certificates up by.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.RequestModel.Sign
{
    public class PDFCertGet
    {
        public string sn { get; set; }

        public string sign { get; set; }
        /// <summary>
        /// 根据IdentityID查询证书
        /// </summary>
        public List<string> validationIds { get; set; }
        public List<string> sealValidationIds { get; set; }
    }
}
