/*
 * Exposes a Java face SDK class to C# through JNI. Each property reads or writes one field of the
 * wrapped Java object, and each method forwards to the Java method of the same name. The
 * constructors create the Java object and bind it to this managed peer. Field IDs, method IDs, the
 * class reference and callback delegates are looked up on first use and kept in static fields that
 * all instances share. Array arguments are copied into temporary Java arrays, copied back after
 * the call, and released in finally blocks. The n_ methods let Java call into managed overrides,
 * while outgoing calls pick virtual or nonvirtual dispatch by comparing GetType() with
 * ThresholdType.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Facesdk {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']"
    [global::Android.Runtime.Register ("com/baidu/idl/facesdk/FaceInfo", DoNotGenerateAcw=true)]
    public class FaceInfo : global::Java.Lang.Object {
        /// <summary>
        /// JNI field ID of face_id. It stays zero until the first get or set looks it up, and it is
        /// static because a field ID belongs to the class, so one lookup serves every instance.
        /// </summary>
        static IntPtr face_id_jfieldId;

        [Register ("face_id")]
        public int FaceId {
            get {
                // Looks the field up on first use only; "I" is the JNI type signature for int.
                if (face_id_jfieldId == IntPtr.Zero)
                    face_id_jfieldId = JNIEnv.GetFieldID (class_ref, "face_id", "I");
                // Reads straight from the Java object behind Handle. No managed copy is kept, so a
                // value changed on the Java side shows up on the next read.
                return JNIEnv.GetIntField (Handle, face_id_jfieldId);
            }
            set {
                if (face_id_jfieldId == IntPtr.Zero)
                    face_id_jfieldId = JNIEnv.GetFieldID (class_ref, "face_id", "I");
                // Writes into the Java object itself, so Java code reading face_id sees the new
                // value at once.
                JNIEnv.SetField (Handle, face_id_jfieldId, value);
            }
        }

        /// <summary>
        /// Cached JNI field ID for headPose, filled on first access like face_id_jfieldId.
        /// </summary>
        static IntPtr headPose_jfieldId;

        [Register ("headPose")]
        public global::System.Collections.Generic.IList<float> HeadPose {
            get {
                // "[F" is the JNI signature for a float array, so the lookup fails if the Java
                // field has a different type.
                if (headPose_jfieldId == IntPtr.Zero)
                    headPose_jfieldId = JNIEnv.GetFieldID (class_ref, "headPose", "[F");
                // GetObjectField returns a local reference. TransferLocalRef hands that reference
                // to FromJniHandle, so the getter does not pile up local references when it is
                // called in a loop.
                return global::Android.Runtime.JavaArray<float>.FromJniHandle (JNIEnv.GetObjectField (Handle, headPose_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (headPose_jfieldId == IntPtr.Zero)
                    headPose_jfieldId = JNIEnv.GetFieldID (class_ref, "headPose", "[F");
                // Builds a Java float array from value and returns a local reference to it.
                IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, headPose_jfieldId, native_value);
                } finally {
                    // Runs even if SetField throws, so the local reference is always freed. The
                    // Java field keeps its own reference to the array, so deleting the local one
                    // does not clear the field.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Field ID for the int-array field is_live. It is a separate Java member from the boolean
        /// method is_live() further down, even though both share the name.
        /// </summary>
        static IntPtr is_live_jfieldId;

        [Register ("is_live")]
        public global::System.Collections.Generic.IList<int> IsLive {
            get {
                // "[I" is the JNI signature for an int array.
                if (is_live_jfieldId == IntPtr.Zero)
                    is_live_jfieldId = JNIEnv.GetFieldID (class_ref, "is_live", "[I");
                // Same ownership hand-off as HeadPose: the local reference from GetObjectField
                // passes to the returned wrapper.
                return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, is_live_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (is_live_jfieldId == IntPtr.Zero)
                    is_live_jfieldId = JNIEnv.GetFieldID (class_ref, "is_live", "[I");
                // Converts value to a temporary Java int array; it is released in the finally
                // below.
                IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, is_live_jfieldId, native_value);
                } finally {
                    // Frees the temporary local reference on both the success and the exception
                    // path.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Cached field ID for the landmarks int array.
        /// </summary>
        static IntPtr landmarks_jfieldId;

        [Register ("landmarks")]
        public global::System.Collections.Generic.IList<int> Landmarks {
            get {
                if (landmarks_jfieldId == IntPtr.Zero)
                    landmarks_jfieldId = JNIEnv.GetFieldID (class_ref, "landmarks", "[I");
                // Each get fetches the field again from Java instead of reusing an earlier result.
                return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, landmarks_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (landmarks_jfieldId == IntPtr.Zero)
                    landmarks_jfieldId = JNIEnv.GetFieldID (class_ref, "landmarks", "[I");
                // The conversion and the try/finally follow the same pattern as IsLive, with the
                // same "[I" signature.
                IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, landmarks_jfieldId, native_value);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Cached field ID for the int field mAngle.
        /// </summary>
        static IntPtr mAngle_jfieldId;

        [Register ("mAngle")]
        public int MAngle {
            get {
                if (mAngle_jfieldId == IntPtr.Zero)
                    mAngle_jfieldId = JNIEnv.GetFieldID (class_ref, "mAngle", "I");
                // Returns the Java field's current int through the cached ID.
                return JNIEnv.GetIntField (Handle, mAngle_jfieldId);
            }
            set {
                if (mAngle_jfieldId == IntPtr.Zero)
                    mAngle_jfieldId = JNIEnv.GetFieldID (class_ref, "mAngle", "I");
                JNIEnv.SetField (Handle, mAngle_jfieldId, value);
            }
        }

        /// <summary>
        /// Cached field ID for the int field mCenter_x.
        /// </summary>
        static IntPtr mCenter_x_jfieldId;

        [Register ("mCenter_x")]
        public int MCenterX {
            get {
                if (mCenter_x_jfieldId == IntPtr.Zero)
                    mCenter_x_jfieldId = JNIEnv.GetFieldID (class_ref, "mCenter_x", "I");
                // Read from the Java object on every access, as with the other scalar fields.
                return JNIEnv.GetIntField (Handle, mCenter_x_jfieldId);
            }
            set {
                if (mCenter_x_jfieldId == IntPtr.Zero)
                    mCenter_x_jfieldId = JNIEnv.GetFieldID (class_ref, "mCenter_x", "I");
                JNIEnv.SetField (Handle, mCenter_x_jfieldId, value);
            }
        }

        /// <summary>
        /// Cached field ID for the int field mCenter_y.
        /// </summary>
        static IntPtr mCenter_y_jfieldId;

        [Register ("mCenter_y")]
        public int MCenterY {
            get {
                if (mCenter_y_jfieldId == IntPtr.Zero)
                    mCenter_y_jfieldId = JNIEnv.GetFieldID (class_ref, "mCenter_y", "I");
                // The read goes through Handle, so it needs a live Java object behind this
                // wrapper.
                return JNIEnv.GetIntField (Handle, mCenter_y_jfieldId);
            }
            set {
                if (mCenter_y_jfieldId == IntPtr.Zero)
                    mCenter_y_jfieldId = JNIEnv.GetFieldID (class_ref, "mCenter_y", "I");
                JNIEnv.SetField (Handle, mCenter_y_jfieldId, value);
            }
        }

        /// <summary>
        /// Cached field ID for mConf, the only scalar float field in this class.
        /// </summary>
        static IntPtr mConf_jfieldId;

        [Register ("mConf")]
        public float MConf {
            get {
                // "F" is the JNI signature for float, which pairs with GetFloatField and the float
                // overload of SetField.
                if (mConf_jfieldId == IntPtr.Zero)
                    mConf_jfieldId = JNIEnv.GetFieldID (class_ref, "mConf", "F");
                return JNIEnv.GetFloatField (Handle, mConf_jfieldId);
            }
            set {
                if (mConf_jfieldId == IntPtr.Zero)
                    mConf_jfieldId = JNIEnv.GetFieldID (class_ref, "mConf", "F");
                // The float overload of SetField is picked from the static type of value.
                JNIEnv.SetField (Handle, mConf_jfieldId, value);
            }
        }
        /// <summary>
        /// Cached field ID for the int field mWidth.
        /// </summary>
        static IntPtr mWidth_jfieldId;

        [Register ("mWidth")]
        public int MWidth {
            get {
                if (mWidth_jfieldId == IntPtr.Zero)
                    mWidth_jfieldId = JNIEnv.GetFieldID (class_ref, "mWidth", "I");
                // Int read through the cached ID, like the other scalar properties.
                return JNIEnv.GetIntField (Handle, mWidth_jfieldId);
            }
            set {
                if (mWidth_jfieldId == IntPtr.Zero)
                    mWidth_jfieldId = JNIEnv.GetFieldID (class_ref, "mWidth", "I");
                JNIEnv.SetField (Handle, mWidth_jfieldId, value);
            }
        }

        /// <summary>
        /// Holds the Java class reference once class_ref has looked it up. All field, method and
        /// constructor lookups in this class resolve against it.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get {
                // Passing java_class_handle by ref lets FindClass store the handle on the first
                // call and return it afterwards. The class name uses the slash-separated JNI form.
                return JNIEnv.FindClass ("com/baidu/idl/facesdk/FaceInfo", ref java_class_handle);
            }
        }

        /// <summary>
        /// Java class used for nonvirtual calls when the instance is a managed subclass; each
        /// method compares the types below to decide.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }
        /// <summary>
        /// Each method compares GetType() with this type. If they are equal, the instance is
        /// exactly FaceInfo and plain virtual JNI calls are used.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return typeof (FaceInfo); }
        }

        /// <summary>
        /// Wraps a Java object that already exists instead of creating one. transfer says whether
        /// the wrapper takes over javaReference, and this is the form used when Java hands an
        /// object to managed code.
        /// </summary>
        protected FaceInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Cached constructor ID for the nine-argument Java constructor: four ints, a float, an
        /// int, then int[], float[] and int[].
        /// </summary>
        static IntPtr id_ctor_IIIIFIarrayIarrayFarrayI;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/constructor[@name='FaceInfo' and count(parameter)=9 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='float'] and parameter[6][@type='int'] and parameter[7][@type='int[]'] and parameter[8][@type='float[]'] and parameter[9][@type='int[]']]"
        [Register (".ctor", "(IIIIFI[I[F[I)V", "")]
        public unsafe FaceInfo (int p0, int p1, int p2, int p3, float p4, int p5, int[] p6, float[] p7, int[] p8)
                : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle means the Java side created the object first and is now activating
            // this managed peer. Creating a second Java object would orphan the first, so the
            // constructor stops here.
            if (Handle != IntPtr.Zero)
                return;

            // Copies each managed array into a new Java array, because JNI can only pass Java
            // objects. The copies are freed in the finally block.
            IntPtr native_p6 = JNIEnv.NewArray (p6);
            IntPtr native_p7 = JNIEnv.NewArray (p7);
            IntPtr native_p8 = JNIEnv.NewArray (p8);
            try {
                // Nine argument slots on the stack, in the order of the signature
                // "(IIIIFI[I[F[I)V". JNI reads them during the call, so they need not outlive the
                // constructor.
                JValue* __args = stackalloc JValue [9];
                __args [0] = new JValue (p0);
                __args [1] = new JValue (p1);
                __args [2] = new JValue (p2);
                __args [3] = new JValue (p3);
                __args [4] = new JValue (p4);
                __args [5] = new JValue (p5);
                // The array arguments are passed as the JNI handles of the Java copies, not as the
                // managed arrays.
                __args [6] = new JValue (native_p6);
                __args [7] = new JValue (native_p7);
                __args [8] = new JValue (native_p8);
                // For a managed subclass, the Java object must be an instance of that subclass's
                // own Java type so Java-side calls reach its overrides. StartCreateInstance
                // therefore takes GetType() and the signature string instead of FaceInfo's class
                // and constructor ID.
                if (GetType () != typeof (FaceInfo)) {
                    SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "(IIIIFI[I[F[I)V", __args),
                        JniHandleOwnership.TransferLocalRef);
                    // Creation is split in two: StartCreateInstance allocates the object and
                    // SetHandle binds it. The Java constructor runs only here, so Handle is
                    // already set if that constructor calls back into managed code.
                    JNIEnv.FinishCreateInstance (Handle, "(IIIIFI[I[F[I)V", __args);
                    return;
                }

                // This path serves an exact FaceInfo. It uses the cached constructor ID, looked up
                // as "<init>" with the same signature the subclass path uses.
                if (id_ctor_IIIIFIarrayIarrayFarrayI == IntPtr.Zero)
                    id_ctor_IIIIFIarrayIarrayFarrayI = JNIEnv.GetMethodID (class_ref, "<init>", "(IIIIFI[I[F[I)V");
                SetHandle (
                        JNIEnv.StartCreateInstance (class_ref, id_ctor_IIIIFIarrayIarrayFarrayI, __args),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_IIIIFIarrayIarrayFarrayI, __args);
            } finally {
                // The finally runs after both branches, including the early return above and any
                // exception. Each non-null array gets back whatever the Java constructor wrote
                // into it, and its local reference is then deleted; a null array is skipped
                // entirely.
                if (p6 != null) {
                    JNIEnv.CopyArray (native_p6, p6);
                    JNIEnv.DeleteLocalRef (native_p6);
                }
                if (p7 != null) {
                    JNIEnv.CopyArray (native_p7, p7);
                    JNIEnv.DeleteLocalRef (native_p7);
                }
                if (p8 != null) {
                    JNIEnv.CopyArray (native_p8, p8);
                    JNIEnv.DeleteLocalRef (native_p8);
                }
            }
        }

        /// <summary>
        /// Cached constructor ID for the seven-argument form, which ends in a single int array.
        /// </summary>
        static IntPtr id_ctor_IIIIFIarrayI;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/constructor[@name='FaceInfo' and count(parameter)=7]"
        [Register (".ctor", "(IIIIFI[I)V", "")]
        public unsafe FaceInfo (int p0, int p1, int p2, int p3, float p4, int p5, int[] p6)
                : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same early exit as the nine-argument constructor, taken when Java already created
            // the object.
            if (Handle != IntPtr.Zero)
                return;

            // The only array argument is copied to a Java array before the try, so the finally can
            // always refer to it.
            IntPtr native_p6 = JNIEnv.NewArray (p6);
            try {
                // Seven slots matching "(IIIIFI[I)V". The sixth int is followed by the array
                // handle.
                JValue* __args = stackalloc JValue [7];
                __args [0] = new JValue (p0);
                __args [1] = new JValue (p1);
                __args [2] = new JValue (p2);
                __args [3] = new JValue (p3);
                __args [4] = new JValue (p4);
                __args [5] = new JValue (p5);
                __args [6] = new JValue (native_p6);
                // Subclass path: a Java object of the subclass's type is created from the
                // signature string.
                if (GetType () != typeof (FaceInfo)) {
                    SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "(IIIIFI[I)V", __args),
                        JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "(IIIIFI[I)V", __args);
                    return;
                }

                // Exact-type path with a cached constructor ID for "(IIIIFI[I)V".
                if (id_ctor_IIIIFIarrayI == IntPtr.Zero)
                    id_ctor_IIIIFIarrayI = JNIEnv.GetMethodID (class_ref, "<init>", "(IIIIFI[I)V");
                SetHandle (
                        JNIEnv.StartCreateInstance (class_ref, id_ctor_IIIIFIarrayI, __args),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_IIIIFIarrayI, __args);
            } finally {
                // Copies the Java array back into p6 and frees it. Skipped when p6 is null.
                if (p6 != null) {
                    JNIEnv.CopyArray (native_p6, p6);
                    JNIEnv.DeleteLocalRef (native_p6);
                }
            }
        }

        /// <summary>
        /// Cached constructor ID for the five-argument form, which takes only primitives.
        /// </summary>
        static IntPtr id_ctor_IIIIF;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/constructor[@name='FaceInfo' and count(parameter)=5]"
        [Register (".ctor", "(IIIIF)V", "")]
        public unsafe FaceInfo (int p0, int p1, int p2, int p3, float p4)
                : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when Java already created the object and is activating this peer.
            if (Handle != IntPtr.Zero)
                return;

            // There are no array arguments, so nothing needs copying back and no try/finally is
            // needed.
            JValue* __args = stackalloc JValue [5];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            __args [2] = new JValue (p2);
            __args [3] = new JValue (p3);
            __args [4] = new JValue (p4);
            // Subclass path, as in the other constructors, here with signature "(IIIIF)V".
            if (GetType () != typeof (FaceInfo)) {
                SetHandle (
                    JNIEnv.StartCreateInstance (GetType (), "(IIIIF)V", __args),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(IIIIF)V", __args);
                return;
            }

            // Exact-type path with a lazily cached constructor ID.
            if (id_ctor_IIIIF == IntPtr.Zero)
                id_ctor_IIIIF = JNIEnv.GetMethodID (class_ref, "<init>", "(IIIIF)V");
            SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor_IIIIF, __args),
                    JniHandleOwnership.TransferLocalRef);
            // Runs the Java constructor after SetHandle has bound the allocated object to this
            // peer.
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_IIIIF, __args);
        }

        /// <summary>
        /// Cached delegate for the Java-to-managed entry point of getRectPoints. It is built on the
        /// first request and reused after that.
        /// </summary>
        static Delegate cb_getRectPoints_arrayI;
#pragma warning disable 0169
        static Delegate GetGetRectPoints_arrayIHandler ()
        {
            // Wraps n_GetRectPoints_arrayI in a delegate suitable for the JNI boundary; it is
            // created at most once while the field is still null.
            if (cb_getRectPoints_arrayI == null)
                cb_getRectPoints_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetRectPoints_arrayI);
            return cb_getRectPoints_arrayI;
        }

        /// <summary>
        /// Entry point Java calls for getRectPoints on a managed subclass; native_p0 is the Java
        /// int array argument.
        /// </summary>
        static void n_GetRectPoints_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Finds the managed peer for the Java object. DoNotTransfer leaves the reference with
            // the Java caller, so it is not deleted here.
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Copies the Java array into a new managed int[] so managed code can work on it.
            int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
            // The virtual call runs the managed override if there is one.
            __this.GetRectPoints (p0);
            // getRectPoints returns void, so the array is its only output. Copying p0 back lets
            // the Java caller see the elements the managed code wrote.
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for getRectPoints, signature "([I)V": one int array and no return
        /// value.
        /// </summary>
        static IntPtr id_getRectPoints_arrayI;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='getRectPoints' and count(parameter)=1 and parameter[1][@type='int[]']]"
        [Register ("getRectPoints", "([I)V", "GetGetRectPoints_arrayIHandler")]
        public virtual unsafe void GetRectPoints (int[] p0)
        {
            if (id_getRectPoints_arrayI == IntPtr.Zero)
                id_getRectPoints_arrayI = JNIEnv.GetMethodID (class_ref, "getRectPoints", "([I)V");
            // The managed array is copied into a fresh Java array before the call.
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                // For an exact FaceInfo, a virtual call is enough. For a subclass such as Foo that
                // overrides GetRectPoints and calls base, GetType() is Foo, so the nonvirtual call
                // runs FaceInfo's Java getRectPoints directly. A virtual call there would reach
                // the Java override, call back into Foo, and recurse.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_getRectPoints_arrayI, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRectPoints", "([I)V"), __args);
            } finally {
                // Copies what the Java method wrote into the managed array, then frees the
                // temporary local reference; skipped for a null p0.
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
            }
        }

        /// <summary>
        /// Cached delegate for the callback entry of get_leftEyeState.
        /// </summary>
        static Delegate cb_get_leftEyeState;
#pragma warning disable 0169
        /// <summary>
        /// Reached by name through the Register attribute on Get_leftEyeState.
        /// </summary>
        static Delegate GetGet_leftEyeStateHandler ()
        {
            if (cb_get_leftEyeState == null)
                cb_get_leftEyeState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Get_leftEyeState);
            return cb_get_leftEyeState;
        }

        /// <summary>
        /// Java-to-managed entry: resolves the peer and returns the managed method's int to Java.
        /// </summary>
        static int n_Get_leftEyeState (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // A virtual call, so an override in a managed subclass supplies the result.
            return __this.Get_leftEyeState ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for get_leftEyeState, signature "()I": no arguments and an int result.
        /// </summary>
        static IntPtr id_get_leftEyeState;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='get_leftEyeState' and count(parameter)=0]"
        [Register ("get_leftEyeState", "()I", "GetGet_leftEyeStateHandler")]
        public virtual int Get_leftEyeState ()
        {
            if (id_get_leftEyeState == IntPtr.Zero)
                id_get_leftEyeState = JNIEnv.GetMethodID (class_ref, "get_leftEyeState", "()I");
            // Chooses virtual or nonvirtual dispatch in the same way as GetRectPoints.
            if (GetType () == ThresholdType)
                return JNIEnv.CallIntMethod  (Handle, id_get_leftEyeState);
            else
                return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_leftEyeState", "()I"));
        }

        /// <summary>
        /// Cached delegate for the get_mouthState callback.
        /// </summary>
        static Delegate cb_get_mouthState;
#pragma warning disable 0169
        /// <summary>
        /// Builds the delegate once; the Register attribute on Get_mouthState names this getter.
        /// </summary>
        static Delegate GetGet_mouthStateHandler ()
        {
            if (cb_get_mouthState == null)
                cb_get_mouthState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Get_mouthState);
            return cb_get_mouthState;
        }

        /// <summary>
        /// Entry point for Java calls to get_mouthState on a managed subclass.
        /// </summary>
        static int n_Get_mouthState (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Get_mouthState ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for get_mouthState, "()I".
        /// </summary>
        static IntPtr id_get_mouthState;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='get_mouthState' and count(parameter)=0]"
        [Register ("get_mouthState", "()I", "GetGet_mouthStateHandler")]
        public virtual int Get_mouthState ()
        {
            if (id_get_mouthState == IntPtr.Zero)
                id_get_mouthState = JNIEnv.GetMethodID (class_ref, "get_mouthState", "()I");
            // An exact type gets a virtual call; a subclass gets a nonvirtual call on
            // ThresholdClass to avoid calling back into itself.
            if (GetType () == ThresholdType)
                return JNIEnv.CallIntMethod  (Handle, id_get_mouthState);
            else
                return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_mouthState", "()I"));
        }

        /// <summary>
        /// Cached delegate for the get_rightEyeState callback.
        /// </summary>
        static Delegate cb_get_rightEyeState;
#pragma warning disable 0169
        static Delegate GetGet_rightEyeStateHandler ()
        {
            if (cb_get_rightEyeState == null)
                cb_get_rightEyeState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Get_rightEyeState);
            return cb_get_rightEyeState;
        }

        /// <summary>
        /// Returns the int that the managed Get_rightEyeState produces for this peer.
        /// </summary>
        static int n_Get_rightEyeState (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Get_rightEyeState ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for get_rightEyeState, "()I".
        /// </summary>
        static IntPtr id_get_rightEyeState;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='get_rightEyeState' and count(parameter)=0]"
        [Register ("get_rightEyeState", "()I", "GetGet_rightEyeStateHandler")]
        public virtual int Get_rightEyeState ()
        {
            if (id_get_rightEyeState == IntPtr.Zero)
                id_get_rightEyeState = JNIEnv.GetMethodID (class_ref, "get_rightEyeState", "()I");
            // Same dispatch choice as the other state getters.
            if (GetType () == ThresholdType)
                return JNIEnv.CallIntMethod  (Handle, id_get_rightEyeState);
            else
                return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_rightEyeState", "()I"));
        }

        /// <summary>
        /// Cached delegate for the callback of the boolean method is_live, which is separate from
        /// the IsLive array property.
        /// </summary>
        static Delegate cb_is_live;
#pragma warning disable 0169
        /// <summary>
        /// Reached by name through the Register attribute on Is_live.
        /// </summary>
        static Delegate GetIs_liveHandler ()
        {
            if (cb_is_live == null)
                cb_is_live = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Is_live);
            return cb_is_live;
        }

        /// <summary>
        /// Java-to-managed entry for is_live; the managed bool becomes the Java boolean result.
        /// </summary>
        static bool n_Is_live (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Is_live ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for is_live; "()Z" means no arguments and a boolean result.
        /// </summary>
        static IntPtr id_is_live;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='is_live' and count(parameter)=0]"
        [Register ("is_live", "()Z", "GetIs_liveHandler")]
        public virtual bool Is_live ()
        {
            if (id_is_live == IntPtr.Zero)
                id_is_live = JNIEnv.GetMethodID (class_ref, "is_live", "()Z");
            // CallBooleanMethod is used because of the Z return type; subclasses take the
            // nonvirtual branch.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod  (Handle, id_is_live);
            else
                return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "is_live", "()Z"));
        }

        /// <summary>
        /// Cached delegate for the is_live_head_down callback.
        /// </summary>
        static Delegate cb_is_live_head_down;
#pragma warning disable 0169
        static Delegate GetIs_live_head_downHandler ()
        {
            if (cb_is_live_head_down == null)
                cb_is_live_head_down = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Is_live_head_down);
            return cb_is_live_head_down;
        }

        /// <summary>
        /// Resolves the managed peer without taking the reference and forwards to
        /// Is_live_head_down.
        /// </summary>
        static bool n_Is_live_head_down (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Is_live_head_down ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for is_live_head_down, "()Z".
        /// </summary>
        static IntPtr id_is_live_head_down;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='is_live_head_down' and count(parameter)=0]"
        [Register ("is_live_head_down", "()Z", "GetIs_live_head_downHandler")]
        public virtual bool Is_live_head_down ()
        {
            if (id_is_live_head_down == IntPtr.Zero)
                id_is_live_head_down = JNIEnv.GetMethodID (class_ref, "is_live_head_down", "()Z");
            // Virtual dispatch for an exact FaceInfo and nonvirtual dispatch for managed
            // subclasses.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod  (Handle, id_is_live_head_down);
            else
                return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "is_live_head_down", "()Z"));
        }

        /// <summary>
        /// Cached delegate for the is_live_head_turn_left callback.
        /// </summary>
        static Delegate cb_is_live_head_turn_left;
#pragma warning disable 0169
        static Delegate GetIs_live_head_turn_leftHandler ()
        {
            if (cb_is_live_head_turn_left == null)
                cb_is_live_head_turn_left = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Is_live_head_turn_left);
            return cb_is_live_head_turn_left;
        }

        /// <summary>
        /// Forwards a Java call to the managed Is_live_head_turn_left.
        /// </summary>
        static bool n_Is_live_head_turn_left (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Is_live_head_turn_left ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for is_live_head_turn_left, "()Z".
        /// </summary>
        static IntPtr id_is_live_head_turn_left;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='is_live_head_turn_left' and count(parameter)=0]"
        [Register ("is_live_head_turn_left", "()Z", "GetIs_live_head_turn_leftHandler")]
        public virtual bool Is_live_head_turn_left ()
        {
            if (id_is_live_head_turn_left == IntPtr.Zero)
                id_is_live_head_turn_left = JNIEnv.GetMethodID (class_ref, "is_live_head_turn_left", "()Z");
            // The nonvirtual branch looks up its method ID on each call.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod  (Handle, id_is_live_head_turn_left);
            else
                return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "is_live_head_turn_left", "()Z"));
        }

        /// <summary>
        /// Cached delegate for the is_live_head_turn_right callback.
        /// </summary>
        static Delegate cb_is_live_head_turn_right;
#pragma warning disable 0169
        static Delegate GetIs_live_head_turn_rightHandler ()
        {
            if (cb_is_live_head_turn_right == null)
                cb_is_live_head_turn_right = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Is_live_head_turn_right);
            return cb_is_live_head_turn_right;
        }

        /// <summary>
        /// Forwards a Java call to the managed Is_live_head_turn_right.
        /// </summary>
        static bool n_Is_live_head_turn_right (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Is_live_head_turn_right ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for is_live_head_turn_right, "()Z".
        /// </summary>
        static IntPtr id_is_live_head_turn_right;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='is_live_head_turn_right' and count(parameter)=0]"
        [Register ("is_live_head_turn_right", "()Z", "GetIs_live_head_turn_rightHandler")]
        public virtual bool Is_live_head_turn_right ()
        {
            if (id_is_live_head_turn_right == IntPtr.Zero)
                id_is_live_head_turn_right = JNIEnv.GetMethodID (class_ref, "is_live_head_turn_right", "()Z");
            // Same type comparison as the other boolean methods.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod  (Handle, id_is_live_head_turn_right);
            else
                return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "is_live_head_turn_right", "()Z"));
        }

        /// <summary>
        /// Cached delegate for the is_live_head_up callback.
        /// </summary>
        static Delegate cb_is_live_head_up;
#pragma warning disable 0169
        static Delegate GetIs_live_head_upHandler ()
        {
            if (cb_is_live_head_up == null)
                cb_is_live_head_up = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Is_live_head_up);
            return cb_is_live_head_up;
        }

        /// <summary>
        /// Forwards a Java call to the managed Is_live_head_up.
        /// </summary>
        static bool n_Is_live_head_up (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Is_live_head_up ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for is_live_head_up, "()Z".
        /// </summary>
        static IntPtr id_is_live_head_up;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='is_live_head_up' and count(parameter)=0]"
        [Register ("is_live_head_up", "()Z", "GetIs_live_head_upHandler")]
        public virtual bool Is_live_head_up ()
        {
            if (id_is_live_head_up == IntPtr.Zero)
                id_is_live_head_up = JNIEnv.GetMethodID (class_ref, "is_live_head_up", "()Z");
            // Virtual or nonvirtual call depending on whether the instance is exactly FaceInfo.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod  (Handle, id_is_live_head_up);
            else
                return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "is_live_head_up", "()Z"));
        }

        /// <summary>
        /// Cached delegate for the is_live_mouth callback.
        /// </summary>
        static Delegate cb_is_live_mouth;
#pragma warning disable 0169
        static Delegate GetIs_live_mouthHandler ()
        {
            if (cb_is_live_mouth == null)
                cb_is_live_mouth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Is_live_mouth);
            return cb_is_live_mouth;
        }

        /// <summary>
        /// Forwards a Java call to the managed Is_live_mouth and returns its bool.
        /// </summary>
        static bool n_Is_live_mouth (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Facesdk.FaceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Is_live_mouth ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached method ID for is_live_mouth, "()Z".
        /// </summary>
        static IntPtr id_is_live_mouth;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.facesdk']/class[@name='FaceInfo']/method[@name='is_live_mouth' and count(parameter)=0]"
        [Register ("is_live_mouth", "()Z", "GetIs_live_mouthHandler")]
        public virtual bool Is_live_mouth ()
        {
            if (id_is_live_mouth == IntPtr.Zero)
                id_is_live_mouth = JNIEnv.GetMethodID (class_ref, "is_live_mouth", "()Z");
            // Last of the forwarding methods; it picks its dispatch in the same way as the others.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod  (Handle, id_is_live_mouth);
            else
                return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "is_live_mouth", "()Z"));
        }
    }
}
