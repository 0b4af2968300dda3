/*
 * Sends requests to the API, PKI and KM servers. API requests go through the SDK client and come
 * back flagged as executed, and an unreachable server surfaces as ApiServerDisableException. PKI
 * and KM posts send JSON through one private Post, which returns the response body as text and
 * reports failures through the errorMsg reference instead of throwing.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Branenor.Server.KM;
using Branenor.Server.PKI;
using Rentetra.SDK;
using Newtonsoft.Json;

namespace Branenor.Server.Common
{
    /// <summary>
    /// Http请求工具：Api请求经 Client.DoExecute 以JSON POST 到 {ApiBaseAddress}/{Controller}/{Action}
    /// </summary>
    public class HttpClientHelper : IHttpClientHelper
    {
        /// <summary>
        /// 获取 HttpClient
        /// </summary>
        public HttpClient GetHttpClient(IBaseRequest request, string ApiBaseAddress)
        {
            // The base address is forced to end in exactly one slash, so relative paths append
            // after its last segment instead of replacing it.
            var httpClient = new HttpClient { BaseAddress = new Uri(ApiBaseAddress.TrimEnd('/') + "/") };
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }

        /// <summary>
        /// 执行请求；完成的请求标记 IsSuccessExecute
        /// </summary>
        public T DoExecute<T>(BaseRequest<T> request, string ApiBaseAddress)
        {
            T result;
            // Only an AggregateException holding a cancellation, or an inner socket error, is
            // translated; any other exception passes through unchanged.
            try
            {
                result = new Client().DoExecute(request);
            }
            catch (AggregateException ae) when (ae.InnerExceptions.Any(e => e is TaskCanceledException || e.InnerException is SocketException))
            {
                // This runtime reports an unreachable server or a timeout as SocketException or
                // TaskCanceledException, not as WebException: both mean the server is disabled.
                throw new ApiServerDisableException();
            }
            // Reached only when the call returned. Callers such as IdentityService require
            // IsSuccessExecute together with the server's own IsSuccess.
            if (result is BaseResponse response)
            {
                response.IsSuccessExecute = true;
            }
            return result;
        }

        /// <summary>
        /// post到pki服务器
        /// </summary>
        public string PostToPKI(string url, PKIRequest pkiRequest, ref string errorMsg)
        {
            return Post(url, JsonConvert.SerializeObject(pkiRequest), ref errorMsg);
        }

        /// <summary>
        /// post到km服务器
        /// </summary>
        public string PostToKM(string url, PrivateKmRequest kmRequest, ref string errorMsg)
        {
            return Post(url, JsonConvert.SerializeObject(kmRequest), ref errorMsg);
        }

        /// <summary>
        /// post到私有km服务器
        /// </summary>
        public string PostToPrivateKM<T>(string url, object kmRequestStr, ref string errorMsg)
        {
            // A string argument is taken as ready-made JSON and sent as is; any other object is
            // serialized first.
            var body = kmRequestStr as string ?? JsonConvert.SerializeObject(kmRequestStr);
            return Post(url, body, ref errorMsg);
        }

        string Post(string url, string json, ref string errorMsg)
        {
            try
            {
                // Each post gets a fresh client with a 55-second timeout, disposed when the call
                // ends.
                using (var httpClient = new HttpClient { Timeout = new TimeSpan(0, 0, 55) })
                {
                    var response = httpClient.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result;
                    var body = response.Content.ReadAsStringAsync().Result;
                    // A non-success status still returns the body but sets errorMsg to the reason
                    // phrase, so callers must check errorMsg as well as the body.
                    if (!response.IsSuccessStatusCode)
                    {
                        errorMsg = response.ReasonPhrase;
                    }
                    return body;
                }
            }
            catch (Exception e)
            {
                // Blocking on Result wraps failures in AggregateException, so the inner exception
                // carries the useful message; null means no body was read.
                errorMsg = (e.InnerException ?? e).Message;
                return null;
            }
        }
    }
}
