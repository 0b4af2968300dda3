/*
 * Forwards the device-lock support check, and the start of verification with actionFingerSuccess
 * passed unchanged, to the platform IDeviceLock.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.DeviceLockHelper
{
	public class DeviceLock
	{
		/// <summary>
		/// 检测是否支持
		/// </summary>
		/// <returns>The check.</returns>
		public static FingerprintVerifyResult Check()
		{
			return DependencyService.Get<IDeviceLock>().Check();
		}

		public static void StartVerify( Action actionFingerSuccess )
		{
			DependencyService.Get<IDeviceLock>().StartVerify( actionFingerSuccess );
		}
	}
}
