/*
 * Returns the platform INatifications implementation itself, leaving callers to use its members
 * directly.
 */
using Xamarin.Forms;
using Branenor.Portable.Dependencies;
namespace Rentetra.Dependencies
{
    public class Notifications
    {
        public static INatifications GetInstance ()
        {
            return DependencyService.Get<INatifications>();
        }
    }
}
