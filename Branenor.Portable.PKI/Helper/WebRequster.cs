/*
 * Forwards Get and Post to the IWebRequester implementation resolved from Xamarin.Forms
 * DependencyService on every call, passing all arguments unchanged; the static strings supply
 * content types for requests.
 */
using System.IO;
using Xamarin.Forms;

namespace Branenor.Portable.PKI.Helper
{
    public class WebRequster : IWebRequester
    {
        /// <summary>
        /// CCspClient passes OCSP_REQUEST as the content type when posting status requests.
        /// </summary>
        public static readonly string OCSP_REQUEST = "application/ccsp-request";
        public static readonly string TIMESTAMP_REQUEST = "application/timestamp-query";
        public static readonly string CommonType = "text/xml;charset=\"utf-8\"";

        public byte[] Get(string url, string username = "", string password = "", int timeout = 0) {
            return DependencyService.Get<IWebRequester>().Get(url, username, password, timeout);
        }

        public Stream Post(string url, byte[] requestBytes, string requestType, string username = "", string password = "", int timeout = 0) {
            return DependencyService.Get<IWebRequester>().Post(url, requestBytes, requestType, username, password, timeout);
        }
    }
}
