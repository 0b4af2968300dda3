/*
 * Holds process-wide static state for reaching the API servers and sends requests to the current
 * server. ChangeServer walks ApiServers in list order and records each address it picks in
 * ChangedAddress, so repeated calls move through the list until every address has been tried.
 * Execute returns the default value when IsSafedApiServer is false. Otherwise it sends the request
 * to ApiBaseAddress and turns timeouts and name-resolution failures into
 * ApiServerDisableException. DoExecute posts the request as JSON and deserializes the reply.
 * GetApiAddress can swap the address for the matching CDN entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Branenor.Server.KM;
using Branenor.Server.PKI;
using Branenor.Server.Service;
using Rentetra.SDK;
using Rentetra.SDK.Model;
using Rentetra.SDK.Model.Result;
using Newtonsoft.Json;
namespace Branenor.Server.Common
{
    /// <summary>
    /// 客户端环境变量
    /// </summary>
    public partial class Client
    {
        /// <summary>
        /// 中文更新地址
        /// </summary>
        public static string ZhUpdateAddress = ApiServerPath.ZhUpdateAddress;
        /// <summary>
        /// 英文更新地址
        /// </summary>
        public static string EnUpdateAddress = ApiServerPath.EnUpdateAddress;
        /// <summary>
        /// 官方网站
        /// </summary>
        public static string WebSite = "http://www.product.example";
        /// <summary>
        /// 官方购物网站
        /// </summary>
        public static string BuySite = "http://www.product.example/mall/index.php/usbkeyfront/index";
        /// <summary>
        /// 服务器1（公网IP）
        /// </summary>
        const string ServerPath1 = "https://api1.product.example";
        /// <summary>
        /// 服务器2（备份服务器）
        /// </summary>
        const string ServerPath2 = "https://api2.product.example";
        /// <summary>
        /// 服务器1 CDN地址
        /// </summary>
        public const string ServerPath1CDN = "https://cdn1.product.example";
        /// <summary>
        /// 服务器2 CDN地址
        /// </summary>
        public const string ServerPath2CDN = "https://cdn2.product.example";

        /// <summary>
        /// PKI服务器1
        /// </summary>    
        public const string PKIServerPath1 = "https://pki1.product.example";
        /// <summary>
        /// PKI服务器2
        /// </summary>  
        public const string PKIServerPath2 = "https://pki2.product.example";

        /// <summary>
        /// 当前使用的服务器地址
        /// </summary>
        public static string ApiBaseAddress { get; set; }

        /// <summary>
        /// 已经更改的ip
        /// </summary>
        public static List<string> ChangedAddress { get; set; }
        /// <summary>
        /// 是否有可用的Api服务器
        /// </summary>
        public static bool IsSafedApiServer { get; set; }
        /// <summary>
        /// 是否没有可用的服务器。否
        /// </summary>
        public static bool IsNotServer { get; set; }
        /// <summary>
        /// 客户端ip
        /// </summary>
        public static string ClientIP { get; set; }
        /// <summary>
        /// 正常的服务器地址，按先后次序在前面的是正常的服务器地址
        /// </summary>
        public static List<ClientLocalServerModel> ApiServers { get; set; }
        /// <summary>
        /// cdn服务器地址
        /// </summary>
        public static List<ClientLocalServerModel> ApiServersCDN { get; set; }
        /// <summary>
        /// 服务器列表的第一个，默认的一个服务器
        /// </summary>
        public static ClientLocalServerModel ApiServerDefault { get; set; }

        /// <summary>
        /// 获取本地时区
        /// </summary>
        public static double LocalTimezone
        {
            get
            {
                // BaseUtcOffset is the zone's standard offset, so daylight saving time does not
                // change the result.
                var timezone = TimeZoneInfo.Local.BaseUtcOffset.TotalHours;
                // Only a +8 offset is passed through; every other offset is reported as -8. For
                // example, UTC+9 gives -8 and UTC-5 gives -8, so callers can only tell whether the
                // zone is UTC+8.
                if (timezone != 8)
                {
                    timezone = -8;
                }
                return timezone;
            }
        }

        /// <summary>
        /// 更改服务器
        /// </summary>
        /// <returns></returns>
        public static bool ChangeServer()
        {
            // ApiServers must already be assigned, because a null list throws here. An empty list
            // makes the method return false and leaves ApiBaseAddress unchanged.
            if (Client.ApiServers.Count > 0)
            {
                if (ChangedAddress == null)
                    ChangedAddress = new List<string>();

                // On the first call, the first server is chosen. With servers [A, B], this sets
                // ApiBaseAddress to A and ChangedAddress to [A].
                if (string.IsNullOrEmpty(Client.ApiBaseAddress))
                {
                    Client.ApiBaseAddress = Client.ApiServers.FirstOrDefault().ServerPath;
                    Client.ChangedAddress.Add(ApiBaseAddress);
                    return true;
                }

                // Picks the first server in list order that has not been used yet. With [A, B] and
                // ChangedAddress [A], B is chosen. A later call finds nothing left and returns
                // false, and ApiBaseAddress stays B.
                var serverAddresses = Client.ApiServers.Select(a => a.ServerPath).Except(Client.ChangedAddress).ToList();
                if (serverAddresses.Count() > 0)
                {
                    Client.ApiBaseAddress = serverAddresses[0];
                    Client.ChangedAddress.Add(Client.ApiBaseAddress);
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// 执行管理后台请求操作
        /// </summary>
        /// <param name="request">请求主体</param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
		public T Execute<T>(BaseRequest<T> request)
        {
            // No network call is made while IsSafedApiServer is false, so callers get null or the
            // zero value of T.
            if (!Client.IsSafedApiServer)
            { return default(T); }

            try
            {
                return HttpClientHelper.DoExecute(request, ApiBaseAddress);
            }
            catch (ApiServerDisableException e)
            {
                // This exception is rethrown as it is. It is the same type DoExecute raises for a
                // 404, so callers see a single exception type for an unavailable server.
                throw e;
            }
            catch (AggregateException ae)
            {
                if (ae.InnerExceptions.Count > 0)
                {
                    var e = ae.InnerExceptions[0];
                    // Only the first inner exception is inspected. A WebException inside an
                    // HttpRequestException with a Timeout, NameResolutionFailure or
                    // ProxyNameResolutionFailure status is converted to ApiServerDisableException.
                    if (e is HttpRequestException)
                    {
                        if (e.InnerException != null && e.InnerException is WebException)
                        {
                            var statusText = (e.InnerException as WebException).Status.ToString();
                            if (statusText.Equals("Timeout", StringComparison.OrdinalIgnoreCase)
                                || statusText.Equals("NameResolutionFailure", StringComparison.OrdinalIgnoreCase)
                                || statusText.Equals("ProxyNameResolutionFailure", StringComparison.OrdinalIgnoreCase))
                            {
                                throw new ApiServerDisableException();
                            }
                        }
                        string message = e.Message;
                        if (e.InnerException != null)
                        {
                            message = e.InnerException.Message;
                        }
                    }
                }
            }
            // Any other AggregateException falls through to here and yields the default value.
            // Exceptions of other types are not caught and propagate to the caller.
            return default(T);
        }
        internal T DoExecute<T>(BaseRequest<T> request)
        {
            var start = DateTime.Now;
            var requestApi = request.ServicePath;
            string errorMessage = string.Empty;
            var httpClient = GetHttpClient(request);
            // set request timeout
            httpClient.Timeout = request.ClientRequestTimeout;
            // 创建post请求对象
            var httpRequest = new HttpRequestMessage(HttpMethod.Post, requestApi);
            // The whole request object is serialized as the JSON body, so every serializable
            // property of the request is sent.
            httpRequest.Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
            httpRequest.Headers.CacheControl = new CacheControlHeaderValue() { NoCache = true, NoStore = true };
            string resultString = string.Empty;
            // Result blocks until the response arrives, which makes this method fully synchronous.
            // The client is disposed after the body has been read.
            var taskResult = httpClient.SendAsync(httpRequest);
            resultString = taskResult?.Result.Content.ReadAsStringAsync().Result;
            httpClient.Dispose();
            errorMessage = taskResult?.Result.ReasonPhrase;
            // A 404 reason phrase is treated as the server being unavailable rather than as an
            // ordinary error reply.
            if (!string.IsNullOrWhiteSpace(errorMessage) && errorMessage.Equals("Not Found", StringComparison.OrdinalIgnoreCase))
            {
                throw new ApiServerDisableException();
            }

            if (string.IsNullOrWhiteSpace(errorMessage))
            {
                errorMessage = "Unknown error.";
            }
            if (string.IsNullOrWhiteSpace(resultString))
            {
                // An empty body is replaced with a client-side error object before deserializing.
                // For example, reason "Bad Gateway" produces {ErrorMessage: "client-error: Bad
                // Gateway", ErrorCode: "-1"}. Json.NET accepts the unquoted property names.
                resultString = "{ErrorMessage: \"client-error: " + errorMessage + "\", ErrorCode: \"-1\"}";
            }
            return JsonConvert.DeserializeObject<T>(resultString);
        }
        /// <summary>
        /// 获取 HttpClient
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        HttpClient GetHttpClient(IBaseRequest request)
        {
            GetApiAddress(request, Client.ApiBaseAddress);
            return HttpClientHelper.GetHttpClient(request, ApiBaseAddress);
        }

        /// <summary>
        /// 获取服务器路径
        /// </summary>
        /// <param name="request"></param>
        /// <param name="apiAddress"></param>
        /// <returns></returns>
        private static string GetApiAddress(IBaseRequest request, string apiAddress)
        {
            // UTC+8 zones always use the given address, and so does any request type outside
            // BaseService.CDNApiList.
            if (LocalTimezone == 8)
            {
                return apiAddress;
            }
            else
            {
                if (!BaseService.CDNApiList.Contains(request.GetType()))
                {
                    return apiAddress;
                }
                else
                {
                    // The CDN address is matched to the current server through a shared Name. If
                    // apiAddress is not in ApiServers, or no CDN entry has that Name, a null
                    // reference is dereferenced.
                    var urlModel = ApiServers.FirstOrDefault(a => a.ServerPath == apiAddress);
                    var cdnUrl = ApiServersCDN.FirstOrDefault(a => a.Name == urlModel.Name);
                    return cdnUrl.ServerPath;
                }
            }
        }

    }
}
