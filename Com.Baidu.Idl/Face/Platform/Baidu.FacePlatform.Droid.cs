/*
 * Exposes a Java enum's constants and a Java utility class's static boolean queries to .NET
 * through JNI. Each accessor looks up its JNI field or method ID on first use and stores it in a
 * static IntPtr, then reads the static field or calls the static method through class_ref. Java
 * results come back as local references and are wrapped as managed objects that take ownership of
 * them. class_ref finds the Java class by name, and every accessor depends on it. Callers need no
 * set-up order, because each getter fills in its own ID when first read.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform
{
	/// <summary>
	/// Java enum for <c>com.baidu.idl.face.platform.LivenessTypeEnum</c>
	/// </summary>
	[global::Android.Runtime.Register ("com/baidu/idl/face/platform/LivenessTypeEnum", DoNotGenerateAcw=true)]
	public sealed class LivenessTypeEnum : global::Java.Lang.Enum
	{
		/// <summary>
		/// Stores the JNI field ID for Eye. It stays IntPtr.Zero until the getter's first read, so
		/// the lookup by name happens once rather than on every access.
		/// </summary>
		static IntPtr Eye_jfieldId;

		/// <summary>
		/// Java field value for <c>com.baidu.idl.face.platform.LivenessTypeEnum.Eye</c>
		/// </summary>
		[global::Android.Runtime.Register ("Eye")]
		public static global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum Eye {
			get {
				// The lookup needs both the field name and its JNI type descriptor, and both must
				// match the Java class exactly. Here "L...;" names an object of this same enum
				// type.
				if (Eye_jfieldId == IntPtr.Zero)
					Eye_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Eye", "Lcom/baidu/idl/face/platform/LivenessTypeEnum;");
				// Each read fetches the constant again through JNI. TransferLocalRef hands the
				// returned local reference to the managed wrapper, so this getter does not free it
				// itself.
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> (JNIEnv.GetStaticObjectField (class_ref, Eye_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The same lazy ID caching as for Eye is used for HeadDown and for each constant below it.
		/// </summary>
		static IntPtr HeadDown_jfieldId;

		/// <summary>
		/// Java field value for <c>com.baidu.idl.face.platform.LivenessTypeEnum.HeadDown</c>
		/// </summary>
		[global::Android.Runtime.Register ("HeadDown")]
		public static global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum HeadDown {
			get {
				if (HeadDown_jfieldId == IntPtr.Zero)
					HeadDown_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HeadDown", "Lcom/baidu/idl/face/platform/LivenessTypeEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> (JNIEnv.GetStaticObjectField (class_ref, HeadDown_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Stores the field ID for HeadLeft, filled on its getter's first read.
		/// </summary>
		static IntPtr HeadLeft_jfieldId;

		/// <summary>
		/// Java field value for <c>com.baidu.idl.face.platform.LivenessTypeEnum.HeadLeft</c>
		/// </summary>
		[global::Android.Runtime.Register ("HeadLeft")]
		public static global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum HeadLeft {
			get {
				if (HeadLeft_jfieldId == IntPtr.Zero)
					HeadLeft_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HeadLeft", "Lcom/baidu/idl/face/platform/LivenessTypeEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> (JNIEnv.GetStaticObjectField (class_ref, HeadLeft_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Stores the field ID for HeadLeftOrRight, filled on its getter's first read.
		/// </summary>
		static IntPtr HeadLeftOrRight_jfieldId;

		/// <summary>
		/// Java field value for <c>com.baidu.idl.face.platform.LivenessTypeEnum.HeadLeftOrRight</c>
		/// </summary>
		[global::Android.Runtime.Register ("HeadLeftOrRight")]
		public static global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum HeadLeftOrRight {
			get {
				if (HeadLeftOrRight_jfieldId == IntPtr.Zero)
					HeadLeftOrRight_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HeadLeftOrRight", "Lcom/baidu/idl/face/platform/LivenessTypeEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> (JNIEnv.GetStaticObjectField (class_ref, HeadLeftOrRight_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Stores the field ID for HeadRight, filled on its getter's first read.
		/// </summary>
		static IntPtr HeadRight_jfieldId;

		/// <summary>
		/// Java field value for <c>com.baidu.idl.face.platform.LivenessTypeEnum.HeadRight</c>
		/// </summary>
		[global::Android.Runtime.Register ("HeadRight")]
		public static global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum HeadRight {
			get {
				if (HeadRight_jfieldId == IntPtr.Zero)
					HeadRight_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HeadRight", "Lcom/baidu/idl/face/platform/LivenessTypeEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> (JNIEnv.GetStaticObjectField (class_ref, HeadRight_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Stores the field ID for HeadUp, filled on its getter's first read.
		/// </summary>
		static IntPtr HeadUp_jfieldId;

		/// <summary>
		/// Java field value for <c>com.baidu.idl.face.platform.LivenessTypeEnum.HeadUp</c>
		/// </summary>
		[global::Android.Runtime.Register ("HeadUp")]
		public static global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum HeadUp {
			get {
				if (HeadUp_jfieldId == IntPtr.Zero)
					HeadUp_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HeadUp", "Lcom/baidu/idl/face/platform/LivenessTypeEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> (JNIEnv.GetStaticObjectField (class_ref, HeadUp_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Stores the field ID for Mouth, filled on its getter's first read.
		/// </summary>
		static IntPtr Mouth_jfieldId;

		/// <summary>
		/// Java field value for <c>com.baidu.idl.face.platform.LivenessTypeEnum.Mouth</c>
		/// </summary>
		[global::Android.Runtime.Register ("Mouth")]
		public static global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum Mouth {
			get {
				if (Mouth_jfieldId == IntPtr.Zero)
					Mouth_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Mouth", "Lcom/baidu/idl/face/platform/LivenessTypeEnum;");
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> (JNIEnv.GetStaticObjectField (class_ref, Mouth_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='LivenessTypeEnum']"
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every field and method lookup in this class goes through here. java_class_handle is
		/// passed by ref so FindClass can store the found class handle in it for later calls.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/baidu/idl/face/platform/LivenessTypeEnum", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this binding stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Gives the base the managed type that matches ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (LivenessTypeEnum); }
		}

		/// <summary>
		/// Wraps an existing Java enum reference. The transfer argument says whether the wrapper
		/// takes ownership of that reference.
		/// </summary>
		internal LivenessTypeEnum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='LivenessTypeEnum']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/face/platform/LivenessTypeEnum;", "")]
		public static unsafe global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum ValueOf (string p0)
		{
			// valueOf is looked up by name and by the descriptor (String) returning this enum, and
			// its ID is cached like the field IDs.
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/face/platform/LivenessTypeEnum;");
			// Turns the managed string into a Java string local reference. The finally block
			// deletes it after the call, even when the call throws, so repeated calls do not build
			// up local references.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// valueOf takes exactly one argument, so a single JValue is allocated on the stack
				// to pass it.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Java's valueOf matches the exact constant name. For example, "HeadUp" returns
				// the HeadUp constant, and a name with no matching constant makes the Java side
				// throw.
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Stores the method ID for the Java values() method, filled on its first call.
		/// </summary>
		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='LivenessTypeEnum']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/baidu/idl/face/platform/LivenessTypeEnum;", "")]
		public static unsafe global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/baidu/idl/face/platform/LivenessTypeEnum;");
			// GetArray converts the returned Java array into a managed array of wrappers. It takes
			// ownership of the array's local reference, and each call produces a new array.
			return (global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum));
		}

	}
}


namespace Com.Baidu.Idl.Face.Platform.Utils
{
	/// <summary>
	/// API version utility class.
	/// </summary>
	[global::Android.Runtime.Register ("com/baidu/idl/face/platform/utils/APIUtils", DoNotGenerateAcw=true)]
	public sealed class APIUtils : global::Java.Lang.Object
	{

		// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform.utils']/class[@name='APIUtils']"
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Resolves the APIUtils class in the same way as the enum's class_ref. Every query below
		/// uses it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/baidu/idl/face/platform/utils/APIUtils", ref java_class_handle);
			}
		}

		/// <summary>
		/// Reports the APIUtils Java class to the Java.Lang.Object base.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (APIUtils); }
		}

		/// <summary>
		/// Wraps an existing Java reference, with transfer deciding who owns it.
		/// </summary>
		internal APIUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Gets the has froyo.
		/// </summary>
		/// <value>The has froyo.</value>
		static IntPtr id_hasFroyo;
		/// <summary>
		/// Only the method ID is cached. Each read of the property makes a new JNI call, so the
		/// boolean itself is recomputed by the Java side every time.
		/// </summary>
		public static bool HasFroyo {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.utils']/class[@name='APIUtils']/method[@name='hasFroyo' and count(parameter)=0]"
			[Register ("hasFroyo", "()Z", "GetHasFroyoHandler")]
			get {
				// The descriptor "()Z" means no parameters and a boolean result, and it must match
				// the Java method for the lookup to succeed.
				if (id_hasFroyo == IntPtr.Zero)
					id_hasFroyo = JNIEnv.GetStaticMethodID (class_ref, "hasFroyo", "()Z");
				// Calls the static Java method and returns its boolean result directly.
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_hasFroyo);
			}
		}

		/// <summary>
		/// Gets the has gingerbread.
		/// </summary>
		/// <value>The has gingerbread.</value>
		static IntPtr id_hasGingerbread;
		/// <summary>
		/// Same pattern as HasFroyo: cached method ID, fresh call on every read.
		/// </summary>
		public static bool HasGingerbread {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.utils']/class[@name='APIUtils']/method[@name='hasGingerbread' and count(parameter)=0]"
			[Register ("hasGingerbread", "()Z", "GetHasGingerbreadHandler")]
			get {
				// hasGingerbread is looked up once, with the same "()Z" descriptor.
				if (id_hasGingerbread == IntPtr.Zero)
					id_hasGingerbread = JNIEnv.GetStaticMethodID (class_ref, "hasGingerbread", "()Z");
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_hasGingerbread);
			}
		}

		/// <summary>
		/// Gets the has honeycomb.
		/// </summary>
		/// <value>The has honeycomb.</value>
		static IntPtr id_hasHoneycomb;
		/// <summary>
		/// Same pattern as HasFroyo, with no managed caching of the result.
		/// </summary>
		public static bool HasHoneycomb {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.utils']/class[@name='APIUtils']/method[@name='hasHoneycomb' and count(parameter)=0]"
			[Register ("hasHoneycomb", "()Z", "GetHasHoneycombHandler")]
			get {
				// hasHoneycomb is looked up once by name and descriptor.
				if (id_hasHoneycomb == IntPtr.Zero)
					id_hasHoneycomb = JNIEnv.GetStaticMethodID (class_ref, "hasHoneycomb", "()Z");
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_hasHoneycomb);
			}
		}

		/// <summary>
		/// Gets the has honeycomb M r1.
		/// </summary>
		/// <value>The has honeycomb M r1.</value>
		static IntPtr id_hasHoneycombMR1;
		/// <summary>
		/// Same pattern as HasFroyo, for hasHoneycombMR1.
		/// </summary>
		public static bool HasHoneycombMR1 {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.utils']/class[@name='APIUtils']/method[@name='hasHoneycombMR1' and count(parameter)=0]"
			[Register ("hasHoneycombMR1", "()Z", "GetHasHoneycombMR1Handler")]
			get {
				// The Java method name must be written exactly, with its MR1 suffix, for the
				// lookup to succeed.
				if (id_hasHoneycombMR1 == IntPtr.Zero)
					id_hasHoneycombMR1 = JNIEnv.GetStaticMethodID (class_ref, "hasHoneycombMR1", "()Z");
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_hasHoneycombMR1);
			}
		}

		/// <summary>
		/// Gets the has I c.
		/// </summary>
		/// <value>The has I c.</value>
		static IntPtr id_hasICS;
		/// <summary>
		/// Same pattern as HasFroyo, for hasICS.
		/// </summary>
		public static bool HasICS {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.utils']/class[@name='APIUtils']/method[@name='hasICS' and count(parameter)=0]"
			[Register ("hasICS", "()Z", "GetHasICSHandler")]
			get {
				// hasICS is looked up once and then reused.
				if (id_hasICS == IntPtr.Zero)
					id_hasICS = JNIEnv.GetStaticMethodID (class_ref, "hasICS", "()Z");
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_hasICS);
			}
		}

		/// <summary>
		/// Gets the has jelly bean.
		/// </summary>
		/// <value>The has jelly bean.</value>
		static IntPtr id_hasJellyBean;
		/// <summary>
		/// Same pattern as HasFroyo, for hasJellyBean.
		/// </summary>
		public static bool HasJellyBean {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.utils']/class[@name='APIUtils']/method[@name='hasJellyBean' and count(parameter)=0]"
			[Register ("hasJellyBean", "()Z", "GetHasJellyBeanHandler")]
			get {
				// hasJellyBean is looked up once and then reused.
				if (id_hasJellyBean == IntPtr.Zero)
					id_hasJellyBean = JNIEnv.GetStaticMethodID (class_ref, "hasJellyBean", "()Z");
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_hasJellyBean);
			}
		}

		/// <summary>
		/// Gets the has jelly bean M r1.
		/// </summary>
		/// <value>The has jelly bean M r1.</value>
		static IntPtr id_hasJellyBeanMR1;
		/// <summary>
		/// Same pattern as HasFroyo, for hasJellyBeanMR1.
		/// </summary>
		public static bool HasJellyBeanMR1 {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.utils']/class[@name='APIUtils']/method[@name='hasJellyBeanMR1' and count(parameter)=0]"
			[Register ("hasJellyBeanMR1", "()Z", "GetHasJellyBeanMR1Handler")]
			get {
				// hasJellyBeanMR1 is looked up once and then reused.
				if (id_hasJellyBeanMR1 == IntPtr.Zero)
					id_hasJellyBeanMR1 = JNIEnv.GetStaticMethodID (class_ref, "hasJellyBeanMR1", "()Z");
				// Returns the Java result with no managed fallback. A failed lookup or call
				// surfaces as an exception, not as false.
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_hasJellyBeanMR1);
			}
		}

	}
}
