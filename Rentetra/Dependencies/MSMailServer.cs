/*
 * Returns the IMailServer registered with DependencyService, fetched as the global instance so all
 * callers share one object and its state.
 */
using Xamarin.Forms;
using Branenor.Portable.Dependencies;
namespace Rentetra.Dependencies
{
    public class MSMailServer
    {
        public static IMailServer GetInstance ()
        {
            return DependencyService.Get<IMailServer>(DependencyFetchTarget.GlobalInstance);
        }
    }
}
