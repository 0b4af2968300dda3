using System.Collections.Concurrent;
using Rentetra.Certificate.KM;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.KMCacheHelperPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IKMCacheHelper of this machine: the KM certificates (PEM) fetched per URL, kept for the run.
    /// </summary>
    public class KMCacheHelperPlatform : IKMCacheHelper
    {
        public static readonly ConcurrentDictionary<string, string> Cache = new ConcurrentDictionary<string, string>();

        public void AddCache(string url, string pem)
        {
            Cache[url] = pem;
        }
    }
}
