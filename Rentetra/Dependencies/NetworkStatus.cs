/*
 * Returns the platform INetworkStatus implementation itself, so callers query its members
 * directly.
 */
using Xamarin.Forms;
using Branenor.Portable.Dependencies;
namespace Rentetra.Dependencies
{
    public class NetworkStatus
    {
        public static INetworkStatus GetInstance ()
        {
            return DependencyService.Get<INetworkStatus>();
        }
    }
}
