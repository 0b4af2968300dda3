/*
 * Exposes a Java liveness-strategy class and its inner runnable to managed code through JNI. Field
 * accessors and method wrappers look up a Java field or method ID on first use, keep it in a
 * static IntPtr, and then read, write or call through the instance's Handle. Managed arrays, lists
 * and dictionaries become local JNI references for the length of one call, and those references
 * are deleted afterwards. Java results are wrapped with TransferLocalRef, so the wrapper takes
 * over the local reference. Constructors create a Java peer only while Handle is still zero, and
 * the nested runnable lets Java call managed Run overrides through a registered native delegate.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform.Strategy
{
    /// <summary>
    /// Register binds this managed type to the named Java class, and DoNotGenerateAcw means no Java
    /// wrapper class is produced for it, so the Java class itself must be present at run time.
    /// </summary>
    [Register("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyModule", DoNotGenerateAcw=true)]
    [System.Obsolete("This class is obsoleted in this android platform")]
    public sealed class FaceLivenessStrategyModule : Com.Baidu.Idl.Face.Platform.Strategy.FaceStrategyModule, Com.Baidu.Idl.Face.Platform.Strategy.ILivenessStrategy
    {
        /// <summary>
        /// Reads and writes the Java HashMap field directly rather than calling a Java method, so
        /// no Java-side logic runs when it is accessed; each get builds a fresh JavaDictionary
        /// wrapper over whatever map the field currently holds.
        /// </summary>
        [Register ("mBase64ImageMap")]
        protected unsafe global::System.Collections.IDictionary MBase64ImageMap {
            get {
                // The field ID is looked up only while the static is still zero, and the getter
                // and setter both use the same cached value.
                if (mBase64ImageMap_jfieldId == IntPtr.Zero)
                    mBase64ImageMap_jfieldId = JNIEnv.GetFieldID (class_ref, "mBase64ImageMap", "Ljava/util/HashMap;");
                // TransferLocalRef gives the local reference from GetObjectField to the returned
                // wrapper, which then becomes responsible for releasing it.
                return global::Android.Runtime.JavaDictionary.FromJniHandle (JNIEnv.GetObjectField (Handle, mBase64ImageMap_jfieldId), JniHandleOwnership.TransferLocalRef);

            }
            set {
                if (mBase64ImageMap_jfieldId == IntPtr.Zero)
                    mBase64ImageMap_jfieldId = JNIEnv.GetFieldID (class_ref, "mBase64ImageMap", "Ljava/util/HashMap;");
                // The setter owns the local reference it creates here, so the finally block
                // deletes it even when SetField throws.
                IntPtr native_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, mBase64ImageMap_jfieldId, native_value);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Shared by every instance; zero means the field has not been looked up yet.
        /// </summary>
        static IntPtr mBase64ImageMap_jfieldId;
#pragma warning restore 0169

        /// <summary>
        /// Maps the Java int[] field to IList&lt;int&gt; through JavaArray, with the same cached-ID
        /// and local-reference handling as the map field above.
        /// </summary>
        [Register ("mBestFaceImage")]
        protected unsafe global::System.Collections.Generic.IList<int> MBestFaceImage {
            get {
                if (mBestFaceImage_jfieldId == IntPtr.Zero)
                    mBestFaceImage_jfieldId = JNIEnv.GetFieldID (class_ref, "mBestFaceImage", "[I");
                return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, mBestFaceImage_jfieldId), JniHandleOwnership.TransferLocalRef);

            }
            set {
                if (mBestFaceImage_jfieldId == IntPtr.Zero)
                    mBestFaceImage_jfieldId = JNIEnv.GetFieldID (class_ref, "mBestFaceImage", "[I");
                // The converted array is a local reference owned by this setter and is released in
                // the finally block below.
                IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, mBestFaceImage_jfieldId, native_value);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

#pragma warning disable 0169
        static IntPtr mBestFaceImage_jfieldId;
#pragma warning restore 0169

        /// <summary>
        /// Same access pattern as MBase64ImageMap, applied to the mTipsMap HashMap field.
        /// </summary>
        [Register ("mTipsMap")]
        protected unsafe global::System.Collections.IDictionary MTipsMap {
            get {
                if (mTipsMap_jfieldId == IntPtr.Zero)
                    mTipsMap_jfieldId = JNIEnv.GetFieldID (class_ref, "mTipsMap", "Ljava/util/HashMap;");
                return global::Android.Runtime.JavaDictionary.FromJniHandle (JNIEnv.GetObjectField (Handle, mTipsMap_jfieldId), JniHandleOwnership.TransferLocalRef);

            }
            set {
                if (mTipsMap_jfieldId == IntPtr.Zero)
                    mTipsMap_jfieldId = JNIEnv.GetFieldID (class_ref, "mTipsMap", "Ljava/util/HashMap;");
                IntPtr native_value = global::Android.Runtime.JavaDictionary.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, mTipsMap_jfieldId, native_value);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

#pragma warning disable 0169
        static IntPtr mTipsMap_jfieldId;
#pragma warning restore 0169
        /// <summary>
        /// FindClass resolves the class by its JNI name and caches the result in java_class_handle
        /// through the ref argument; new hides the base class's class_ref, so IDs in this class are
        /// looked up on this Java class.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyModule", ref java_class_handle);
            }
        }

        /// <summary>
        /// Report this wrapper's own Java class and managed type in place of the base class's
        /// values.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (FaceLivenessStrategyModule); }
        }

        internal static IntPtr java_class_handle;

        /// <summary>
        /// Wraps an existing Java object; transfer says whether the wrapper takes over the
        /// reference it is given.
        /// </summary>
        internal FaceLivenessStrategyModule (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        [Register(".ctor", "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V", "")]
        public unsafe FaceLivenessStrategyModule (global::Android.Content.Context p0, global::Com.Baidu.Idl.Facesdk.FaceTracker p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero Handle means the Java object already exists, so creating a second one is
            // skipped.
            if (Handle != IntPtr.Zero)
                return;

            const string __id = "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V";
            try {
                // The stack array of arguments only has to live for the JNI calls made inside this
                // try block.
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (p0);
                __args [1] = new JValue (p1);
                // A managed subclass needs a Java object of its own type, so creation goes through
                // GetType() and the signature string instead of this class's cached constructor
                // ID.
                if (GetType () != typeof (FaceLivenessStrategyModule)) {
                    SetHandle (
                            JNIEnv.StartCreateInstance (GetType (), __id, __args),
                            JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, __id, __args);
                    return;
                }

                // For this exact type the constructor ID is cached. The Java object is created in
                // two steps, StartCreateInstance then FinishCreateInstance, with SetHandle
                // attaching the new reference between them and the same arguments passed to both.
                if (id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_ == IntPtr.Zero)
                    id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_ = JNIEnv.GetMethodID (class_ref, "<init>", __id);
                SetHandle (
                        JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_, __args),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_, __args);
            } finally {
            }
        }

        static IntPtr id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_;
        /// <java-name>
        /// getBestFaceImage
        /// </java-name>
        /// <java-type>
        /// ()Ljava/lang/String;
        /// </java-type>
        public unsafe string BestFaceImage {
            [Register ("getBestFaceImage", "()Ljava/lang/String;", "GetGetBestFaceImageHandler")]
            get {
                // Each read calls the Java getter afresh; the returned local string reference is
                // converted to a managed string and released through TransferLocalRef.
                if (id_getBestFaceImage == IntPtr.Zero)
                    id_getBestFaceImage = JNIEnv.GetMethodID (class_ref, "getBestFaceImage", "()Ljava/lang/String;");
                try {
                    return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getBestFaceImage), JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static IntPtr id_getBestFaceImage;
        /// <java-name>
        /// livenessStrategy
        /// </java-name>
        /// <java-type>
        /// ([B)V
        /// </java-type>
        [Register ("livenessStrategy", "([B)V", "")]
        public unsafe void LivenessStrategy (byte[] p0)
        {
            if (id_livenessStrategy_arrayB == IntPtr.Zero)
                id_livenessStrategy_arrayB = JNIEnv.GetMethodID (class_ref, "livenessStrategy", "([B)V");
            // The byte array is placed in a new Java array before the call. Afterwards, the
            // finally block copies that Java array back into p0, so changes the Java method makes
            // to the buffer reach the caller, and then deletes the local reference.
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                JNIEnv.CallVoidMethod (Handle, id_livenessStrategy_arrayB, __args);
            } finally {
                // When p0 is null, both the copy-back and the delete are skipped.
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
            }
        }

        static IntPtr id_livenessStrategy_arrayB;
        /// <java-name>
        /// processStrategy
        /// </java-name>
        /// <java-type>
        /// ([B)V
        /// </java-type>
        [Register ("processStrategy", "([B)V", "")]
        protected override unsafe void ProcessStrategy (byte[] p0)
        {
            // Uses the same marshaling as LivenessStrategy, but overrides the base class's
            // protected ProcessStrategy and calls the Java method through this class's cached ID.
            if (id_processStrategy_arrayB == IntPtr.Zero)
                id_processStrategy_arrayB = JNIEnv.GetMethodID (class_ref, "processStrategy", "([B)V");
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                JNIEnv.CallVoidMethod (Handle, id_processStrategy_arrayB, __args);
            } finally {
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
            }
        }

        static IntPtr id_processStrategy_arrayB;
        /// <java-name>
        /// setConfigValue
        /// </java-name>
        /// <java-type>
        /// (Lcom/baidu/idl/face/platform/FaceConfig;)V
        /// </java-type>
        [Register ("setConfigValue", "(Lcom/baidu/idl/face/platform/FaceConfig;)V", "")]
        public unsafe void SetConfigValue (global::Com.Baidu.Idl.Face.Platform.FaceConfig p0)
        {
            // The config is passed as the Java object it already wraps; no local reference is
            // created here, so none is deleted afterwards.
            if (id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_ == IntPtr.Zero)
                id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_ = JNIEnv.GetMethodID (class_ref, "setConfigValue", "(Lcom/baidu/idl/face/platform/FaceConfig;)V");
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (p0);
                JNIEnv.CallVoidMethod (Handle, id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_, __args);
            } finally {
            }
        }

        static IntPtr id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_;
        /// <java-name>
        /// setLivenessStrategyConfig
        /// </java-name>
        /// <java-type>
        /// (Ljava/util/List;Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/ILivenessStrategyCallback;)V
        /// </java-type>
        [Register ("setLivenessStrategyConfig", "(Ljava/util/List;Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/ILivenessStrategyCallback;)V", "")]
        public unsafe void SetLivenessStrategyConfig (global::System.Collections.Generic.IList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> p0, global::Android.Graphics.Rect p1, global::Android.Graphics.Rect p2, global::Com.Baidu.Idl.Face.Platform.ILivenessStrategyCallback p3)
        {
            if (id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_ == IntPtr.Zero)
                id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_ = JNIEnv.GetMethodID (class_ref, "setLivenessStrategyConfig", "(Ljava/util/List;Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/ILivenessStrategyCallback;)V");
            // The managed list of liveness types becomes a Java list held as a local reference.
            // Unlike the byte-array wrappers, nothing is copied back, and the finally block always
            // deletes the reference.
            IntPtr native_p0 = global::Android.Runtime.JavaList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum>.ToLocalJniHandle (p0);
            try {
                JValue* __args = stackalloc JValue [4];
                __args [0] = new JValue (native_p0);
                // The two Rect arguments and the callback are passed as the Java objects they
                // wrap, so the Java side receives those same objects.
                __args [1] = new JValue (p1);
                __args [2] = new JValue (p2);
                __args [3] = new JValue (p3);
                JNIEnv.CallVoidMethod (Handle, id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        static IntPtr id_setLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_;
        /// <java-name>
        /// setLivenessStrategySoundEnable
        /// </java-name>
        /// <java-type>
        /// (Z)V
        /// </java-type>
        [Register ("setLivenessStrategySoundEnable", "(Z)V", "")]
        public unsafe void SetLivenessStrategySoundEnable (bool p0)
        {
            // The bool is passed as a JNI boolean; the method ID is cached on first use like the
            // others.
            if (id_setLivenessStrategySoundEnable_Z == IntPtr.Zero)
                id_setLivenessStrategySoundEnable_Z = JNIEnv.GetMethodID (class_ref, "setLivenessStrategySoundEnable", "(Z)V");
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (p0);
                JNIEnv.CallVoidMethod (Handle, id_setLivenessStrategySoundEnable_Z, __args);
            } finally {
            }
        }

        static IntPtr id_setLivenessStrategySoundEnable_Z;
        /// <java-name>
        /// setPreviewDegree
        /// </java-name>
        /// <java-type>
        /// (I)V
        /// </java-type>
        [Register ("setPreviewDegree", "(I)V", "")]
        public unsafe void SetPreviewDegree (int p0)
        {
            // The int goes straight through as a JNI int and is not range-checked on this side.
            if (id_setPreviewDegree_I == IntPtr.Zero)
                id_setPreviewDegree_I = JNIEnv.GetMethodID (class_ref, "setPreviewDegree", "(I)V");
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (p0);
                JNIEnv.CallVoidMethod (Handle, id_setPreviewDegree_I, __args);
            } finally {
            }
        }

        static IntPtr id_setPreviewDegree_I;

        /// <summary>
        /// Wraps a Java inner Runnable of the module; its constructor takes the enclosing module
        /// instance as its first argument, matching the Java constructor signature.
        /// </summary>
        [Register ("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyModule$UILivenessResultRunnable", DoNotGenerateAcw=true)]
        public class UILivenessResultRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            /// <summary>
            /// These hide the outer class's members, so the runnable resolves and caches its own
            /// Java class instead of the module's.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal static new IntPtr class_ref {
                get {
                    return JNIEnv.FindClass ("com/baidu/idl/face/platform/strategy/FaceLivenessStrategyModule$UILivenessResultRunnable", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return typeof (FaceLivenessStrategyModule.UILivenessResultRunnable); }
            }

            protected UILivenessResultRunnable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            [Register(".ctor", "(Lcom/baidu/idl/face/platform/strategy/FaceLivenessStrategyModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V", "")]
            public unsafe UILivenessResultRunnable (global::Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyModule __self, global::Com.Baidu.Idl.Face.Platform.Model.FaceModel p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                if (Handle != IntPtr.Zero)
                    return;

                // This signature is used only for the exact type; the subclass path below builds
                // its own signature.
                const string __id = "(Lcom/baidu/idl/face/platform/strategy/FaceLivenessStrategyModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V";
                try {
                    JValue* __args = stackalloc JValue [2];
                    __args [0] = new JValue (__self);
                    __args [1] = new JValue (p1);
                    // For a managed subclass, the signature is rebuilt from the JNI name of the
                    // subclass's declaring type, so the first parameter names that enclosing class
                    // instead of the fixed module class in __id.
                    if (GetType () != typeof (FaceLivenessStrategyModule.UILivenessResultRunnable)) {
                        SetHandle (
                                JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";Lcom/baidu/idl/face/platform/model/FaceModel;)V", __args),
                                JniHandleOwnership.TransferLocalRef);
                        JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";Lcom/baidu/idl/face/platform/model/FaceModel;)V", __args);
                        return;
                    }

                    // As in the outer constructor, the cached ID serves only the exact type, and
                    // creation again runs StartCreateInstance, SetHandle, then
                    // FinishCreateInstance in that order.
                    if (id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_ == IntPtr.Zero)
                        id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_ = JNIEnv.GetMethodID (class_ref, "<init>", __id);
                    SetHandle (
                            JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_, __args),
                            JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_, __args);
                } finally {
                }
            }

            static IntPtr id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceLivenessStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_;
            /// <summary>
            /// Holds the delegate Java invokes for run() on objects whose managed type overrides
            /// Run; it is created once and then reused.
            /// </summary>
            static Delegate cb_run;
#pragma warning disable 0169
            /// <summary>
            /// Named in Run's Register attribute as the handler source; caching in cb_run means one
            /// delegate serves every instance.
            /// </summary>
            static Delegate GetRunHandler ()
            {
                if (cb_run == null)
                    cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
                return cb_run;
            }

            /// <summary>
            /// Entry point from Java. It finds the managed wrapper for the Java object without
            /// taking ownership of the reference, then calls the virtual Run so that any managed
            /// override runs.
            /// </summary>
            static void n_Run (IntPtr jnienv, IntPtr native__this)
            {
                Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyModule.UILivenessResultRunnable __this = global::Java.Lang.Object.GetObject<Com.Baidu.Idl.Face.Platform.Strategy.FaceLivenessStrategyModule.UILivenessResultRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.Run ();
            }
#pragma warning restore 0169

            [Register ("run", "()V", "GetRunHandler")]
            public virtual unsafe void Run ()
            {
                // The method ID for the exact type is cached in id_run on first use.
                if (id_run == IntPtr.Zero)
                    id_run = JNIEnv.GetMethodID (class_ref, "run", "()V");
                // For this exact type, a normal virtual Java call is made. For a managed subclass,
                // a virtual call would re-enter n_Run and the override, so the Java implementation
                // is called non-virtually on ThresholdClass instead. On that path the method ID is
                // looked up on every call rather than cached.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_run);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "run", "()V"));
            }

            /// <summary>
            /// Cached ID for run(), shared by all runnable instances and zero until first use.
            /// </summary>
            static IntPtr id_run;
        }
    }
}
