/*
 * Declares a cache that takes a URL paired with a PEM string.
 */
namespace Rentetra.Certificate.KM
{
    public interface IKMCacheHelper
    {
        void AddCache(string url, string pem);
    }

}
