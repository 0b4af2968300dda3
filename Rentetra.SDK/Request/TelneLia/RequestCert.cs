/*
 * Defines request and response shapes for certificate issuance and ordering. RequestCert,
 * ResponseCert, RequestApplyOrder and ResponseApplyOrder build on the TelneLia base types, while
 * RequestTelneLiaCert and ResponseTelneLiaCert build on BaseModelRequest and BaseModelResponse
 * instead.
 */
namespace Rentetra.SDK.Request.TelneLia
{
    public class RequestCert : TelneLiaBaseRequest
    {
        public string installcode { get; set; }
        public string ukeysn { get; set; }
        /// <summary>
        /// The RSA and SM2 certificate requests are sent side by side, and ResponseCert returns the
        /// matching rsacert and sm2cert fields.
        /// </summary>
        public string rsacsr { get; set; }
        public string sm2csr { get; set; }
    }
    public class ResponseCert : TelneLiaBaseResponse
    {
        public string rsacert { get; set; }
        public string sm2cert { get; set; }
    }
    /// <summary>
    /// This class derives from BaseModelRequest rather than TelneLiaBaseRequest, so it has no
    /// actiontype field.
    /// </summary>
    public class RequestTelneLiaCert : BaseModelRequest
    {
        /// <summary>
        /// Takes a single csr, unlike RequestCert with its separate RSA and SM2 requests; the
        /// subject fields below are sent with it.
        /// </summary>
        public string csr { get; set; }
        public string orgname { get; set; }
        public string ou { get; set; }
        public string country { get; set; }
        public string state { get; set; }
        public string city { get; set; }
        public string cn { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string title { get; set; }
        public string registerid { get; set; }
        public string street { get; set; }
    }
    public class ResponseTelneLiaCert : BaseModelResponse
    {
        public string cert { get; set; }
    }
    public class RequestApplyOrder : TelneLiaBaseRequest
    {
        public string email { get; set; }
        public string producttype { get; set; }
        public int year { get; set; }
        public int count { get; set; }
        public double amount { get; set; }
        public string currency { get; set; }
        public string sign { get; set; }
        public string batchnumber { get; set; }

    }
    /// <summary>
    /// Adds no fields, so the outcome is read from the inherited errorcode, msg and status, where
    /// status 0 means failure.
    /// </summary>
    public class ResponseApplyOrder : TelneLiaBaseResponse
    {

    }
}
