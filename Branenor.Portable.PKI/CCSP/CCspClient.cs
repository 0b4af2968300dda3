/*
 * Builds a status request for one certificate, posts it through WebRequster and parses the
 * returned stream into CCSPResponseData. GenerateOCSPRequest creates the request, GetDerFromChains
 * packs the chain certificates into it, and a null response stream yields the default value.
 */
using Branenor.Portable.PKI.Helper;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.ccsp;
using Org.BouncyCastle.ccsp;
using Org.BouncyCastle.X509;
using System;
using System.Text;

namespace Branenor.Portable.PKI.CCSP
{
    public class CCspClient
    {
        public CCSPResponseData GetCCSPResponse(X509Certificate checkCert, X509Certificate[] chains, string url, DateTime dt)
        {
            var requestData = GenerateOCSPRequest(checkCert, chains, dt);
            var bytes = requestData.GetEncoded();

            var requester = new WebRequster();
            // Posts with the OCSP_REQUEST content type, empty credentials and a timeout of 3000.
            var responseStream = requester.Post(url, bytes, WebRequster.OCSP_REQUEST, "", "", 3000);
            if(responseStream != null)
            {
                var responseData = new CCSPResponse(responseStream);
                // Buid runs on the response before its responseData field is read and returned.
                responseData.Buid();
                return responseData.responseData;
            }
            else
            {
                return default(CCSPResponseData);
            }

        }

        private static OcspReq GenerateOCSPRequest(X509Certificate checkCert, X509Certificate[] chains,DateTime dt)
        {
            CertificateID id = new CertificateID("1.3.14.3.2.26",checkCert);
            OcspReqGenerator gen = new OcspReqGenerator();
            gen.AddRequest(id,GetDerFromChains(chains));
            gen.SetSignerID(new DerOctetString(Encoding.UTF8.GetBytes("SIGNER_ID_PLACEHOLDER")));
            return gen.Generate();
        }

        private static Asn1EncodableVector GetDerFromChains(X509Certificate[] chains)
        {
            // Null or empty chains leave the vector empty; otherwise each certificate adds one
            // octet string holding the UTF-8 bytes of the text PKIHelper.PemWriter returns.
            var array = new Asn1EncodableVector(new Asn1Encodable[0]);
            if(chains != null && chains.Length != 0)
            {
                for(int i = 0; i != chains.Length;i++)
                {
                    var str = PKIHelper.PemWriter(chains[i]);
                    array.Add(new Asn1Encodable[] { new DerOctetString(Encoding.UTF8.GetBytes(str)) });
                }
            }
            return array;
        }
    }
}
