/*
 * Declares unlock-mode checking and fingerprint verification that reports success through a
 * callback.
 */
using System;
namespace Rentetra.DeviceLockHelper
{
	/// <summary>
	/// Members start at 1, so an unset value is 0 and matches no member.
	/// </summary>
	public enum FingerprintVerifyResult
	{
		FingerprintAndPassword = 1,   //快捷方式登录 指纹和密码都行
		Fingerprint = 2,              //指纹模块登录 密码不行
		Password = 3,                 // 密码
		None = 4,
	}

	public interface IDeviceLock
	{
		FingerprintVerifyResult Check();

		//设备指纹验证
		void StartVerify(Action actionFingerSuccess);
	}
}
