using System.Net.Http;
using System.Net.Http.Headers;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.TimeStampTokenPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ITimeStampToken of this machine: posts an RFC 3161 request to the TSA and returns its response (DER).
    /// </summary>
    public class TimeStampTokenPlatform : ITimeStampToken
    {
        private static readonly HttpClient Client = new HttpClient();

        public byte[] GetTSA(byte[] requestBytes, string tsaUrl)
        {
            var content = new ByteArrayContent(requestBytes);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/timestamp-query");
            using (var response = Client.PostAsync(tsaUrl, content).Result)
            {
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsByteArrayAsync().Result;
            }
        }
    }
}
