/*
 * Wraps a Java face-detection strategy object for C# through JNI. Each member looks up its Java
 * field ID or method ID once, keeps it in a static field, packs its arguments into a stack array
 * of JValue, and calls into Java on the instance's Handle. The two dictionary properties read and
 * write Java HashMap fields directly, converting them on every access. Byte-array methods copy the
 * buffer into Java before the call and back out afterwards. No member checks call order or state;
 * each one forwards to Java. The nested Runnable wrapper also registers a native run handler so
 * that Java can call back into managed overrides.
 */
using System;
using System.Collections;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform.Strategy
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']"
    [Obsolete("This class is obsoleted in this android platform")]
    [Register("com/baidu/idl/face/platform/strategy/FaceDetectStrategyModule", DoNotGenerateAcw = true)]
    public sealed class FaceDetectStrategyModule : FaceStrategyModule, IDetectStrategy
    {
        /// <summary>
        /// Cached JNI field ID shared by both accessors below. IntPtr.Zero means it has not been
        /// looked up yet.
        /// </summary>
        static IntPtr mBase64ImageMap_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/field[@name='mBase64ImageMap']"
        [Register("mBase64ImageMap")]
        protected IDictionary MBase64ImageMap
        {
            get
            {
                // The lookup runs on first use from either the getter or the setter. The JNI type
                // signature is fixed to java.util.HashMap, so it must match the Java field's
                // declared type.
                if (mBase64ImageMap_jfieldId == IntPtr.Zero)
                    mBase64ImageMap_jfieldId = JNIEnv.GetFieldID(class_ref, "mBase64ImageMap", "Ljava/util/HashMap;");
                // Each read wraps a fresh local reference to the Java map. TransferLocalRef lets
                // the wrapper take ownership of that reference, so nothing is freed here.
                return JavaDictionary.FromJniHandle(JNIEnv.GetObjectField(Handle, mBase64ImageMap_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (mBase64ImageMap_jfieldId == IntPtr.Zero)
                    mBase64ImageMap_jfieldId = JNIEnv.GetFieldID(class_ref, "mBase64ImageMap", "Ljava/util/HashMap;");
                // Makes a local reference to a Java map for value, converting a plain IDictionary
                // where needed, so that JNI can store it.
                IntPtr native_value = JavaDictionary.ToLocalJniHandle(value);
                try
                {
                    // After SetField the Java field holds its own reference to the map. The local
                    // one is no longer needed.
                    JNIEnv.SetField(Handle, mBase64ImageMap_jfieldId, native_value);
                }
                finally
                {
                    // Deletes only the local reference, in finally so it is released even if
                    // SetField throws. The map stays reachable through the field.
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        /// <summary>
        /// Field ID for the tips map, resolved lazily in the same way as the image map ID.
        /// </summary>
        static IntPtr mTipsMap_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/field[@name='mTipsMap']"
        [Register("mTipsMap")]
        protected IDictionary MTipsMap
        {
            get
            {
                if (mTipsMap_jfieldId == IntPtr.Zero)
                    mTipsMap_jfieldId = JNIEnv.GetFieldID(class_ref, "mTipsMap", "Ljava/util/HashMap;");
                // Like the image map getter, each read returns a new wrapper over a new local
                // reference.
                return JavaDictionary.FromJniHandle(JNIEnv.GetObjectField(Handle, mTipsMap_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (mTipsMap_jfieldId == IntPtr.Zero)
                    mTipsMap_jfieldId = JNIEnv.GetFieldID(class_ref, "mTipsMap", "Ljava/util/HashMap;");
                // The same conversion, store and release sequence as the image map setter.
                IntPtr native_value = JavaDictionary.ToLocalJniHandle(value);
                try
                {
                    JNIEnv.SetField(Handle, mTipsMap_jfieldId, native_value);
                }
                finally
                {
                    // Releases the temporary reference whether or not the store succeeded.
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        /// <summary>
        /// Holds the Java class reference. FindClass fills it on first use through the ref
        /// parameter and reuses it afterwards.
        /// </summary>
        internal static IntPtr java_class_handle;

        /// <summary>
        /// Every method and field ID in this class is resolved against this exact Java class.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("com/baidu/idl/face/platform/strategy/FaceDetectStrategyModule", ref java_class_handle); }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the binding base class where the bound Java type
        /// ends. The runtime uses them to tell bound calls from calls on managed subclasses.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(FaceDetectStrategyModule); }
        }

        /// <summary>
        /// Used by the runtime to wrap an existing Java object. transfer says whether this wrapper
        /// takes over the given reference.
        /// </summary>
        internal FaceDetectStrategyModule(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        static IntPtr id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_;

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/constructor[@name='FaceDetectStrategyModule' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.baidu.idl.facesdk.FaceTracker']]"
        [Register(".ctor", "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V", "")]
        public unsafe FaceDetectStrategyModule(Android.Content.Context p0, Com.Baidu.Idl.Facesdk.FaceTracker p1)
            : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle already exists when the object is being wrapped from the Java side, so no
            // second Java instance is created.
            if (Handle != IntPtr.Zero)
                return;

            // Two JValue slots on the stack. Each one carries the JNI reference of the managed
            // argument.
            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue(p0);
            __args[1] = new JValue(p1);
            // For a managed subclass, the Java peer is created from the runtime type using the
            // constructor signature, not the cached constructor ID.
            if (GetType() != typeof(FaceDetectStrategyModule))
            {
                // Allocation (Start) and construction (Finish) are split. SetHandle between them
                // registers the wrapper before the Java constructor body runs.
                SetHandle(
                    JNIEnv.StartCreateInstance(GetType(), "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V", __args),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V", __args);
                return;
            }

            // For the exact bound type, the constructor ID is cached once and reused for every
            // later instance.
            if (id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_ == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V");
            SetHandle(
                JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_, __args),
                JniHandleOwnership.TransferLocalRef);
            // Runs the Java constructor on the handle that was already allocated and registered.
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_, __args);
        }

        /// <summary>
        /// Method ID for the getter. It is resolved on the first read of BestFaceImage.
        /// </summary>
        static IntPtr id_getBestFaceImage;

        public string BestFaceImage
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/method[@name='getBestFaceImage' and count(parameter)=0]"
            [Register("getBestFaceImage", "()Ljava/lang/String;", "GetGetBestFaceImageHandler")]
            get
            {
                if (id_getBestFaceImage == IntPtr.Zero)
                    id_getBestFaceImage = JNIEnv.GetMethodID(class_ref, "getBestFaceImage", "()Ljava/lang/String;");
                // The returned local string reference is converted to a .NET string and released
                // through TransferLocalRef.
                return JNIEnv.GetString(JNIEnv.CallObjectMethod(Handle, id_getBestFaceImage), JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cached method ID for detectStrategy with a single byte-array argument.
        /// </summary>
        static IntPtr id_detectStrategy_arrayB;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/method[@name='detectStrategy' and count(parameter)=1 and parameter[1][@type='byte[]']]"
        [Register("detectStrategy", "([B)V", "")]
        public unsafe void DetectStrategy(byte[] p0)
        {
            if (id_detectStrategy_arrayB == IntPtr.Zero)
                id_detectStrategy_arrayB = JNIEnv.GetMethodID(class_ref, "detectStrategy", "([B)V");
            // NewArray copies the managed bytes into a new Java byte array. For example, a
            // 1024-byte frame is copied in here and copied out again in finally.
            IntPtr native_p0 = JNIEnv.NewArray(p0);
            try
            {
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                // A virtual Java call, so an overriding Java subclass method would be the one that
                // runs.
                JNIEnv.CallVoidMethod(Handle, id_detectStrategy_arrayB, __args);
            }
            finally
            {
                // The copy-back runs only for a non-null array. It makes any changes Java wrote
                // into its array visible in the caller's buffer.
                if (p0 != null)
                {
                    JNIEnv.CopyArray(native_p0, p0);
                    // Frees the temporary Java array once its contents have been copied back.
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Method ID for processStrategy, which this member overrides from the base strategy
        /// wrapper.
        /// </summary>
        static IntPtr id_processStrategy_arrayB;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/method[@name='processStrategy' and count(parameter)=1 and parameter[1][@type='byte[]']]"
        [Register("processStrategy", "([B)V", "")]
        protected override unsafe void ProcessStrategy(byte[] p0)
        {
            if (id_processStrategy_arrayB == IntPtr.Zero)
                id_processStrategy_arrayB = JNIEnv.GetMethodID(class_ref, "processStrategy", "([B)V");
            // The same marshaling as DetectStrategy: copy in, call, then copy back into p0.
            IntPtr native_p0 = JNIEnv.NewArray(p0);
            try
            {
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                // Dispatch is virtual on the Java object, not a direct call to this class's Java
                // implementation.
                JNIEnv.CallVoidMethod(Handle, id_processStrategy_arrayB, __args);
            }
            finally
            {
                if (p0 != null)
                {
                    // Writes Java-side changes back into the managed frame before the local array
                    // is released.
                    JNIEnv.CopyArray(native_p0, p0);
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Method ID for setConfigValue, cached on the first call.
        /// </summary>
        static IntPtr id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/method[@name='setConfigValue' and count(parameter)=1 and parameter[1][@type='com.baidu.idl.face.platform.FaceConfig']]"
        [Register("setConfigValue", "(Lcom/baidu/idl/face/platform/FaceConfig;)V", "")]
        public unsafe void SetConfigValue(FaceConfig p0)
        {
            if (id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_ == IntPtr.Zero)
                id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_ = JNIEnv.GetMethodID(class_ref, "setConfigValue", "(Lcom/baidu/idl/face/platform/FaceConfig;)V");
            JValue* __args = stackalloc JValue[1];
            // The config wrapper's existing reference is passed as it is. No local reference is
            // created, so nothing is freed afterwards.
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_, __args);
        }

        /// <summary>
        /// Method ID for setDetectStrategyConfig, which takes two Rect values and a callback.
        /// </summary>
        static IntPtr id_setDetectStrategyConfig_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_IDetectStrategyCallback_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/method[@name='setDetectStrategyConfig' and count(parameter)=3 and parameter[1][@type='android.graphics.Rect'] and parameter[2][@type='android.graphics.Rect'] and parameter[3][@type='com.baidu.idl.face.platform.IDetectStrategyCallback']]"
        [Register("setDetectStrategyConfig", "(Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/IDetectStrategyCallback;)V", "")]
        public unsafe void SetDetectStrategyConfig(Android.Graphics.Rect p0, Android.Graphics.Rect p1, IDetectStrategyCallback p2)
        {
            if (id_setDetectStrategyConfig_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_IDetectStrategyCallback_ == IntPtr.Zero)
                id_setDetectStrategyConfig_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_IDetectStrategyCallback_ = JNIEnv.GetMethodID(class_ref, "setDetectStrategyConfig", "(Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/IDetectStrategyCallback;)V");
            JValue* __args = stackalloc JValue[3];
            __args[0] = new JValue(p0);
            __args[1] = new JValue(p1);
            // If p2 is a managed implementation, Java receives the reference of its Java peer, not
            // the C# object itself.
            __args[2] = new JValue(p2);
            JNIEnv.CallVoidMethod(Handle, id_setDetectStrategyConfig_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_IDetectStrategyCallback_, __args);
        }

        /// <summary>
        /// Method ID for the sound flag setter, which takes a JNI boolean (Z).
        /// </summary>
        static IntPtr id_setDetectStrategySoundEnable_Z;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/method[@name='setDetectStrategySoundEnable' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register("setDetectStrategySoundEnable", "(Z)V", "")]
        public unsafe void SetDetectStrategySoundEnable(bool p0)
        {
            if (id_setDetectStrategySoundEnable_Z == IntPtr.Zero)
                id_setDetectStrategySoundEnable_Z = JNIEnv.GetMethodID(class_ref, "setDetectStrategySoundEnable", "(Z)V");
            JValue* __args = stackalloc JValue[1];
            // The bool is marshaled as a JNI boolean, true or false.
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_setDetectStrategySoundEnable_Z, __args);
        }

        /// <summary>
        /// Method ID for setPreviewDegree, which takes a single JNI int.
        /// </summary>
        static IntPtr id_setPreviewDegree_I;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule']/method[@name='setPreviewDegree' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("setPreviewDegree", "(I)V", "")]
        public unsafe void SetPreviewDegree(int p0)
        {
            if (id_setPreviewDegree_I == IntPtr.Zero)
                id_setPreviewDegree_I = JNIEnv.GetMethodID(class_ref, "setPreviewDegree", "(I)V");
            JValue* __args = stackalloc JValue[1];
            // The int reaches Java unchanged. No range check or normalization of the degree value
            // happens here.
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_setPreviewDegree_I, __args);
        }

        // Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule.UIDetectResultRunnable']"
        [Register("com/baidu/idl/face/platform/strategy/FaceDetectStrategyModule$UIDetectResultRunnable", DoNotGenerateAcw = true)]
        public class UIDetectResultRunnable : Java.Lang.Object, Java.Lang.IRunnable
        {
            /// <summary>
            /// Class reference for the nested Java class, whose JNI name separates outer and inner
            /// class with '$'.
            /// </summary>
            internal static IntPtr java_class_handle;

            internal static IntPtr class_ref
            {
                get { return JNIEnv.FindClass("com/baidu/idl/face/platform/strategy/FaceDetectStrategyModule$UIDetectResultRunnable", ref java_class_handle); }
            }

            /// <summary>
            /// Run compares the runtime type against ThresholdType to choose between virtual and
            /// non-virtual dispatch.
            /// </summary>
            protected override IntPtr ThresholdClass
            {
                get { return class_ref; }
            }

            /// <summary>
            /// Identifies the exact bound type. Managed subclasses report their own type from
            /// GetType and so differ from this.
            /// </summary>
            protected override Type ThresholdType
            {
                get { return typeof(UIDetectResultRunnable); }
            }

            /// <summary>
            /// Wraps an existing Java Runnable without constructing a new one.
            /// </summary>
            protected UIDetectResultRunnable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// The Java constructor takes the enclosing module as its first argument, which is how
            /// Java inner classes receive their outer instance.
            /// </summary>
            static IntPtr id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_;

            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule.UIDetectResultRunnable']/constructor[@name='FaceDetectStrategyModule.UIDetectResultRunnable' and count(parameter)=2 and parameter[1][@type='com.baidu.idl.face.platform.strategy.FaceDetectStrategyModule'] and parameter[2][@type='com.baidu.idl.face.platform.model.FaceModel']]"
            [Register(".ctor", "(Lcom/baidu/idl/face/platform/strategy/FaceDetectStrategyModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V", "")]
            public unsafe UIDetectResultRunnable(FaceDetectStrategyModule __self, Com.Baidu.Idl.Face.Platform.Model.FaceModel p1)
                : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Skips creation when the wrapper already has a Java peer.
                if (Handle != IntPtr.Zero)
                    return;

                JValue* __args = stackalloc JValue[2];
                // __self becomes the outer-instance argument that the Java inner class constructor
                // expects.
                __args[0] = new JValue(__self);
                __args[1] = new JValue(p1);
                if (GetType() != typeof(UIDetectResultRunnable))
                {
                    // For a managed subclass, the first parameter type comes from the JNI name of
                    // that subclass's declaring type. A subclass nested inside
                    // FaceDetectStrategyModule gives
                    // "(Lcom/baidu/idl/face/platform/strategy/FaceDetectStrategyModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V".
                    string signature = "(L" + JNIEnv.GetJniName(GetType().DeclaringType) + ";Lcom/baidu/idl/face/platform/model/FaceModel;)V";
                    SetHandle(
                        JNIEnv.StartCreateInstance(GetType(), signature, __args),
                        JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance(Handle, signature, __args);
                    return;
                }

                // The bound type uses the fixed constructor signature and caches its method ID
                // once.
                if (id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_ == IntPtr.Zero)
                    id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Lcom/baidu/idl/face/platform/strategy/FaceDetectStrategyModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V");
                SetHandle(
                    JNIEnv.StartCreateInstance(class_ref, id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_, __args),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyModule_Lcom_baidu_idl_face_platform_model_FaceModel_, __args);
            }

            /// <summary>
            /// Delegate created once and reused. The "GetRunHandler" name in Run's Register
            /// attribute points the runtime here to bind Java's run to n_Run.
            /// </summary>
            static Delegate cb_run;

            /// <summary>
            /// Builds the delegate lazily through JNINativeWrapper, which wraps n_Run for calls
            /// that arrive from Java.
            /// </summary>
            static Delegate GetRunHandler()
            {
                if (cb_run == null)
                    cb_run = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr>(n_Run));
                return cb_run;
            }

            /// <summary>
            /// Entry point when Java calls run on a managed subclass. It finds the existing wrapper
            /// without taking ownership of the reference, then calls the virtual Run so any
            /// override executes.
            /// </summary>
            static void n_Run(IntPtr jnienv, IntPtr native__this)
            {
                Java.Lang.Object.GetObject<UIDetectResultRunnable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Run();
            }

            static IntPtr id_run;

            // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.strategy']/class[@name='FaceDetectStrategyModule.UIDetectResultRunnable']/method[@name='run' and count(parameter)=0]"
            [Register("run", "()V", "GetRunHandler")]
            public virtual void Run()
            {
                // The ID here is used only for the virtual call path.
                if (id_run == IntPtr.Zero)
                    id_run = JNIEnv.GetMethodID(class_ref, "run", "()V");
                // The exact bound type gets a normal virtual Java call.
                if (GetType() == ThresholdType)
                {
                    JNIEnv.CallVoidMethod(Handle, id_run);
                    return;
                }
                // A managed subclass calls the bound Java run non-virtually, so base.Run from an
                // override reaches Java's implementation instead of looping back through n_Run.
                // This method ID is looked up on every such call.
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "run", "()V"));
            }
        }
    }
}
