/*
 * Wraps a Java sound helper object so C# code can build it from an Android Context, read and
 * toggle a sound-enabled flag, read a play duration, play a sound for a face status value and
 * release it. Calls from C# reach the Java methods through JNI, with method IDs cached in static
 * fields after the first lookup. In the other direction, each virtual member has a handler that
 * builds a delegate to an n_ callback. When Java calls the member, the callback finds the managed
 * wrapper for the Java object and invokes the C# member, so a C# subclass override takes effect on
 * the Java side. Each member makes a virtual or a nonvirtual JNI call depending on whether the
 * runtime type is exactly this class.
 */
namespace Com.Baidu.Idl.Face.Platform.Common
{
    using System;
    using Android.Runtime;

    [global::Android.Runtime.Register ("com/baidu/idl/face/platform/common/SoundPoolHelper", DoNotGenerateAcw=true)]
    public class SoundPoolHelper : global::Java.Lang.Object {
        /// <summary>
        /// Holds the Java class handle, filled in on first use by class_ref and shared by all
        /// members of this class.
        /// </summary>
        internal static new IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/baidu/idl/face/platform/common/SoundPoolHelper", ref java_class_handle);
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType name the Java class and managed type that the dispatch
        /// checks below compare against.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (SoundPoolHelper); }
        }

        /// <summary>
        /// Wraps an existing Java object; transfer decides whether this wrapper takes over the JNI
        /// reference.
        /// </summary>
        protected SoundPoolHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        static Delegate cb_getEnableSound;
        /// <summary>
        /// Named in the Register attribute of the EnableSound getter; the delegate is built once
        /// and kept in cb_getEnableSound, so later registrations reuse it.
        /// </summary>
        static Delegate GetGetEnableSoundHandler ()
        {
            if (cb_getEnableSound == null)
                cb_getEnableSound = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetEnableSound);
            return cb_getEnableSound;
        }

        /// <summary>
        /// Runs when Java calls getEnableSound: it finds the existing wrapper without taking
        /// ownership of the reference and reads the C# property, which a subclass may override.
        /// </summary>
        static bool n_GetEnableSound (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.EnableSound;
        }

        static Delegate cb_setEnableSound_Z;
        static Delegate GetSetEnableSound_ZHandler ()
        {
            if (cb_setEnableSound_Z == null)
                cb_setEnableSound_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetEnableSound_Z);
            return cb_setEnableSound_Z;
        }

        static void n_SetEnableSound_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Assigns through the virtual property, so a subclass override receives the value from
            // Java.
            __this.EnableSound = p0;
        }

        static IntPtr id_getEnableSound;
        static IntPtr id_setEnableSound_Z;
        public virtual unsafe bool EnableSound {
            [global::Android.Runtime.Register ("getEnableSound", "()Z", "GetGetEnableSoundHandler")]
            get {
                if (id_getEnableSound == IntPtr.Zero)
                    id_getEnableSound = JNIEnv.GetMethodID (class_ref, "getEnableSound", "()Z");
                try {

                    // When the object is exactly SoundPoolHelper, a normal virtual call is made;
                    // for a subclass, a nonvirtual call reaches the Java class's own
                    // getEnableSound, so a C# override that calls base runs the Java code instead
                    // of being dispatched back to itself. The nonvirtual branch looks up the
                    // method ID from ThresholdClass on each call instead of using the cached one.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallBooleanMethod (Handle, id_getEnableSound);
                    else
                        return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getEnableSound", "()Z"));
                } finally {
                }
            }
            [global::Android.Runtime.Register ("setEnableSound", "(Z)V", "GetSetEnableSound_ZHandler")]
            set {
                if (id_setEnableSound_Z == IntPtr.Zero)
                    id_setEnableSound_Z = JNIEnv.GetMethodID (class_ref, "setEnableSound", "(Z)V");
                try {
                    // The bool is wrapped in one JValue, and the same virtual or nonvirtual split
                    // as the getter decides how setEnableSound is reached.
                    JValue* __args = stackalloc JValue [1];
                    __args [0] = new JValue (value);
                    if (GetType () == ThresholdType)
                        JNIEnv.CallVoidMethod (Handle, id_setEnableSound_Z, __args);
                    else
                        JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setEnableSound", "(Z)V"), __args);
                } finally {
                }
            }
        }

        static Delegate cb_getPlayDuration;
        static Delegate GetGetPlayDurationHandler ()
        {
            // The delegate is created once and reused, matching the handler name in the
            // PlayDuration getter's Register attribute.
            if (cb_getPlayDuration == null)
                cb_getPlayDuration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetPlayDuration);
            return cb_getPlayDuration;
        }

        /// <summary>
        /// Entry point for Java calls to getPlayDuration; it returns the long from the C# property,
        /// so a subclass can supply its own value.
        /// </summary>
        static long n_GetPlayDuration (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.PlayDuration;
        }

        static IntPtr id_getPlayDuration;
        /// <summary>
        /// This property is read-only: it has only a getter, and it maps a Java long to a C# long.
        /// </summary>
        public virtual long PlayDuration {
            [global::Android.Runtime.Register ("getPlayDuration", "()J", "GetGetPlayDurationHandler")]
            get {
                if (id_getPlayDuration == IntPtr.Zero)
                    id_getPlayDuration = JNIEnv.GetMethodID (class_ref, "getPlayDuration", "()J");
                try {

                    // Uses the same dispatch rule as EnableSound: a virtual call for the exact
                    // type, and a nonvirtual call for subclasses.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallLongMethod (Handle, id_getPlayDuration);
                    else
                        return JNIEnv.CallNonvirtualLongMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPlayDuration", "()J"));
                } finally {
                }
            }
        }

        static Delegate cb_playSound_Lcom_baidu_idl_face_platform_FaceStatusEnum_;
        static Delegate GetPlaySound_Lcom_baidu_idl_face_platform_FaceStatusEnum_Handler ()
        {
            // Builds the callback delegate for playSound once, so that Java can reach an
            // overridden PlaySound.
            if (cb_playSound_Lcom_baidu_idl_face_platform_FaceStatusEnum_ == null)
                cb_playSound_Lcom_baidu_idl_face_platform_FaceStatusEnum_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_PlaySound_Lcom_baidu_idl_face_platform_FaceStatusEnum_);
            return cb_playSound_Lcom_baidu_idl_face_platform_FaceStatusEnum_;
        }

        static bool n_PlaySound_Lcom_baidu_idl_face_platform_FaceStatusEnum_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The FaceStatusEnum argument arrives as a raw Java reference and is wrapped without
            // taking ownership, because the Java caller still owns it.
            global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum p0 = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum> (native_p0, JniHandleOwnership.DoNotTransfer);
            bool __result = __this.PlaySound (p0);
            return __result;
        }

        static IntPtr id_playSound_Lcom_baidu_idl_face_platform_FaceStatusEnum_;
        [global::Android.Runtime.Register ("playSound", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)Z", "GetPlaySound_Lcom_baidu_idl_face_platform_FaceStatusEnum_Handler")]
        public virtual unsafe bool PlaySound (global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum p0)
        {
            if (id_playSound_Lcom_baidu_idl_face_platform_FaceStatusEnum_ == IntPtr.Zero)
                id_playSound_Lcom_baidu_idl_face_platform_FaceStatusEnum_ = JNIEnv.GetMethodID (class_ref, "playSound", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)Z");
            try {
                JValue* __args = stackalloc JValue [1];
                // p0 is passed as its Java handle, and the bool returned by Java goes straight
                // back to the caller.
                __args [0] = new JValue (p0);
                bool __result;
                // Picks a virtual call for the exact type and a nonvirtual call for subclasses, as
                // the property accessors do.
                if (GetType () == ThresholdType)
                    __result = JNIEnv.CallBooleanMethod (Handle, id_playSound_Lcom_baidu_idl_face_platform_FaceStatusEnum_, __args);
                else
                    __result = JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "playSound", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;)Z"), __args);
                return __result;
            } finally {
            }
        }

        static Delegate cb_release;
        static Delegate GetReleaseHandler ()
        {
            if (cb_release == null)
                cb_release = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Release);
            return cb_release;
        }

        static void n_Release (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Common.SoundPoolHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Forwards a Java call to release on to the virtual C# Release, so any override runs.
            __this.Release ();
        }

        static IntPtr id_release;
        [global::Android.Runtime.Register ("release", "()V", "GetReleaseHandler")]
        public virtual void Release ()
        {
            if (id_release == IntPtr.Zero)
                id_release = JNIEnv.GetMethodID (class_ref, "release", "()V");
            try {

                // For the exact type this is a virtual call; for a subclass, the nonvirtual call
                // runs the Java release directly.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_release);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "release", "()V"));
            } finally {
            }
        }

        static IntPtr id_ctor_Landroid_content_Context_;
        [Register (".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe SoundPoolHelper (global::Android.Content.Context p0)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when a handle already exists, so a Java object that is already bound
            // is not replaced.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // The Context is packed before the type check because both creation paths pass it
                // to the Java constructor.
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (p0);
                // A subclass is created through its own runtime type with the same constructor
                // signature, so its Java object matches the subclass.
                if (GetType () != typeof (SoundPoolHelper)) {
                    SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", __args),
                        JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", __args);
                    return;
                }

                // The Context constructor ID is looked up once and cached like the method IDs.
                if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
                    id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
                SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, __args),
                    JniHandleOwnership.TransferLocalRef);
                // Completes the construction started by StartCreateInstance; TransferLocalRef has
                // already handed the new local reference to this wrapper.
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, __args);
            } finally {
            }
        }
    }
}
