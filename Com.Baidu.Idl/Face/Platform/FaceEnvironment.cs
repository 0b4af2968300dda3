/*
 * Exposes a Java configuration class to .NET through JNI: `const` members mirror Java constants,
 * static properties read and write Java static fields, and static methods forward to Java static
 * methods. Every member first resolves the Java class through class_ref, which caches its handle
 * in java_class_handle. It then looks up a field or method ID once, stores it in a static IntPtr,
 * and reuses it on later calls. All state lives on the Java side, so a setter here changes the
 * value seen by Java code too.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Com.Baidu.Idl.Face.Platform;
using Java.Interop;

namespace Com.Baidu.Idl.Face.Platform {

/// <summary>
/// Binds this type to the named Java class, and DoNotGenerateAcw=true tells the Android build not
/// to emit a Java wrapper for it, because the Java class already exists.
/// </summary>
[global::Android.Runtime.Register ("com/baidu/idl/face/platform/FaceEnvironment", DoNotGenerateAcw=true)]
public sealed class FaceEnvironment : global::Java.Lang.Object {

	/// <summary>
	/// C# `const` values are copied into calling assemblies when those are compiled, so these
	/// members never read from Java at run time and would not follow a change made only on the Java
	/// side.
	/// </summary>
	[global::Android.Runtime.Register ("AG_ID")]
	public const int AgId = (int) 3;

	[global::Android.Runtime.Register ("OS")]
	public const string Os = "android";

	[global::Android.Runtime.Register ("SDK_VERSION")]
	public const string SdkVersion = "3.1.0.0";

	[global::Android.Runtime.Register ("TAG")]
	public const string Tag = "Baidu-IDL-FaceSDK";

	/// <summary>
	/// Zero means the JNI field ID has not been looked up yet; after the first lookup the same ID
	/// is reused for both get and set.
	/// </summary>
	private static IntPtr TIME_DETECT_MODULE_jfieldId;

	// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/field[@name='TIME_DETECT_MODULE']"
	[global::Android.Runtime.Register ("TIME_DETECT_MODULE")]
	public static long TimeDetectModule {
		get {
			// Looks up the ID on first use; "J" is the JNI type signature for a Java long. If two
			// threads race here, both store the same ID.
			if (TIME_DETECT_MODULE_jfieldId == IntPtr.Zero)
				TIME_DETECT_MODULE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_DETECT_MODULE", "J");
			// The value is read from Java on every access and never cached, so changes made by
			// Java code are visible immediately.
			return JNIEnv.GetStaticLongField (class_ref, TIME_DETECT_MODULE_jfieldId);
		}
		set {
			if (TIME_DETECT_MODULE_jfieldId == IntPtr.Zero)
				TIME_DETECT_MODULE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_DETECT_MODULE", "J");
			// Writes straight into the Java static field; nothing is kept on the .NET side.
			JNIEnv.SetStaticField (class_ref, TIME_DETECT_MODULE_jfieldId, value);
		}
	}

	/// <summary>
	/// Same lazy field-ID caching as above, for a separate Java long field.
	/// </summary>
	private static IntPtr TIME_DETECT_NO_FACE_CONTINUOUS_jfieldId;

	// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/field[@name='TIME_DETECT_NO_FACE_CONTINUOUS']"
	[global::Android.Runtime.Register ("TIME_DETECT_NO_FACE_CONTINUOUS")]
	public static long TimeDetectNoFaceContinuous {
		get {
			if (TIME_DETECT_NO_FACE_CONTINUOUS_jfieldId == IntPtr.Zero)
				TIME_DETECT_NO_FACE_CONTINUOUS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_DETECT_NO_FACE_CONTINUOUS", "J");
			return JNIEnv.GetStaticLongField (class_ref, TIME_DETECT_NO_FACE_CONTINUOUS_jfieldId);
		}
		set {
			if (TIME_DETECT_NO_FACE_CONTINUOUS_jfieldId == IntPtr.Zero)
				TIME_DETECT_NO_FACE_CONTINUOUS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_DETECT_NO_FACE_CONTINUOUS", "J");
			JNIEnv.SetStaticField (class_ref, TIME_DETECT_NO_FACE_CONTINUOUS_jfieldId, value);
		}
	}

	/// <summary>
	/// Same lazy field-ID caching, for a separate Java long field.
	/// </summary>
	private static IntPtr TIME_LIVENESS_MODULE_jfieldId;

	// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/field[@name='TIME_LIVENESS_MODULE']"
	[global::Android.Runtime.Register ("TIME_LIVENESS_MODULE")]
	public static long TimeLivenessModule {
		get {
			if (TIME_LIVENESS_MODULE_jfieldId == IntPtr.Zero)
				TIME_LIVENESS_MODULE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_LIVENESS_MODULE", "J");
			return JNIEnv.GetStaticLongField (class_ref, TIME_LIVENESS_MODULE_jfieldId);
		}
		set {
			if (TIME_LIVENESS_MODULE_jfieldId == IntPtr.Zero)
				TIME_LIVENESS_MODULE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_LIVENESS_MODULE", "J");
			JNIEnv.SetStaticField (class_ref, TIME_LIVENESS_MODULE_jfieldId, value);
		}
	}

	/// <summary>
	/// Same lazy field-ID caching, for a separate Java long field.
	/// </summary>
	private static IntPtr TIME_MODULE_jfieldId;

	// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/field[@name='TIME_MODULE']"
	[global::Android.Runtime.Register ("TIME_MODULE")]
	public static long TimeModule {
		get {
			if (TIME_MODULE_jfieldId == IntPtr.Zero)
				TIME_MODULE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_MODULE", "J");
			return JNIEnv.GetStaticLongField (class_ref, TIME_MODULE_jfieldId);
		}
		set {
			if (TIME_MODULE_jfieldId == IntPtr.Zero)
				TIME_MODULE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_MODULE", "J");
			JNIEnv.SetStaticField (class_ref, TIME_MODULE_jfieldId, value);
		}
	}

	/// <summary>
	/// Same lazy field-ID caching, for the last of the long fields.
	/// </summary>
	private static IntPtr TIME_TIPS_REPEAT_jfieldId;

	// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/field[@name='TIME_TIPS_REPEAT']"
	[global::Android.Runtime.Register ("TIME_TIPS_REPEAT")]
	public static long TimeTipsRepeat {
		get {
			if (TIME_TIPS_REPEAT_jfieldId == IntPtr.Zero)
				TIME_TIPS_REPEAT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_TIPS_REPEAT", "J");
			return JNIEnv.GetStaticLongField (class_ref, TIME_TIPS_REPEAT_jfieldId);
		}
		set {
			if (TIME_TIPS_REPEAT_jfieldId == IntPtr.Zero)
				TIME_TIPS_REPEAT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIME_TIPS_REPEAT", "J");
			JNIEnv.SetStaticField (class_ref, TIME_TIPS_REPEAT_jfieldId, value);
		}
	}

	/// <summary>
	/// The float constants are written as casts, so (float) 0.6 holds the nearest float, not
	/// exactly 0.6; compare such values with a tolerance.
	/// </summary>
	[global::Android.Runtime.Register ("VALUE_BLURNESS")]
	public const float ValueBlurness = (float) 0.5;

	[global::Android.Runtime.Register ("VALUE_BRIGHTNESS")]
	public const float ValueBrightness = (float) 40;

	[global::Android.Runtime.Register ("VALUE_CROP_FACE_SIZE")]
	public const int ValueCropFaceSize = (int) 400;

	[global::Android.Runtime.Register ("VALUE_DECODE_THREAD_NUM")]
	public const int ValueDecodeThreadNum = (int) 2;

	[global::Android.Runtime.Register ("VALUE_HEAD_PITCH")]
	public const int ValueHeadPitch = (int) 10;

	[global::Android.Runtime.Register ("VALUE_HEAD_ROLL")]
	public const int ValueHeadRoll = (int) 10;

	[global::Android.Runtime.Register ("VALUE_HEAD_YAW")]
	public const int ValueHeadYaw = (int) 10;

	[global::Android.Runtime.Register ("VALUE_IS_CHECK_QUALITY")]
	public const bool ValueIsCheckQuality = true;

	[global::Android.Runtime.Register ("VALUE_LIVENESS_DEFAULT_RANDOM_COUNT")]
	public const int ValueLivenessDefaultRandomCount = (int) 3;

	[global::Android.Runtime.Register ("VALUE_MAX_CROP_IMAGE_NUM")]
	public const int ValueMaxCropImageNum = (int) 1;

	[global::Android.Runtime.Register ("VALUE_MIN_FACE_SIZE")]
	public const int ValueMinFaceSize = (int) 200;

	[global::Android.Runtime.Register ("VALUE_NOT_FACE_THRESHOLD")]
	public const float ValueNotFaceThreshold = (float) 0.6;

	[global::Android.Runtime.Register ("VALUE_OCCLUSION")]
	public const float ValueOcclusion = (float) 0.5;

	/// <summary>
	/// Cached ID of the Java static List field; this property has only a getter, unlike the long
	/// fields above.
	/// </summary>
	private static IntPtr livenessTypeDefaultList_jfieldId;

	// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/field[@name='livenessTypeDefaultList']"
	[global::Android.Runtime.Register ("livenessTypeDefaultList")]
	public static global::System.Collections.IList LivenessTypeDefaultList {
		get {
			if (livenessTypeDefaultList_jfieldId == IntPtr.Zero)
				livenessTypeDefaultList_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "livenessTypeDefaultList", "Ljava/util/List;");
			// Fetches the field as a local reference and wraps it in a JavaList. TransferLocalRef
			// hands that reference to the wrapper, which then owns and releases it. The wrapper
			// points at the Java list rather than copying it, so edits through the returned IList
			// reach the Java list.
			return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetStaticObjectField (class_ref, livenessTypeDefaultList_jfieldId), JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	/// Holds the Java class handle that FindClass fills in on its first call through the ref
	/// argument; later calls return it without another lookup.
	/// </summary>
	internal static IntPtr java_class_handle;
	internal static IntPtr class_ref {
		get {
			return JNIEnv.FindClass ("com/baidu/idl/face/platform/FaceEnvironment", ref java_class_handle);
		}
	}

	/// <summary>
	/// Java.Lang.Object uses this pair to tell whether an instance is exactly this bound type; here
	/// both always describe FaceEnvironment.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return class_ref; }
	}

	protected override global::System.Type ThresholdType {
		get { return typeof (FaceEnvironment); }
	}

	/// <summary>
	/// Wraps an existing Java object, and transfer says whether this wrapper takes over the JNI
	/// reference.
	/// </summary>
	internal FaceEnvironment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/constructor[@name='FaceEnvironment' and count(parameter)=0]"
	[global::Android.Runtime.Register (".ctor", "()V", "")]
	public unsafe FaceEnvironment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A handle is already set when the object was built around an existing Java instance, so
		// creating another one would leak it.
		if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
			return;

		if (((object) this).GetType () != typeof (FaceEnvironment)) {
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (((object) this).GetType (), "()V"),
					JniHandleOwnership.TransferLocalRef);
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			return;
		}

		// Caches the no-argument constructor ID, "()V", on first use.
		if (id_ctor == IntPtr.Zero)
			id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
		// StartCreateInstance allocates the Java object and SetHandle takes ownership of its local
		// reference. FinishCreateInstance then runs the Java constructor on that handle, so the
		// handle must be set first.
		SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
		JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, class_ref, id_ctor);
	}

	static IntPtr id_ctor;
	/// <summary>
	/// Lazily resolved ID of the Java static method behind IsDebugable.
	/// </summary>
	static IntPtr id_isDebugable;
	public static bool IsDebugable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/method[@name='isDebugable' and count(parameter)=0]"
		[Register ("isDebugable", "()Z", "GetIsDebugableHandler")]
		get {
			// Resolves the static method once, where "()Z" means no arguments returning boolean.
			// The method is then called on every read, and its result is never cached.
			if (id_isDebugable == IntPtr.Zero)
				id_isDebugable = JNIEnv.GetStaticMethodID (class_ref, "isDebugable", "()Z");
			return JNIEnv.CallStaticBooleanMethod (class_ref, id_isDebugable);
		}
	}

	/// <summary>
	/// Cached ID for getSoundId, matched by its full signature, which takes a FaceStatusEnum and
	/// returns an int.
	/// </summary>
	static IntPtr id_getSoundId_Lcom_baidu_idl_face_platform_FaceStatusEnum_;
	// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/method[@name='getSoundId' and count(parameter)=1 and parameter[1][@type='com.baidu.idl.face.platform.FaceStatusEnum']]"
	[Register ("getSoundId", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)I", "")]
	public unsafe static int GetSoundId (global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum p0)
	{
		if (id_getSoundId_Lcom_baidu_idl_face_platform_FaceStatusEnum_ == IntPtr.Zero)
			id_getSoundId_Lcom_baidu_idl_face_platform_FaceStatusEnum_ = JNIEnv.GetStaticMethodID (class_ref, "getSoundId", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)I");
		// Arguments go to JNI as a stack-allocated JValue array. The array lives only for this
		// call, which is all the call needs.
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (p0);
		// Calls the Java static method and returns its int result unchanged.
		var __rm = JNIEnv.CallStaticIntMethod  (class_ref, id_getSoundId_Lcom_baidu_idl_face_platform_FaceStatusEnum_, __args);
		return __rm;
	}

	/// <summary>
	/// Cached ID for getTipsId, with the same signature shape as getSoundId.
	/// </summary>
	static IntPtr id_getTipsId_Lcom_baidu_idl_face_platform_FaceStatusEnum_;
	// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/method[@name='getTipsId' and count(parameter)=1 and parameter[1][@type='com.baidu.idl.face.platform.FaceStatusEnum']]"
	[Register ("getTipsId", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)I", "")]
	public unsafe static int GetTipsId (global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum p0)
	{
		if (id_getTipsId_Lcom_baidu_idl_face_platform_FaceStatusEnum_ == IntPtr.Zero)
			id_getTipsId_Lcom_baidu_idl_face_platform_FaceStatusEnum_ = JNIEnv.GetStaticMethodID (class_ref, "getTipsId", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)I");
		// Passes the single FaceStatusEnum argument the same way as GetSoundId.
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (p0);
		var __rm = JNIEnv.CallStaticIntMethod  (class_ref, id_getTipsId_Lcom_baidu_idl_face_platform_FaceStatusEnum_, __args);
		return __rm;
	}

	/// <summary>
	/// Cached ID for setSoundId, which takes a FaceStatusEnum and an int and returns void.
	/// </summary>
	static IntPtr id_setSoundId_Lcom_baidu_idl_face_platform_FaceStatusEnum_I;
	// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/method[@name='setSoundId' and count(parameter)=2 and parameter[1][@type='com.baidu.idl.face.platform.FaceStatusEnum'] and parameter[2][@type='int']]"
	[Register ("setSoundId", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;I)V", "")]
	public unsafe static void SetSoundId (global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum p0, int p1)
	{
		if (id_setSoundId_Lcom_baidu_idl_face_platform_FaceStatusEnum_I == IntPtr.Zero)
			id_setSoundId_Lcom_baidu_idl_face_platform_FaceStatusEnum_I = JNIEnv.GetStaticMethodID (class_ref, "setSoundId", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;I)V");
		// Two slots, filled in the order of the JNI signature: the enum first, then the int.
		// Swapping them would not match "(Lcom/baidu/idl/face/platform/FaceStatusEnum;I)V".
		JValue* __args = stackalloc JValue [2];
		__args [0] = new JValue (p0);
		__args [1] = new JValue (p1);
		// Returns nothing; any effect of the call stays on the Java side.
		JNIEnv.CallStaticVoidMethod (class_ref, id_setSoundId_Lcom_baidu_idl_face_platform_FaceStatusEnum_I, __args);
	}

	/// <summary>
	/// Cached ID for setTipsId, mirroring setSoundId.
	/// </summary>
	static IntPtr id_setTipsId_Lcom_baidu_idl_face_platform_FaceStatusEnum_I;
	// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceEnvironment']/method[@name='setTipsId' and count(parameter)=2 and parameter[1][@type='com.baidu.idl.face.platform.FaceStatusEnum'] and parameter[2][@type='int']]"
	[Register ("setTipsId", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;I)V", "")]
	public unsafe static void SetTipsId (global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum p0, int p1)
	{
		if (id_setTipsId_Lcom_baidu_idl_face_platform_FaceStatusEnum_I == IntPtr.Zero)
			id_setTipsId_Lcom_baidu_idl_face_platform_FaceStatusEnum_I = JNIEnv.GetStaticMethodID (class_ref, "setTipsId", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;I)V");
		// Same argument layout as SetSoundId: the enum in slot 0 and the int in slot 1.
		JValue* __args = stackalloc JValue [2];
		__args [0] = new JValue (p0);
		__args [1] = new JValue (p1);
		JNIEnv.CallStaticVoidMethod (class_ref, id_setTipsId_Lcom_baidu_idl_face_platform_FaceStatusEnum_I, __args);
	}

}
}
