/*
 * Wraps a Java object that implements the liveness-callback interface, so managed code can call it
 * and Java can call a managed implementation of it. Outgoing calls resolve a method ID on the
 * object's runtime class, turn arguments into Java references, invoke the method, and then free
 * the references they created. Incoming calls land in a static handler that finds the managed
 * object and converts each argument back before dispatching.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform
{
	[Register("com/baidu/idl/face/platform/ILivenessStrategyCallback", DoNotGenerateAcw = true)]
	internal class ILivenessStrategyCallbackInvoker : Java.Lang.Object, ILivenessStrategyCallback, IJavaObject, IDisposable
	{
		/// <summary>
		/// Looked up once per process and used only by Validate; method calls use class_ref, the
		/// class of the actual object.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass("com/baidu/idl/face/platform/ILivenessStrategyCallback");

		/// <summary>
		/// Global reference to the wrapped object's runtime class, set in the constructor and
		/// released in Dispose.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass
		{
			get { return class_ref; }
		}

		protected override Type ThresholdType
		{
			get { return typeof(ILivenessStrategyCallbackInvoker); }
		}

		public static ILivenessStrategyCallback GetObject(IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<ILivenessStrategyCallback>(handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument list, so a handle of the wrong type throws
		/// InvalidCastException before any wrapper state exists.
		/// </summary>
		static IntPtr Validate(IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
				throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance(handle), "com.baidu.idl.face.platform.ILivenessStrategyCallback"));
			return handle;
		}

		protected override void Dispose(bool disposing)
		{
			// Zeroing after the delete keeps a second Dispose from freeing the same global
			// reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef(class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		public ILivenessStrategyCallbackInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			// GetObjectClass yields a local reference valid only in the current JNI frame, so it
			// is promoted to a global one and the local copy is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
			class_ref = JNIEnv.NewGlobalRef(local_ref);
			JNIEnv.DeleteLocalRef(local_ref);
		}

		static Delegate cb_onLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_;
		static Delegate GetOnLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_Handler()
		{
			if (cb_onLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_ == null)
				cb_onLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OnLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_);
			return cb_onLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_;
		}

		static void n_OnLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			// DoNotTransfer on every argument leaves ownership of these references with the Java
			// caller.
			var __this = Java.Lang.Object.GetObject<ILivenessStrategyCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = Java.Lang.Object.GetObject<FaceStatusEnum>(native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = JNIEnv.GetString(native_p1, JniHandleOwnership.DoNotTransfer);
			var p2 = JavaDictionary<string, string>.FromJniHandle(native_p2, JniHandleOwnership.DoNotTransfer);
			__this.OnLivenessCompletion(p0, p1, p2);
		}

		IntPtr id_onLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_;
		public unsafe void OnLivenessCompletion(FaceStatusEnum p0, string p1, IDictionary<string, string> p2)
		{
			// Cached per instance because the ID is resolved against this object's own class_ref.
			if (id_onLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_ == IntPtr.Zero)
				id_onLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_ = JNIEnv.GetMethodID(class_ref, "onLivenessCompletion", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;Ljava/lang/String;Ljava/util/HashMap;)V");
			IntPtr native_p1 = JNIEnv.NewString(p1);
			IntPtr native_p2 = JavaDictionary<string, string>.ToLocalJniHandle(p2);
			JValue* __args = stackalloc JValue[3];
			__args[0] = new JValue(p0);
			__args[1] = new JValue(native_p1);
			__args[2] = new JValue(native_p2);
			JNIEnv.CallVoidMethod(Handle, id_onLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_, __args);
			// Only the string and map handles were created here; the enum goes out through its
			// existing handle and is not freed.
			JNIEnv.DeleteLocalRef(native_p1);
			JNIEnv.DeleteLocalRef(native_p2);
		}
	}
}
