/*
 * A shared instance that sends POST and GET requests, each with a URL and a data string, to the
 * platform IHttpUtil, and returns its response text unchanged.
 */
using Xamarin.Forms;
using Rentetra.Dependencies;

namespace Rentetra.Dependencies
{
    public class HttpUtil
    {
        public static HttpUtil Instance = new HttpUtil();

        public string HttpPost(string Url, string postDataStr)
        {
            return DependencyService.Get<IHttpUtil>().HttpPost(Url, postDataStr);
        }

        public string HttpGet(string Url, string postDataStr)
        {
            return DependencyService.Get<IHttpUtil>().HttpGet(Url, postDataStr);
        }
    }
}
