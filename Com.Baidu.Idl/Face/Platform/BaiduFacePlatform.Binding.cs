/*
 * Exposes a Java face-platform manager class to C# by calling its Java methods through JNI. Each
 * member follows the same path. It looks up a JNI method ID once against the class handle from
 * class_ref and caches it, packs the arguments into a JValue array, makes the call, and wraps the
 * returned local reference as a managed object or string. Instance members check whether the
 * runtime type is exactly this class: if so they make a normal virtual call, otherwise a
 * nonvirtual call on ThresholdClass. The static cb_ delegates and n_ callbacks run the other way,
 * letting Java calls reach managed overrides through the handler named in each Register attribute.
 */
using System;
using System.Text;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform {
	/// <summary>
	/// Ties this type to the Java class name. DoNotGenerateAcw tells the Android runtime not to
	/// build a Java callable wrapper for this type itself, only for managed subclasses of it.
	/// </summary>
	[global::Android.Runtime.Register ("com/baidu/idl/face/platform/FaceSDKManager", DoNotGenerateAcw=true)]
	public class FaceSDKManager : global::Java.Lang.Object {

		/// <summary>
		/// Holds the Java class handle. It is zero until class_ref first runs, and FindClass fills
		/// it through the ref argument.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method-ID lookup and static call below goes through this handle, so the class is
		/// resolved on first use and reused afterwards.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/baidu/idl/face/platform/FaceSDKManager", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType together pick the dispatch branch in each instance
		/// member. When a managed subclass is the runtime type, GetType() differs from
		/// ThresholdType and the call is made nonvirtually against this Java class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (FaceSDKManager); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java object. transfer says whether
		/// the wrapper takes over the passed reference. No public constructor exists, so instances
		/// come from Instance or from such wrapping.
		/// </summary>
		protected FaceSDKManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Caches the delegate that Java uses to reach n_GetDetectModule, so it is built at most
		/// once.
		/// </summary>
		static Delegate cb_getDetectModule;
		/// <summary>
		/// The runtime finds this method by the name given in the DetectModule getter's Register
		/// attribute when a managed subclass is registered with Java.
		/// </summary>
		static Delegate GetGetDetectModuleHandler ()
		{
			if (cb_getDetectModule == null)
				cb_getDetectModule = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDetectModule);
			return cb_getDetectModule;
		}

		/// <summary>
		/// Entry point when Java calls getDetectModule on an object whose class comes from a
		/// managed subclass. It runs the managed DetectModule getter, which may be an override.
		/// </summary>
		static IntPtr n_GetDetectModule (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the incoming reference still belongs to the JNI
			// caller, and the wrapper must not release it.
			global::Com.Baidu.Idl.Face.Platform.FaceSDKManager __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a fresh local reference to the managed result, which
			// Java then owns.
			return JNIEnv.ToLocalJniHandle (__this.DetectModule);
		}

		/// <summary>
		/// Method ID for getDetectModule. It stays zero until the getter first runs.
		/// </summary>
		static IntPtr id_getDetectModule;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='getDetectModule' and count(parameter)=0]"
		public virtual unsafe global::Com.Baidu.Idl.Face.Platform.IDetect DetectModule {
			// Maps the getter to the Java method name and JNI signature, and names the handler the
			// runtime calls to build the callback for overrides.
			[Register ("getDetectModule", "()Lcom/baidu/idl/face/platform/IDetect;", "GetGetDetectModuleHandler")]
			get {
				if (id_getDetectModule == IntPtr.Zero)
					id_getDetectModule = JNIEnv.GetMethodID (class_ref, "getDetectModule", "()Lcom/baidu/idl/face/platform/IDetect;");
				// On an exact match this is a virtual call. For a managed subclass it is a
				// nonvirtual call into this Java class, so the Java implementation runs instead of
				// the subclass's Java override, which would call back into managed code. The
				// method ID for the nonvirtual branch is looked up on every call and not cached.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.IDetect> (JNIEnv.CallObjectMethod (Handle, id_getDetectModule), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.IDetect> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDetectModule", "()Lcom/baidu/idl/face/platform/IDetect;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same callback pattern as the detect module, for getDetectStrategyModule.
		/// </summary>
		static Delegate cb_getDetectStrategyModule;
		static Delegate GetGetDetectStrategyModuleHandler ()
		{
			if (cb_getDetectStrategyModule == null)
				cb_getDetectStrategyModule = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDetectStrategyModule);
			return cb_getDetectStrategyModule;
		}

		/// <summary>
		/// Java reaches the managed DetectStrategyModule getter through this callback and gets back
		/// a new local reference.
		/// </summary>
		static IntPtr n_GetDetectStrategyModule (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceSDKManager __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DetectStrategyModule);
		}

		/// <summary>
		/// Cached method ID for getDetectStrategyModule.
		/// </summary>
		static IntPtr id_getDetectStrategyModule;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='getDetectStrategyModule' and count(parameter)=0]"
		public virtual unsafe global::Com.Baidu.Idl.Face.Platform.IDetectStrategy DetectStrategyModule {
			[Register ("getDetectStrategyModule", "()Lcom/baidu/idl/face/platform/IDetectStrategy;", "GetGetDetectStrategyModuleHandler")]
			get {
				if (id_getDetectStrategyModule == IntPtr.Zero)
					id_getDetectStrategyModule = JNIEnv.GetMethodID (class_ref, "getDetectStrategyModule", "()Lcom/baidu/idl/face/platform/IDetectStrategy;");
				// Uses the same exact-type check as DetectModule to choose between a virtual and a
				// nonvirtual call.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.IDetectStrategy> (JNIEnv.CallObjectMethod (Handle, id_getDetectStrategyModule), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.IDetectStrategy> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDetectStrategyModule", "()Lcom/baidu/idl/face/platform/IDetectStrategy;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getFaceConfig callback.
		/// </summary>
		static Delegate cb_getFaceConfig;
		static Delegate GetGetFaceConfigHandler ()
		{
			if (cb_getFaceConfig == null)
				cb_getFaceConfig = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFaceConfig);
			return cb_getFaceConfig;
		}

		/// <summary>
		/// Runs the managed FaceConfig getter when Java calls getFaceConfig on a subclass instance.
		/// </summary>
		static IntPtr n_GetFaceConfig (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceSDKManager __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.FaceConfig);
		}

		/// <summary>
		/// Cached delegate for the setFaceConfig callback. It uses an Action because the Java
		/// method returns void.
		/// </summary>
		static Delegate cb_setFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_;
		static Delegate GetSetFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_Handler ()
		{
			if (cb_setFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_ == null)
				cb_setFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_);
			return cb_setFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_;
		}

		/// <summary>
		/// Java passes the new config as native_p0. It is wrapped without taking ownership, since
		/// the caller still holds that reference, and then assigned through the managed setter.
		/// </summary>
		static void n_SetFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceSDKManager __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Baidu.Idl.Face.Platform.FaceConfig p0 = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.FaceConfig = p0;
		}

		/// <summary>
		/// The getter and the setter each keep their own cached method ID, because they are
		/// separate Java methods.
		/// </summary>
		static IntPtr id_getFaceConfig;
		static IntPtr id_setFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='getFaceConfig' and count(parameter)=0]"
		public virtual unsafe global::Com.Baidu.Idl.Face.Platform.FaceConfig FaceConfig {
			[Register ("getFaceConfig", "()Lcom/baidu/idl/face/platform/FaceConfig;", "GetGetFaceConfigHandler")]
			get {
				if (id_getFaceConfig == IntPtr.Zero)
					id_getFaceConfig = JNIEnv.GetMethodID (class_ref, "getFaceConfig", "()Lcom/baidu/idl/face/platform/FaceConfig;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (JNIEnv.CallObjectMethod (Handle, id_getFaceConfig), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFaceConfig", "()Lcom/baidu/idl/face/platform/FaceConfig;")), JniHandleOwnership.TransferLocalRef);
			}
			// The setter has its own Register entry, so a subclass can override get and set on
			// their own.
			[Register ("setFaceConfig", "(Lcom/baidu/idl/face/platform/FaceConfig;)V", "GetSetFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_Handler")]
			set {
				if (id_setFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_ == IntPtr.Zero)
					id_setFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_ = JNIEnv.GetMethodID (class_ref, "setFaceConfig", "(Lcom/baidu/idl/face/platform/FaceConfig;)V");
				// One JValue on the stack holds the config reference for this call only. Nothing
				// is allocated on the heap.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setFaceConfig_Lcom_baidu_idl_face_platform_FaceConfig_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFaceConfig", "(Lcom/baidu/idl/face/platform/FaceConfig;)V"), __args);
			}
		}

		/// <summary>
		/// Cached delegate for the getFaceTracker callback.
		/// </summary>
		static Delegate cb_getFaceTracker;
		static Delegate GetGetFaceTrackerHandler ()
		{
			if (cb_getFaceTracker == null)
				cb_getFaceTracker = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFaceTracker);
			return cb_getFaceTracker;
		}

		/// <summary>
		/// Forwards Java's getFaceTracker call to the managed FaceTracker getter and returns its
		/// result as a new local reference.
		/// </summary>
		static IntPtr n_GetFaceTracker (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceSDKManager __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.FaceTracker);
		}

		/// <summary>
		/// Cached method ID for getFaceTracker, whose return type lives in a different Java package
		/// from the other modules.
		/// </summary>
		static IntPtr id_getFaceTracker;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='getFaceTracker' and count(parameter)=0]"
		public virtual unsafe global::Com.Baidu.Idl.Facesdk.FaceTracker FaceTracker {
			[Register ("getFaceTracker", "()Lcom/baidu/idl/facesdk/FaceTracker;", "GetGetFaceTrackerHandler")]
			get {
				if (id_getFaceTracker == IntPtr.Zero)
					id_getFaceTracker = JNIEnv.GetMethodID (class_ref, "getFaceTracker", "()Lcom/baidu/idl/facesdk/FaceTracker;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (JNIEnv.CallObjectMethod (Handle, id_getFaceTracker), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFaceTracker", "()Lcom/baidu/idl/facesdk/FaceTracker;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static method ID for getInstance. It is looked up with GetStaticMethodID because the
		/// method has no receiver.
		/// </summary>
		static IntPtr id_getInstance;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='getInstance' and count(parameter)=0]"
		public static unsafe global::Com.Baidu.Idl.Face.Platform.FaceSDKManager Instance {
			[Register ("getInstance", "()Lcom/baidu/idl/face/platform/FaceSDKManager;", "GetGetInstanceHandler")]
			get {
				if (id_getInstance == IntPtr.Zero)
					id_getInstance = JNIEnv.GetStaticMethodID (class_ref, "getInstance", "()Lcom/baidu/idl/face/platform/FaceSDKManager;");
				// Each read makes a fresh call to getInstance. The C# side keeps no copy of the
				// result, and the returned local reference is handed over to the wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getInstance), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static method ID for isLicenseSuccess.
		/// </summary>
		static IntPtr id_isLicenseSuccess;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='isLicenseSuccess' and count(parameter)=0]"
		public static unsafe bool IsLicenseSuccess {
			[Register ("isLicenseSuccess", "()Z", "GetIsLicenseSuccessHandler")]
			get {
				if (id_isLicenseSuccess == IntPtr.Zero)
					id_isLicenseSuccess = JNIEnv.GetStaticMethodID (class_ref, "isLicenseSuccess", "()Z");
				// The Java boolean comes back as a C# bool, with no object wrapping or reference
				// to release.
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_isLicenseSuccess);
			}
		}

		static Delegate cb_getLivenessModule;
		static Delegate GetGetLivenessModuleHandler ()
		{
			if (cb_getLivenessModule == null)
				cb_getLivenessModule = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLivenessModule);
			return cb_getLivenessModule;
		}

		static IntPtr n_GetLivenessModule (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceSDKManager __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LivenessModule);
		}

		static IntPtr id_getLivenessModule;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='getLivenessModule' and count(parameter)=0]"
		public virtual unsafe global::Com.Baidu.Idl.Face.Platform.ILiveness LivenessModule {
			[Register ("getLivenessModule", "()Lcom/baidu/idl/face/platform/ILiveness;", "GetGetLivenessModuleHandler")]
			get {
				if (id_getLivenessModule == IntPtr.Zero)
					id_getLivenessModule = JNIEnv.GetMethodID (class_ref, "getLivenessModule", "()Lcom/baidu/idl/face/platform/ILiveness;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.ILiveness> (JNIEnv.CallObjectMethod (Handle, id_getLivenessModule), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.ILiveness> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLivenessModule", "()Lcom/baidu/idl/face/platform/ILiveness;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLivenessStrategyModule;
		static Delegate GetGetLivenessStrategyModuleHandler ()
		{
			if (cb_getLivenessStrategyModule == null)
				cb_getLivenessStrategyModule = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLivenessStrategyModule);
			return cb_getLivenessStrategyModule;
		}

		static IntPtr n_GetLivenessStrategyModule (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceSDKManager __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LivenessStrategyModule);
		}

		static IntPtr id_getLivenessStrategyModule;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='getLivenessStrategyModule' and count(parameter)=0]"
		public virtual unsafe global::Com.Baidu.Idl.Face.Platform.ILivenessStrategy LivenessStrategyModule {
			[Register ("getLivenessStrategyModule", "()Lcom/baidu/idl/face/platform/ILivenessStrategy;", "GetGetLivenessStrategyModuleHandler")]
			get {
				if (id_getLivenessStrategyModule == IntPtr.Zero)
					id_getLivenessStrategyModule = JNIEnv.GetMethodID (class_ref, "getLivenessStrategyModule", "()Lcom/baidu/idl/face/platform/ILivenessStrategy;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.ILivenessStrategy> (JNIEnv.CallObjectMethod (Handle, id_getLivenessStrategyModule), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.ILivenessStrategy> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLivenessStrategyModule", "()Lcom/baidu/idl/face/platform/ILivenessStrategy;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static method ID for getVersion.
		/// </summary>
		static IntPtr id_getVersion;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='getVersion' and count(parameter)=0]"
		public static unsafe string Version {
			[Register ("getVersion", "()Ljava/lang/String;", "GetGetVersionHandler")]
			get {
				if (id_getVersion == IntPtr.Zero)
					id_getVersion = JNIEnv.GetStaticMethodID (class_ref, "getVersion", "()Ljava/lang/String;");
				// GetString turns the returned Java string into a C# string. TransferLocalRef
				// makes it release the local reference afterwards.
				return JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_getVersion), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the two-argument initialize callback. It takes four pointers: the
		/// JNI environment, the receiver, and both arguments.
		/// </summary>
		static Delegate cb_initialize_Landroid_content_Context_Ljava_lang_String_;
		static Delegate GetInitialize_Landroid_content_Context_Ljava_lang_String_Handler ()
		{
			if (cb_initialize_Landroid_content_Context_Ljava_lang_String_ == null)
				cb_initialize_Landroid_content_Context_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Initialize_Landroid_content_Context_Ljava_lang_String_);
			return cb_initialize_Landroid_content_Context_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java context and string into managed values without taking ownership of
		/// either reference, then calls the managed Initialize, which may be an override.
		/// </summary>
		static void n_Initialize_Landroid_content_Context_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceSDKManager __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (p0, p1);
		}

		/// <summary>
		/// Method ID for the two-argument initialize overload. Its signature string sets it apart
		/// from the three-argument overload below.
		/// </summary>
		static IntPtr id_initialize_Landroid_content_Context_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='initialize' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register ("initialize", "(Landroid/content/Context;Ljava/lang/String;)V", "GetInitialize_Landroid_content_Context_Ljava_lang_String_Handler")]
		public virtual unsafe void Initialize (global::Android.Content.Context p0, string p1)
		{
			if (id_initialize_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
				id_initialize_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "initialize", "(Landroid/content/Context;Ljava/lang/String;)V");
			// NewString creates a Java string as a local reference. That reference has to be
			// deleted here, because local references pile up until the JNI frame ends.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// The argument order in this array must match the JNI signature: the context
				// first, then the string.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_initialize_Landroid_content_Context_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initialize", "(Landroid/content/Context;Ljava/lang/String;)V"), __args);
			} finally {
				// Runs even if the Java call throws, so the string's local reference is always
				// freed.
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Cached delegate for the three-argument initialize callback.
		/// </summary>
		static Delegate cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetInitialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_);
			return cb_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Both string arguments are converted to managed strings before the managed Initialize
		/// overload is called.
		/// </summary>
		static void n_Initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceSDKManager __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceSDKManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (p0, p1, p2);
		}

		/// <summary>
		/// Method ID for the three-argument initialize overload.
		/// </summary>
		static IntPtr id_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='initialize' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("initialize", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V", "GetInitialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void Initialize (global::Android.Content.Context p0, string p1, string p2)
		{
			if (id_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "initialize", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V");
			// Each string gets its own local reference, and both are deleted in the finally block.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// Three slots on the stack, in signature order: the context, then the first
				// string, then the second.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_initialize_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initialize", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V"), __args);
			} finally {
				// Frees both string references whether or not the call succeeded.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		/// <summary>
		/// Static method ID for release. The empty handler name in the Register attribute means no
		/// override callback exists for this static method.
		/// </summary>
		static IntPtr id_release;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceSDKManager']/method[@name='release' and count(parameter)=0]"
		[Register ("release", "()V", "")]
		public static unsafe void Release ()
		{
			if (id_release == IntPtr.Zero)
				id_release = JNIEnv.GetStaticMethodID (class_ref, "release", "()V");
			// Calls release on the Java class itself, not on any instance.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_release);
		}

	}
}
