using System;
using System.Net.Http;
using System.Text;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.HttpUtilPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IHttpUtil of this machine: the post data is a form-encoded string, sent as the body of a
    /// POST or as the query of a GET; the answer is the response body.
    /// </summary>
    public class HttpUtilPlatform : IHttpUtil
    {
        static readonly HttpClient httpClient = new HttpClient();

        public string HttpPost(string Url, string postDataStr)
        {
            var content = new StringContent(postDataStr ?? string.Empty, Encoding.UTF8, "application/x-www-form-urlencoded");
            return httpClient.PostAsync(Url, content).Result.Content.ReadAsStringAsync().Result;
        }

        public string HttpGet(string Url, string postDataStr)
        {
            var url = string.IsNullOrEmpty(postDataStr) ? Url : Url + (Url.Contains("?") ? "&" : "?") + postDataStr;
            return httpClient.GetStringAsync(url).Result;
        }
    }
}
