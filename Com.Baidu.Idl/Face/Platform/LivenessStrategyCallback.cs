/*
 * Registers an abstract managed class under the callback interface's Java name and holds a single
 * string key constant.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform
{
	[Register("com/baidu/idl/face/platform/ILivenessStrategyCallback", DoNotGenerateAcw = true)]
	public abstract class LivenessStrategyCallback : Java.Lang.Object
	{
		[Register("IMAGE_KEY_BEST_IMAGE")]
		public const string ImageKeyBestImage = "bestImage";

		/// <summary>
		/// Internal constructor keeps code outside this assembly from subclassing or creating it.
		/// </summary>
		internal LivenessStrategyCallback(){}
	}
}
