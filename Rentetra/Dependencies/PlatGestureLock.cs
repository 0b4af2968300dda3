/*
 * A shared instance that forwards two requests to the platform IPlatGestureLock: showing the
 * gesture lock with a first-login flag, and showing its guide image.
 */
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class PlatGestureLock
	{
		public static PlatGestureLock Instance = new PlatGestureLock();

		public void Show( bool isFirstLogin )
		{
			DependencyService.Get<IPlatGestureLock>().Show( isFirstLogin );
		}

		public void ShowGuidImg()
		{
			DependencyService.Get<IPlatGestureLock>().ShowGuidImg();
		}

	}
}
