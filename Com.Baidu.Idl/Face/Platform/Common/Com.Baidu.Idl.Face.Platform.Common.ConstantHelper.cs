/*
 * Holds string constants that mirror static fields of a Java class, so C# code can use the same
 * keys as the Java side without a JNI call. The Register attribute on each constant names its Java
 * field, and because the values are C# const, they are compiled into callers. The remaining
 * members bind the type to its Java class: a class reference that is looked up once and cached,
 * the threshold members the runtime consults, and two constructors. One constructor wraps a Java
 * object that already exists and the other creates a new one.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform.Common {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']"
    [global::Android.Runtime.Register ("com/baidu/idl/face/platform/common/ConstantHelper", DoNotGenerateAcw=true)]
    public partial class ConstantHelper : global::Java.Lang.Object {

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_APPID']"
        [Register ("LOG_APPID")]
        public const string LogAppid = (string) "appid";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_BTM']"
        [Register ("LOG_BTM")]
        public const string LogBtm = (string) "btm";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_CATE']"
        [Register ("LOG_CATE")]
        public const string LogCate = (string) "ca";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_DE']"
        [Register ("LOG_DE")]
        public const string LogDe = (string) "device";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_ETM']"
        [Register ("LOG_ETM")]
        public const string LogEtm = (string) "etm";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_FINISH']"
        [Register ("LOG_FINISH")]
        public const string LogFinish = (string) "finish";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_FTM']"
        [Register ("LOG_FTM")]
        public const string LogFtm = (string) "ftm";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_LV']"
        [Register ("LOG_LV")]
        public const string LogLv = (string) "lv";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_MSG']"
        [Register ("LOG_MSG")]
        public const string LogMsg = (string) "msg";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_OS']"
        [Register ("LOG_OS")]
        public const string LogOs = (string) "system";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_PTM']"
        [Register ("LOG_PTM")]
        public const string LogPtm = (string) "ptm";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_STM']"
        [Register ("LOG_STM")]
        public const string LogStm = (string) "stm";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_CHIN_OCC']"
        [Register ("LOG_TIPS_CHIN_OCC")]
        public const string LogTipsChinOcc = (string) "chinOccusion";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_HEADDOWN']"
        [Register ("LOG_TIPS_HEADDOWN")]
        public const string LogTipsHeaddown = (string) "headDown";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_HEADUP']"
        [Register ("LOG_TIPS_HEADUP")]
        public const string LogTipsHeadup = (string) "headUp";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_LEFTEYE_OCC']"
        [Register ("LOG_TIPS_LEFTEYE_OCC")]
        public const string LogTipsLefteyeOcc = (string) "leftEyeOccusion";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_LEFTFACE_OCC']"
        [Register ("LOG_TIPS_LEFTFACE_OCC")]
        public const string LogTipsLeftfaceOcc = (string) "leftFaceOccusion";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_LIGHTUP']"
        [Register ("LOG_TIPS_LIGHTUP")]
        public const string LogTipsLightup = (string) "lightUp";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_MOUTH_OCC']"
        [Register ("LOG_TIPS_MOUTH_OCC")]
        public const string LogTipsMouthOcc = (string) "mouthOccusion";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_MOVECLOSE']"
        [Register ("LOG_TIPS_MOVECLOSE")]
        public const string LogTipsMoveclose = (string) "moveClose";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_MOVEFACE']"
        [Register ("LOG_TIPS_MOVEFACE")]
        public const string LogTipsMoveface = (string) "moveFace";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_MOVEFURTHER']"
        [Register ("LOG_TIPS_MOVEFURTHER")]
        public const string LogTipsMovefurther = (string) "moveFurther";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_NOSE_OCC']"
        [Register ("LOG_TIPS_NOSE_OCC")]
        public const string LogTipsNoseOcc = (string) "noseOccusion";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_RIGHTEYE_OCC']"
        [Register ("LOG_TIPS_RIGHTEYE_OCC")]
        public const string LogTipsRighteyeOcc = (string) "rightEyeOccusion";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_RIGHTFACE_OCC']"
        [Register ("LOG_TIPS_RIGHTFACE_OCC")]
        public const string LogTipsRightfaceOcc = (string) "rightFaceOccusion";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_STAYSTILL']"
        [Register ("LOG_TIPS_STAYSTILL")]
        public const string LogTipsStaystill = (string) "stayStill";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_TURNLEFT']"
        [Register ("LOG_TIPS_TURNLEFT")]
        public const string LogTipsTurnleft = (string) "turnLeft";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_TIPS_TURNRIGHT']"
        [Register ("LOG_TIPS_TURNRIGHT")]
        public const string LogTipsTurnright = (string) "turnRight";

        // Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/field[@name='LOG_VS']"
        [Register ("LOG_VS")]
        public const string LogVs = (string) "version";

        /// <summary>
        /// Cache for the class reference, zero until class_ref is first read; FindClass fills it
        /// through the ref argument and it is shared by every ConstantHelper instance.
        /// </summary>
        internal static IntPtr java_class_handle;
        /// <summary>
        /// Looks up the Java class on the first read and afterwards returns the handle cached in
        /// java_class_handle, so later reads need no new lookup.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/baidu/idl/face/platform/common/ConstantHelper", ref java_class_handle);
            }
        }

        /// <summary>
        /// Tells the runtime which Java class this binding stands for; it is the class reference
        /// used whenever the bound class itself, rather than a managed subclass's Java peer, must
        /// be addressed.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Paired with ThresholdClass: an object whose runtime type equals this one is a plain
        /// ConstantHelper rather than a managed subclass.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return typeof (ConstantHelper); }
        }

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer states whether
        /// this wrapper takes over the given JNI reference or leaves it with the caller.
        /// </summary>
        protected ConstantHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Method ID of the Java no-argument constructor, resolved on the first construction of an
        /// exact ConstantHelper and reused after that.
        /// </summary>
        static IntPtr id_ctor;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform.common']/class[@name='ConstantHelper']/constructor[@name='ConstantHelper' and count(parameter)=0]"
        [Register (".ctor", "()V", "")]
        public ConstantHelper () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means a Java peer is attached to this wrapper, so no
            // second Java object is created here.
            if (Handle != IntPtr.Zero)
                return;

            // A managed subclass has its own generated Java class, and that class must be
            // instantiated instead of this one, so creation goes by GetType() and the
            // runtime-built signature rather than by the cached constructor ID.
            if (GetType () != typeof (ConstantHelper)) {
                // StartCreateInstance only allocates the Java object; TransferLocalRef lets this
                // wrapper take over the local reference it returns.
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
                        JniHandleOwnership.TransferLocalRef);
                // The Java constructor runs only in this second step, after SetHandle has tied the
                // new Java object to this managed instance.
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
                // Returning here keeps the subclass path from also running the exact-type creation
                // below.
                return;
            }

            // Exact-type path: the constructor ID is resolved only on first use and then kept in
            // id_ctor.
            if (id_ctor == IntPtr.Zero)
                id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
            // Allocates an instance of the cached class and takes over the returned local
            // reference, as in the subclass path.
            SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
                    JniHandleOwnership.TransferLocalRef);
            // Runs the no-argument constructor on the object allocated just above.
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
        }

    }
}
