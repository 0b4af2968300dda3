/*
 * Wraps a Java `Runnable` nested in the face-detect strategy module so .NET code can create and
 * run it over JNI. The constructor takes the enclosing module and a `FaceModel`, then builds the
 * Java object in two steps (start, then finish). `Run` can be entered from either side. Java
 * enters it through `n_Run`, which finds the managed peer. .NET code calls it directly, and it
 * then invokes the Java `run`. The class handle and method IDs live in static fields that are
 * looked up on first use and shared by every instance.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Com.Baidu.Idl.Face.Platform.Common;
using Com.Baidu.Idl.Face.Platform.Model;
using Java.Util;
using Java.Lang;
using Math = System.Math;

namespace Com.Baidu.Idl.Face.Platform.Strategy
{
    public sealed partial class FaceDetectStrategyExtModule
    {
        [global::Android.Runtime.Register("com/baidu/idl/face/platform/strategy/FaceDetectStrategyExtModule$UIDetectResultRunnable", DoNotGenerateAcw = true)]
        public unsafe class UIDetectResultRunnable : global::Java.Lang.Object, global::Java.Lang.IRunnable
        {
            /// <summary>
            /// Cached JNI class reference, filled in by `FindClass` through the `ref` argument the
            /// first time `class_ref` is read.
            /// </summary>
            internal static System.IntPtr java_class_handle;
            /// <summary>
            /// Method ID of the two-argument Java constructor, looked up once and reused for every
            /// instance of this exact type.
            /// </summary>
            static System.IntPtr id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_;
            /// <summary>
            /// Holds the delegate returned by `GetRunHandler`, so one instance is reused and stays
            /// referenced for as long as the type is loaded.
            /// </summary>
            static System.Delegate cb_run;
            static System.IntPtr id_run;

            internal static System.IntPtr class_ref
            {
                get { return JNIEnv.FindClass("com/baidu/idl/face/platform/strategy/FaceDetectStrategyExtModule$UIDetectResultRunnable", ref java_class_handle); }
            }

            /// <summary>
            /// Together with `ThresholdType`, this decides in `Run` whether the Java method is
            /// called virtually or non-virtually.
            /// </summary>
            protected override System.IntPtr ThresholdClass
            {
                get { return class_ref; }
            }

            protected override System.Type ThresholdType
            {
                get { return typeof(UIDetectResultRunnable); }
            }

            /// <summary>
            /// Wraps a Java object that already exists; `transfer` states whether this wrapper
            /// takes over the passed reference.
            /// </summary>
            protected UIDetectResultRunnable(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            [Register(".ctor", "(Lcom/baidu/idl/face/platform/strategy/FaceDetectStrategyExtModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V", "")]
            public UIDetectResultRunnable(FaceDetectStrategyExtModule __self, FaceModel p1) : base(System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // If a Java peer is already attached, the method returns, so a second Java object
                // is never created for this wrapper.
                if (Handle != System.IntPtr.Zero)
                    return;

                // The enclosing module goes first, matching the constructor signature, which lists
                // the outer class before the `FaceModel`.
                JValue* __args = stackalloc JValue[2];
                __args[0] = new JValue(__self);
                __args[1] = new JValue(p1);
                // A managed subclass is created from its own Java class. The first parameter type
                // comes from the runtime type's declaring type, so a subclass nested in type X
                // gets "(L<JNI name of X>;Lcom/baidu/idl/face/platform/model/FaceModel;)V".
                if (GetType() != typeof(UIDetectResultRunnable))
                {
                    string signature = "(L" + JNIEnv.GetJniName(GetType().DeclaringType) + ";Lcom/baidu/idl/face/platform/model/FaceModel;)V";
                    // `StartCreateInstance` allocates the object and its local reference becomes
                    // this wrapper's handle. `FinishCreateInstance` then runs the constructor on
                    // that handle, so it must come second.
                    SetHandle(JNIEnv.StartCreateInstance(GetType(), signature, __args), JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance(Handle, signature, __args);
                    return;
                }

                if (id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_ == System.IntPtr.Zero)
                    id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_ = JNIEnv.GetMethodID(class_ref, "<init>", "(Lcom/baidu/idl/face/platform/strategy/FaceDetectStrategyExtModule;Lcom/baidu/idl/face/platform/model/FaceModel;)V");
                SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_, __args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_Lcom_baidu_idl_face_platform_strategy_FaceDetectStrategyExtModule_Lcom_baidu_idl_face_platform_model_FaceModel_, __args);
            }

            /// <summary>
            /// Named in the `Register` attribute on `Run`; it supplies the delegate that binds
            /// Java's `run` to `n_Run`.
            /// </summary>
            static System.Delegate GetRunHandler()
            {
                if (cb_run == null)
                    cb_run = JNINativeWrapper.CreateDelegate(new System.Action<System.IntPtr, System.IntPtr>(n_Run));
                return cb_run;
            }

            /// <summary>
            /// Entry point when Java calls `run`. It maps the Java `this` to its managed peer
            /// without taking ownership, then dispatches virtually so a managed override executes.
            /// </summary>
            static void n_Run(System.IntPtr jnienv, System.IntPtr native__this)
            {
                UIDetectResultRunnable __this = global::Java.Lang.Object.GetObject<UIDetectResultRunnable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.Run();
            }

            [Register("run", "()V", "GetRunHandler")]
            public virtual void Run()
            {
                if (id_run == System.IntPtr.Zero)
                    id_run = JNIEnv.GetMethodID(class_ref, "run", "()V");

                // On the exact type, a virtual Java call is made. On a subclass, Java's own `run`
                // is called non-virtually, so an override calling `base.Run()` does not bounce
                // back through `n_Run` into itself.
                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_run);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "run", "()V"));
            }
        }
	}
}
