/*
 * Exposes a Java face-tracking class to C# over JNI. Each public method looks up and caches a Java
 * method ID, packs its arguments into a stack-allocated JValue buffer, and invokes the Java method
 * on the wrapped Handle. The nested ActionType and ErrCode wrappers read Java enum constants the
 * same way. Calls also run the other direction: when Java calls into a managed subclass, it enters
 * through the static n_ callbacks, which the runtime binds through the handler names in each
 * Register attribute. Static fields hold the class reference, the method IDs and the delegates,
 * and are filled lazily and shared by all instances.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Facesdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']"
	[global::Android.Runtime.Register ("com/baidu/idl/facesdk/FaceTracker", DoNotGenerateAcw=true)]
	public class FaceTracker : global::Java.Lang.Object {

		/// <summary>
		/// Cached reference to the Java class. It stays IntPtr.Zero until class_ref first resolves
		/// it; after that, FindClass reuses it instead of searching again.
		/// </summary>
		internal static global::System.IntPtr java_class_handle;
		/// <summary>
		/// Every method-ID lookup and the exact-type constructor path go through this property, so
		/// the Java class is resolved on first use rather than when the managed type loads.
		/// </summary>
		internal static global::System.IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/baidu/idl/facesdk/FaceTracker", ref java_class_handle);
			}
		}

		/// <summary>
		/// Paired with ThresholdType. Each method compares GetType() with ThresholdType to choose
		/// between a virtual and a nonvirtual Java call, and the nonvirtual branch passes this
		/// class so that FaceTracker's own Java implementation runs.
		/// </summary>
		protected override global::System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Only an instance whose runtime type is exactly FaceTracker matches this value. Any
		/// managed subclass fails the comparison and takes the nonvirtual branch in every method.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (FaceTracker); }
		}

		/// <summary>
		/// Wraps a Java object that already exists, for example when the runtime turns a JNI
		/// reference coming from Java into a managed object. The transfer value says whether this
		/// wrapper takes over that reference or leaves it with the caller.
		/// </summary>
		protected FaceTracker (global::System.IntPtr javaReference, JniHandleOwnership transfer) : 
				base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Constructor method ID. It is looked up once and reused for each later construction of
		/// the exact FaceTracker type; subclass construction never reads it.
		/// </summary>
		static global::System.IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/constructor[@name='FaceTracker' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
		[global::System.Security.SecuritySafeCritical]
		public unsafe FaceTracker (global::Android.Content.Context p0)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means the Java peer already exists, as when Java itself created the
			// object and the runtime is building its managed side. Creating a second Java instance
			// here would detach the wrapper from that peer.
			if (Handle != IntPtr.Zero)
				return;

			// The single-element argument buffer is filled before the branch because both creation
			// paths pass it to their start and finish calls.
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [1];
			__args [0] = new global::Android.Runtime.JValue (p0);
			// A managed subclass must have its own Java class instantiated, so creation goes by
			// the runtime type and the constructor signature instead of the cached FaceTracker ID.
			// The return prevents the FaceTracker-specific path below from creating a second
			// object.
			if (GetType () != typeof (FaceTracker)) {
				// TransferLocalRef makes this wrapper the owner of the new local reference. The
				// following FinishCreateInstance runs the Java constructor body with the Context
				// argument.
				SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", __args);
				return;
			}

			// Exact FaceTracker path: the ID for the one-argument Context constructor, which
			// returns void, is fetched once against class_ref and then reused.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			// The same two-step start-then-finish sequence as the subclass branch, driven by the
			// cached class reference and constructor ID instead of the runtime type.
			SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, __args);
		}

		/// <summary>
		/// Delegate through which Java calls to clearTrackedFaces reach a managed override. It
		/// stays null until the handler below first builds it.
		/// </summary>
		static Delegate cb_clearTrackedFaces;
#pragma warning disable 0169
		static Delegate GetClearTrackedFacesHandler ()
		{
			if (cb_clearTrackedFaces == null)
				cb_clearTrackedFaces = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_ClearTrackedFaces);
			return cb_clearTrackedFaces;
		}

		/// <summary>
		/// Entry point for Java calls. It resolves the managed object behind native__this without
		/// taking ownership of the reference, then calls through the virtual method so that a
		/// subclass override runs.
		/// </summary>
		static int n_ClearTrackedFaces (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ClearTrackedFaces ();
		}
#pragma warning restore 0169

		static IntPtr id_clearTrackedFaces;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='clearTrackedFaces' and count(parameter)=0]"
		[global::Android.Runtime.Register ("clearTrackedFaces", "()I", "GetClearTrackedFacesHandler")]
		public virtual int ClearTrackedFaces ()
		{
			// An exact FaceTracker makes a plain virtual Java call. For a subclass, the nonvirtual
			// call forces the Java implementation; a virtual call would go back through
			// n_ClearTrackedFaces into the managed override, and an override that calls its base
			// would loop. The nonvirtual branch looks up its method ID again on every call instead
			// of caching it.
			if (id_clearTrackedFaces == IntPtr.Zero)
				id_clearTrackedFaces = JNIEnv.GetMethodID (class_ref, "clearTrackedFaces", "()I");

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_clearTrackedFaces);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clearTrackedFaces", "()I"));
		}

		/// <summary>
		/// Delegate for Java calls to faceVerification. Its Func shape lists the JNI environment,
		/// the target, the array reference, two ints and the two enum references, with the ErrCode
		/// returned as a reference.
		/// </summary>
		static Delegate cb_faceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the faceVerification delegate once on first request. The runtime finds this
		/// method by the name given in the Register attribute of FaceVerification.
		/// </summary>
		static Delegate GetFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_Handler ()
		{
			if (cb_faceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ == null)
				cb_faceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, IntPtr, IntPtr, IntPtr>) n_FaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_);
			return cb_faceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_;
		}

		/// <summary>
		/// Converts each JNI argument into managed form, calls the virtual FaceVerification so an
		/// override runs, and returns the ErrCode to Java. The two enum arguments are wrapped
		/// without taking ownership, because their references belong to the Java caller.
		/// </summary>
		static IntPtr n_FaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, IntPtr native_p3, IntPtr native_p4)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java int array is copied into a new managed array. Changes the override makes to
			// p0 reach Java only through the copy-back further down.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			global::Com.Baidu.Idl.Facesdk.FaceSDK.ImgType p3 = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceSDK.ImgType> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType p4 = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType> (native_p4, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives the Java caller a local reference to the returned ErrCode.
			// The copy-back follows the call, so edits to p0 made during the call are kept.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.FaceVerification (p0, p1, p2, p3, p4));
			// A null Java array arrives here as null, and in that case there is nothing to copy
			// back.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for faceVerification, cached after first use. Its descriptor lists an int
		/// array, two ints, the nested image-type and action-type enums, and an ErrCode return.
		/// </summary>
		static IntPtr id_faceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='faceVerification' and count(parameter)=5 and parameter[1][@type='int[]'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='com.baidu.idl.facesdk.FaceSDK.ImgType'] and parameter[5][@type='com.baidu.idl.facesdk.FaceTracker.ActionType']]"
		[global::Android.Runtime.Register ("faceVerification", "([IIILcom/baidu/idl/facesdk/FaceSDK$ImgType;Lcom/baidu/idl/facesdk/FaceTracker$ActionType;)Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;", "GetFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_Handler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode FaceVerification (int[] p0, int p1, int p2, global::Com.Baidu.Idl.Facesdk.FaceSDK.ImgType p3, global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType p4)
		{
			// The ID is fetched once; every call after that reuses it on the exact-type path.
			if (id_faceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ == IntPtr.Zero)
				id_faceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ = JNIEnv.GetMethodID (class_ref, "faceVerification", "([IIILcom/baidu/idl/facesdk/FaceSDK$ImgType;Lcom/baidu/idl/facesdk/FaceTracker$ActionType;)Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
			// p0 is copied into a new Java array before the call. Writes the Java side makes into
			// that array reach p0 only through the copy-back in the finally block.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				// Five JValues in Java parameter order: the array reference, two ints, the image
				// type and the action type. The enum wrappers are passed by their Java handles.
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode __ret;
				// The result is wrapped with TransferLocalRef, so the ErrCode wrapper owns the
				// local reference returned by the call and no separate delete is needed for it.
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.CallObjectMethod  (Handle, id_faceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "faceVerification", "([IIILcom/baidu/idl/facesdk/FaceSDK$ImgType;Lcom/baidu/idl/facesdk/FaceTracker$ActionType;)Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// The finally block also runs when the Java call throws, so the local array
				// reference is always released and p0 receives the array's current contents. When
				// p0 is null, neither the copy nor the delete happens.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Delegate for Java calls to get_FaceVerifyData, taking one int and returning an array
		/// reference.
		/// </summary>
		static Delegate cb_get_FaceVerifyData_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the get_FaceVerifyData delegate once. Later requests return the same instance.
		/// </summary>
		static Delegate GetGet_FaceVerifyData_IHandler ()
		{
			if (cb_get_FaceVerifyData_I == null)
				cb_get_FaceVerifyData_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_Get_FaceVerifyData_I);
			return cb_get_FaceVerifyData_I;
		}

		/// <summary>
		/// Runs the managed Get_FaceVerifyData, then copies the managed result into a new Java
		/// array, so the Java caller receives a Java array rather than a managed one.
		/// </summary>
		static IntPtr n_Get_FaceVerifyData_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.Get_FaceVerifyData (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for get_FaceVerifyData, which takes one int and returns an array of
		/// FaceVerifyData objects.
		/// </summary>
		static IntPtr id_get_FaceVerifyData_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='get_FaceVerifyData' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("get_FaceVerifyData", "(I)[Lcom/baidu/idl/facesdk/FaceVerifyData;", "GetGet_FaceVerifyData_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe global::Com.Baidu.Idl.Facesdk.FaceVerifyData[] Get_FaceVerifyData (int p0)
		{
			// The single int argument goes in a one-element buffer. The returned Java array is
			// converted element by element into managed FaceVerifyData wrappers, and
			// TransferLocalRef frees the array's local reference afterwards. The subclass branch
			// again resolves its method ID on each call.
			if (id_get_FaceVerifyData_I == IntPtr.Zero)
				id_get_FaceVerifyData_I = JNIEnv.GetMethodID (class_ref, "get_FaceVerifyData", "(I)[Lcom/baidu/idl/facesdk/FaceVerifyData;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return (global::Com.Baidu.Idl.Facesdk.FaceVerifyData[]) JNIEnv.GetArray  (JNIEnv.CallObjectMethod (Handle, id_get_FaceVerifyData_I, __args), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Facesdk.FaceVerifyData));
			else
				return (global::Com.Baidu.Idl.Facesdk.FaceVerifyData[]) JNIEnv.GetArray  (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_FaceVerifyData", "(I)[Lcom/baidu/idl/facesdk/FaceVerifyData;"), __args), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Facesdk.FaceVerifyData));
		}

		/// <summary>
		/// Delegate for Java calls to get_TrackedFaceInfo, which takes no arguments besides the
		/// environment and the target.
		/// </summary>
		static Delegate cb_get_TrackedFaceInfo;
#pragma warning disable 0169
		/// <summary>
		/// Creates the get_TrackedFaceInfo delegate once. The runtime requests it by the handler
		/// name given in the Register attribute.
		/// </summary>
		static Delegate GetGet_TrackedFaceInfoHandler ()
		{
			if (cb_get_TrackedFaceInfo == null)
				cb_get_TrackedFaceInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get_TrackedFaceInfo);
			return cb_get_TrackedFaceInfo;
		}

		/// <summary>
		/// Converts the managed FaceInfo array from the virtual call into a new Java array for the
		/// Java caller.
		/// </summary>
		static IntPtr n_Get_TrackedFaceInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.Get_TrackedFaceInfo ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for get_TrackedFaceInfo, which takes no arguments and returns an array of
		/// FaceInfo objects.
		/// </summary>
		static IntPtr id_get_TrackedFaceInfo;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='get_TrackedFaceInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register ("get_TrackedFaceInfo", "()[Lcom/baidu/idl/facesdk/FaceInfo;", "GetGet_TrackedFaceInfoHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe global::Com.Baidu.Idl.Facesdk.FaceInfo[] Get_TrackedFaceInfo ()
		{
			// With no arguments there is no JValue buffer. The returned Java array becomes a
			// managed FaceInfo array through GetArray, which also takes over and releases the
			// local reference.
			if (id_get_TrackedFaceInfo == IntPtr.Zero)
				id_get_TrackedFaceInfo = JNIEnv.GetMethodID (class_ref, "get_TrackedFaceInfo", "()[Lcom/baidu/idl/facesdk/FaceInfo;");

			if (GetType () == ThresholdType)
				return (global::Com.Baidu.Idl.Facesdk.FaceInfo[]) JNIEnv.GetArray  (JNIEnv.CallObjectMethod (Handle, id_get_TrackedFaceInfo), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Facesdk.FaceInfo));
			else
				return (global::Com.Baidu.Idl.Facesdk.FaceInfo[]) JNIEnv.GetArray  (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_TrackedFaceInfo", "()[Lcom/baidu/idl/facesdk/FaceInfo;")), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Facesdk.FaceInfo));
		}

		/// <summary>
		/// Delegate for Java calls to get_sleepnessInfo, shaped like the get_TrackedFaceInfo
		/// delegate but for a FaceSleepnessInfo array.
		/// </summary>
		static Delegate cb_get_sleepnessInfo;
#pragma warning disable 0169
		/// <summary>
		/// Creates the get_sleepnessInfo delegate on first request and caches it in the field
		/// above.
		/// </summary>
		static Delegate GetGet_sleepnessInfoHandler ()
		{
			if (cb_get_sleepnessInfo == null)
				cb_get_sleepnessInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get_sleepnessInfo);
			return cb_get_sleepnessInfo;
		}

		/// <summary>
		/// Copies the managed FaceSleepnessInfo array from the virtual call into a new Java array
		/// for the Java caller.
		/// </summary>
		static IntPtr n_Get_sleepnessInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.Get_sleepnessInfo ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for get_sleepnessInfo, which takes no arguments and returns an array of
		/// FaceSleepnessInfo objects.
		/// </summary>
		static IntPtr id_get_sleepnessInfo;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='get_sleepnessInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register ("get_sleepnessInfo", "()[Lcom/baidu/idl/facesdk/FaceSleepnessInfo;", "GetGet_sleepnessInfoHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe global::Com.Baidu.Idl.Facesdk.FaceSleepnessInfo[] Get_sleepnessInfo ()
		{
			// Same dispatch and conversion as Get_TrackedFaceInfo. Only the Java method name and
			// the element type of the returned array differ.
			if (id_get_sleepnessInfo == IntPtr.Zero)
				id_get_sleepnessInfo = JNIEnv.GetMethodID (class_ref, "get_sleepnessInfo", "()[Lcom/baidu/idl/facesdk/FaceSleepnessInfo;");

			if (GetType () == ThresholdType)
				return (global::Com.Baidu.Idl.Facesdk.FaceSleepnessInfo[]) JNIEnv.GetArray  (JNIEnv.CallObjectMethod (Handle, id_get_sleepnessInfo), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Facesdk.FaceSleepnessInfo));
			else
				return (global::Com.Baidu.Idl.Facesdk.FaceSleepnessInfo[]) JNIEnv.GetArray  (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_sleepnessInfo", "()[Lcom/baidu/idl/facesdk/FaceSleepnessInfo;")), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Facesdk.FaceSleepnessInfo));
		}

		/// <summary>
		/// Delegate for Java calls to maxFaceVerification. Its shape matches the faceVerification
		/// delegate: an int array, two ints and two enum references in, and an ErrCode reference
		/// out.
		/// </summary>
		static Delegate cb_maxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the maxFaceVerification delegate once and returns the cached one afterwards.
		/// </summary>
		static Delegate GetMaxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_Handler ()
		{
			if (cb_maxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ == null)
				cb_maxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, IntPtr, IntPtr, IntPtr>) n_MaxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_);
			return cb_maxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_;
		}

		/// <summary>
		/// Mirrors the faceVerification callback. It copies the Java array in, wraps both enum
		/// arguments without ownership, calls the virtual MaxFaceVerification, copies any array
		/// edits back to Java, and returns a local reference to the ErrCode.
		/// </summary>
		static IntPtr n_MaxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, IntPtr native_p3, IntPtr native_p4)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			global::Com.Baidu.Idl.Facesdk.FaceSDK.ImgType p3 = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceSDK.ImgType> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType p4 = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType> (native_p4, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.MaxFaceVerification (p0, p1, p2, p3, p4));
			// The copy-back happens only for a non-null array, and only after the override has
			// returned.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for maxFaceVerification, which has the same descriptor as faceVerification
		/// under a different Java method name.
		/// </summary>
		static IntPtr id_maxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='maxFaceVerification' and count(parameter)=5 and parameter[1][@type='int[]'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='com.baidu.idl.facesdk.FaceSDK.ImgType'] and parameter[5][@type='com.baidu.idl.facesdk.FaceTracker.ActionType']]"
		[global::Android.Runtime.Register ("maxFaceVerification", "([IIILcom/baidu/idl/facesdk/FaceSDK$ImgType;Lcom/baidu/idl/facesdk/FaceTracker$ActionType;)Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;", "GetMaxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_Handler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode MaxFaceVerification (int[] p0, int p1, int p2, global::Com.Baidu.Idl.Facesdk.FaceSDK.ImgType p3, global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType p4)
		{
			// The ID is fetched on the first call and reused afterwards on the exact-type path.
			if (id_maxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ == IntPtr.Zero)
				id_maxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_ = JNIEnv.GetMethodID (class_ref, "maxFaceVerification", "([IIILcom/baidu/idl/facesdk/FaceSDK$ImgType;Lcom/baidu/idl/facesdk/FaceTracker$ActionType;)Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
			// As in FaceVerification, p0 is duplicated into a Java array. The caller sees the Java
			// side's writes only after the finally block copies them back.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				// Arguments are placed in Java parameter order: array, two ints, image type,
				// action type.
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode __ret;
				// The returned ErrCode wrapper takes ownership of the call's local result
				// reference through TransferLocalRef.
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.CallObjectMethod  (Handle, id_maxFaceVerification_arrayIIILcom_baidu_idl_facesdk_FaceSDK_ImgType_Lcom_baidu_idl_facesdk_FaceTracker_ActionType_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "maxFaceVerification", "([IIILcom/baidu/idl/facesdk/FaceSDK$ImgType;Lcom/baidu/idl/facesdk/FaceTracker$ActionType;)Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the temporary Java array and refreshes p0 from it, even when the call
				// throws; a null p0 skips both steps.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Delegate for Java calls to prepare_data_for_verify: an int array plus four ints in, and
		/// an int out.
		/// </summary>
		static Delegate cb_prepare_data_for_verify_arrayIIIII;
#pragma warning disable 0169
		/// <summary>
		/// Creates the prepare_data_for_verify delegate once; the Register attribute of the public
		/// method names this handler.
		/// </summary>
		static Delegate GetPrepare_data_for_verify_arrayIIIIIHandler ()
		{
			if (cb_prepare_data_for_verify_arrayIIIII == null)
				cb_prepare_data_for_verify_arrayIIIII = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, int, int, int>) n_Prepare_data_for_verify_arrayIIIII);
			return cb_prepare_data_for_verify_arrayIIIII;
		}

		/// <summary>
		/// Copies the Java array into managed form, calls the virtual method, and copies the
		/// possibly changed array back before returning the int result to Java.
		/// </summary>
		static int n_Prepare_data_for_verify_arrayIIIII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3, int p4)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			int __ret = __this.Prepare_data_for_verify (p0, p1, p2, p3, p4);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for prepare_data_for_verify, with descriptor ([IIIII)I: an int array, four
		/// ints and an int result.
		/// </summary>
		static IntPtr id_prepare_data_for_verify_arrayIIIII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='prepare_data_for_verify' and count(parameter)=5 and parameter[1][@type='int[]'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("prepare_data_for_verify", "([IIIII)I", "GetPrepare_data_for_verify_arrayIIIIIHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Prepare_data_for_verify (int[] p0, int p1, int p2, int p3, int p4)
		{
			// The ID is cached on first use. The int result is passed through as returned by Java.
			if (id_prepare_data_for_verify_arrayIIIII == IntPtr.Zero)
				id_prepare_data_for_verify_arrayIIIII = JNIEnv.GetMethodID (class_ref, "prepare_data_for_verify", "([IIIII)I");
			// p0 is copied into a temporary Java array. Any writes Java makes to it return to p0
			// only in the finally block.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				// Five arguments in order: the array reference followed by four ints, passed as
				// given.
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				int __ret;
				// The exact type calls virtually. A subclass calls the Java implementation
				// nonvirtually, so an override calling its base does not re-enter itself.
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod  (Handle, id_prepare_data_for_verify_arrayIIIII, __args);
				else
					__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "prepare_data_for_verify", "([IIIII)I"), __args);
				return __ret;
			} finally {
				// The finally block copies the array back and deletes the local reference on
				// success or on exception; both steps are skipped for a null array.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Delegate for Java calls to prepare_max_face_data_for_verify, with the same shape as the
		/// prepare_data_for_verify delegate.
		/// </summary>
		static Delegate cb_prepare_max_face_data_for_verify_arrayIIIII;
#pragma warning disable 0169
		/// <summary>
		/// Creates the prepare_max_face_data_for_verify delegate once and caches it.
		/// </summary>
		static Delegate GetPrepare_max_face_data_for_verify_arrayIIIIIHandler ()
		{
			if (cb_prepare_max_face_data_for_verify_arrayIIIII == null)
				cb_prepare_max_face_data_for_verify_arrayIIIII = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, int, int, int>) n_Prepare_max_face_data_for_verify_arrayIIIII);
			return cb_prepare_max_face_data_for_verify_arrayIIIII;
		}

		/// <summary>
		/// Same marshalling as n_Prepare_data_for_verify: array in, virtual call, array copied
		/// back, int result returned.
		/// </summary>
		static int n_Prepare_max_face_data_for_verify_arrayIIIII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3, int p4)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			int __ret = __this.Prepare_max_face_data_for_verify (p0, p1, p2, p3, p4);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for prepare_max_face_data_for_verify, with descriptor ([IIIII)I, matching
		/// prepare_data_for_verify.
		/// </summary>
		static IntPtr id_prepare_max_face_data_for_verify_arrayIIIII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='prepare_max_face_data_for_verify' and count(parameter)=5 and parameter[1][@type='int[]'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("prepare_max_face_data_for_verify", "([IIIII)I", "GetPrepare_max_face_data_for_verify_arrayIIIIIHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Prepare_max_face_data_for_verify (int[] p0, int p1, int p2, int p3, int p4)
		{
			// The ID is cached on first use; later calls on the exact type skip the lookup.
			if (id_prepare_max_face_data_for_verify_arrayIIIII == IntPtr.Zero)
				id_prepare_max_face_data_for_verify_arrayIIIII = JNIEnv.GetMethodID (class_ref, "prepare_max_face_data_for_verify", "([IIIII)I");
			// A temporary Java copy of p0 is made. Its contents are copied back into p0 once the
			// call finishes.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				// The array reference comes first, then the four ints in their declared order.
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				int __ret;
				// Virtual call for the exact type and nonvirtual call for a subclass; the subclass
				// branch resolves its method ID on every call.
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod  (Handle, id_prepare_max_face_data_for_verify_arrayIIIII, __args);
				else
					__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "prepare_max_face_data_for_verify", "([IIIII)I"), __args);
				return __ret;
			} finally {
				// Cleanup in finally: p0 is refreshed from the Java array and the local reference
				// is deleted. A null p0 skips both steps.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Delegate for Java calls to re_collect_reg_imgs, which takes no arguments and returns an
		/// int.
		/// </summary>
		static Delegate cb_re_collect_reg_imgs;
#pragma warning disable 0169
		/// <summary>
		/// Creates the re_collect_reg_imgs delegate once for the runtime's native-method binding.
		/// </summary>
		static Delegate GetRe_collect_reg_imgsHandler ()
		{
			if (cb_re_collect_reg_imgs == null)
				cb_re_collect_reg_imgs = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Re_collect_reg_imgs);
			return cb_re_collect_reg_imgs;
		}

		/// <summary>
		/// Resolves the managed object without owning the reference and returns the int result of
		/// the virtual call to Java.
		/// </summary>
		static int n_Re_collect_reg_imgs (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Re_collect_reg_imgs ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for re_collect_reg_imgs, with descriptor ()I.
		/// </summary>
		static IntPtr id_re_collect_reg_imgs;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='re_collect_reg_imgs' and count(parameter)=0]"
		[global::Android.Runtime.Register ("re_collect_reg_imgs", "()I", "GetRe_collect_reg_imgsHandler")]
		public virtual int Re_collect_reg_imgs ()
		{
			// No arguments, so no JValue buffer is needed. The int result comes back from Java
			// unchanged.
			if (id_re_collect_reg_imgs == IntPtr.Zero)
				id_re_collect_reg_imgs = JNIEnv.GetMethodID (class_ref, "re_collect_reg_imgs", "()I");

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_re_collect_reg_imgs);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "re_collect_reg_imgs", "()I"));
		}

		/// <summary>
		/// Delegate for Java calls to setAppType, which takes one int and returns an int.
		/// </summary>
		static Delegate cb_setAppType_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the setAppType delegate on first request.
		/// </summary>
		static Delegate GetSetAppType_IHandler ()
		{
			if (cb_setAppType_I == null)
				cb_setAppType_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetAppType_I);
			return cb_setAppType_I;
		}

		/// <summary>
		/// Passes the int straight to the virtual SetAppType and returns its result to Java.
		/// </summary>
		static int n_SetAppType_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SetAppType (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setAppType, with descriptor (I)I.
		/// </summary>
		static IntPtr id_setAppType_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='setAppType' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setAppType", "(I)I", "GetSetAppType_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int SetAppType (int p0)
		{
			// The single int is placed in a one-element buffer. The int result is returned
			// unchanged; this code does not interpret it.
			if (id_setAppType_I == IntPtr.Zero)
				id_setAppType_I = JNIEnv.GetMethodID (class_ref, "setAppType", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_setAppType_I, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAppType", "(I)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_AlignMethodType, shaped (int) to int.
		/// </summary>
		static Delegate cb_set_AlignMethodType_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_AlignMethodType delegate once and caches it.
		/// </summary>
		static Delegate GetSet_AlignMethodType_IHandler ()
		{
			if (cb_set_AlignMethodType_I == null)
				cb_set_AlignMethodType_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_Set_AlignMethodType_I);
			return cb_set_AlignMethodType_I;
		}

		/// <summary>
		/// Forwards the int argument to the virtual Set_AlignMethodType and returns the result.
		/// </summary>
		static int n_Set_AlignMethodType_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_AlignMethodType (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_AlignMethodType, with descriptor (I)I.
		/// </summary>
		static IntPtr id_set_AlignMethodType_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_AlignMethodType' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("set_AlignMethodType", "(I)I", "GetSet_AlignMethodType_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_AlignMethodType (int p0)
		{
			// Looks up the method ID once, passes one int argument, and dispatches virtually or
			// nonvirtually depending on whether this is an exact FaceTracker.
			if (id_set_AlignMethodType_I == IntPtr.Zero)
				id_set_AlignMethodType_I = JNIEnv.GetMethodID (class_ref, "set_AlignMethodType", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_AlignMethodType_I, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_AlignMethodType", "(I)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_DetectMethodType, shaped (int) to int.
		/// </summary>
		static Delegate cb_set_DetectMethodType_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_DetectMethodType delegate once.
		/// </summary>
		static Delegate GetSet_DetectMethodType_IHandler ()
		{
			if (cb_set_DetectMethodType_I == null)
				cb_set_DetectMethodType_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_Set_DetectMethodType_I);
			return cb_set_DetectMethodType_I;
		}

		/// <summary>
		/// Forwards the int argument to the virtual Set_DetectMethodType.
		/// </summary>
		static int n_Set_DetectMethodType_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_DetectMethodType (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_DetectMethodType, with descriptor (I)I.
		/// </summary>
		static IntPtr id_set_DetectMethodType_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_DetectMethodType' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("set_DetectMethodType", "(I)I", "GetSet_DetectMethodType_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_DetectMethodType (int p0)
		{
			// Same single-int call pattern as Set_AlignMethodType, aimed at set_DetectMethodType.
			if (id_set_DetectMethodType_I == IntPtr.Zero)
				id_set_DetectMethodType_I = JNIEnv.GetMethodID (class_ref, "set_DetectMethodType", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_DetectMethodType_I, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_DetectMethodType", "(I)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_blur_thr, which takes a float; the F suffix in the name
		/// marks the JNI float type.
		/// </summary>
		static Delegate cb_set_blur_thr_F;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_blur_thr delegate once and caches it.
		/// </summary>
		static Delegate GetSet_blur_thr_FHandler ()
		{
			if (cb_set_blur_thr_F == null)
				cb_set_blur_thr_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, int>) n_Set_blur_thr_F);
			return cb_set_blur_thr_F;
		}

		/// <summary>
		/// Receives the Java float as a C# float and forwards it to the virtual Set_blur_thr.
		/// </summary>
		static int n_Set_blur_thr_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_blur_thr (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_blur_thr, with descriptor (F)I: one float in, one int out.
		/// </summary>
		static IntPtr id_set_blur_thr_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_blur_thr' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.Register ("set_blur_thr", "(F)I", "GetSet_blur_thr_FHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_blur_thr (float p0)
		{
			// The float goes through a JValue as a JNI float with no conversion, and the int
			// result is returned as Java produced it.
			if (id_set_blur_thr_F == IntPtr.Zero)
				id_set_blur_thr_F = JNIEnv.GetMethodID (class_ref, "set_blur_thr", "(F)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_blur_thr_F, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_blur_thr", "(F)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_cropFaceEnlargeRatio, with one float parameter.
		/// </summary>
		static Delegate cb_set_cropFaceEnlargeRatio_F;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_cropFaceEnlargeRatio delegate once.
		/// </summary>
		static Delegate GetSet_cropFaceEnlargeRatio_FHandler ()
		{
			if (cb_set_cropFaceEnlargeRatio_F == null)
				cb_set_cropFaceEnlargeRatio_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, int>) n_Set_cropFaceEnlargeRatio_F);
			return cb_set_cropFaceEnlargeRatio_F;
		}

		/// <summary>
		/// Forwards the float to the virtual Set_cropFaceEnlargeRatio and returns its int.
		/// </summary>
		static int n_Set_cropFaceEnlargeRatio_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_cropFaceEnlargeRatio (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_cropFaceEnlargeRatio, with descriptor (F)I.
		/// </summary>
		static IntPtr id_set_cropFaceEnlargeRatio_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_cropFaceEnlargeRatio' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.Register ("set_cropFaceEnlargeRatio", "(F)I", "GetSet_cropFaceEnlargeRatio_FHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_cropFaceEnlargeRatio (float p0)
		{
			// Single float argument. The subclass branch repeats the method lookup each time it
			// runs.
			if (id_set_cropFaceEnlargeRatio_F == IntPtr.Zero)
				id_set_cropFaceEnlargeRatio_F = JNIEnv.GetMethodID (class_ref, "set_cropFaceEnlargeRatio", "(F)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_cropFaceEnlargeRatio_F, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_cropFaceEnlargeRatio", "(F)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_cropFaceSize, with one int parameter.
		/// </summary>
		static Delegate cb_set_cropFaceSize_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_cropFaceSize delegate once.
		/// </summary>
		static Delegate GetSet_cropFaceSize_IHandler ()
		{
			if (cb_set_cropFaceSize_I == null)
				cb_set_cropFaceSize_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_Set_cropFaceSize_I);
			return cb_set_cropFaceSize_I;
		}

		/// <summary>
		/// Forwards the int to the virtual Set_cropFaceSize.
		/// </summary>
		static int n_Set_cropFaceSize_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_cropFaceSize (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_cropFaceSize, with descriptor (I)I.
		/// </summary>
		static IntPtr id_set_cropFaceSize_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_cropFaceSize' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("set_cropFaceSize", "(I)I", "GetSet_cropFaceSize_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_cropFaceSize (int p0)
		{
			// One int argument and an int result, passed through without checks; any range rule is
			// left to the Java side.
			if (id_set_cropFaceSize_I == IntPtr.Zero)
				id_set_cropFaceSize_I = JNIEnv.GetMethodID (class_ref, "set_cropFaceSize", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_cropFaceSize_I, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_cropFaceSize", "(I)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_detect_in_video_interval, with one int parameter.
		/// </summary>
		static Delegate cb_set_detect_in_video_interval_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_detect_in_video_interval delegate once.
		/// </summary>
		static Delegate GetSet_detect_in_video_interval_IHandler ()
		{
			if (cb_set_detect_in_video_interval_I == null)
				cb_set_detect_in_video_interval_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_Set_detect_in_video_interval_I);
			return cb_set_detect_in_video_interval_I;
		}

		/// <summary>
		/// Forwards the int to the virtual Set_detect_in_video_interval.
		/// </summary>
		static int n_Set_detect_in_video_interval_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_detect_in_video_interval (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_detect_in_video_interval, with descriptor (I)I.
		/// </summary>
		static IntPtr id_set_detect_in_video_interval_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_detect_in_video_interval' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("set_detect_in_video_interval", "(I)I", "GetSet_detect_in_video_interval_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_detect_in_video_interval (int p0)
		{
			// Standard single-int call. Zero or negative values are passed to Java unchanged.
			if (id_set_detect_in_video_interval_I == IntPtr.Zero)
				id_set_detect_in_video_interval_I = JNIEnv.GetMethodID (class_ref, "set_detect_in_video_interval", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_detect_in_video_interval_I, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_detect_in_video_interval", "(I)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_detection_frame_interval. It is still registered even
		/// though the public method is marked Obsolete.
		/// </summary>
		static Delegate cb_set_detection_frame_interval_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_detection_frame_interval delegate once.
		/// </summary>
		static Delegate GetSet_detection_frame_interval_IHandler ()
		{
			if (cb_set_detection_frame_interval_I == null)
				cb_set_detection_frame_interval_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_Set_detection_frame_interval_I);
			return cb_set_detection_frame_interval_I;
		}

		/// <summary>
		/// Forwards the int to the virtual Set_detection_frame_interval.
		/// </summary>
		static int n_Set_detection_frame_interval_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_detection_frame_interval (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_detection_frame_interval, with descriptor (I)I. The Obsolete attribute
		/// makes C# callers get a compiler warning, but the call still works.
		/// </summary>
		static IntPtr id_set_detection_frame_interval_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_detection_frame_interval' and count(parameter)=1 and parameter[1][@type='int']]"
		[Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("set_detection_frame_interval", "(I)I", "GetSet_detection_frame_interval_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_detection_frame_interval (int p0)
		{
			// Same single-int pattern as the other interval setters.
			if (id_set_detection_frame_interval_I == IntPtr.Zero)
				id_set_detection_frame_interval_I = JNIEnv.GetMethodID (class_ref, "set_detection_frame_interval", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_detection_frame_interval_I, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_detection_frame_interval", "(I)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_eulur_angle_thr, which takes three ints.
		/// </summary>
		static Delegate cb_set_eulur_angle_thr_III;
#pragma warning disable 0169
		/// <summary>
		/// Creates the three-int set_eulur_angle_thr delegate once.
		/// </summary>
		static Delegate GetSet_eulur_angle_thr_IIIHandler ()
		{
			if (cb_set_eulur_angle_thr_III == null)
				cb_set_eulur_angle_thr_III = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int, int, int>) n_Set_eulur_angle_thr_III);
			return cb_set_eulur_angle_thr_III;
		}

		/// <summary>
		/// Forwards the three ints in the same order to the virtual Set_eulur_angle_thr.
		/// </summary>
		static int n_Set_eulur_angle_thr_III (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_eulur_angle_thr (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_eulur_angle_thr, with descriptor (III)I.
		/// </summary>
		static IntPtr id_set_eulur_angle_thr_III;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_eulur_angle_thr' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("set_eulur_angle_thr", "(III)I", "GetSet_eulur_angle_thr_IIIHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_eulur_angle_thr (int p0, int p1, int p2)
		{
			// The buffer holds three JValues, so p0, p1 and p2 map to Java's first, second and
			// third parameters; swapping them here would silently change which value Java uses for
			// which parameter.
			if (id_set_eulur_angle_thr_III == IntPtr.Zero)
				id_set_eulur_angle_thr_III = JNIEnv.GetMethodID (class_ref, "set_eulur_angle_thr", "(III)I");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_eulur_angle_thr_III, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_eulur_angle_thr", "(III)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_illum_thr, with one float parameter.
		/// </summary>
		static Delegate cb_set_illum_thr_F;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_illum_thr delegate once.
		/// </summary>
		static Delegate GetSet_illum_thr_FHandler ()
		{
			if (cb_set_illum_thr_F == null)
				cb_set_illum_thr_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, int>) n_Set_illum_thr_F);
			return cb_set_illum_thr_F;
		}

		/// <summary>
		/// Forwards the float to the virtual Set_illum_thr.
		/// </summary>
		static int n_Set_illum_thr_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_illum_thr (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_illum_thr, with descriptor (F)I.
		/// </summary>
		static IntPtr id_set_illum_thr_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_illum_thr' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.Register ("set_illum_thr", "(F)I", "GetSet_illum_thr_FHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_illum_thr (float p0)
		{
			// Single float argument, virtual or nonvirtual dispatch as in the other setters.
			if (id_set_illum_thr_F == IntPtr.Zero)
				id_set_illum_thr_F = JNIEnv.GetMethodID (class_ref, "set_illum_thr", "(F)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_illum_thr_F, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_illum_thr", "(F)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_intervalTime. J marks a 64-bit Java long, received here
		/// as a C# long.
		/// </summary>
		static Delegate cb_set_intervalTime_J;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_intervalTime delegate once.
		/// </summary>
		static Delegate GetSet_intervalTime_JHandler ()
		{
			if (cb_set_intervalTime_J == null)
				cb_set_intervalTime_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_Set_intervalTime_J);
			return cb_set_intervalTime_J;
		}

		/// <summary>
		/// Forwards the long to the virtual Set_intervalTime.
		/// </summary>
		static int n_Set_intervalTime_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_intervalTime (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_intervalTime, with descriptor (J)I; the public method is marked
		/// Obsolete.
		/// </summary>
		static IntPtr id_set_intervalTime_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_intervalTime' and count(parameter)=1 and parameter[1][@type='long']]"
		[Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("set_intervalTime", "(J)I", "GetSet_intervalTime_JHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_intervalTime (long p0)
		{
			// The long fills a full 64-bit JValue, so values beyond the int range reach Java
			// intact.
			if (id_set_intervalTime_J == IntPtr.Zero)
				id_set_intervalTime_J = JNIEnv.GetMethodID (class_ref, "set_intervalTime", "(J)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_intervalTime_J, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_intervalTime", "(J)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_isCheckQuality. Z marks a Java boolean.
		/// </summary>
		static Delegate cb_set_isCheckQuality_Z;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_isCheckQuality delegate once.
		/// </summary>
		static Delegate GetSet_isCheckQuality_ZHandler ()
		{
			if (cb_set_isCheckQuality_Z == null)
				cb_set_isCheckQuality_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, int>) n_Set_isCheckQuality_Z);
			return cb_set_isCheckQuality_Z;
		}

		/// <summary>
		/// Receives the Java boolean as a C# bool and forwards it to the virtual
		/// Set_isCheckQuality.
		/// </summary>
		static int n_Set_isCheckQuality_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_isCheckQuality (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_isCheckQuality, with descriptor (Z)I.
		/// </summary>
		static IntPtr id_set_isCheckQuality_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_isCheckQuality' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("set_isCheckQuality", "(Z)I", "GetSet_isCheckQuality_ZHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_isCheckQuality (bool p0)
		{
			// The bool is passed through a JValue as a JNI boolean, and the int result is returned
			// unchanged.
			if (id_set_isCheckQuality_Z == IntPtr.Zero)
				id_set_isCheckQuality_Z = JNIEnv.GetMethodID (class_ref, "set_isCheckQuality", "(Z)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_isCheckQuality_Z, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_isCheckQuality", "(Z)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_isFineAlign, with one boolean parameter.
		/// </summary>
		static Delegate cb_set_isFineAlign_Z;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_isFineAlign delegate once.
		/// </summary>
		static Delegate GetSet_isFineAlign_ZHandler ()
		{
			if (cb_set_isFineAlign_Z == null)
				cb_set_isFineAlign_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, int>) n_Set_isFineAlign_Z);
			return cb_set_isFineAlign_Z;
		}

		/// <summary>
		/// Forwards the bool to the virtual Set_isFineAlign.
		/// </summary>
		static int n_Set_isFineAlign_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_isFineAlign (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_isFineAlign, with descriptor (Z)I.
		/// </summary>
		static IntPtr id_set_isFineAlign_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_isFineAlign' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("set_isFineAlign", "(Z)I", "GetSet_isFineAlign_ZHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_isFineAlign (bool p0)
		{
			// Same boolean-setter pattern as Set_isCheckQuality.
			if (id_set_isFineAlign_Z == IntPtr.Zero)
				id_set_isFineAlign_Z = JNIEnv.GetMethodID (class_ref, "set_isFineAlign", "(Z)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_isFineAlign_Z, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_isFineAlign", "(Z)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_isVerifyLive, with one boolean parameter.
		/// </summary>
		static Delegate cb_set_isVerifyLive_Z;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_isVerifyLive delegate once.
		/// </summary>
		static Delegate GetSet_isVerifyLive_ZHandler ()
		{
			if (cb_set_isVerifyLive_Z == null)
				cb_set_isVerifyLive_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, int>) n_Set_isVerifyLive_Z);
			return cb_set_isVerifyLive_Z;
		}

		/// <summary>
		/// Forwards the bool to the virtual Set_isVerifyLive.
		/// </summary>
		static int n_Set_isVerifyLive_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_isVerifyLive (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_isVerifyLive, with descriptor (Z)I.
		/// </summary>
		static IntPtr id_set_isVerifyLive_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_isVerifyLive' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("set_isVerifyLive", "(Z)I", "GetSet_isVerifyLive_ZHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_isVerifyLive (bool p0)
		{
			// One boolean argument and an int result, dispatched like the other setters.
			if (id_set_isVerifyLive_Z == IntPtr.Zero)
				id_set_isVerifyLive_Z = JNIEnv.GetMethodID (class_ref, "set_isVerifyLive", "(Z)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_isVerifyLive_Z, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_isVerifyLive", "(Z)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_max_reg_img_num, with one int parameter.
		/// </summary>
		static Delegate cb_set_max_reg_img_num_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_max_reg_img_num delegate once.
		/// </summary>
		static Delegate GetSet_max_reg_img_num_IHandler ()
		{
			if (cb_set_max_reg_img_num_I == null)
				cb_set_max_reg_img_num_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_Set_max_reg_img_num_I);
			return cb_set_max_reg_img_num_I;
		}

		/// <summary>
		/// Forwards the int to the virtual Set_max_reg_img_num.
		/// </summary>
		static int n_Set_max_reg_img_num_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_max_reg_img_num (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_max_reg_img_num, with descriptor (I)I.
		/// </summary>
		static IntPtr id_set_max_reg_img_num_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_max_reg_img_num' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("set_max_reg_img_num", "(I)I", "GetSet_max_reg_img_num_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_max_reg_img_num (int p0)
		{
			// Single int passed through unchecked; the Java side decides what values it accepts.
			if (id_set_max_reg_img_num_I == IntPtr.Zero)
				id_set_max_reg_img_num_I = JNIEnv.GetMethodID (class_ref, "set_max_reg_img_num", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_max_reg_img_num_I, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_max_reg_img_num", "(I)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_min_face_size, with one int parameter.
		/// </summary>
		static Delegate cb_set_min_face_size_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_min_face_size delegate once.
		/// </summary>
		static Delegate GetSet_min_face_size_IHandler ()
		{
			if (cb_set_min_face_size_I == null)
				cb_set_min_face_size_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_Set_min_face_size_I);
			return cb_set_min_face_size_I;
		}

		/// <summary>
		/// Forwards the int to the virtual Set_min_face_size.
		/// </summary>
		static int n_Set_min_face_size_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_min_face_size (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_min_face_size, with descriptor (I)I.
		/// </summary>
		static IntPtr id_set_min_face_size_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_min_face_size' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("set_min_face_size", "(I)I", "GetSet_min_face_size_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_min_face_size (int p0)
		{
			// Standard single-int call; the result is returned exactly as Java gives it.
			if (id_set_min_face_size_I == IntPtr.Zero)
				id_set_min_face_size_I = JNIEnv.GetMethodID (class_ref, "set_min_face_size", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_min_face_size_I, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_min_face_size", "(I)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_notFace_thr, with one float parameter.
		/// </summary>
		static Delegate cb_set_notFace_thr_F;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_notFace_thr delegate once.
		/// </summary>
		static Delegate GetSet_notFace_thr_FHandler ()
		{
			if (cb_set_notFace_thr_F == null)
				cb_set_notFace_thr_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, int>) n_Set_notFace_thr_F);
			return cb_set_notFace_thr_F;
		}

		/// <summary>
		/// Forwards the float to the virtual Set_notFace_thr.
		/// </summary>
		static int n_Set_notFace_thr_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_notFace_thr (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_notFace_thr, with descriptor (F)I.
		/// </summary>
		static IntPtr id_set_notFace_thr_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_notFace_thr' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.Register ("set_notFace_thr", "(F)I", "GetSet_notFace_thr_FHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_notFace_thr (float p0)
		{
			// Single float argument with the usual exact-type check.
			if (id_set_notFace_thr_F == IntPtr.Zero)
				id_set_notFace_thr_F = JNIEnv.GetMethodID (class_ref, "set_notFace_thr", "(F)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_notFace_thr_F, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_notFace_thr", "(F)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_occlu_thr, with one float parameter.
		/// </summary>
		static Delegate cb_set_occlu_thr_F;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_occlu_thr delegate once.
		/// </summary>
		static Delegate GetSet_occlu_thr_FHandler ()
		{
			if (cb_set_occlu_thr_F == null)
				cb_set_occlu_thr_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, int>) n_Set_occlu_thr_F);
			return cb_set_occlu_thr_F;
		}

		/// <summary>
		/// Forwards the float to the virtual Set_occlu_thr.
		/// </summary>
		static int n_Set_occlu_thr_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_occlu_thr (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_occlu_thr, with descriptor (F)I.
		/// </summary>
		static IntPtr id_set_occlu_thr_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_occlu_thr' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.Register ("set_occlu_thr", "(F)I", "GetSet_occlu_thr_FHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_occlu_thr (float p0)
		{
			// Same float-setter pattern as Set_notFace_thr and Set_illum_thr.
			if (id_set_occlu_thr_F == IntPtr.Zero)
				id_set_occlu_thr_F = JNIEnv.GetMethodID (class_ref, "set_occlu_thr", "(F)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_occlu_thr_F, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_occlu_thr", "(F)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to set_track_by_detection_interval, with one int parameter.
		/// </summary>
		static Delegate cb_set_track_by_detection_interval_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the set_track_by_detection_interval delegate once.
		/// </summary>
		static Delegate GetSet_track_by_detection_interval_IHandler ()
		{
			if (cb_set_track_by_detection_interval_I == null)
				cb_set_track_by_detection_interval_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_Set_track_by_detection_interval_I);
			return cb_set_track_by_detection_interval_I;
		}

		/// <summary>
		/// Forwards the int to the virtual Set_track_by_detection_interval.
		/// </summary>
		static int n_Set_track_by_detection_interval_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Set_track_by_detection_interval (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for set_track_by_detection_interval, with descriptor (I)I.
		/// </summary>
		static IntPtr id_set_track_by_detection_interval_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='set_track_by_detection_interval' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("set_track_by_detection_interval", "(I)I", "GetSet_track_by_detection_interval_IHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe int Set_track_by_detection_interval (int p0)
		{
			// Single int argument, virtual for the exact type and nonvirtual for subclasses.
			if (id_set_track_by_detection_interval_I == IntPtr.Zero)
				id_set_track_by_detection_interval_I = JNIEnv.GetMethodID (class_ref, "set_track_by_detection_interval", "(I)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_set_track_by_detection_interval_I, __args);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "set_track_by_detection_interval", "(I)I"), __args);
		}

		/// <summary>
		/// Delegate for Java calls to track. It is an Action rather than a Func because the Java
		/// method returns void.
		/// </summary>
		static Delegate cb_track_arrayIIIII;
#pragma warning disable 0169
		/// <summary>
		/// Creates the track delegate once, cast to the void-returning Action shape that matches
		/// the callback below.
		/// </summary>
		static Delegate GetTrack_arrayIIIIIHandler ()
		{
			if (cb_track_arrayIIIII == null)
				cb_track_arrayIIIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int, int, int>) n_Track_arrayIIIII);
			return cb_track_arrayIIIII;
		}

		/// <summary>
		/// Copies the Java array in, calls the virtual Track, then copies the managed array back
		/// into the Java array, because with no return value the array is the only data handed
		/// back.
		/// </summary>
		static void n_Track_arrayIIIII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3, int p4)
		{
			global::Com.Baidu.Idl.Facesdk.FaceTracker __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.Track (p0, p1, p2, p3, p4);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for track, with descriptor ([IIIII)V: an int array and four ints in, nothing
		/// returned.
		/// </summary>
		static IntPtr id_track_arrayIIIII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker']/method[@name='track' and count(parameter)=5 and parameter[1][@type='int[]'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("track", "([IIIII)V", "GetTrack_arrayIIIIIHandler")]
		[global::System.Security.SecuritySafeCritical]
		public virtual unsafe void Track (int[] p0, int p1, int p2, int p3, int p4)
		{
			// The ID is cached on first use; every later exact-type call reuses it.
			if (id_track_arrayIIIII == IntPtr.Zero)
				id_track_arrayIIIII = JNIEnv.GetMethodID (class_ref, "track", "([IIIII)V");
			// p0 is copied into a temporary Java array. Any data the Java side writes into it
			// reaches the caller only through p0 after the finally block.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				// The array reference comes first, then the four ints in declared order.
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				// CallVoidMethod and CallNonvirtualVoidMethod discard any result; for a subclass,
				// the nonvirtual call keeps the Java implementation from re-entering the managed
				// override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_track_arrayIIIII, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "track", "([IIIII)V"), __args);
			} finally {
				// Copies the Java array's contents back into p0 and deletes the local reference,
				// on success and on exception; a null p0 skips both.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Managed view of a Java enum with the constants DELETE, RECOGNIZE, REGIST and VERIFY,
		/// passed as the last argument of FaceVerification and MaxFaceVerification. Each constant
		/// property reads the Java static field on demand, and the class is sealed with an internal
		/// constructor, so values come only from Java.
		/// </summary>
		[global::Android.Runtime.Register ("com/baidu/idl/facesdk/FaceTracker$ActionType", DoNotGenerateAcw=true)]
		public sealed class ActionType : global::Java.Lang.Enum {

			/// <summary>
			/// Field ID for DELETE, looked up once. The constant's value is read again on every
			/// access.
			/// </summary>
			static IntPtr DELETE_jfieldId;

			[global::Android.Runtime.Register ("DELETE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType Delete {
				get {
					// Each read fetches the static field and wraps the returned local reference
					// with TransferLocalRef; only the field ID is cached, not the resulting
					// wrapper.
					if (DELETE_jfieldId == IntPtr.Zero)
						DELETE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DELETE", "Lcom/baidu/idl/facesdk/FaceTracker$ActionType;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType> (JNIEnv.GetStaticObjectField (class_ref, DELETE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for RECOGNIZE, resolved once against this enum's own class.
			/// </summary>
			static IntPtr RECOGNIZE_jfieldId;

			[global::Android.Runtime.Register ("RECOGNIZE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType Recognize {
				get {
					// Same lazy field-ID lookup and per-read fetch as Delete.
					if (RECOGNIZE_jfieldId == IntPtr.Zero)
						RECOGNIZE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RECOGNIZE", "Lcom/baidu/idl/facesdk/FaceTracker$ActionType;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType> (JNIEnv.GetStaticObjectField (class_ref, RECOGNIZE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for REGIST; the property keeps the Java constant name as it stands.
			/// </summary>
			static IntPtr REGIST_jfieldId;

			[global::Android.Runtime.Register ("REGIST")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType Regist {
				get {
					// The field descriptor names the nested ActionType class, so a lookup against
					// the outer class would not find it.
					if (REGIST_jfieldId == IntPtr.Zero)
						REGIST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "REGIST", "Lcom/baidu/idl/facesdk/FaceTracker$ActionType;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType> (JNIEnv.GetStaticObjectField (class_ref, REGIST_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for VERIFY.
			/// </summary>
			static IntPtr VERIFY_jfieldId;

			[global::Android.Runtime.Register ("VERIFY")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType Verify {
				get {
					// Reads the VERIFY constant through the cached field ID and the enum's class
					// reference.
					if (VERIFY_jfieldId == IntPtr.Zero)
						VERIFY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "VERIFY", "Lcom/baidu/idl/facesdk/FaceTracker$ActionType;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType> (JNIEnv.GetStaticObjectField (class_ref, VERIFY_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// The new modifier hides FaceTracker's java_class_handle and class_ref. Inside
			/// ActionType, every lookup, including the constant getters above, therefore targets
			/// the enum class rather than the outer one.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves and caches the nested enum class in the hiding field on first use.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/baidu/idl/facesdk/FaceTracker$ActionType", ref java_class_handle);
				}
			}

			/// <summary>
			/// Points the runtime's threshold check at the enum class; the class is sealed, so no
			/// managed subclass can fail the type comparison.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ActionType); }
			}

			/// <summary>
			/// Only the runtime creates these wrappers, around Java enum objects it receives; code
			/// outside the assembly cannot construct one.
			/// </summary>
			internal ActionType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Static method ID for valueOf on the enum class, looked up with GetStaticMethodID
			/// because valueOf is static.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker.ActionType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/facesdk/FaceTracker$ActionType;", "")]
			[global::System.Security.SecuritySafeCritical]
			public static unsafe global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/facesdk/FaceTracker$ActionType;");
				// The C# string becomes a Java string local reference, which the finally block
				// deletes whether or not the call succeeds. Java enum valueOf throws for a name
				// matching no constant, so an unknown name ends in an exception rather than a null
				// result.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// The static call runs on the class reference rather than an instance. Its
					// result is wrapped with TransferLocalRef so the wrapper owns the returned
					// reference.
					global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType __ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Static method ID for values.
			/// </summary>
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker.ActionType']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/baidu/idl/facesdk/FaceTracker$ActionType;", "")]
			[global::System.Security.SecuritySafeCritical]
			public static unsafe global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType[] Values ()
			{
				// Java's enum values returns a new array on each call, and GetArray converts it
				// into a managed array of wrappers while releasing the local array reference.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/baidu/idl/facesdk/FaceTracker$ActionType;");
				return (global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Facesdk.FaceTracker.ActionType));
			}

		}

		/// <summary>
		/// Managed view of the Java result enum returned by FaceVerification and
		/// MaxFaceVerification. Like ActionType, each constant is read from its Java static field
		/// on demand, and the type can be neither subclassed nor constructed outside the assembly.
		/// </summary>
		[global::Android.Runtime.Register ("com/baidu/idl/facesdk/FaceTracker$ErrCode", DoNotGenerateAcw=true)]
		public sealed class ErrCode : global::Java.Lang.Enum {

			/// <summary>
			/// Field ID for DATA_HIT_LAST, looked up against the ErrCode class on first read.
			/// </summary>
			static IntPtr DATA_HIT_LAST_jfieldId;

			[global::Android.Runtime.Register ("DATA_HIT_LAST")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode DataHitLast {
				get {
					// The field ID is cached once; the static field is fetched and wrapped with
					// TransferLocalRef on each read.
					if (DATA_HIT_LAST_jfieldId == IntPtr.Zero)
						DATA_HIT_LAST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DATA_HIT_LAST", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, DATA_HIT_LAST_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for DATA_HIT_ONE.
			/// </summary>
			static IntPtr DATA_HIT_ONE_jfieldId;

			[global::Android.Runtime.Register ("DATA_HIT_ONE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode DataHitOne {
				get {
					if (DATA_HIT_ONE_jfieldId == IntPtr.Zero)
						DATA_HIT_ONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DATA_HIT_ONE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, DATA_HIT_ONE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for DATA_NOT_READY.
			/// </summary>
			static IntPtr DATA_NOT_READY_jfieldId;

			[global::Android.Runtime.Register ("DATA_NOT_READY")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode DataNotReady {
				get {
					if (DATA_NOT_READY_jfieldId == IntPtr.Zero)
						DATA_NOT_READY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DATA_NOT_READY", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, DATA_NOT_READY_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for FACE_NOT_COMPLETE.
			/// </summary>
			static IntPtr FACE_NOT_COMPLETE_jfieldId;

			[global::Android.Runtime.Register ("FACE_NOT_COMPLETE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode FaceNotComplete {
				get {
					if (FACE_NOT_COMPLETE_jfieldId == IntPtr.Zero)
						FACE_NOT_COMPLETE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FACE_NOT_COMPLETE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, FACE_NOT_COMPLETE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for IMG_BLURED; the property name keeps the Java spelling.
			/// </summary>
			static IntPtr IMG_BLURED_jfieldId;

			[global::Android.Runtime.Register ("IMG_BLURED")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode ImgBlured {
				get {
					if (IMG_BLURED_jfieldId == IntPtr.Zero)
						IMG_BLURED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMG_BLURED", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, IMG_BLURED_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for NO_FACE_DETECTED.
			/// </summary>
			static IntPtr NO_FACE_DETECTED_jfieldId;

			[global::Android.Runtime.Register ("NO_FACE_DETECTED")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode NoFaceDetected {
				get {
					if (NO_FACE_DETECTED_jfieldId == IntPtr.Zero)
						NO_FACE_DETECTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NO_FACE_DETECTED", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, NO_FACE_DETECTED_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for OCCLUSION_CHIN_CONTOUR. This and the other OCCLUSION getters follow the
			/// same pattern as DataHitLast.
			/// </summary>
			static IntPtr OCCLUSION_CHIN_CONTOUR_jfieldId;

			[global::Android.Runtime.Register ("OCCLUSION_CHIN_CONTOUR")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode OcclusionChinContour {
				get {
					if (OCCLUSION_CHIN_CONTOUR_jfieldId == IntPtr.Zero)
						OCCLUSION_CHIN_CONTOUR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OCCLUSION_CHIN_CONTOUR", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, OCCLUSION_CHIN_CONTOUR_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr OCCLUSION_LEFT_CONTOUR_jfieldId;

			[global::Android.Runtime.Register ("OCCLUSION_LEFT_CONTOUR")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode OcclusionLeftContour {
				get {
					if (OCCLUSION_LEFT_CONTOUR_jfieldId == IntPtr.Zero)
						OCCLUSION_LEFT_CONTOUR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OCCLUSION_LEFT_CONTOUR", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, OCCLUSION_LEFT_CONTOUR_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr OCCLUSION_LEFT_EYE_jfieldId;

			[global::Android.Runtime.Register ("OCCLUSION_LEFT_EYE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode OcclusionLeftEye {
				get {
					if (OCCLUSION_LEFT_EYE_jfieldId == IntPtr.Zero)
						OCCLUSION_LEFT_EYE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OCCLUSION_LEFT_EYE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, OCCLUSION_LEFT_EYE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr OCCLUSION_MOUTH_jfieldId;

			[global::Android.Runtime.Register ("OCCLUSION_MOUTH")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode OcclusionMouth {
				get {
					if (OCCLUSION_MOUTH_jfieldId == IntPtr.Zero)
						OCCLUSION_MOUTH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OCCLUSION_MOUTH", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, OCCLUSION_MOUTH_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr OCCLUSION_NOSE_jfieldId;

			[global::Android.Runtime.Register ("OCCLUSION_NOSE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode OcclusionNose {
				get {
					if (OCCLUSION_NOSE_jfieldId == IntPtr.Zero)
						OCCLUSION_NOSE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OCCLUSION_NOSE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, OCCLUSION_NOSE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr OCCLUSION_RIGHT_CONTOUR_jfieldId;

			[global::Android.Runtime.Register ("OCCLUSION_RIGHT_CONTOUR")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode OcclusionRightContour {
				get {
					if (OCCLUSION_RIGHT_CONTOUR_jfieldId == IntPtr.Zero)
						OCCLUSION_RIGHT_CONTOUR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OCCLUSION_RIGHT_CONTOUR", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, OCCLUSION_RIGHT_CONTOUR_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr OCCLUSION_RIGHT_EYE_jfieldId;

			[global::Android.Runtime.Register ("OCCLUSION_RIGHT_EYE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode OcclusionRightEye {
				get {
					if (OCCLUSION_RIGHT_EYE_jfieldId == IntPtr.Zero)
						OCCLUSION_RIGHT_EYE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OCCLUSION_RIGHT_EYE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, OCCLUSION_RIGHT_EYE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for OK, read the same way as every other ErrCode constant.
			/// </summary>
			static IntPtr OK_jfieldId;

			[global::Android.Runtime.Register ("OK")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode Ok {
				get {
					if (OK_jfieldId == IntPtr.Zero)
						OK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OK", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, OK_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for PITCH_OUT_OF_DOWN_MAX_RANGE.
			/// </summary>
			static IntPtr PITCH_OUT_OF_DOWN_MAX_RANGE_jfieldId;

			[global::Android.Runtime.Register ("PITCH_OUT_OF_DOWN_MAX_RANGE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode PitchOutOfDownMaxRange {
				get {
					if (PITCH_OUT_OF_DOWN_MAX_RANGE_jfieldId == IntPtr.Zero)
						PITCH_OUT_OF_DOWN_MAX_RANGE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "PITCH_OUT_OF_DOWN_MAX_RANGE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, PITCH_OUT_OF_DOWN_MAX_RANGE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr PITCH_OUT_OF_UP_MAX_RANGE_jfieldId;

			[global::Android.Runtime.Register ("PITCH_OUT_OF_UP_MAX_RANGE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode PitchOutOfUpMaxRange {
				get {
					if (PITCH_OUT_OF_UP_MAX_RANGE_jfieldId == IntPtr.Zero)
						PITCH_OUT_OF_UP_MAX_RANGE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "PITCH_OUT_OF_UP_MAX_RANGE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, PITCH_OUT_OF_UP_MAX_RANGE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for POOR_ILLUMINATION.
			/// </summary>
			static IntPtr POOR_ILLUMINATION_jfieldId;

			[global::Android.Runtime.Register ("POOR_ILLUMINATION")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode PoorIllumination {
				get {
					if (POOR_ILLUMINATION_jfieldId == IntPtr.Zero)
						POOR_ILLUMINATION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "POOR_ILLUMINATION", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, POOR_ILLUMINATION_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for UNKNOW_TYPE; the property keeps the Java spelling.
			/// </summary>
			static IntPtr UNKNOW_TYPE_jfieldId;

			[global::Android.Runtime.Register ("UNKNOW_TYPE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode UnknowType {
				get {
					if (UNKNOW_TYPE_jfieldId == IntPtr.Zero)
						UNKNOW_TYPE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "UNKNOW_TYPE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, UNKNOW_TYPE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID for YAW_OUT_OF_LEFT_MAX_RANGE.
			/// </summary>
			static IntPtr YAW_OUT_OF_LEFT_MAX_RANGE_jfieldId;

			[global::Android.Runtime.Register ("YAW_OUT_OF_LEFT_MAX_RANGE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode YawOutOfLeftMaxRange {
				get {
					if (YAW_OUT_OF_LEFT_MAX_RANGE_jfieldId == IntPtr.Zero)
						YAW_OUT_OF_LEFT_MAX_RANGE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "YAW_OUT_OF_LEFT_MAX_RANGE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, YAW_OUT_OF_LEFT_MAX_RANGE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr YAW_OUT_OF_RIGHT_MAX_RANGE_jfieldId;

			[global::Android.Runtime.Register ("YAW_OUT_OF_RIGHT_MAX_RANGE")]
			public static global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode YawOutOfRightMaxRange {
				get {
					if (YAW_OUT_OF_RIGHT_MAX_RANGE_jfieldId == IntPtr.Zero)
						YAW_OUT_OF_RIGHT_MAX_RANGE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "YAW_OUT_OF_RIGHT_MAX_RANGE", "Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.GetStaticObjectField (class_ref, YAW_OUT_OF_RIGHT_MAX_RANGE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Hides the outer class's fields, so the getters and static methods of ErrCode resolve
			/// against the ErrCode class. Without new, the field descriptors here would be looked
			/// up on FaceTracker and fail.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves and caches the ErrCode class in its own hiding field on first use.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/baidu/idl/facesdk/FaceTracker$ErrCode", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold class for the runtime's type checks; since ErrCode is sealed, it always
			/// matches.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ErrCode); }
			}

			/// <summary>
			/// Internal constructor used by the runtime to wrap ErrCode objects returned from Java.
			/// </summary>
			internal ErrCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Static method ID for ErrCode.valueOf, separate from the field of the same name in
			/// ActionType because each nested class declares its own.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker.ErrCode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;", "")]
			[global::System.Security.SecuritySafeCritical]
			public static unsafe global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
				// A temporary Java string is created for the name and always deleted in finally. A
				// name matching no constant makes Java's enum valueOf throw instead of returning a
				// value.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// Static call on the ErrCode class; the wrapper takes ownership of the
					// returned local reference.
					global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode __ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Static method ID for ErrCode.values.
			/// </summary>
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceTracker.ErrCode']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;", "")]
			[global::System.Security.SecuritySafeCritical]
			public static unsafe global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode[] Values ()
			{
				// Each call gets a fresh Java array of all ErrCode constants and converts it into
				// managed wrappers, releasing the array's local reference.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/baidu/idl/facesdk/FaceTracker$ErrCode;");
				return (global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Facesdk.FaceTracker.ErrCode));
			}

		}
	}
}
