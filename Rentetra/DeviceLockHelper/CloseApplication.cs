/*
 * Asks the platform ICloseApplication implementation to close the app.
 */
using Xamarin.Forms;
using Rentetra.Dependencies;
using Rentetra.Helper;

namespace Rentetra.DeviceLockHelper
{
	public class CloseApplication
	{
		public static void CloseApp()
		{
			DependencyService.Get<ICloseApplication>().CloseApp();
		}
	}
}
