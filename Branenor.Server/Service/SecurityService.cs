/*
 * Security calls to the Rentetra service: allowed-type lookup, checks of secure resources, and
 * fetching random values. AllowType and the two resource checks send a request through the
 * inherited Execute and return its payload only when both success flags are set;
 * CheckSecureResources also bounds the call with a 5-second wait. GetRandoms writes into shared
 * static state in Common.Runtime: it appends new random entries and caches the server signing
 * certificate together with its hex serial number and expiry date.
 */
using Rentetra.SDK;
using Rentetra.SDK.Model.Result;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request.RequestRandom;
using Rentetra.SDK.Request.Security;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Branenor.Server.Service
{
    public class SecurityService : BaseService
    {
        public static SecurityAllowResponse AllowType(string email)
        {
            SecurityAllowRequest request = new SecurityAllowRequest();
            request.Connect.Email = email;
            RandomHelper help = new RandomHelper();
            request.RequestType = help.AllowType;
            SecurityAllowResponse SecurityAllowResponse = Execute<SecurityAllowResponse>(request);
            if (SecurityAllowResponse.IsSuccess && SecurityAllowResponse.IsSuccessExecute)
            {
                return SecurityAllowResponse;
            }
            return null;
        }
        public static IList<CheckResourceModel> CheckSecureResources(string email, IList<CheckResourceModel> resources)
        {
            var request = new SecurityCheckRequest();
            request.Connect.Email = email;
            request.Resources = resources;
            var help = new RandomHelper();
            request.RequestType = help.CheckSecureResources;

            // The 5-second client timeout matches the 5000 ms Wait below. ret is assigned only by
            // the task, so if the task has not finished within the wait, the method returns null.
            request.ClientRequestTimeout = new TimeSpan(0, 0, 5);
            IList<CheckResourceModel> ret = null;
            Task.Factory.StartNew(() =>
            {
                ret = Sacn(request);
            }).Wait(5000);
            
            return ret;
        }

        /// <summary>
        /// Returns the checked resources only when the response is non-null and both flags are set.
        /// </summary>
        static IList<CheckResourceModel> Sacn(SecurityCheckRequest request)
        {

            var response = Execute<SecurityCheckResponse>(request);

            if (response != null && response.IsSuccess && response.IsSuccessExecute)
            {
                return response.Resources;
            }
            return null;
        }
        /// <summary>
        /// Sends the same CheckSecureResources request as the method above, but synchronously, with
        /// no outer wait.
        /// </summary>
        public static IList<CheckResourceModel> CheckSecureResourcesHash(string email, IList<CheckResourceModel> resources)
        {
            var request = new SecurityCheckRequest();
            request.Connect.Email = email;
            request.Resources = resources;
            RandomHelper help = new RandomHelper();
            request.RequestType = help.CheckSecureResources;
            request.ClientRequestTimeout = new TimeSpan(0, 0, 5);
            var response = Execute<SecurityCheckResponse>(request);
          
            if (response!=null && response.IsSuccess && response.IsSuccessExecute)
            {
                return response.Resources;
            }
            return null;
        }

        public static void GetRandoms(string email)
        {
            var request = new RandomsGetRequest();
            request.Connect.Email = email;
            request.ClientRequestTimeout = new TimeSpan(0, 0, 5);
            var response = Execute<RandomsGetResponse>(request);
            var result = response?.Result;
            if (result?.Randoms?.Count >0)
            {
                foreach (var item in result.Randoms)
                {
                    // Entries are unique by email, deviceNo and Type together; an incoming entry
                    // that matches an existing one is skipped, so the first copy stays. A null
                    // result or null Randoms makes the Count test false and adds nothing.
                    if (Common.Runtime.randoms.FirstOrDefault(a => a.email == item.email && a.deviceNo == item.deviceNo && a.Type == item.Type) == null)
                    {
                        Common.Runtime.randoms.Add(item);
                    }
                }
            }
            if (request.IsGetPublicKey && !string.IsNullOrEmpty(response.ServerPublicKey))
            {
                Common.Runtime.ServerSignPublicKey = response.ServerPublicKey;
                var cert = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(Encoding.UTF8.GetBytes(Common.Runtime.ServerSignPublicKey));
                // The serial comes from BouncyCastle's signed big-endian bytes, so a high first
                // bit adds a leading zero byte; serial 128 gives bytes 00 80 and the string
                // "0080".
                Common.Runtime.ServerSignPublicSerailNo = Org.BouncyCastle.Utilities.Encoders.Hex.ToHexString(cert.SerialNumber.ToByteArray());
                Common.Runtime.ServerSignPublicExpiryDate = cert.NotAfter;
               
            }
        }
    }
}
