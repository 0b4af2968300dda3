/*
 * Exposes the fields of a Java face-sleepiness result object to C# through JNI. These are eye and
 * mouth open/close probabilities, blur, illumination, head pose, landmarks and occlusions. Each
 * property looks up its Java field ID on first get or set, caches it in a static, and then reads
 * or writes through the instance's Handle. Array properties cross the boundary as JNI arrays, and
 * the setters release their temporary local references afterwards. The eleven-argument constructor
 * creates the Java peer in one of two ways: through the runtime type for managed subclasses, or
 * through a cached constructor method ID for this exact class.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Facesdk {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']"
	[global::Android.Runtime.Register ("com/baidu/idl/facesdk/FaceSleepnessInfo", DoNotGenerateAcw=true)]
	public class FaceSleepnessInfo : global::Java.Lang.Object {

		/// <summary>
		/// Cached JNI method ID for the Java constructor with signature (FFFFFFFF[I[F[F)V; it stays
		/// zero until the first direct construction of a FaceSleepnessInfo.
		/// </summary>
		static IntPtr id_ctor_FFFFFFFFarrayIarrayFarrayF;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='bluriness']"
		[Register ("bluriness")]
		public float Bluriness {
			get {
				// A zero ID means the field has not been resolved yet; "F" is the JNI type
				// signature for a Java float field.
				if (id_bluriness_jfieldId == IntPtr.Zero)
					id_bluriness_jfieldId = JNIEnv.GetFieldID (class_ref, "bluriness", "F");
				// Reads the float straight from the Java object on every call, so the value is
				// never held on the managed side.
				return JNIEnv.GetFloatField (Handle, id_bluriness_jfieldId);
			}
			set {
				if (id_bluriness_jfieldId == IntPtr.Zero)
					id_bluriness_jfieldId = JNIEnv.GetFieldID (class_ref, "bluriness", "F");
				// Writes directly into the Java field, so any Java code holding the same object
				// sees the new value.
				JNIEnv.SetField (Handle, id_bluriness_jfieldId, value);
			}
		}

		/// <summary>
		/// Field IDs belong to the class rather than to an object, so one static cache serves every
		/// instance.
		/// </summary>
		static IntPtr id_bluriness_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='headPose']"
		[Register ("headPose")]
		public global::System.Collections.Generic.IList<float> HeadPose {
			get {
				if (id_headPose_jfieldId == IntPtr.Zero)
					id_headPose_jfieldId = JNIEnv.GetFieldID (class_ref, "headPose", "[F");
				// TransferLocalRef hands the local reference returned by GetObjectField to the
				// wrapper, which then becomes responsible for releasing it.
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (JNIEnv.GetObjectField (Handle, id_headPose_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_headPose_jfieldId == IntPtr.Zero)
					id_headPose_jfieldId = JNIEnv.GetFieldID (class_ref, "headPose", "[F");
				// Builds a Java float array from the managed list, held as a local reference.
				IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, id_headPose_jfieldId, native_value);
				} finally {
					// Runs in finally so the local reference is released even if SetField throws;
					// the Java field keeps its own reference to the stored array.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static IntPtr id_headPose_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='illum']"
		[Register ("illum")]
		public float Illum {
			get {
				if (id_illum_jfieldId == IntPtr.Zero)
					id_illum_jfieldId = JNIEnv.GetFieldID (class_ref, "illum", "F");
				// Same lazy-lookup-then-read pattern as Bluriness, applied to the illum field.
				return JNIEnv.GetFloatField (Handle, id_illum_jfieldId);
			}
			set {
				if (id_illum_jfieldId == IntPtr.Zero)
					id_illum_jfieldId = JNIEnv.GetFieldID (class_ref, "illum", "F");
				JNIEnv.SetField (Handle, id_illum_jfieldId, value);
			}
		}

		static IntPtr id_illum_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='landmarks']"
		[Register ("landmarks")]
		public global::System.Collections.Generic.IList<int> Landmarks {
			get {
				if (id_landmarks_jfieldId == IntPtr.Zero)
					id_landmarks_jfieldId = JNIEnv.GetFieldID (class_ref, "landmarks", "[I");
				return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, id_landmarks_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_landmarks_jfieldId == IntPtr.Zero)
					id_landmarks_jfieldId = JNIEnv.GetFieldID (class_ref, "landmarks", "[I");
				// Converts the managed int list to a Java int array held as a local reference.
				IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, id_landmarks_jfieldId, native_value);
				} finally {
					// Frees the temporary local reference regardless of whether the store
					// succeeded.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static IntPtr id_landmarks_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='left_eye_close_prob']"
		[Register ("left_eye_close_prob")]
		public float LeftEyeCloseProb {
			get {
				if (id_left_eye_close_prob_jfieldId == IntPtr.Zero)
					id_left_eye_close_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "left_eye_close_prob", "F");
				// Each probability getter reads its own float field independently; two calls may
				// observe values written in between.
				return JNIEnv.GetFloatField (Handle, id_left_eye_close_prob_jfieldId);
			}
			set {
				if (id_left_eye_close_prob_jfieldId == IntPtr.Zero)
					id_left_eye_close_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "left_eye_close_prob", "F");
				JNIEnv.SetField (Handle, id_left_eye_close_prob_jfieldId, value);
			}
		}

		static IntPtr id_left_eye_close_prob_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='left_eye_open_prob']"
		[Register ("left_eye_open_prob")]
		public float LeftEyeOpenProb {
			get {
				if (id_left_eye_open_prob_jfieldId == IntPtr.Zero)
					id_left_eye_open_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "left_eye_open_prob", "F");
				return JNIEnv.GetFloatField (Handle, id_left_eye_open_prob_jfieldId);
			}
			set {
				if (id_left_eye_open_prob_jfieldId == IntPtr.Zero)
					id_left_eye_open_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "left_eye_open_prob", "F");
				JNIEnv.SetField (Handle, id_left_eye_open_prob_jfieldId, value);
			}
		}

		static IntPtr id_left_eye_open_prob_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='mouth_close_prob']"
		[Register ("mouth_close_prob")]
		public float MouthCloseProb {
			get {
				if (id_mouth_close_prob_jfieldId == IntPtr.Zero)
					id_mouth_close_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "mouth_close_prob", "F");
				return JNIEnv.GetFloatField (Handle, id_mouth_close_prob_jfieldId);
			}
			set {
				if (id_mouth_close_prob_jfieldId == IntPtr.Zero)
					id_mouth_close_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "mouth_close_prob", "F");
				JNIEnv.SetField (Handle, id_mouth_close_prob_jfieldId, value);
			}
		}

		static IntPtr id_mouth_close_prob_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='mouth_open_prob']"
		[Register ("mouth_open_prob")]
		public float MouthOpenProb {
			get {
				if (id_mouth_open_prob_jfieldId == IntPtr.Zero)
					id_mouth_open_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "mouth_open_prob", "F");
				return JNIEnv.GetFloatField (Handle, id_mouth_open_prob_jfieldId);
			}
			set {
				if (id_mouth_open_prob_jfieldId == IntPtr.Zero)
					id_mouth_open_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "mouth_open_prob", "F");
				JNIEnv.SetField (Handle, id_mouth_open_prob_jfieldId, value);
			}
		}

		static IntPtr id_mouth_open_prob_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='occlusions']"
		[Register ("occlusions")]
		public global::System.Collections.Generic.IList<float> Occlusions {
			get {
				if (id_occlusions_jfieldId == IntPtr.Zero)
					id_occlusions_jfieldId = JNIEnv.GetFieldID (class_ref, "occlusions", "[F");
				// The occlusions field is read like headPose: a float array whose local reference
				// is owned by the returned wrapper.
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (JNIEnv.GetObjectField (Handle, id_occlusions_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_occlusions_jfieldId == IntPtr.Zero)
					id_occlusions_jfieldId = JNIEnv.GetFieldID (class_ref, "occlusions", "[F");
				IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, id_occlusions_jfieldId, native_value);
				} finally {
					// Local reference cleanup mirrors the other array setters.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static IntPtr id_occlusions_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='right_eye_close_prob']"
		[Register ("right_eye_close_prob")]
		public float RightEyeCloseProb {
			get {
				if (id_right_eye_close_prob_jfieldId == IntPtr.Zero)
					id_right_eye_close_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "right_eye_close_prob", "F");
				return JNIEnv.GetFloatField (Handle, id_right_eye_close_prob_jfieldId);
			}
			set {
				if (id_right_eye_close_prob_jfieldId == IntPtr.Zero)
					id_right_eye_close_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "right_eye_close_prob", "F");
				JNIEnv.SetField (Handle, id_right_eye_close_prob_jfieldId, value);
			}
		}

		static IntPtr id_right_eye_close_prob_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/field[@name='right_eye_open_prob']"
		[Register ("right_eye_open_prob")]
		public float RightEyeOpenProb {
			get {
				if (id_right_eye_open_prob_jfieldId == IntPtr.Zero)
					id_right_eye_open_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "right_eye_open_prob", "F");
				return JNIEnv.GetFloatField (Handle, id_right_eye_open_prob_jfieldId);
			}
			set {
				if (id_right_eye_open_prob_jfieldId == IntPtr.Zero)
					id_right_eye_open_prob_jfieldId = JNIEnv.GetFieldID (class_ref, "right_eye_open_prob", "F");
				JNIEnv.SetField (Handle, id_right_eye_open_prob_jfieldId, value);
			}
		}

		static IntPtr id_right_eye_open_prob_jfieldId;

		/// <summary>
		/// Resolves the Java class by name, caching the handle in java_class_handle through the ref
		/// argument so later field and method lookups reuse it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/baidu/idl/facesdk/FaceSleepnessInfo", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class and managed type this binding
		/// represents.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (FaceSleepnessInfo); }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer states whether this object takes over the
		/// reference or leaves it with the caller.
		/// </summary>
		protected FaceSleepnessInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Backing store for class_ref, filled in by JNIEnv.FindClass on first use.
		/// </summary>
		internal static IntPtr java_class_handle;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceSleepnessInfo']/constructor[@name='FaceSleepnessInfo' and count(parameter)=11 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float'] and parameter[4][@type='float'] and parameter[5][@type='float'] and parameter[6][@type='float'] and parameter[7][@type='float'] and parameter[8][@type='float'] and parameter[9][@type='int[]'] and parameter[10][@type='float[]'] and parameter[11][@type='float[]']]"
		[Register (".ctor", "(FFFFFFFF[I[F[F)V", "")]
		public unsafe FaceSleepnessInfo (float p0, float p1, float p2, float p3, float p4, float p5, float p6, float p7, int[] p8, float[] p9, float[] p10) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a Handle is already set, the Java peer exists and no new Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// Copies each managed array into a new Java array; the three local references are
			// released in the finally block.
			IntPtr native_p8 = JNIEnv.NewArray (p8);
			IntPtr native_p9 = JNIEnv.NewArray (p9);
			IntPtr native_p10 = JNIEnv.NewArray (p10);
			try {
				// Argument order must match the signature exactly: the eight floats p0 to p7, then
				// the int array, then the two float arrays.
				JValue* __args = stackalloc JValue [11];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				__args [5] = new JValue (p5);
				__args [6] = new JValue (p6);
				__args [7] = new JValue (p7);
				__args [8] = new JValue (native_p8);
				__args [9] = new JValue (native_p9);
				__args [10] = new JValue (native_p10);
				// A managed subclass needs its own Java peer class instantiated, so the runtime
				// type and the signature string are used instead of the cached constructor ID.
				if (GetType () != typeof (FaceSleepnessInfo)) {
					// TransferLocalRef lets the object take ownership of the newly created local
					// reference.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(FFFFFFFF[I[F[F)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// Running the Java constructor after SetHandle means the Handle is already set
					// while the constructor runs.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(FFFFFFFF[I[F[F)V", __args);
					return;
				}

				// The direct path looks up and caches the constructor ID once, then reuses it for
				// later instances.
				if (id_ctor_FFFFFFFFarrayIarrayFarrayF == IntPtr.Zero)
					id_ctor_FFFFFFFFarrayIarrayFarrayF = JNIEnv.GetMethodID (class_ref, "<init>", "(FFFFFFFF[I[F[F)V");
				// StartCreateInstance allocates the Java object and FinishCreateInstance then runs
				// the constructor with __args; splitting the two steps keeps the Handle available
				// during construction.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_FFFFFFFFarrayIarrayFarrayF, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_FFFFFFFFarrayIarrayFarrayF, __args);
			} finally {
				// After construction, any changes the Java side made to each array are copied back
				// into the caller's managed array before the local reference is deleted; null
				// inputs are skipped.
				if (p8 != null) {
					JNIEnv.CopyArray (native_p8, p8);
					JNIEnv.DeleteLocalRef (native_p8);
				}
				if (p9 != null) {
					// Same copy-back and release for the first float array.
					JNIEnv.CopyArray (native_p9, p9);
					JNIEnv.DeleteLocalRef (native_p9);
				}
				if (p10 != null) {
					// Same copy-back and release for the last float array.
					JNIEnv.CopyArray (native_p10, p10);
					JNIEnv.DeleteLocalRef (native_p10);
				}
			}
		}

	}
}
