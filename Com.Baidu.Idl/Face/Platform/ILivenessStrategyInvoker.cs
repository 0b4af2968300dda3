/*
 * Wraps a Java object that implements the liveness-strategy interface and carries calls across JNI
 * in both directions. A managed call looks up its method ID on the object's runtime class once per
 * instance, turns the arguments into Java values, invokes the method, and frees any local
 * references it made. A Java call into a managed implementation enters through a static n_
 * handler. Each handler is wrapped in a delegate built once, finds the managed object for the
 * incoming reference, and converts the arguments back. The byte-array method copies data in both
 * directions, so each side sees the changes the other side makes to the array.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform
{
	[Register("com/baidu/idl/face/platform/ILivenessStrategy", DoNotGenerateAcw = true)]
	internal class ILivenessStrategyInvoker : Java.Lang.Object, ILivenessStrategy, IJavaObject, IDisposable
	{
		/// <summary>
		/// Used only by Validate to type-check incoming handles; calls go through class_ref
		/// instead.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass("com/baidu/idl/face/platform/ILivenessStrategy");

		/// <summary>
		/// Global reference to the runtime class of this particular object; every method ID below
		/// is resolved against it.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass
		{
			get { return class_ref; }
		}

		protected override Type ThresholdType
		{
			get { return typeof(ILivenessStrategyInvoker); }
		}

		public static ILivenessStrategy GetObject(IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<ILivenessStrategy>(handle, transfer);
		}

		/// <summary>
		/// Evaluated before the base constructor stores the handle, so a wrapper is never built
		/// around an object of the wrong type.
		/// </summary>
		static IntPtr Validate(IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
				throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance(handle), "com.baidu.idl.face.platform.ILivenessStrategy"));
			return handle;
		}

		protected override void Dispose(bool disposing)
		{
			// Releases the class reference taken in the constructor before the base class releases
			// the object handle itself.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef(class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		public ILivenessStrategyInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			// Handle is already set by the base constructor here, so the local class reference can
			// be replaced with a global one that lives as long as this wrapper.
			IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
			class_ref = JNIEnv.NewGlobalRef(local_ref);
			JNIEnv.DeleteLocalRef(local_ref);
		}

		/// <summary>
		/// Static and created lazily, so one delegate serves every instance, and the field keeps it
		/// reachable for as long as the type is loaded.
		/// </summary>
		static Delegate cb_getBestFaceImage;
		static Delegate GetGetBestFaceImageHandler()
		{
			if (cb_getBestFaceImage == null)
				cb_getBestFaceImage = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetBestFaceImage);
			return cb_getBestFaceImage;
		}

		static IntPtr n_GetBestFaceImage(IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<ILivenessStrategy>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed property's value becomes a new Java string that is handed back to the
			// caller as a local reference.
			return JNIEnv.NewString(__this.BestFaceImage);
		}

		IntPtr id_getBestFaceImage;
		public string BestFaceImage
		{
			get {
				// A per-instance cache, because the ID belongs to this object's class_ref, which
				// can differ between wrapped objects.
				if (id_getBestFaceImage == IntPtr.Zero)
					id_getBestFaceImage = JNIEnv.GetMethodID(class_ref, "getBestFaceImage", "()Ljava/lang/String;");
				// TransferLocalRef lets GetString free the returned local reference after copying
				// the text; a null Java string gives null.
				return JNIEnv.GetString(JNIEnv.CallObjectMethod(Handle, id_getBestFaceImage), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_livenessStrategy_arrayB;
		static Delegate GetLivenessStrategy_arrayBHandler()
		{
			if (cb_livenessStrategy_arrayB == null)
				cb_livenessStrategy_arrayB = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>) n_LivenessStrategy_arrayB);
			return cb_livenessStrategy_arrayB;
		}

		static void n_LivenessStrategy_arrayB(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = Java.Lang.Object.GetObject<ILivenessStrategy>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java bytes into a new managed array, so the implementation works
			// on a copy and not on the Java array itself.
			var p0 = (byte[]) JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
			__this.LivenessStrategy(p0);
			// Copies the bytes back afterwards so the managed code's changes reach the caller's
			// Java array; a null Java array arrives as a null p0, and nothing is copied.
			if (p0 != null)
				JNIEnv.CopyArray(p0, native_p0);
		}

		IntPtr id_livenessStrategy_arrayB;
		public unsafe void LivenessStrategy(byte[] p0)
		{
			if (id_livenessStrategy_arrayB == IntPtr.Zero)
				id_livenessStrategy_arrayB = JNIEnv.GetMethodID(class_ref, "livenessStrategy", "([B)V");
			// NewArray copies p0 into a fresh Java array, and the Java method sees and may change
			// only that copy.
			IntPtr native_p0 = JNIEnv.NewArray(p0);
			JValue* __args = stackalloc JValue[1];
			__args[0] = new JValue(native_p0);
			JNIEnv.CallVoidMethod(Handle, id_livenessStrategy_arrayB, __args);
			// The copy back makes Java's edits visible in p0; for example, if Java sets the first
			// byte of a 4-byte array to 1, p0[0] is 1 on return. The local array reference is
			// freed afterwards.
			if (p0 != null) {
				JNIEnv.CopyArray(native_p0, p0);
				JNIEnv.DeleteLocalRef(native_p0);
			}
		}

		static Delegate cb_reset;
		static Delegate GetResetHandler()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>) n_Reset);
			return cb_reset;
		}

		static void n_Reset(IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<ILivenessStrategy>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Reset();
		}

		IntPtr id_reset;
		public void Reset()
		{
			// Reset takes no arguments, so no JValue buffer is built and nothing needs freeing
			// afterwards.
			if (id_reset == IntPtr.Zero)
				id_reset = JNIEnv.GetMethodID(class_ref, "reset", "()V");
			JNIEnv.CallVoidMethod(Handle, id_reset);
		}

		static Delegate cb_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_;
		static Delegate GetSetLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_Handler()
		{
			if (cb_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_ == null)
				cb_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_SetLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_);
			return cb_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_;
		}

		static void n_SetLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			var __this = Java.Lang.Object.GetObject<ILivenessStrategy>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java list becomes a JavaList view over the same Java object, and the two Rects
			// and the callback are mapped to managed wrappers without taking ownership.
			var p0 = JavaList<LivenessTypeEnum>.FromJniHandle(native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = Java.Lang.Object.GetObject<Android.Graphics.Rect>(native_p1, JniHandleOwnership.DoNotTransfer);
			var p2 = Java.Lang.Object.GetObject<Android.Graphics.Rect>(native_p2, JniHandleOwnership.DoNotTransfer);
			var p3 = Java.Lang.Object.GetObject<ILivenessStrategyCallback>(native_p3, JniHandleOwnership.DoNotTransfer);
			__this.SetLivenessStrategyConfig(p0, p1, p2, p3);
		}

		IntPtr id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_;
		public unsafe void SetLivenessStrategyConfig(IList<LivenessTypeEnum> p0, Android.Graphics.Rect p1, Android.Graphics.Rect p2, ILivenessStrategyCallback p3)
		{
			if (id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_ == IntPtr.Zero)
				id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_ = JNIEnv.GetMethodID(class_ref, "setLivenessStrategyConfig", "(Ljava/util/List;Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/ILivenessStrategyCallback;)V");
			// Only the list needs a new Java object; p1, p2 and p3 already wrap Java references
			// and are passed by handle, so only native_p0 is freed after the call.
			IntPtr native_p0 = JavaList<LivenessTypeEnum>.ToLocalJniHandle(p0);
			JValue* __args = stackalloc JValue[4];
			__args[0] = new JValue(native_p0);
			__args[1] = new JValue(p1);
			__args[2] = new JValue(p2);
			__args[3] = new JValue(p3);
			JNIEnv.CallVoidMethod(Handle, id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_, __args);
			JNIEnv.DeleteLocalRef(native_p0);
		}

		static Delegate cb_setLivenessStrategySoundEnable_Z;
		static Delegate GetSetLivenessStrategySoundEnable_ZHandler()
		{
			if (cb_setLivenessStrategySoundEnable_Z == null)
				cb_setLivenessStrategySoundEnable_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>) n_SetLivenessStrategySoundEnable_Z);
			return cb_setLivenessStrategySoundEnable_Z;
		}

		static void n_SetLivenessStrategySoundEnable_Z(IntPtr jnienv, IntPtr native__this, bool p0)
		{
			var __this = Java.Lang.Object.GetObject<ILivenessStrategy>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLivenessStrategySoundEnable(p0);
		}

		IntPtr id_setLivenessStrategySoundEnable_Z;
		public unsafe void SetLivenessStrategySoundEnable(bool p0)
		{
			if (id_setLivenessStrategySoundEnable_Z == IntPtr.Zero)
				id_setLivenessStrategySoundEnable_Z = JNIEnv.GetMethodID(class_ref, "setLivenessStrategySoundEnable", "(Z)V");
			JValue* __args = stackalloc JValue[1];
			// Passed as a JNI boolean, matching the Z in the lookup signature.
			__args[0] = new JValue(p0);
			JNIEnv.CallVoidMethod(Handle, id_setLivenessStrategySoundEnable_Z, __args);
		}

		static Delegate cb_setPreviewDegree_I;
		static Delegate GetSetPreviewDegree_IHandler()
		{
			if (cb_setPreviewDegree_I == null)
				cb_setPreviewDegree_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>) n_SetPreviewDegree_I);
			return cb_setPreviewDegree_I;
		}

		static void n_SetPreviewDegree_I(IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = Java.Lang.Object.GetObject<ILivenessStrategy>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPreviewDegree(p0);
		}

		IntPtr id_setPreviewDegree_I;
		public unsafe void SetPreviewDegree(int p0)
		{
			if (id_setPreviewDegree_I == IntPtr.Zero)
				id_setPreviewDegree_I = JNIEnv.GetMethodID(class_ref, "setPreviewDegree", "(I)V");
			JValue* __args = stackalloc JValue[1];
			// The int is passed as is, with no range check on this side.
			__args[0] = new JValue(p0);
			JNIEnv.CallVoidMethod(Handle, id_setPreviewDegree_I, __args);
		}
	}
}
