/*
 * Wraps a Java face-processing object so C# can call it, and lets C# subclasses override its Java
 * methods. Construction takes a FaceTracker and creates the Java object; after that each member
 * resolves its JNI method ID once, then calls the Java method virtually or, from a managed
 * subclass, non-virtually on the bound class. For each virtual member, a static n_ callback plus a
 * delegate built on demand lets Java call back into a C# override, converting JNI handles to
 * managed values and back. Byte arrays are copied across in both directions so edits made by
 * either side reach the caller.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform.Decode {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform.decode']/class[@name='FaceModule']"
    [global::Android.Runtime.Register("com/baidu/idl/face/platform/decode/FaceModule", DoNotGenerateAcw = true)]
    public partial class FaceModule : global::Java.Lang.Object, global::Com.Baidu.Idl.Face.Platform.IDetect, global::Com.Baidu.Idl.Face.Platform.ILiveness {

        /// <summary>
        /// Class reference filled in by FindClass on the first read of class_ref and shared by all
        /// FaceModule instances and all members below.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/baidu/idl/face/platform/decode/FaceModule", ref java_class_handle);
            }
        }

        /// <summary>
        /// The class used for the non-virtual calls that every member makes when the object is a
        /// managed subclass.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// When GetType() equals this, the object is exactly FaceModule and virtual JNI calls
        /// through the cached IDs are used; any managed subclass takes the non-virtual branch
        /// instead.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return typeof (FaceModule); }
        }

        /// <summary>
        /// Runtime entry point for wrapping a Java FaceModule that already exists, such as one
        /// returned from a Java call.
        /// </summary>
        protected FaceModule (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Method ID of the constructor taking a FaceTracker, resolved once on the exact-type path
        /// and reused.
        /// </summary>
        static IntPtr id_ctor_Lcom_baidu_idl_facesdk_FaceTracker_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform.decode']/class[@name='FaceModule']/constructor[@name='FaceModule' and count(parameter)=1 and parameter[1][@type='com.baidu.idl.facesdk.FaceTracker']]"
        [Register (".ctor", "(Lcom/baidu/idl/facesdk/FaceTracker;)V", "")]
        public unsafe FaceModule (global::Com.Baidu.Idl.Facesdk.FaceTracker p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips Java object creation when a Java peer is already attached to this wrapper.
            if (Handle != IntPtr.Zero)
                return;

            // One JValue per Java constructor parameter, held on the stack for the duration of
            // this constructor.
            JValue* __args = stackalloc JValue [1];
            // The tracker goes to Java as its JNI object reference.
            __args [0] = new JValue (p0);
            // A managed subclass is created from its own generated Java class, so Java-side
            // overrides reach C#; the same argument array serves both the allocation and the
            // constructor call.
            if (GetType () != typeof (FaceModule)) {
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/baidu/idl/facesdk/FaceTracker;)V", __args),
                        JniHandleOwnership.TransferLocalRef);
                // Runs the Java constructor with the tracker only after SetHandle has bound the
                // allocated object to this instance.
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/baidu/idl/facesdk/FaceTracker;)V", __args);
                return;
            }

            // Exact-type path: resolve the constructor ID on first use, then allocate and
            // construct through class_ref.
            if (id_ctor_Lcom_baidu_idl_facesdk_FaceTracker_ == IntPtr.Zero)
                id_ctor_Lcom_baidu_idl_facesdk_FaceTracker_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/baidu/idl/facesdk/FaceTracker;)V");
            SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_baidu_idl_facesdk_FaceTracker_, __args),
                    JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_baidu_idl_facesdk_FaceTracker_, __args);
        }

        /// <summary>
        /// Delegate for Java-to-C# calls of getDetectBestImage(); built on the first request and
        /// then reused.
        /// </summary>
        static Delegate cb_getDetectBestImage;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute of DetectBestImage; the runtime calls it to obtain the
        /// native method when a subclass's Java peer registers its overrides.
        /// </summary>
        static Delegate GetGetDetectBestImageHandler ()
        {
            if (cb_getDetectBestImage == null)
                cb_getDetectBestImage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDetectBestImage);
            return cb_getDetectBestImage;
        }

        /// <summary>
        /// Invoked from Java: finds the managed object for native__this, reads the possibly
        /// overridden property and returns its value as a new Java string.
        /// </summary>
        static IntPtr n_GetDetectBestImage (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer leaves the JNI reference with the Java caller; this callback does not
            // release it.
            global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString (__this.DetectBestImage);
        }
#pragma warning restore 0169

        static IntPtr id_getDetectBestImage;
        /// <summary>
        /// Returns the string from Java getDetectBestImage(); TransferLocalRef makes GetString
        /// release the local reference once it has converted it.
        /// </summary>
        public virtual unsafe string DetectBestImage {
            [global::Android.Runtime.Register ("getDetectBestImage", "()Ljava/lang/String;", "GetGetDetectBestImageHandler")]
            get {
                if (id_getDetectBestImage == IntPtr.Zero)
                    id_getDetectBestImage = JNIEnv.GetMethodID (class_ref, "getDetectBestImage", "()Ljava/lang/String;");
                // From a subclass, a virtual call would reach its Java override and call back into
                // this same getter; the non-virtual call on ThresholdClass runs the bound Java
                // implementation instead, and on that path the method ID is looked up on every
                // call.
                if (GetType () == ThresholdType)
                    return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getDetectBestImage), JniHandleOwnership.TransferLocalRef);
                else
                    return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDetectBestImage", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate for Java calls of getDetectBestImageList(), created once on demand.
        /// </summary>
        static Delegate cb_getDetectBestImageList;
#pragma warning disable 0169
        static Delegate GetGetDetectBestImageListHandler ()
        {
            if (cb_getDetectBestImageList == null)
                cb_getDetectBestImageList = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDetectBestImageList);
            return cb_getDetectBestImageList;
        }

        /// <summary>
        /// Callback for getDetectBestImageList(): the list from the managed override is turned into
        /// a local JNI handle for the Java caller, whose signature returns an ArrayList.
        /// </summary>
        static IntPtr n_GetDetectBestImageList (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.DetectBestImageList);
        }
#pragma warning restore 0169

        static IntPtr id_getDetectBestImageList;
        /// <summary>
        /// Wraps the ArrayList returned by Java getDetectBestImageList as an IList&lt;string&gt;,
        /// taking over the local reference.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<string>? DetectBestImageList {
            [global::Android.Runtime.Register ("getDetectBestImageList", "()Ljava/util/ArrayList;", "GetGetDetectBestImageListHandler")]
            get {
                if (id_getDetectBestImageList == IntPtr.Zero)
                    id_getDetectBestImageList = JNIEnv.GetMethodID (class_ref, "getDetectBestImageList", "()Ljava/util/ArrayList;");
                if (GetType () == ThresholdType)
                    return global::Android.Runtime.JavaList<string>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getDetectBestImageList), JniHandleOwnership.TransferLocalRef);
                else
                    return global::Android.Runtime.JavaList<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDetectBestImageList", "()Ljava/util/ArrayList;")), JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate for Java calls of detect(byte[], int, int) that route into a C# override.
        /// </summary>
        static Delegate cb_detect_arrayBII;
#pragma warning disable 0169
        static Delegate GetDetect_arrayBIIHandler ()
        {
            if (cb_detect_arrayBII == null)
                cb_detect_arrayBII = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, IntPtr>) n_Detect_arrayBII);
            return cb_detect_arrayBII;
        }

        /// <summary>
        /// Java-to-C# path for detect: the Java byte array is read into a managed array, the
        /// override runs, and its FaceModel is returned as a local JNI handle.
        /// </summary>
        static IntPtr n_Detect_arrayBII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
        {
            global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // DoNotTransfer leaves the array reference with the Java caller.
            byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Detect (p0, p1, p2));
            // Writes the managed array back into the Java array so any in-place change made by the
            // override is seen by the Java caller; skipped when Java passed null.
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
            return __ret;
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID for detect, cached after the first call.
        /// </summary>
        static IntPtr id_detect_arrayBII;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.decode']/class[@name='FaceModule']/method[@name='detect' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
        [Register ("detect", "([BII)Lcom/baidu/idl/face/platform/model/FaceModel;", "GetDetect_arrayBIIHandler")]
        // Metadata.xml XPath interface reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetect']/method[@name='detect' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
        public virtual unsafe global::Com.Baidu.Idl.Face.Platform.Model.FaceModel? Detect (byte[]? p0, int p1, int p2)
        {
            // Sends the byte array and the two ints to Java detect and wraps the FaceModel it
            // returns.
            if (id_detect_arrayBII == IntPtr.Zero)
                id_detect_arrayBII = JNIEnv.GetMethodID (class_ref, "detect", "([BII)Lcom/baidu/idl/face/platform/model/FaceModel;");
            // JNI calls need a Java array, so the managed bytes are copied into a new one.
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            // The finally block runs even if the Java call throws, so whenever p0 is non-null the
            // copy-back and the reference release still take place.
            try {
                // Three slots matching the JNI signature ([BII): slot 0 holds the Java array
                // handle and slots 1 and 2 hold the ints in order, so Detect(buf, 5, 7) sends the
                // handle, then 5, then 7.
                JValue* __args = stackalloc JValue [3];
                __args [0] = new JValue (native_p0);
                __args [1] = new JValue (p1);
                __args [2] = new JValue (p2);
                global::Com.Baidu.Idl.Face.Platform.Model.FaceModel __ret;
                // TransferLocalRef hands the returned local reference to GetObject, which wraps it
                // as a FaceModel.
                if (GetType () == ThresholdType)
                    __ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (JNIEnv.CallObjectMethod  (Handle, id_detect_arrayBII, __args), JniHandleOwnership.TransferLocalRef);
                else
                    __ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "detect", "([BII)Lcom/baidu/idl/face/platform/model/FaceModel;"), __args), JniHandleOwnership.TransferLocalRef);
                return __ret;
            } finally {
                if (p0 != null) {
                    // Copies the Java array back so changes the Java side made to the bytes appear
                    // in the caller's p0.
                    JNIEnv.CopyArray (native_p0, p0);
                    // Releases the local reference made by NewArray so references do not pile up
                    // across repeated calls.
                    JNIEnv.DeleteLocalRef (native_p0);
                }
            }
        }

        /// <summary>
        /// Delegate for Java calls of getBestFaceImage(), created once on demand.
        /// </summary>
        static Delegate cb_getBestFaceImage;
#pragma warning disable 0169
        static Delegate GetGetBestFaceImageHandler ()
        {
            if (cb_getBestFaceImage == null)
                cb_getBestFaceImage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBestFaceImage);
            return cb_getBestFaceImage;
        }

        /// <summary>
        /// Java-to-C# path: the int[] from the managed override is turned into a new Java int[]
        /// that is returned to Java.
        /// </summary>
        static IntPtr n_GetBestFaceImage (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            int[] __ret = __this.GetBestFaceImage ();
            return JNIEnv.NewArray (__ret);
        }
#pragma warning restore 0169

        static IntPtr id_getBestFaceImage;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.decode']/class[@name='FaceModule']/method[@name='getBestFaceImage' and count(parameter)=0]"
        [Register ("getBestFaceImage", "()[I", "GetGetBestFaceImageHandler")]
        public virtual unsafe int[]? GetBestFaceImage ()
        {
            // Calls getBestFaceImage and converts the Java int[] it returns into a managed int[],
            // with TransferLocalRef releasing the local reference.
            if (id_getBestFaceImage == IntPtr.Zero)
                id_getBestFaceImage = JNIEnv.GetMethodID (class_ref, "getBestFaceImage", "()[I");
            if (GetType () == ThresholdType)
                return (int[]?) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_getBestFaceImage), JniHandleOwnership.TransferLocalRef, typeof (int));
            else
                return (int[]?) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBestFaceImage", "()[I")), JniHandleOwnership.TransferLocalRef, typeof (int));
        }

        /// <summary>
        /// Delegate for the getDetectBestImage overload that takes an int, kept apart from the
        /// property's delegate because the JNI signatures differ.
        /// </summary>
        static Delegate cb_getDetectBestImage_I;
#pragma warning disable 0169
        static Delegate GetGetDetectBestImage_IHandler ()
        {
            if (cb_getDetectBestImage_I == null)
                cb_getDetectBestImage_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetDetectBestImage_I);
            return cb_getDetectBestImage_I;
        }

        /// <summary>
        /// Callback for getDetectBestImage(int): runs the override with the int from Java and
        /// returns its result as a new Java string.
        /// </summary>
        static IntPtr n_GetDetectBestImage_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string? __ret = __this.GetDetectBestImage (p0);
            return JNIEnv.NewString (__ret);
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID of the int overload, distinct from id_getDetectBestImage because its signature
        /// is (I)Ljava/lang/String;.
        /// </summary>
        static IntPtr id_getDetectBestImage_I;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.decode']/class[@name='FaceModule']/method[@name='getDetectBestImage' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("getDetectBestImage", "(I)Ljava/lang/String;", "GetGetDetectBestImage_IHandler")]
        // Metadata.xml XPath interface reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetect']/method[@name='getDetectBestImage' and count(parameter)=1 and parameter[1][@type='int']]"
        public virtual unsafe string? GetDetectBestImage (int p0)
        {
            if (id_getDetectBestImage_I == IntPtr.Zero)
                id_getDetectBestImage_I = JNIEnv.GetMethodID (class_ref, "getDetectBestImage", "(I)Ljava/lang/String;");
            // The single int travels in a stack-allocated JValue, as the JNI call expects.
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            // Same virtual or non-virtual choice as above, and the same string conversion, with
            // the argument array passed on both paths.
            if (GetType () == ThresholdType)
                return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getDetectBestImage_I, __args), JniHandleOwnership.TransferLocalRef);
            else
                return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDetectBestImage", "(I)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate for Java calls of liveness that route into a C# override.
        /// </summary>
        static Delegate cb_liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII;
#pragma warning disable 0169
        static Delegate GetLiveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBIIHandler ()
        {
            if (cb_liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII == null)
                cb_liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int, IntPtr>) n_Liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII);
            return cb_liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII;
        }

        /// <summary>
        /// Java-to-C# path for liveness: wraps the enum object, copies the byte array into managed
        /// memory, runs the override and returns its FaceModel as a JNI handle.
        /// </summary>
        static IntPtr n_Liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2, int p3)
        {
            global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The enum arrives as a Java object and is wrapped without taking over its reference.
            global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum? p0 = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> (native_p0, JniHandleOwnership.DoNotTransfer);
            byte[] p1 = (byte[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
            IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Liveness (p0, p1, p2, p3));
            // Copy-back works as in the detect callback, so the Java caller sees edits made to the
            // byte array.
            if (p1 != null)
                JNIEnv.CopyArray (p1, native_p1);
            return __ret;
        }
#pragma warning restore 0169

        static IntPtr id_liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.decode']/class[@name='FaceModule']/method[@name='liveness' and count(parameter)=4 and parameter[1][@type='com.baidu.idl.face.platform.LivenessTypeEnum'] and parameter[2][@type='byte[]'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
        [Register ("liveness", "(Lcom/baidu/idl/face/platform/LivenessTypeEnum;[BII)Lcom/baidu/idl/face/platform/model/FaceModel;", "GetLiveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBIIHandler")]
        // Metadata.xml XPath interface reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILiveness']/method[@name='liveness' and count(parameter)=4 and parameter[1][@type='com.baidu.idl.face.platform.LivenessTypeEnum'] and parameter[2][@type='byte[]'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
        public virtual unsafe global::Com.Baidu.Idl.Face.Platform.Model.FaceModel? Liveness (global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum? p0, byte[]? p1, int p2, int p3)
        {
            // Calls Java liveness with a liveness type, the byte array and two ints, and wraps the
            // FaceModel it returns.
            if (id_liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII == IntPtr.Zero)
                id_liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII = JNIEnv.GetMethodID (class_ref, "liveness", "(Lcom/baidu/idl/face/platform/LivenessTypeEnum;[BII)Lcom/baidu/idl/face/platform/model/FaceModel;");
            // Only the byte array needs a new Java copy, because the enum is already a Java
            // object.
            IntPtr native_p1 = JNIEnv.NewArray (p1);
            try {
                // Four slots in signature order (LivenessTypeEnum;[BII): the enum reference, the
                // array handle, then p2 and p3.
                JValue* __args = stackalloc JValue [4];
                __args [0] = new JValue (p0);
                __args [1] = new JValue (native_p1);
                __args [2] = new JValue (p2);
                __args [3] = new JValue (p3);
                global::Com.Baidu.Idl.Face.Platform.Model.FaceModel __ret;
                if (GetType () == ThresholdType)
                    __ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (JNIEnv.CallObjectMethod  (Handle, id_liveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBII, __args), JniHandleOwnership.TransferLocalRef);
                else
                    __ret = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceModel> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "liveness", "(Lcom/baidu/idl/face/platform/LivenessTypeEnum;[BII)Lcom/baidu/idl/face/platform/model/FaceModel;"), __args), JniHandleOwnership.TransferLocalRef);
                return __ret;
            } finally {
                // Only the array is released here; no local reference was created for the enum.
                if (p1 != null) {
                    JNIEnv.CopyArray (native_p1, p1);
                    JNIEnv.DeleteLocalRef (native_p1);
                }
            }
        }

        /// <summary>
        /// Delegate for reset(); it is an Action because the Java method returns void.
        /// </summary>
        static Delegate cb_reset;
#pragma warning disable 0169
        static Delegate GetResetHandler ()
        {
            if (cb_reset == null)
                cb_reset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Reset);
            return cb_reset;
        }

        /// <summary>
        /// Callback letting Java reach a C# override of Reset.
        /// </summary>
        static void n_Reset (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Reset ();
        }
#pragma warning restore 0169

        static IntPtr id_reset;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.decode']/class[@name='FaceModule']/method[@name='reset' and count(parameter)=0]"
        [Register ("reset", "()V", "GetResetHandler")]
        public virtual void Reset ()
        {
            // Calls Java reset() with no arguments, so no JValue array is built.
            if (id_reset == IntPtr.Zero)
                id_reset = JNIEnv.GetMethodID (class_ref, "reset", "()V");
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod  (Handle, id_reset);
            else
                JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "reset", "()V"));
        }

        /// <summary>
        /// Delegate for Java calls of setPreviewDegree(int), created once on demand.
        /// </summary>
        static Delegate cb_setPreviewDegree_I;
#pragma warning disable 0169
        static Delegate GetSetPreviewDegree_IHandler ()
        {
            if (cb_setPreviewDegree_I == null)
                cb_setPreviewDegree_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetPreviewDegree_I);
            return cb_setPreviewDegree_I;
        }

        /// <summary>
        /// Passes the int from Java unchanged to the managed SetPreviewDegree override.
        /// </summary>
        static void n_SetPreviewDegree_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Decode.FaceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetPreviewDegree (p0);
        }
#pragma warning restore 0169

        static IntPtr id_setPreviewDegree_I;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.decode']/class[@name='FaceModule']/method[@name='setPreviewDegree' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setPreviewDegree", "(I)V", "GetSetPreviewDegree_IHandler")]
        public virtual unsafe void SetPreviewDegree (int p0)
        {
            // Resolves the setPreviewDegree method ID on first use, then passes p0 to Java in a
            // single JValue.
            if (id_setPreviewDegree_I == IntPtr.Zero)
                id_setPreviewDegree_I = JNIEnv.GetMethodID (class_ref, "setPreviewDegree", "(I)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            // Same virtual or non-virtual choice as the other members, with p0 passed through
            // unchanged.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod  (Handle, id_setPreviewDegree_I, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPreviewDegree", "(I)V"), __args);
        }

    }
}
