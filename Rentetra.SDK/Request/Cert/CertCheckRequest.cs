/*
 * Sends a certificate list, with the algorithm and KmMode, to the base request as "Cert" and
 * "CertCheckStatus", and its reply is a CertCheckResponse.
 */
using System.Collections.Generic;
using Model = Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Cert
{
    public class CertCheckRequest : BaseRequest<CertCheckResponse>
    {
        public CertCheckRequest() : base("Cert", "CertCheckStatus")
        {

        }
        /// <summary>
        /// 加密算法
        /// </summary>
        public string algorithm { get; set; }
        /// <summary>
        /// 加密模式
        /// </summary>
        public string KmMode { get; set; }
        public List<Model.CertCheckModel> CertList { get; set; }

        /// <summary>
        /// The base checks run first. The connection email must then be present and well formed,
        /// and CertList must be given, although its items are not inspected.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            Validator.Required("connect.email", Connect.Email);
            Validator.MatchEmail("connect.email", Connect.Email);
            Validator.Required("CertList", CertList);
        }
    }
}
