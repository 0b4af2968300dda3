/*
 * Sends PKI requests over HTTP synchronously, each through a new HttpClient built by Create and
 * disposed after the call. Post and Get block on the async calls and turn any exception, such as a
 * timeout or connection failure, into null.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Branenor.Portable.PKI.Helper;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.WebRequesterPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IWebRequester of this machine (OCSP, time stamp and other PKI posts): basic
    /// authentication when a user name is given, a timeout in milliseconds when above 0, and
    /// null when no response comes.
    /// </summary>
    public class WebRequesterPlatform : IWebRequester
    {
        /// <summary>
        /// The response body is returned whatever its status code, copied into a MemoryStream so it
        /// outlives the disposed client. A null request array posts an empty body, and a
        /// requestType that does not parse as a media type makes the call return null.
        /// </summary>
        public Stream Post(string url, byte[] requestBytes, string requestType, string username = "", string password = "", int timeout = 0)
        {
            try
            {
                using (var httpClient = Create(username, password, timeout))
                {
                    var content = new ByteArrayContent(requestBytes ?? new byte[0]);
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse(requestType);
                    var response = httpClient.PostAsync(url, content).Result;
                    return new MemoryStream(response.Content.ReadAsByteArrayAsync().Result);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public byte[] Get(string url, string username = "", string password = "", int timeout = 0)
        {
            try
            {
                using (var httpClient = Create(username, password, timeout))
                {
                    // GetByteArrayAsync throws on a non-success status, so unlike Post, an error
                    // status gives null here.
                    return httpClient.GetByteArrayAsync(url).Result;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        static HttpClient Create(string username, string password, int timeout)
        {
            var httpClient = new HttpClient();
            // A timeout of 0 or less keeps HttpClient's default of 100 seconds.
            if (timeout > 0)
            {
                httpClient.Timeout = TimeSpan.FromMilliseconds(timeout);
            }
            // Only the user name decides whether credentials are sent. An empty password still
            // goes out, encoded as "user:".
            if (!string.IsNullOrEmpty(username))
            {
                var token = Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", token);
            }
            return httpClient;
        }
    }
}
