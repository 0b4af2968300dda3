/*
 * Exposes a Java face-detection strategy module to .NET. Each member forwards to the Java object
 * over JNI. The object is built from a `Context` and a `FaceTracker`. It is configured with a
 * `FaceConfig`, two `Rect`s with a callback, a preview degree and a sound flag, then fed camera
 * frames as byte arrays. The best face image is read back as a string, and two Java `HashMap`
 * fields can be read and replaced directly. Field and method IDs are cached in static fields on
 * first use and shared by all instances. The managed side enforces no order between these calls.
 */
using Android.Runtime;
using Com.Baidu.Idl.Face.Platform.Model;
using System;
using System.Collections;
using Java.Util;

namespace Com.Baidu.Idl.Face.Platform.Strategy
{
    [Register("com/baidu/idl/face/platform/strategy/FaceDetectStrategyExtModule", DoNotGenerateAcw = true)]
    public sealed partial class FaceDetectStrategyExtModule : FaceStrategyModule, IDetectStrategy
    {
        /// <summary>
        /// JNI field IDs for the Java fields `mBase64ImageMap` and `mTipsMap`; zero means not
        /// looked up yet.
        /// </summary>
        static IntPtr mBase64ImageMap_jfieldId;
        static IntPtr mTipsMap_jfieldId;
        internal static IntPtr java_class_handle;
        /// <summary>
        /// Method IDs, each filled on the first call of its member and reused afterwards.
        /// </summary>
        static IntPtr id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_;
        static IntPtr id_getBestFaceImage;
        static IntPtr id_detectStrategy_arrayB;
        static IntPtr id_processStrategy_arrayB;
        static IntPtr id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_;
        static IntPtr id_setDetectStrategyConfig_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_IDetectStrategyCallback_;
        static IntPtr id_setDetectStrategySoundEnable_Z;
        static IntPtr id_setPreviewDegree_I;

        [Register("mBase64ImageMap")]
        protected IDictionary MBase64ImageMap
        {
            get
            {
                if (mBase64ImageMap_jfieldId == IntPtr.Zero)
                    mBase64ImageMap_jfieldId = JNIEnv.GetFieldID(class_ref, "mBase64ImageMap", "Ljava/util/HashMap;");
                // `GetObjectField` returns a local reference, and `TransferLocalRef` hands it to
                // the returned dictionary wrapper.
                return JavaDictionary.FromJniHandle(JNIEnv.GetObjectField(Handle, mBase64ImageMap_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                if (mBase64ImageMap_jfieldId == IntPtr.Zero)
                    mBase64ImageMap_jfieldId = JNIEnv.GetFieldID(class_ref, "mBase64ImageMap", "Ljava/util/HashMap;");
                // The dictionary is turned into a Java local reference for `SetField`. The
                // `finally` deletes that reference even if setting fails, so repeated writes do
                // not pile up local references.
                IntPtr native_value = JavaDictionary.ToLocalJniHandle(value);
                try
                {
                    JNIEnv.SetField(Handle, mBase64ImageMap_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        [Register("mTipsMap")]
        protected IDictionary MTipsMap
        {
            get
            {
                if (mTipsMap_jfieldId == IntPtr.Zero)
                    mTipsMap_jfieldId = JNIEnv.GetFieldID(class_ref, "mTipsMap", "Ljava/util/HashMap;");
                // Same pattern as `MBase64ImageMap`, applied to the Java field `mTipsMap`.
                return JavaDictionary.FromJniHandle(JNIEnv.GetObjectField(Handle, mTipsMap_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                // Looked up here as well, because the setter may run before the getter ever has.
                if (mTipsMap_jfieldId == IntPtr.Zero)
                    mTipsMap_jfieldId = JNIEnv.GetFieldID(class_ref, "mTipsMap", "Ljava/util/HashMap;");
                IntPtr native_value = JavaDictionary.ToLocalJniHandle(value);
                try
                {
                    JNIEnv.SetField(Handle, mTipsMap_jfieldId, native_value);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        internal static IntPtr class_ref
        {
            // `FindClass` fills `java_class_handle` through `ref` on the first read and reuses it
            // afterwards.
            get { return JNIEnv.FindClass("com/baidu/idl/face/platform/strategy/FaceDetectStrategyExtModule", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(FaceDetectStrategyExtModule); }
        }

        /// <summary>
        /// Wraps an existing Java object; used when a Java reference is handed back to .NET.
        /// </summary>
        internal FaceDetectStrategyExtModule(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V", "")]
        public unsafe FaceDetectStrategyExtModule(Android.Content.Context p0, Com.Baidu.Idl.Facesdk.FaceTracker p1) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early if a Java peer is already attached, so no second Java object is made.
            if (Handle != IntPtr.Zero)
                return;

            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue(p0);
            __args[1] = new JValue(p1);
            // A managed subclass is created from its own Java class with the same signature; this
            // outer class has no enclosing-instance parameter.
            if (GetType() != typeof(FaceDetectStrategyExtModule))
            {
                SetHandle(JNIEnv.StartCreateInstance(GetType(), "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V", __args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V", __args);
                return;
            }

            if (id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_ == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Landroid/content/Context;Lcom/baidu/idl/facesdk/FaceTracker;)V");
            // Allocation and constructor run are separate steps, and the constructor step needs
            // the handle set by the first.
            SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_, __args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Landroid_content_Context_Lcom_baidu_idl_facesdk_FaceTracker_, __args);
        }

        public string BestFaceImage
        {
            [Register("getBestFaceImage", "()Ljava/lang/String;", "GetGetBestFaceImageHandler")]
            get
            {
                if (id_getBestFaceImage == IntPtr.Zero)
                    id_getBestFaceImage = JNIEnv.GetMethodID(class_ref, "getBestFaceImage", "()Ljava/lang/String;");
                // The returned Java string's local reference is released once it is converted to a
                // .NET string.
                return JNIEnv.GetString(JNIEnv.CallObjectMethod(Handle, id_getBestFaceImage), JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Copies the frame into a new Java byte array and calls `detectStrategy`. Afterwards it
        /// copies the Java array back into `p0`, so any changes made on the Java side appear in the
        /// caller's buffer. A 100-byte frame therefore costs two 100-byte copies per call.
        /// </summary>
        [Register("detectStrategy", "([B)V", "")]
        public unsafe void DetectStrategy(byte[] p0)
        {
            if (id_detectStrategy_arrayB == IntPtr.Zero)
                id_detectStrategy_arrayB = JNIEnv.GetMethodID(class_ref, "detectStrategy", "([B)V");
            IntPtr native_p0 = JNIEnv.NewArray(p0);
            try
            {
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                JNIEnv.CallVoidMethod(Handle, id_detectStrategy_arrayB, __args);
            }
            finally
            {
                // When `p0` is null, neither the copy-back nor the delete is done.
                if (p0 != null)
                {
                    JNIEnv.CopyArray(native_p0, p0);
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Overrides the base module's `processStrategy` with the same copy-in, call, copy-back
        /// sequence as `DetectStrategy`. The call is virtual on the Java side, so Java decides
        /// which implementation runs.
        /// </summary>
        [Register("processStrategy", "([B)V", "")]
        protected override unsafe void ProcessStrategy(byte[] p0)
        {
            if (id_processStrategy_arrayB == IntPtr.Zero)
                id_processStrategy_arrayB = JNIEnv.GetMethodID(class_ref, "processStrategy", "([B)V");
            IntPtr native_p0 = JNIEnv.NewArray(p0);
            try
            {
                JValue* __args = stackalloc JValue[1];
                __args[0] = new JValue(native_p0);
                JNIEnv.CallVoidMethod(Handle, id_processStrategy_arrayB, __args);
            }
            finally
            {
                if (p0 != null)
                {
                    JNIEnv.CopyArray(native_p0, p0);
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Hands the `FaceConfig` to the Java object as an object reference.
        /// </summary>
        [Register("setConfigValue", "(Lcom/baidu/idl/face/platform/FaceConfig;)V", "")]
        public unsafe void SetConfigValue(FaceConfig p0)
        {
            if (id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_ == IntPtr.Zero)
                id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_ = JNIEnv.GetMethodID(class_ref, "setConfigValue", "(Lcom/baidu/idl/face/platform/FaceConfig;)V");
            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_setConfigValue_Lcom_baidu_idl_face_platform_FaceConfig_, __args);
        }

        /// <summary>
        /// Arguments are passed in declared order: the two rectangles first, then the callback
        /// object.
        /// </summary>
        [Register("setDetectStrategyConfig", "(Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/IDetectStrategyCallback;)V", "")]
        public unsafe void SetDetectStrategyConfig(Android.Graphics.Rect p0, Android.Graphics.Rect p1, IDetectStrategyCallback p2)
        {
            if (id_setDetectStrategyConfig_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_IDetectStrategyCallback_ == IntPtr.Zero)
                id_setDetectStrategyConfig_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_IDetectStrategyCallback_ = JNIEnv.GetMethodID(class_ref, "setDetectStrategyConfig", "(Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/IDetectStrategyCallback;)V");
            JValue* __args = stackalloc JValue[3];
            __args[0] = new JValue(p0);
            __args[1] = new JValue(p1);
            __args[2] = new JValue(p2);
            JNIEnv.CallVoidMethod(Handle, id_setDetectStrategyConfig_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_IDetectStrategyCallback_, __args);
        }

        /// <summary>
        /// The .NET bool is passed as a JNI boolean (`Z`).
        /// </summary>
        [Register("setDetectStrategySoundEnable", "(Z)V", "")]
        public unsafe void SetDetectStrategySoundEnable(bool p0)
        {
            if (id_setDetectStrategySoundEnable_Z == IntPtr.Zero)
                id_setDetectStrategySoundEnable_Z = JNIEnv.GetMethodID(class_ref, "setDetectStrategySoundEnable", "(Z)V");
            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_setDetectStrategySoundEnable_Z, __args);
        }

        /// <summary>
        /// The degree value is passed unchanged, with no range check on this side.
        /// </summary>
        [Register("setPreviewDegree", "(I)V", "")]
        public unsafe void SetPreviewDegree(int p0)
        {
            if (id_setPreviewDegree_I == IntPtr.Zero)
                id_setPreviewDegree_I = JNIEnv.GetMethodID(class_ref, "setPreviewDegree", "(I)V");
            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_setPreviewDegree_I, __args);
        }
	}
}
