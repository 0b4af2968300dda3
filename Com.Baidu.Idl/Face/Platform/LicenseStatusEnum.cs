/*
 * Exposes a Java enum of license states to managed code as a sealed wrapper class. Each constant
 * is a static property that reads the matching static field of the Java class on every access and
 * wraps the reference it gets back. Only the JNI field and method IDs are cached, in static fields
 * that start at zero and are filled on first use. GetLicenseStatus, ValueOf and Values call the
 * enum's static Java methods to map an integer, a name, or nothing to constants. All of these go
 * through class_ref, which finds the Java class lazily.
 */
using System;
using Android.Runtime;


namespace Com.Baidu.Idl.Face.Platform
{
	[Register("com/baidu/idl/face/platform/LicenseStatusEnum", DoNotGenerateAcw = true)]
	public sealed class LicenseStatusEnum : Java.Lang.Enum
    {
		/// <summary>
		/// Zero until class_ref is first read, then holds the class handle for every later lookup.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// This FindClass overload searches only while java_class_handle is zero and stores what it
		/// finds, so repeated reads of class_ref do not repeat the search.
		/// </summary>
		internal static IntPtr class_ref
		{
			get {
				return JNIEnv.FindClass("com/baidu/idl/face/platform/LicenseStatusEnum", ref java_class_handle);
			}
		}

		/// <summary>
		/// Unlike the invoker wrappers, which report each object's runtime class, this returns the
		/// one enum class shared by every constant.
		/// </summary>
		protected override IntPtr ThresholdClass
		{
			get { return class_ref; }
		}

		protected override Type ThresholdType
		{
			get { return typeof(LicenseStatusEnum); }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java constant; transfer decides whether this
		/// wrapper takes over the incoming reference.
		/// </summary>
		internal LicenseStatusEnum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer){}

		/// <summary>
		/// Static rather than per instance, because the method belongs to one fixed class, so a
		/// single ID serves every call.
		/// </summary>
		static IntPtr id_getLicenseStatus_I;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/method[@name='getLicenseStatus' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("getLicenseStatus", "(I)Lcom/baidu/idl/face/platform/LicenseStatusEnum;", "")]
        public static unsafe LicenseStatusEnum GetLicenseStatus(int p0)
        {
            if (id_getLicenseStatus_I == IntPtr.Zero)
                id_getLicenseStatus_I = JNIEnv.GetStaticMethodID(class_ref, "getLicenseStatus", "(I)Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
            JValue* __args = stackalloc JValue[1];
            // The int is passed unchanged; which constant it maps to is decided entirely on the
            // Java side.
            __args[0] = new JValue(p0);
            // The static call returns a local reference; TransferLocalRef hands it to GetObject,
            // which wraps it and frees the local. A null Java result gives a null wrapper.
            var __ret = Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum >(JNIEnv.CallStaticObjectMethod(class_ref, id_getLicenseStatus_I, __args), JniHandleOwnership.TransferLocalRef);
            return __ret;
        }

		static IntPtr id_valueOf_Ljava_lang_String_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register("valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/face/platform/LicenseStatusEnum;", "")]
        public static unsafe LicenseStatusEnum ValueOf(string p0)
        {
            if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
                id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
            // The Java string is created before the try, and the finally frees it whether the call
            // returns or throws, as Java enum valueOf does for a name it does not know.
            IntPtr native_p0 = JNIEnv.NewString(p0);
            try {
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                var __ret = Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum >(JNIEnv.CallStaticObjectMethod(class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
                return __ret;
            } finally {
                JNIEnv.DeleteLocalRef(native_p0);
            }
        }

		static IntPtr id_values;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/method[@name='values' and count(parameter)=0]"
        [Register("values", "()[Lcom/baidu/idl/face/platform/LicenseStatusEnum;", "")]
        public static LicenseStatusEnum[] Values()
        {
            if (id_values == IntPtr.Zero)
                id_values = JNIEnv.GetStaticMethodID(class_ref, "values", "()[Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
            // GetArray turns the Java array into a new managed array of wrappers and frees the
            // local array reference; the elements come in Java declaration order.
            return (LicenseStatusEnum[]) JNIEnv.GetArray(JNIEnv.CallStaticObjectMethod(class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (LicenseStatusEnum));
        }


		/// <summary>
		/// Zero until StateErrorAuthorized is first read, then reused for all later reads.
		/// </summary>
		static IntPtr StateErrorAuthorized_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateErrorAuthorized']"
        [Register("StateErrorAuthorized")]
        public static LicenseStatusEnum StateErrorAuthorized
        {
            get {
                if (StateErrorAuthorized_jfieldId == IntPtr.Zero)
                    StateErrorAuthorized_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateErrorAuthorized", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                // The field is read anew on each access instead of the wrapper being cached, and
                // the returned local reference is turned into the managed constant.
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateErrorAuthorized_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

		/// <summary>
		/// The remaining constants follow the StateErrorAuthorized pattern; only the field name in
		/// the lookup string changes, and a misspelled name fails only when that property is first
		/// read.
		/// </summary>
		static IntPtr StateErrorBegin_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateErrorBegin']"
        [Register("StateErrorBegin")]
        public static LicenseStatusEnum StateErrorBegin
        {
            get {
                if (StateErrorBegin_jfieldId == IntPtr.Zero)
                    StateErrorBegin_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateErrorBegin", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateErrorBegin_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

		static IntPtr StateErrorExpired_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateErrorExpired']"
        [Register("StateErrorExpired")]
        public static LicenseStatusEnum StateErrorExpired
        {
            get {
                if (StateErrorExpired_jfieldId == IntPtr.Zero)
                    StateErrorExpired_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateErrorExpired", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                // Every read crosses into Java, so a caller that checks one status many times can
                // keep the returned object instead of reading the property again.
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateErrorExpired_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

		static IntPtr StateErrorNetwork_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateErrorNetwork']"
        [Register("StateErrorNetwork")]
        public static LicenseStatusEnum StateErrorNetwork
        {
            get {
                if (StateErrorNetwork_jfieldId == IntPtr.Zero)
                    StateErrorNetwork_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateErrorNetwork", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateErrorNetwork_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

		static IntPtr StateErrorNotFindLicense_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateErrorNotFindLicense']"
        [Register("StateErrorNotFindLicense")]
        public static LicenseStatusEnum StateErrorNotFindLicense
        {
            get {
                if (StateErrorNotFindLicense_jfieldId == IntPtr.Zero)
                    StateErrorNotFindLicense_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateErrorNotFindLicense", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                // GetStaticFieldID takes its class from class_ref, so if nothing else has
                // triggered the class lookup yet, the first read of any constant does.
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateErrorNotFindLicense_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

		static IntPtr StateInitializing_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateInitializing']"
        [Register("StateInitializing")]
        public static LicenseStatusEnum StateInitializing
        {
            get {
                if (StateInitializing_jfieldId == IntPtr.Zero)
                    StateInitializing_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateInitializing", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateInitializing_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

		static IntPtr StateNotInit_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateNotInit']"
        [Register("StateNotInit")]
        public static LicenseStatusEnum StateNotInit
        {
            get {
                if (StateNotInit_jfieldId == IntPtr.Zero)
                    StateNotInit_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateNotInit", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                // The type signature in each lookup must name the same enum class that class_ref
                // resolves, or the field lookup fails at first read.
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateNotInit_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

		static IntPtr StateSuccess_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateSuccess']"
        [Register("StateSuccess")]
        public static LicenseStatusEnum StateSuccess
        {
            get {
                if (StateSuccess_jfieldId == IntPtr.Zero)
                    StateSuccess_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateSuccess", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateSuccess_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

		/// <summary>
		/// These properties are listed alphabetically, which need not match Java's declaration
		/// order; use Values() for that order.
		/// </summary>
		static IntPtr StateUnknown_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateUnknown']"
        [Register("StateUnknown")]
        public static LicenseStatusEnum StateUnknown
        {
            get {
                if (StateUnknown_jfieldId == IntPtr.Zero)
                    StateUnknown_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateUnknown", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateUnknown_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }

		static IntPtr StateWarningValidityComing_jfieldId;
        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform']/enum[@name='LicenseStatusEnum']/field[@name='StateWarningValidityComing']"
        [Register("StateWarningValidityComing")]
        public static LicenseStatusEnum StateWarningValidityComing
        {
            get {
                if (StateWarningValidityComing_jfieldId == IntPtr.Zero)
                    StateWarningValidityComing_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "StateWarningValidityComing", "Lcom/baidu/idl/face/platform/LicenseStatusEnum;");
                // The result is a managed wrapper of the Java constant, freshly resolved through
                // the cached field ID on each read.
                return Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.LicenseStatusEnum > (JNIEnv.GetStaticObjectField (class_ref, StateWarningValidityComing_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
        }
    }
}
