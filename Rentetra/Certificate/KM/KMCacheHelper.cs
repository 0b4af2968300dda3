/*
 * Hands a KM license URL and its PEM text to the platform's IKMCacheHelper implementation for
 * caching.
 */
using Rentetra.Dependencies;
using Xamarin.Forms;

namespace Rentetra.Certificate.KM
{
    public class KMCacheHelper
    {
        public void AddCache(string url, string pem)
        {
            DependencyService.Get<IKMCacheHelper>().AddCache(url, pem);
        }
    }
}
