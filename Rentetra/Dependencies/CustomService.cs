/*
 * Asks the platform ICustomService implementation to start its service.
 */
using Xamarin.Forms;
using Rentetra.Dependencies;
using Rentetra.Helper;

namespace Rentetra.Dependencies
{
	public class CustomService
	{
		public static void StartService()
		{
			DependencyService.Get<ICustomService>().StartService();
		}
	}
}
