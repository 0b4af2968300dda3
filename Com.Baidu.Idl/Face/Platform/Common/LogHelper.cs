/*
 * Exposes a Java logging class to C# by forwarding each static call through JNI to the matching
 * Java method, which does the actual work. Every call first gets the Java class through class_ref,
 * which stores its handle in java_class_handle. On first use, each call looks up the method ID and
 * caches it in its own static field. It then packs the arguments into a stack-allocated JValue
 * array and invokes the static method. String arguments become Java local references, which are
 * deleted in a finally block once the call returns. No C#-side state is kept beyond these cached
 * handles and IDs.
 */
namespace Com.Baidu.Idl.Face.Platform.Common
{
    using System;
    using Android.Runtime;

    [global::Android.Runtime.Register ("com/baidu/idl/face/platform/common/LogHelper", DoNotGenerateAcw=true)]
    public class LogHelper : global::Java.Lang.Object {
        /// <summary>
        /// Holds the Java class handle that FindClass fills in on first use; the new modifier hides
        /// the base field of the same name, so this class keeps its own.
        /// </summary>
        internal static new IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get {
                // FindClass does the lookup only while java_class_handle is zero and returns the
                // stored handle afterwards, so every member below shares one class reference.
                return JNIEnv.FindClass ("com/baidu/idl/face/platform/common/LogHelper", ref java_class_handle);
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
        /// which managed type this wrapper stands for.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (LogHelper); }
        }

        /// <summary>
        /// Used to wrap an existing Java object; transfer says whether this wrapper takes over the
        /// JNI reference it is given.
        /// </summary>
        protected LogHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        static IntPtr id_ctor;
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public LogHelper () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means a Java object is already bound, so no second
            // instance is created.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // A managed subclass needs a Java object of its own runtime type, so it is created
                // by type and signature rather than through the cached LogHelper constructor ID.
                if (GetType () != typeof (LogHelper)) {
                    SetHandle (
                            JNIEnv.StartCreateInstance (GetType (), "()V"),
                            JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "()V");
                    return;
                }

                // The constructor method ID is looked up once and reused; the zero check is the
                // only cache guard.
                if (id_ctor == IntPtr.Zero)
                    id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                SetHandle (
                        JNIEnv.StartCreateInstance (class_ref, id_ctor),
                        JniHandleOwnership.TransferLocalRef);
                // Completes the construction started by StartCreateInstance on the handle that
                // TransferLocalRef gave to this wrapper.
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
            }  finally {
            }
        }

        static IntPtr id_addLivenessLog_I;
        [global::Android.Runtime.Register ("addLivenessLog", "(I)V", "")]
        public static unsafe void AddLivenessLog (int p0)
        {
            if (id_addLivenessLog_I == IntPtr.Zero)
                id_addLivenessLog_I = JNIEnv.GetStaticMethodID (class_ref, "addLivenessLog", "(I)V");
            // The int goes by value in a one-slot JValue array on the stack, which lives only for
            // this call.
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);

            JNIEnv.CallStaticVoidMethod (class_ref, id_addLivenessLog_I, __args);
        }

        static IntPtr id_addLog_Ljava_lang_String_Ljava_lang_Object_;
        [global::Android.Runtime.Register ("addLog", "(Ljava/lang/String;Ljava/lang/Object;)V", "")]
        public static unsafe void AddLog (string p0, global::Java.Lang.Object p1)
        {
            if (id_addLog_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
                id_addLog_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetStaticMethodID (class_ref, "addLog", "(Ljava/lang/String;Ljava/lang/Object;)V");
            // NewString creates a Java string local reference that must be released; the finally
            // below deletes it even if the Java call throws.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (native_p0);
                // p1 is passed as its existing Java handle, so no extra reference is made or freed
                // for it.
                __args [1] = new JValue (p1);
                JNIEnv.CallStaticVoidMethod (class_ref, id_addLog_Ljava_lang_String_Ljava_lang_Object_, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        static IntPtr id_addLogWithKey_Ljava_lang_String_Ljava_lang_Object_;
        [global::Android.Runtime.Register ("addLogWithKey", "(Ljava/lang/String;Ljava/lang/Object;)V", "")]
        public static unsafe void AddLogWithKey (string p0, global::Java.Lang.Object p1)
        {
            // Uses the same marshalling as AddLog, but binds to the separate Java method
            // addLogWithKey, which has an identical signature.
            if (id_addLogWithKey_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
                id_addLogWithKey_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetStaticMethodID (class_ref, "addLogWithKey", "(Ljava/lang/String;Ljava/lang/Object;)V");
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (native_p0);
                __args [1] = new JValue (p1);
                JNIEnv.CallStaticVoidMethod (class_ref, id_addLogWithKey_Ljava_lang_String_Ljava_lang_Object_, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        static IntPtr id_addTipsLogWithKey_Ljava_lang_String_;
        [global::Android.Runtime.Register ("addTipsLogWithKey", "(Ljava/lang/String;)V", "")]
        public static unsafe void AddTipsLogWithKey (string p0)
        {
            if (id_addTipsLogWithKey_Ljava_lang_String_ == IntPtr.Zero)
                id_addTipsLogWithKey_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "addTipsLogWithKey", "(Ljava/lang/String;)V");
            // The single string argument follows the same create-then-delete local reference
            // pattern as AddLog.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                JNIEnv.CallStaticVoidMethod (class_ref, id_addTipsLogWithKey_Ljava_lang_String_, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        static IntPtr id_clear;
        [global::Android.Runtime.Register ("clear", "()V", "")]
        public static void Clear ()
        {
            // Clear and SendLog take no arguments, so they call the overload without an argument
            // array.
            if (id_clear == IntPtr.Zero)
                id_clear = JNIEnv.GetStaticMethodID (class_ref, "clear", "()V");
            JNIEnv.CallStaticVoidMethod (class_ref, id_clear);
        }

        static IntPtr id_sendLog;
        [global::Android.Runtime.Register ("sendLog", "()V", "")]
        public static void SendLog ()
        {
            if (id_sendLog == IntPtr.Zero)
                id_sendLog = JNIEnv.GetStaticMethodID (class_ref, "sendLog", "()V");
            JNIEnv.CallStaticVoidMethod (class_ref, id_sendLog);
        }

    }
}
