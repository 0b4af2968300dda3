/*
 * Forwards requests for the background-running permission and the notification page to the
 * platform IKeepAppAlivePermission implementation.
 */
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class KeepAppAlive
	{
		public static void Start()
		{
		}

		public static void Stop()
		{
		}
	}

	public class KeepAppAlivePermission
	{
		/// <summary>
		/// 应用后台运行权限
		/// </summary>
		public static void OpenBackgroundRunning()
		{
			DependencyService.Get<IKeepAppAlivePermission>().OpenBackgroundRunning();
		}
		/// <summary>
		/// 通知栏权限
		/// </summary>
		public static void ShowNotificationPage()
		{
			DependencyService.Get<IKeepAppAlivePermission>().ShowNotificationPage();
		}
	}
}
