/*
 * Exposes the constants of a Java enum class to C# by reading each one through JNI when it is
 * asked for. Each static property looks up and caches a JNI field ID in its own static IntPtr on
 * first use, then reads the Java static field through class_ref and wraps the returned local
 * reference in a managed FaceStatusEnum. class_ref resolves the Java class once and keeps the
 * handle in java_class_handle, which every property, ValueOf and Values share. ValueOf and Values
 * call the Java enum's static methods through their own cached method IDs. No call order is
 * required, because each member resolves what it needs the first time it runs.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']"
	[global::Android.Runtime.Register ("com/baidu/idl/face/platform/FaceStatusEnum", DoNotGenerateAcw=true)]
	public sealed partial class FaceStatusEnum : global::Java.Lang.Enum {
		/// <summary>
		/// Cached JNI field ID for the Java static field, with IntPtr.Zero meaning "not looked up
		/// yet". Each constant has its own cache field, so the lookup by name and type happens once
		/// per constant, and later reads only pay for the field read itself.
		/// </summary>
		static IntPtr Detect_DataHitLast_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_DataHitLast']"
		[Register ("Detect_DataHitLast")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectDataHitLast {
			// Each call reads the Java static field again instead of caching the wrapper, so every
			// access crosses JNI. A caller that checks the same constant many times in a loop can
			// keep the returned value in a local.
			get {
				// The zero check limits the name-and-descriptor lookup to the first access. If two
				// threads reach it together, both look up the same field and both store an ID for
				// it, so the second write replaces one valid ID with another.
				if (Detect_DataHitLast_jfieldId == IntPtr.Zero)
					Detect_DataHitLast_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_DataHitLast", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				// GetStaticObjectField returns a JNI local reference, and TransferLocalRef gives
				// ownership of it to GetObject, which releases that local reference itself, so no
				// DeleteLocalRef is needed here. GetObject reuses a managed peer already
				// registered for the Java object, or else builds one through the internal (IntPtr,
				// JniHandleOwnership) constructor.
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_DataHitLast_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Uses the same caching scheme. A field ID stays valid while its class stays loaded, and
		/// class_ref keeps a handle to that class in java_class_handle for the life of the process.
		/// </summary>
		static IntPtr Detect_DataHitOne_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_DataHitOne']"
		[Register ("Detect_DataHitOne")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectDataHitOne {
			get {
				// JNI initialises a class that is not yet initialised when GetStaticFieldID runs
				// on it. So the first property read in the process also runs the Java enum's
				// static initialiser, which creates the constants that later reads return.
				if (Detect_DataHitOne_jfieldId == IntPtr.Zero)
					Detect_DataHitOne_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_DataHitOne", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				// GetObject maps a zero handle to null, so this getter returns null only when the
				// Java field itself holds null. For an initialised Java enum constant, the field
				// is already set.
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_DataHitOne_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The C# property drops the underscore from the Java name (Detect_DataNotReady becomes
		/// DetectDataNotReady). Only the string literals passed to JNI have to match Java, so the
		/// jfieldId names and the property names can be changed freely.
		/// </summary>
		static IntPtr Detect_DataNotReady_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_DataNotReady']"
		[Register ("Detect_DataNotReady")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectDataNotReady {
			get {
				if (Detect_DataNotReady_jfieldId == IntPtr.Zero)
					Detect_DataNotReady_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_DataNotReady", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				// The descriptor "Lcom/baidu/idl/face/platform/FaceStatusEnum;" is the JNI form of
				// the field's type: L, then the slash-separated class name, then a semicolon. The
				// lookup matches both the name and this descriptor.
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_DataNotReady_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// These are properties, not compile-time constants, so they cannot be used as case labels
		/// in a C# switch. Code that branches on a status has to compare values or switch on
		/// something derived from them, such as the Java name.
		/// </summary>
		static IntPtr Detect_FaceDetected_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_FaceDetected']"
		[Register ("Detect_FaceDetected")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectFaceDetected {
			get {
				if (Detect_FaceDetected_jfieldId == IntPtr.Zero)
					Detect_FaceDetected_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_FaceDetected", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				// If the name or descriptor string is edited and no longer matches a Java field,
				// GetStaticFieldID fails with a Java NoSuchFieldError raised as a managed
				// exception. The cache then stays zero, so the next read tries the lookup again.
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_FaceDetected_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The Java.Lang.Enum base provides Name() and Ordinal(), which read the Java constant's
		/// name and declaration position. This is how a wrapper returned here can be turned back
		/// into the exact string that ValueOf accepts.
		/// </summary>
		static IntPtr Detect_FaceNotComplete_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_FaceNotComplete']"
		[Register ("Detect_FaceNotComplete")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectFaceNotComplete {
			// There is no setter. Java enum constant fields are final, and nothing in this class
			// writes to them; it only reads them.
			get {
				if (Detect_FaceNotComplete_jfieldId == IntPtr.Zero)
					Detect_FaceNotComplete_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_FaceNotComplete", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				// Because ownership of each local reference passes to GetObject, repeated reads
				// from one long-running thread do not pile up entries in the JNI local reference
				// table.
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_FaceNotComplete_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reading DetectFacePointOut works like this: class_ref supplies the class handle, the
		/// first read resolves "Detect_FacePointOut" with the enum descriptor and stores the ID,
		/// GetStaticObjectField returns a local reference to that constant, and GetObject wraps it.
		/// </summary>
		static IntPtr Detect_FacePointOut_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_FacePointOut']"
		[Register ("Detect_FacePointOut")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectFacePointOut {
			get {
				if (Detect_FacePointOut_jfieldId == IntPtr.Zero)
					Detect_FacePointOut_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_FacePointOut", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_FacePointOut_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Each constant needs its own ID field. If DetectFaceZoomIn and DetectFaceZoomOut shared
		/// one, whichever property ran second would find a nonzero ID, skip its own lookup, and
		/// return the other constant.
		/// </summary>
		static IntPtr Detect_FaceZoomIn_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_FaceZoomIn']"
		[Register ("Detect_FaceZoomIn")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectFaceZoomIn {
			get {
				if (Detect_FaceZoomIn_jfieldId == IntPtr.Zero)
					Detect_FaceZoomIn_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_FaceZoomIn", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_FaceZoomIn_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_FaceZoomOut_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_FaceZoomOut']"
		[Register ("Detect_FaceZoomOut")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectFaceZoomOut {
			get {
				if (Detect_FaceZoomOut_jfieldId == IntPtr.Zero)
					Detect_FaceZoomOut_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_FaceZoomOut", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_FaceZoomOut_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The Java field is spelled "Detect_ImageBlured", and the literal passed to
		/// GetStaticFieldID must keep that exact spelling for the lookup to succeed.
		/// </summary>
		static IntPtr Detect_ImageBlured_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_ImageBlured']"
		[Register ("Detect_ImageBlured")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectImageBlured {
			get {
				if (Detect_ImageBlured_jfieldId == IntPtr.Zero)
					Detect_ImageBlured_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_ImageBlured", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_ImageBlured_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// DetectNoFace.Name() returns "Detect_NoFace", the Java spelling with the underscore.
		/// ValueOf accepts that string, not the C# property name "DetectNoFace".
		/// </summary>
		static IntPtr Detect_NoFace_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_NoFace']"
		[Register ("Detect_NoFace")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectNoFace {
			get {
				if (Detect_NoFace_jfieldId == IntPtr.Zero)
					Detect_NoFace_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_NoFace", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_NoFace_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The Occ properties share no state except class_ref. A new Java constant would need
		/// another ID field and property in this same shape, with the Java name in both string
		/// literals.
		/// </summary>
		static IntPtr Detect_OccChin_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_OccChin']"
		[Register ("Detect_OccChin")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectOccChin {
			get {
				if (Detect_OccChin_jfieldId == IntPtr.Zero)
					Detect_OccChin_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_OccChin", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_OccChin_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_OccLeftContour_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_OccLeftContour']"
		[Register ("Detect_OccLeftContour")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectOccLeftContour {
			get {
				if (Detect_OccLeftContour_jfieldId == IntPtr.Zero)
					Detect_OccLeftContour_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_OccLeftContour", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_OccLeftContour_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_OccLeftEye_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_OccLeftEye']"
		[Register ("Detect_OccLeftEye")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectOccLeftEye {
			get {
				if (Detect_OccLeftEye_jfieldId == IntPtr.Zero)
					Detect_OccLeftEye_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_OccLeftEye", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_OccLeftEye_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_OccMouth_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_OccMouth']"
		[Register ("Detect_OccMouth")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectOccMouth {
			get {
				if (Detect_OccMouth_jfieldId == IntPtr.Zero)
					Detect_OccMouth_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_OccMouth", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_OccMouth_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_OccNose_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_OccNose']"
		[Register ("Detect_OccNose")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectOccNose {
			get {
				if (Detect_OccNose_jfieldId == IntPtr.Zero)
					Detect_OccNose_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_OccNose", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_OccNose_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_OccRightContour_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_OccRightContour']"
		[Register ("Detect_OccRightContour")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectOccRightContour {
			get {
				if (Detect_OccRightContour_jfieldId == IntPtr.Zero)
					Detect_OccRightContour_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_OccRightContour", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_OccRightContour_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_OccRightEye_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_OccRightEye']"
		[Register ("Detect_OccRightEye")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectOccRightEye {
			get {
				if (Detect_OccRightEye_jfieldId == IntPtr.Zero)
					Detect_OccRightEye_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_OccRightEye", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_OccRightEye_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The four PitchOutOf IDs are independent. Reading one never resolves the others, so the
		/// first read of each pays for its own lookup.
		/// </summary>
		static IntPtr Detect_PitchOutOfDownMaxRange_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_PitchOutOfDownMaxRange']"
		[Register ("Detect_PitchOutOfDownMaxRange")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectPitchOutOfDownMaxRange {
			get {
				if (Detect_PitchOutOfDownMaxRange_jfieldId == IntPtr.Zero)
					Detect_PitchOutOfDownMaxRange_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_PitchOutOfDownMaxRange", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_PitchOutOfDownMaxRange_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_PitchOutOfLeftMaxRange_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_PitchOutOfLeftMaxRange']"
		[Register ("Detect_PitchOutOfLeftMaxRange")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectPitchOutOfLeftMaxRange {
			get {
				if (Detect_PitchOutOfLeftMaxRange_jfieldId == IntPtr.Zero)
					Detect_PitchOutOfLeftMaxRange_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_PitchOutOfLeftMaxRange", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_PitchOutOfLeftMaxRange_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_PitchOutOfRightMaxRange_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_PitchOutOfRightMaxRange']"
		[Register ("Detect_PitchOutOfRightMaxRange")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectPitchOutOfRightMaxRange {
			get {
				if (Detect_PitchOutOfRightMaxRange_jfieldId == IntPtr.Zero)
					Detect_PitchOutOfRightMaxRange_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_PitchOutOfRightMaxRange", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_PitchOutOfRightMaxRange_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Detect_PitchOutOfUpMaxRange_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_PitchOutOfUpMaxRange']"
		[Register ("Detect_PitchOutOfUpMaxRange")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectPitchOutOfUpMaxRange {
			get {
				if (Detect_PitchOutOfUpMaxRange_jfieldId == IntPtr.Zero)
					Detect_PitchOutOfUpMaxRange_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_PitchOutOfUpMaxRange", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_PitchOutOfUpMaxRange_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The Java field name "Detect_PoorIllumintion" is used exactly as spelled. A corrected
		/// spelling in the literal would not match the Java field.
		/// </summary>
		static IntPtr Detect_PoorIllumintion_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Detect_PoorIllumintion']"
		[Register ("Detect_PoorIllumintion")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum DetectPoorIllumintion {
			get {
				if (Detect_PoorIllumintion_jfieldId == IntPtr.Zero)
					Detect_PoorIllumintion_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Detect_PoorIllumintion", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Detect_PoorIllumintion_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The Error_ prefix is part of the Java field name and therefore part of the string given
		/// to GetStaticFieldID. Nothing in this binding checks whether a status counts as an error.
		/// </summary>
		static IntPtr Error_Detect_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Error_Detect']"
		[Register ("Error_Detect")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum ErrorDetect {
			get {
				if (Error_Detect_jfieldId == IntPtr.Zero)
					Error_Detect_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Error_Detect", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Error_Detect_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Error_DetectTimeout_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Error_DetectTimeout']"
		[Register ("Error_DetectTimeout")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum ErrorDetectTimeout {
			get {
				if (Error_DetectTimeout_jfieldId == IntPtr.Zero)
					Error_DetectTimeout_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Error_DetectTimeout", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Error_DetectTimeout_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Error_Image_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Error_Image']"
		[Register ("Error_Image")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum ErrorImage {
			get {
				if (Error_Image_jfieldId == IntPtr.Zero)
					Error_Image_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Error_Image", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Error_Image_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Error_License_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Error_License']"
		[Register ("Error_License")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum ErrorLicense {
			get {
				if (Error_License_jfieldId == IntPtr.Zero)
					Error_License_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Error_License", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Error_License_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Error_Liveness_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Error_Liveness']"
		[Register ("Error_Liveness")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum ErrorLiveness {
			get {
				if (Error_Liveness_jfieldId == IntPtr.Zero)
					Error_Liveness_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Error_Liveness", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Error_Liveness_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Error_LivenessTimeout_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Error_LivenessTimeout']"
		[Register ("Error_LivenessTimeout")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum ErrorLivenessTimeout {
			get {
				if (Error_LivenessTimeout_jfieldId == IntPtr.Zero)
					Error_LivenessTimeout_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Error_LivenessTimeout", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Error_LivenessTimeout_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Error_Param_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Error_Param']"
		[Register ("Error_Param")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum ErrorParam {
			get {
				if (Error_Param_jfieldId == IntPtr.Zero)
					Error_Param_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Error_Param", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Error_Param_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Error_Timeout_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Error_Timeout']"
		[Register ("Error_Timeout")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum ErrorTimeout {
			get {
				if (Error_Timeout_jfieldId == IntPtr.Zero)
					Error_Timeout_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Error_Timeout", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Error_Timeout_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Example: the first read of LivenessCompletion finds a zero ID, looks up
		/// "Liveness_Completion", stores the ID, and reads the field. A second read finds the ID
		/// nonzero and goes straight to GetStaticObjectField.
		/// </summary>
		static IntPtr Liveness_Completion_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Liveness_Completion']"
		[Register ("Liveness_Completion")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum LivenessCompletion {
			get {
				if (Liveness_Completion_jfieldId == IntPtr.Zero)
					Liveness_Completion_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Liveness_Completion", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Liveness_Completion_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Liveness_Eye_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Liveness_Eye']"
		[Register ("Liveness_Eye")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum LivenessEye {
			get {
				if (Liveness_Eye_jfieldId == IntPtr.Zero)
					Liveness_Eye_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Liveness_Eye", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Liveness_Eye_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Liveness_HeadDown_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Liveness_HeadDown']"
		[Register ("Liveness_HeadDown")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum LivenessHeadDown {
			get {
				if (Liveness_HeadDown_jfieldId == IntPtr.Zero)
					Liveness_HeadDown_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Liveness_HeadDown", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Liveness_HeadDown_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Liveness_HeadLeft_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Liveness_HeadLeft']"
		[Register ("Liveness_HeadLeft")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum LivenessHeadLeft {
			get {
				if (Liveness_HeadLeft_jfieldId == IntPtr.Zero)
					Liveness_HeadLeft_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Liveness_HeadLeft", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Liveness_HeadLeft_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Liveness_HeadLeftRight is its own Java static field, not a combination of HeadLeft and
		/// HeadRight. These wrappers carry no flag arithmetic.
		/// </summary>
		static IntPtr Liveness_HeadLeftRight_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Liveness_HeadLeftRight']"
		[Register ("Liveness_HeadLeftRight")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum LivenessHeadLeftRight {
			get {
				if (Liveness_HeadLeftRight_jfieldId == IntPtr.Zero)
					Liveness_HeadLeftRight_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Liveness_HeadLeftRight", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Liveness_HeadLeftRight_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Liveness_HeadRight_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Liveness_HeadRight']"
		[Register ("Liveness_HeadRight")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum LivenessHeadRight {
			get {
				if (Liveness_HeadRight_jfieldId == IntPtr.Zero)
					Liveness_HeadRight_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Liveness_HeadRight", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Liveness_HeadRight_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Liveness_HeadUp_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Liveness_HeadUp']"
		[Register ("Liveness_HeadUp")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum LivenessHeadUp {
			get {
				if (Liveness_HeadUp_jfieldId == IntPtr.Zero)
					Liveness_HeadUp_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Liveness_HeadUp", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Liveness_HeadUp_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr Liveness_Mouth_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Liveness_Mouth']"
		[Register ("Liveness_Mouth")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum LivenessMouth {
			get {
				if (Liveness_Mouth_jfieldId == IntPtr.Zero)
					Liveness_Mouth_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Liveness_Mouth", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Liveness_Mouth_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// LivenessOK and Ok read two different Java fields, Liveness_OK and OK, so they return
		/// different constants even though both names end in OK.
		/// </summary>
		static IntPtr Liveness_OK_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='Liveness_OK']"
		[Register ("Liveness_OK")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum LivenessOK {
			get {
				if (Liveness_OK_jfieldId == IntPtr.Zero)
					Liveness_OK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Liveness_OK", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, Liveness_OK_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr OK_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/field[@name='OK']"
		[Register ("OK")]
		public static global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum Ok {
			// The C# property is spelled Ok, but the Java field, the lookup literal and the string
			// ValueOf accepts are all "OK".
			get {
				if (OK_jfieldId == IntPtr.Zero)
					OK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OK", "Lcom/baidu/idl/face/platform/FaceStatusEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.GetStaticObjectField (class_ref, OK_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Every member goes through this getter. The FindClass overload that takes a ref returns
		/// the stored handle when java_class_handle is already set. Otherwise it finds the class by
		/// its slash-separated JNI name and stores the handle there, so the lookup by name happens
		/// once.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/baidu/idl/face/platform/FaceStatusEnum", ref java_class_handle);
			}
		}

		/// <summary>
		/// Holds the shared class handle. It is zero until class_ref first runs and fills it in,
		/// and every field and method ID lookup in this class depends on it.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this binding stands for. Returning
		/// class_ref ties it to the same cached handle that the static members use.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Pairs with ThresholdClass by naming the managed type that corresponds to that Java
		/// class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (FaceStatusEnum); }
		}

		/// <summary>
		/// GetObject uses this constructor when it wraps a handle that has no managed peer yet. The
		/// transfer argument tells the base constructor how to treat the incoming reference.
		/// Because the constructor is internal, outside callers get instances through the static
		/// properties, ValueOf or Values.
		/// </summary>
		internal FaceStatusEnum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached JNI method ID for the static valueOf(String). It is zero until the first call to
		/// ValueOf.
		/// </summary>
		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/face/platform/FaceStatusEnum;", "")]
		public static unsafe global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum ValueOf (string p0)
		{
			// The method ID is looked up lazily, like the field IDs. The descriptor reads as one
			// java.lang.String parameter returning this enum type, and it must match the Java
			// method exactly.
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/face/platform/FaceStatusEnum;");
			// Creates a Java string holding p0 as a JNI local reference. The try/finally below
			// releases it even if the Java call throws. Example: ValueOf("OK") passes a Java "OK"
			// and gets back the same Java constant that Ok reads.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// A one-slot argument buffer on the stack, which is why the method is unsafe. The
				// pointer is only meaningful during this call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Java's valueOf matches names exactly and is case-sensitive. ValueOf("OK")
				// succeeds, while ValueOf("Ok") and ValueOf("DetectNoFace") throw
				// IllegalArgumentException, raised in managed code as a Java exception. The
				// returned local reference is handed to GetObject, as in the properties.
				var __rm = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __rm;
			} finally {
				// Releases the string's local reference here instead of leaving it to the
				// surrounding JNI frame. This keeps repeated calls from one long-lived thread from
				// filling the local reference table.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached JNI method ID for the static values(). It is looked up on the first call to
		/// Values.
		/// </summary>
		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceStatusEnum']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/baidu/idl/face/platform/FaceStatusEnum;", "")]
		public static unsafe global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum[] Values ()
		{
			// The descriptor means no parameters and a return type of an array of this enum.
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/baidu/idl/face/platform/FaceStatusEnum;");
			// Java's values() returns a new array on each call, with the constants in declaration
			// order. GetArray takes ownership of that array's local reference and builds a managed
			// array of wrappers, so changing the returned C# array affects neither the enum nor
			// later calls.
			return (global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum));
		}

	}
}
