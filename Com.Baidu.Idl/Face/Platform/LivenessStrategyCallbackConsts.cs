/*
 * Offers the same key constant under a second, obsolete name; its private constructor means it can
 * never be instantiated or subclassed.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform
{
	[Register("com/baidu/idl/face/platform/ILivenessStrategyCallback", DoNotGenerateAcw = true)]
	[Obsolete("Use the 'LivenessStrategyCallback' type. This type will be removed in a future release.")]
	public abstract class LivenessStrategyCallbackConsts : LivenessStrategyCallback
    {
		private LivenessStrategyCallbackConsts(){}
    }
}
