/*
 * Wraps a Java face model object for managed code through JNI. It carries a face status, a frame
 * time, an ARGB pixel array and an array of FaceExtInfo entries. Each member looks up a Java
 * method ID on first use, caches it in a static field, and invokes it on the wrapped handle. Calls
 * dispatch virtually when the instance is exactly FaceModel, and nonvirtually against the Java
 * class when it is a managed subclass. In the other direction, the static n_ callbacks let Java
 * reach managed overrides: each finds the managed peer for the Java handle and forwards to the
 * virtual member, copying arrays between the Java and managed sides.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform.Model {
	[global::Android.Runtime.Register ("com/baidu/idl/face/platform/model/FaceModel", DoNotGenerateAcw=true)]
	public class FaceModel : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI class reference shared by every instance; it stays zero until class_ref is
		/// first read.
		/// </summary>
		internal new static nint java_class_handle;
		internal static nint class_ref {
			get {
				// FindClass takes the field by ref, so the class lookup happens once and later
				// reads return the stored reference.
				return JNIEnv.FindClass ("com/baidu/idl/face/platform/model/FaceModel", ref java_class_handle);
			}
		}

		/// <summary>
		/// Each member compares GetType() with ThresholdType to choose between a virtual call
		/// through Handle and a nonvirtual call against this class.
		/// </summary>
		protected override nint ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (FaceModel); }
		}

		/// <summary>
		/// Wraps a Java object that already exists rather than creating one; transfer tells the
		/// base class whether this wrapper takes over the reference it is given.
		/// </summary>
		protected FaceModel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceModel']/constructor[@name='FaceModel' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public FaceModel () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle may already be set when the managed peer is being built for a Java object
			// that already exists; creating a second Java instance there would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java instance is created from the subclass's own Java
			// type, so Java calls to overridden methods can reach the managed overrides. The
			// cached id_ctor of this class is not used on this path.
			if (GetType () != typeof (FaceModel)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}
			// The no-argument constructor ID is resolved once and reused by every later direct
			// construction.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// TransferLocalRef hands the local reference from StartCreateInstance to this object,
			// which then keeps it as its handle.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Holds the callback delegate once it has been created, so every registration reuses the
		/// same instance.
		/// </summary>
		static Delegate cb_getFaceModuleState;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on the getter names this method, and it is used to obtain the
		/// native callback. The delegate is created on first request and reused after that.
		/// </summary>
		static Delegate GetGetFaceModuleStateHandler ()
		{
			if (cb_getFaceModuleState == null)
				cb_getFaceModuleState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFaceModuleState);
			return cb_getFaceModuleState;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling Object.ToString() which may be trimmed")]
		static IntPtr n_GetFaceModuleState (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the Java caller still owns native__this; the peer
			// lookup only borrows it.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The status comes from the virtual property, so a managed override supplies the
			// value, and Java receives a local reference to the returned object.
			return JNIEnv.ToLocalJniHandle (__this.FaceModuleState);
		}
#pragma warning restore 0169

		static Delegate cb_setFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_;
#pragma warning disable 0169
		static Delegate GetSetFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_Handler ()
		{
			if (cb_setFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_ == null)
				cb_setFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_);
			return cb_setFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling Object.ToString() which may be trimmed")]
		static void n_SetFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The argument reference also belongs to the Java caller, so it is wrapped without
			// taking ownership.
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.FaceModuleState = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getFaceModuleState;
		static IntPtr id_setFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceModel']/method[@name='getFaceModuleState' and count(parameter)=0]"
		public virtual unsafe global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum FaceModuleState {
			[Register ("getFaceModuleState", "()Lcom/baidu/idl/face/platform/FaceStatusEnum;", "GetGetFaceModuleStateHandler")]
			get {
				// The ID is resolved against class_ref, not the runtime type, so it always names
				// this class's getFaceModuleState.
				if (id_getFaceModuleState == IntPtr.Zero)
					id_getFaceModuleState = JNIEnv.GetMethodID (class_ref, "getFaceModuleState", "()Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				// On the subclass branch the method ID is looked up on every call, because only
				// the exact-type ID is cached. The nonvirtual call keeps a managed override that
				// calls base from being routed back into itself.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum>(JNIEnv.CallObjectMethod (Handle, id_getFaceModuleState), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum>(JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFaceModuleState", "()Lcom/baidu/idl/face/platform/FaceStatusEnum;")), JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setFaceModuleState", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)V", "GetSetFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_Handler")]
			set {
				if (id_setFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_ == IntPtr.Zero)
					id_setFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_ = JNIEnv.GetMethodID (class_ref, "setFaceModuleState", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)V");
				// A one-element argument block on the stack carries the single parameter to the
				// JNI call.
				JValue* __args = stackalloc JValue [1];
				// The JValue carries the Java handle of the status object passed in.
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setFaceModuleState_Lcom_baidu_idl_face_platform_FaceStatusEnum_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFaceModuleState", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)V"), __args);
			}
		}

		static Delegate cb_getFrameTime;
#pragma warning disable 0169
		static Delegate GetGetFrameTimeHandler ()
		{
			if (cb_getFrameTime == null)
				cb_getFrameTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetFrameTime);
			return cb_getFrameTime;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling Object.ToString() which may be trimmed")]
		static long n_GetFrameTime (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java long maps straight to the C# long, with no conversion in either direction.
			return __this.FrameTime;
		}
#pragma warning restore 0169

		static Delegate cb_setFrameTime_J;
#pragma warning disable 0169
		static Delegate GetSetFrameTime_JHandler ()
		{
			if (cb_setFrameTime_J == null)
				cb_setFrameTime_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetFrameTime_J);
			return cb_setFrameTime_J;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling Object.ToString() which may be trimmed")]
		static void n_SetFrameTime_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FrameTime = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getFrameTime;
		static IntPtr id_setFrameTime_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceModel']/method[@name='getFrameTime' and count(parameter)=0]"
		public virtual unsafe long FrameTime {
			[Register ("getFrameTime", "()J", "GetGetFrameTimeHandler")]
			get {
				// The getter and the setter of FrameTime each cache their own ID, so either can be
				// used first.
				if (id_getFrameTime == IntPtr.Zero)
					id_getFrameTime = JNIEnv.GetMethodID (class_ref, "getFrameTime", "()J");
				if (GetType () == ThresholdType)
					return JNIEnv.CallLongMethod (Handle, id_getFrameTime);
				else
					return JNIEnv.CallNonvirtualLongMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFrameTime", "()J"));
			}
			[Register ("setFrameTime", "(J)V", "GetSetFrameTime_JHandler")]
			set {
				if (id_setFrameTime_J == IntPtr.Zero)
					id_setFrameTime_J = JNIEnv.GetMethodID (class_ref, "setFrameTime", "(J)V");
				// The long value is placed directly into the argument block, with no Java object
				// involved.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setFrameTime_J, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFrameTime", "(J)V"), __args);
			}
		}

		static Delegate cb_getArgbImage;
#pragma warning disable 0169
		static Delegate GetGetArgbImageHandler ()
		{
			if (cb_getArgbImage == null)
				cb_getArgbImage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetArgbImage);
			return cb_getArgbImage;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling Object.ToString() which may be trimmed")]
		static IntPtr n_GetArgbImage (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewArray copies the managed int[] into a fresh Java array, so Java receives a copy,
			// not a view of the managed array.
			return JNIEnv.NewArray (__this.GetArgbImage ());
		}
#pragma warning restore 0169

		static IntPtr id_getArgbImage;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceModel']/method[@name='getArgbImage' and count(parameter)=0]"
		[Register ("getArgbImage", "()[I", "GetGetArgbImageHandler")]
		public virtual unsafe int[] GetArgbImage ()
		{
			if (id_getArgbImage == IntPtr.Zero)
				id_getArgbImage = JNIEnv.GetMethodID (class_ref, "getArgbImage", "()[I");
			// GetArray copies the returned Java array into a new managed int[] and, through
			// TransferLocalRef, releases the local reference afterwards. Changing the returned
			// array therefore does not change the Java object's data.
			if (GetType () == ThresholdType)
				return (int[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getArgbImage), JniHandleOwnership.TransferLocalRef, typeof (int));
			else
				return (int[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getArgbImage", "()[I")), JniHandleOwnership.TransferLocalRef, typeof (int));
		}

		static Delegate cb_getFaceInfos;
#pragma warning disable 0169
		static Delegate GetGetFaceInfosHandler ()
		{
			if (cb_getFaceInfos == null)
				cb_getFaceInfos = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFaceInfos);
			return cb_getFaceInfos;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling Object.ToString() which may be trimmed")]
		static IntPtr n_GetFaceInfos (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The elements are passed back as their Java handles inside a newly built Java array.
			return JNIEnv.NewArray (__this.GetFaceInfos ());
		}
#pragma warning restore 0169

		static IntPtr id_getFaceInfos;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceModel']/method[@name='getFaceInfos' and count(parameter)=0]"
		[Register ("getFaceInfos", "()[Lcom/baidu/idl/face/platform/model/FaceExtInfo;", "GetGetFaceInfosHandler")]
		public virtual unsafe global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo[] GetFaceInfos ()
		{
			if (id_getFaceInfos == IntPtr.Zero)
				id_getFaceInfos = JNIEnv.GetMethodID (class_ref, "getFaceInfos", "()[Lcom/baidu/idl/face/platform/model/FaceExtInfo;");
			// Each Java element is surfaced as a FaceExtInfo managed peer inside a newly allocated
			// managed array.
			if (GetType () == ThresholdType)
				return (global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getFaceInfos), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo));
			else
				return (global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFaceInfos", "()[Lcom/baidu/idl/face/platform/model/FaceExtInfo;")), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo));
		}

		static Delegate cb_setArgbImage_arrayI;
#pragma warning disable 0169
		static Delegate GetSetArgbImage_arrayIHandler ()
		{
			if (cb_setArgbImage_arrayI == null)
				cb_setArgbImage_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetArgbImage_arrayI);
			return cb_setArgbImage_arrayI;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling Object.ToString() which may be trimmed")]
		static void n_SetArgbImage_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java array is copied into a managed array before the virtual SetArgbImage runs,
			// so the override works on a managed copy.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.SetArgbImage (p0);
			// Edits the override makes are copied back into the caller's Java array. For example,
			// if Java passes {1,2} and the override sets p0[0]=5, the Java array ends as {5,2}.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		static IntPtr id_setArgbImage_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceModel']/method[@name='setArgbImage' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("setArgbImage", "([I)V", "GetSetArgbImage_arrayIHandler")]
		public virtual unsafe void SetArgbImage (int[]? p0)
		{
			if (id_setArgbImage_arrayI == IntPtr.Zero)
				id_setArgbImage_arrayI = JNIEnv.GetMethodID (class_ref, "setArgbImage", "([I)V");
			// The managed pixels are copied into a new Java int[] that exists only for the
			// duration of this call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setArgbImage_arrayI, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setArgbImage", "([I)V"), __args);
			} finally {
				// A null p0 leaves nothing to copy back, so the block is skipped; the finally
				// still runs when the Java call throws.
				if (p0 != null) {
					// Changes the Java method made to its argument array are copied into p0 before
					// the temporary Java array's local reference is deleted. The copy has to
					// happen first, because the array cannot be read once the reference is gone.
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		static Delegate cb_setFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_;
#pragma warning disable 0169
		static Delegate GetSetFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_Handler ()
		{
			if (cb_setFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_ == null)
				cb_setFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_);
			return cb_setFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling Object.ToString() which may be trimmed")]
		static void n_SetFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each Java element becomes a FaceExtInfo peer in a managed array, which is then
			// passed to the possibly overridden SetFaceInfos.
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo[] p0 = (global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo));
			__this.SetFaceInfos (p0);
			// Element replacements made by the override are written back into the Java caller's
			// array.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		static IntPtr id_setFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceModel']/method[@name='setFaceInfos' and count(parameter)=1 and parameter[1][@type='com.baidu.idl.face.platform.model.FaceExtInfo[]']]"
		[Register ("setFaceInfos", "([Lcom/baidu/idl/face/platform/model/FaceExtInfo;)V", "GetSetFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_Handler")]
		public virtual unsafe void SetFaceInfos (global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo[]? p0)
		{
			if (id_setFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_ == IntPtr.Zero)
				id_setFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_ = JNIEnv.GetMethodID (class_ref, "setFaceInfos", "([Lcom/baidu/idl/face/platform/model/FaceExtInfo;)V");
			// A temporary Java array holding the handles of the managed elements is built for the
			// call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setFaceInfos_arrayLcom_baidu_idl_face_platform_model_FaceExtInfo_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFaceInfos", "([Lcom/baidu/idl/face/platform/model/FaceExtInfo;)V"), __args);
			} finally {
				if (p0 != null) {
					// After the call, elements the Java side stored into the temporary array are
					// copied into p0. Its local reference is then released.
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

	}
}
