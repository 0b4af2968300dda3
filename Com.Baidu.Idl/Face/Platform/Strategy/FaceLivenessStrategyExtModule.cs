/*
 * Exposes a Java liveness strategy object to .NET by forwarding each shown property and method to
 * the Java instance through JNI. Each member looks up its Java field or method ID on first use,
 * caches it in a static field, packs arguments into a JValue array and calls the Java object
 * behind Handle. Temporary local references made for arrays, lists and maps are released before
 * the member returns. The nested LivenessStatus type reads Java enum constants on demand, and
 * UILivenessResultRunnable lets Java call run() into managed code and managed code call back into
 * the Java run(). The class_ref and ThresholdClass/ThresholdType members supply each wrapper's
 * Java class to this machinery.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform.Strategy {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']"
	[global::Android.Runtime.Register ("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule", DoNotGenerateAcw=true)]
	public sealed class FaceLivenessStrategyExtModule : global::Com.Baidu.Idl.Face.Platform.Strategy.FaceStrategyModule, global::Com.Baidu.Idl.Face.Platform.ILivenessStrategy {
		/// <summary>
		/// Field ID for the Java mBase64ImageMap field. It is resolved on the first get or set and
		/// reused after that; IntPtr.Zero means it has not been looked up yet.
		/// </summary>
		static IntPtr id_mBase64ImageMap_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/field[@name='mBase64ImageMap']"
		[Register ("mBase64ImageMap")]
		protected unsafe global::System.Collections.IDictionary? MBase64ImageMap {
			get {
				if (id_mBase64ImageMap_jfieldId == IntPtr.Zero)
					id_mBase64ImageMap_jfieldId = JNIEnv.GetFieldID (class_ref, "mBase64ImageMap", "Ljava/util/HashMap;");
				// GetObjectField returns a new local reference, and TransferLocalRef hands it to
				// the JavaDictionary wrapper, so no separate DeleteLocalRef is needed on this
				// path.
				return global::Android.Runtime.JavaDictionary.FromJniHandle (JNIEnv.GetObjectField (Handle, id_mBase64ImageMap_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_mBase64ImageMap_jfieldId == IntPtr.Zero)
					id_mBase64ImageMap_jfieldId = JNIEnv.GetFieldID (class_ref, "mBase64ImageMap", "Ljava/util/HashMap;");
				// The managed dictionary becomes a local JNI reference for the call, and SetField
				// makes the Java field hold its own reference. The local one is deleted in finally
				// even if SetField throws, which keeps the JNI local reference table from filling
				// up across repeated sets.
				IntPtr local_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, id_mBase64ImageMap_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Field ID for mTipsMap, cached the same way as the base64 map ID. Both accessors follow
		/// one pattern: a lazy lookup, a read with TransferLocalRef, and a write through a
		/// temporary local reference.
		/// </summary>
		static IntPtr id_mTipsMap_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/field[@name='mTipsMap']"
		[Register ("mTipsMap")]
		protected unsafe global::System.Collections.IDictionary? MTipsMap {
			get {
				if (id_mTipsMap_jfieldId == IntPtr.Zero)
					id_mTipsMap_jfieldId = JNIEnv.GetFieldID (class_ref, "mTipsMap", "Ljava/util/HashMap;");
				return global::Android.Runtime.JavaDictionary.FromJniHandle (JNIEnv.GetObjectField (Handle, id_mTipsMap_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_mTipsMap_jfieldId == IntPtr.Zero)
					id_mTipsMap_jfieldId = JNIEnv.GetFieldID (class_ref, "mTipsMap", "Ljava/util/HashMap;");
				IntPtr local_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, id_mTipsMap_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached handle of the Java class, which FindClass fills through the ref argument on first
		/// use and returns afterwards. The new modifier hides the base wrapper's handle, so this
		/// type resolves its own Java class rather than the parent's.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule", ref java_class_handle);
			}
		}

		/// <summary>
		/// The binding base compares ThresholdType with the runtime type to choose between virtual
		/// and nonvirtual Java dispatch. It uses ThresholdClass as the class whose implementation
		/// is called directly; both point at this class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (FaceLivenessStrategyExtModule); }
		}

		/// <summary>
		/// Wraps an existing Java object handle. The transfer value says whether the wrapper takes
		/// over the passed reference or leaves it with the caller.
		/// </summary>
		internal FaceLivenessStrategyExtModule (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/constructor[@name='FaceLivenessStrategyExtModule' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.baidu.idl.facesdk.FaceTracker']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V", "")]
		public unsafe FaceLivenessStrategyExtModule (global::Android.Content.Context? p0, global::Com.Baidu.Idl.Facesdk.FaceTracker? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle here means the Java side already created this object and bound it
			// to the wrapper, so no second Java instance is constructed.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V";
			try {
				// The argument block lives on the stack only for the duration of the constructor
				// call, with one slot per parameter in the order of the JNI signature.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				if (GetType () != typeof (FaceLivenessStrategyExtModule)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), __id, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, __id, __args);
					return;
				}

				// Looks up the Java constructor taking a Context and a FaceTracker only once, then
				// reuses the method ID for later instances.
				if (id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V");
				// StartCreateInstance allocates the Java object, and SetHandle binds it to this
				// wrapper. This must happen before FinishCreateInstance, which receives Handle and
				// would otherwise get IntPtr.Zero.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_, __args);
			} finally {
			}
		}

		static IntPtr id_getBestFaceImage;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/method[@name='getBestFaceImage' and count(parameter)=0]"
		public unsafe string? BestFaceImage {
			[Register ("getBestFaceImage", "()Ljava/lang/String;", "GetGetBestFaceImageHandler")]
			get {
				// Calls the Java getBestFaceImage on every read of the property; only the method
				// ID is cached, not the returned string.
				if (id_getBestFaceImage == IntPtr.Zero)
					id_getBestFaceImage = JNIEnv.GetMethodID (class_ref, "getBestFaceImage", "()Ljava/lang/String;");

				// GetString turns the returned java.lang.String into a .NET string, and
				// TransferLocalRef lets it release the local reference that CallObjectMethod
				// produced.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getBestFaceImage), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_livenessStrategy_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/method[@name='livenessStrategy' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("livenessStrategy", "([B)V", "")]
		public unsafe void LivenessStrategy (byte[]? p0)
		{
			// Forwards a byte array to the Java livenessStrategy method, resolving the method ID
			// once.
			if (id_livenessStrategy_arrayB == IntPtr.Zero)
				id_livenessStrategy_arrayB = JNIEnv.GetMethodID (class_ref, "livenessStrategy", "([B)V");
			// NewArray creates a Java byte[] holding the managed bytes, because a JNI call cannot
			// take a managed array directly.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_livenessStrategy_arrayB, __args);
			} finally {
				// Java-side writes to the array are copied back into p0 so the caller sees them.
				// For example, if Java overwrites the second byte of a 4-byte buffer, p0[1] holds
				// the new value after the call. Copy-back and release happen only when p0 is
				// non-null.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		static IntPtr id_processStrategy_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/method[@name='processStrategy' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("processStrategy", "([B)V", "")]
		protected override unsafe void ProcessStrategy (byte[]? p0)
		{
			// Overrides the base module's ProcessStrategy but still forwards to the Java
			// processStrategy with a virtual JNI call. It uses the same steps as LivenessStrategy:
			// copy the bytes in, call, copy back, release.
			if (id_processStrategy_arrayB == IntPtr.Zero)
				id_processStrategy_arrayB = JNIEnv.GetMethodID (class_ref, "processStrategy", "([B)V");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_processStrategy_arrayB, __args);
			} finally {
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		static IntPtr id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/method[@name='setConfigValue' and count(parameter)=1 and parameter[1][@type='com.baidu.idl.face.platform.FaceConfig']]"
		[Register ("setConfigValue", "(Lcom/baidu/idl/face/platform/FaceConfig;)V", "")]
		public unsafe void SetConfigValue (global::Com.Baidu.Idl.Face.Platform.FaceConfig? p0)
		{
			if (id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_ == IntPtr.Zero)
				id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_ = JNIEnv.GetMethodID (class_ref, "setConfigValue", "(Lcom/baidu/idl/face/platform/FaceConfig;)V");
			// The FaceConfig wrapper is passed by its JNI handle, so no local reference is created
			// here and nothing has to be released afterward.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_, __args);
		}

		/// <summary>
		/// The argument order in __args must match the JNI signature string exactly: the list, the
		/// two Rect values, then the callback. Swapping any of them makes Java read an argument as
		/// the wrong type.
		/// </summary>
		static IntPtr id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/method[@name='setLivenessStrategyConfig' and count(parameter)=4 and parameter[1][@type='java.util.List&lt;com.baidu.idl.face.platform.LivenessTypeEnum&gt;'] and parameter[2][@type='android.graphics.Rect'] and parameter[3][@type='android.graphics.Rect'] and parameter[4][@type='com.baidu.idl.face.platform.ILivenessStrategyCallback']]"
		[Register ("setLivenessStrategyConfig", "(Ljava/util/List;Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/ILivenessStrategyCallback;)V", "")]
		public unsafe void SetLivenessStrategyConfig (global::System.Collections.Generic.IList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum>? p0, global::Android.Graphics.Rect? p1, global::Android.Graphics.Rect? p2, global::Com.Baidu.Idl.Face.Platform.ILivenessStrategyCallback? p3)
		{
			if (id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_ == IntPtr.Zero)
				id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_ = JNIEnv.GetMethodID (class_ref, "setLivenessStrategyConfig", "(Ljava/util/List;Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/ILivenessStrategyCallback;)V");
			// The managed list is converted into a local java.util.List reference of the enum
			// values. That reference is deleted in finally whether the call returns or throws.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum>.ToLocalJniHandle (p0);
			try {
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (native_p0);
				// The Rect and callback arguments are already Java-backed wrappers, so their
				// handles go in directly without creating or deleting local references.
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				JNIEnv.CallVoidMethod  (Handle, id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_setLivenessStrategySoundEnable_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/method[@name='setLivenessStrategySoundEnable' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setLivenessStrategySoundEnable", "(Z)V", "")]
		public unsafe void SetLivenessStrategySoundEnable (bool p0)
		{
			// The bool goes to Java as a JNI jboolean through JValue, with the method ID cached
			// like the others.
			if (id_setLivenessStrategySoundEnable_Z == IntPtr.Zero)
				id_setLivenessStrategySoundEnable_Z = JNIEnv.GetMethodID (class_ref, "setLivenessStrategySoundEnable", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_setLivenessStrategySoundEnable_Z, __args);
		}

		static IntPtr id_setPreviewDegree_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule']/method[@name='setPreviewDegree' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setPreviewDegree", "(I)V", "")]
		public unsafe void SetPreviewDegree (int p0)
		{
			// No range check is done here: a value such as 90 or 270, or any other int, is passed
			// to Java unchanged as a jint.
			if (id_setPreviewDegree_I == IntPtr.Zero)
				id_setPreviewDegree_I = JNIEnv.GetMethodID (class_ref, "setPreviewDegree", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_setPreviewDegree_I, __args);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule$LivenessStatus']"
		[Register ("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule$LivenessStatus", DoNotGenerateAcw=true)]
		public sealed class LivenessStatus : global::Java.Lang.Enum {
			/// <summary>
			/// Each enum constant is read from its static Java field on every access. Only the
			/// field ID is cached after the first lookup.
			/// </summary>
			static IntPtr id_LivenessOK_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule$LivenessStatus']/field[@name='LivenessOK']"
			[Register ("LivenessOK")]
			public static unsafe global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.LivenessStatus? LivenessOK {
				get {
					if (id_LivenessOK_jfieldId == IntPtr.Zero)
						id_LivenessOK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LivenessOK", "Lcom/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule$LivenessStatus;");
					// GetStaticObjectField returns a local reference, which GetObject takes over
					// through TransferLocalRef and exposes as this nested enum wrapper type.
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.LivenessStatus> (JNIEnv.GetStaticObjectField (class_ref, id_LivenessOK_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr id_LivenessOKTips_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule$LivenessStatus']/field[@name='LivenessOKTips']"
			[Register ("LivenessOKTips")]
			public static unsafe global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.LivenessStatus? LivenessOKTips {
				get {
					if (id_LivenessOKTips_jfieldId == IntPtr.Zero)
						id_LivenessOKTips_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LivenessOKTips", "Lcom/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule$LivenessStatus;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.LivenessStatus> (JNIEnv.GetStaticObjectField (class_ref, id_LivenessOKTips_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr id_LivenessReady_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule$LivenessStatus']/field[@name='LivenessReady']"
			[Register ("LivenessReady")]
			public static unsafe global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.LivenessStatus? LivenessReady {
				get {
					if (id_LivenessReady_jfieldId == IntPtr.Zero)
						id_LivenessReady_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LivenessReady", "Lcom/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule$LivenessStatus;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.LivenessStatus> (JNIEnv.GetStaticObjectField (class_ref, id_LivenessReady_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr id_LivenessTips_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule$LivenessStatus']/field[@name='LivenessTips']"
			[Register ("LivenessTips")]
			public static unsafe global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.LivenessStatus? LivenessTips {
				get {
					if (id_LivenessTips_jfieldId == IntPtr.Zero)
						id_LivenessTips_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LivenessTips", "Lcom/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule$LivenessStatus;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.LivenessStatus> (JNIEnv.GetStaticObjectField (class_ref, id_LivenessTips_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Resolves the nested Java class by its JNI name, which uses the $ separator between
			/// outer and inner class names.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule$LivenessStatus", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (LivenessStatus); }
			}

			/// <summary>
			/// Wraps enum constants that Java hands back. No public constructor is offered, since
			/// Java enum instances cannot be created from outside the enum.
			/// </summary>
			internal LivenessStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule$UILivenessResultRunnable']"
		[Register ("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule$UILivenessResultRunnable", DoNotGenerateAcw=true)]
		public class UILivenessResultRunnable : global::Java.Lang.Object, global::Java.Lang.IRunnable {
			/// <summary>
			/// Cached handle of the nested runnable's Java class, resolved by its $-separated JNI
			/// name the same way as the other wrappers.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule$UILivenessResultRunnable", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (UILivenessResultRunnable); }
			}

			/// <summary>
			/// Lets the runtime and managed subclasses wrap an existing Java runnable handle
			/// without constructing a new Java object.
			/// </summary>
			protected UILivenessResultRunnable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceLivenessStrategyExtModule$UILivenessResultRunnable']/constructor[@name='FaceLivenessStrategyExtModule.UILivenessResultRunnable' and count(parameter)=2 and parameter[1][@type='com.baidu.idl.face.platform.strategy.FaceLivenessStrategyExtModule'] and parameter[2][@type='com.baidu.idl.face.platform.model.FaceModel']]"
			[Register (".ctor", "(Lcom/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V", "")]
			public unsafe UILivenessResultRunnable (global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule? __self, global::Com.Baidu.Idl.Face.Platform.Model.FaceModel? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same early return as the outer constructor: a handle that is already set means
				// the Java side created the object first.
				if (Handle != IntPtr.Zero)
					return;

				const string __id = "(Lcom/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V";
				try {
					// __self is the enclosing module instance, passed as the first constructor
					// argument in the position the JNI signature declares for it.
					JValue* __args = stackalloc JValue [2];
					__args [0] = new JValue (__self);
					__args [1] = new JValue (p1);
					// For a managed subclass, the Java peer is created from the subclass type. The
					// signature then names the enclosing type by the JNI name of
					// GetType().DeclaringType, so this path assumes the subclass is itself
					// declared inside a type. For example, a subclass nested in a type whose JNI
					// name is a/B yields a signature that starts "(La/B;".
					if (GetType () != typeof (UILivenessResultRunnable)) {
						SetHandle (
								global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType!) + ";Lcom/baidu/idl/face/platform/model/FaceModel;)V", __args),
								JniHandleOwnership.TransferLocalRef);
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType!) + ";Lcom/baidu/idl/face/platform/model/FaceModel;)V", __args);
						return;
					}

					// Exact-type path: the constructor ID is looked up against this class once and
					// then reused.
					if (id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_ == IntPtr.Zero)
						id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/baidu/idl/face/platform/strategy/FaceLivenessStrategyExtModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V");
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_, __args);
				} finally {
				}
			}

#pragma warning disable 0169
			/// <summary>
			/// Holds the delegate through which Java calls to run() enter managed code. Keeping it
			/// in a static field means it is created once and stays reachable for as long as Java
			/// may call it.
			/// </summary>
			static Delegate? cb_run;
#pragma warning restore 0169
			static IntPtr id_run;

			/// <summary>
			/// This is the handler named in the Register attribute on Run. The cast fixes the
			/// delegate's two parameters as the JNI environment pointer and the Java object whose
			/// run() was invoked.
			/// </summary>
			static Delegate GetRunHandler ()
			{
				if (cb_run == null)
					cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
				return cb_run;
			}

			/// <summary>
			/// Entry point when Java invokes run() on an object backed by a managed wrapper;
			/// native__this is the Java object being run.
			/// </summary>
			static void n_Run (IntPtr jnienv, IntPtr native__this)
			{
				// DoNotTransfer is used because the reference belongs to the Java caller. Calling
				// the virtual Run on the returned wrapper lets a managed override execute.
				global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.UILivenessResultRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyExtModule.UILivenessResultRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.Run ();
			}

			[global::Android.Runtime.Register ("run", "()V", "GetRunHandler")]
			public virtual unsafe void Run ()
			{
				if (id_run == IntPtr.Zero)
					id_run = JNIEnv.GetMethodID (class_ref, "run", "()V");
				// When the object is exactly this type, a normal virtual Java call is made. A
				// managed subclass gets a nonvirtual call to this class's Java run() instead, so
				// an override that calls base.Run reaches the Java code rather than dispatching
				// back into itself and recursing. That branch looks up the method ID on every call
				// instead of using id_run.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_run);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "run", "()V"));
			}
		}
	}
}
