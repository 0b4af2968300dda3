/*
 * Makes a Java FaceConfig object usable from managed code over JNI. A managed wrapper holds the
 * Java instance's Handle. Most properties forward to a Java getter and setter pair, while four
 * bool properties read and write Java fields directly. Method and field IDs are looked up by name
 * and signature on first use and kept in static fields shared by all instances. In the other
 * direction, handler factories build delegates so that Java calls on a managed subclass land in
 * the n_ callbacks, which fetch the wrapper and run the matching, possibly overridden, property.
 * Every accessor needs a valid Handle, which one of the constructors sets.
 */
using Android.Runtime;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Com.Baidu.Idl.Face.Platform
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']"
    [global::Android.Runtime.Register("com/baidu/idl/face/platform/FaceConfig", DoNotGenerateAcw=true)]
    public class FaceConfig : global::Java.Lang.Object, global::Java.IO.ISerializable {

		/// <summary>
		/// Holds the JNI class reference for the Java FaceConfig class and stays zero until
		/// class_ref is first read. The new modifier hides the base class member of the same name,
		/// so this class keeps its own cache instead of sharing the base one.
		/// </summary>
		internal new static IntPtr java_class_handle;
		/// <summary>
		/// Every method ID lookup and the nonvirtual calls go through this property, so it must
		/// resolve before any property can be used.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				// FindClass takes the cache by ref, so only the first read does a lookup and later
				// reads return the stored reference.
				return JNIEnv.FindClass ("com/baidu/idl/face/platform/FaceConfig", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class used as the target of nonvirtual calls when the managed instance is a
		/// subclass. Returning class_ref pins those calls to this class's own Java implementation.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every accessor compares GetType() with this value to choose between a normal virtual JNI
		/// call and a nonvirtual one.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (FaceConfig); }
		}

		/// <summary>
		/// Wraps a Java reference that already exists instead of creating a new Java object.
		/// transfer says whether the wrapper takes over that reference or leaves it with the
		/// caller.
		/// </summary>
		protected FaceConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Constructor ID for the Java no-argument constructor. It is filled lazily and used only
		/// when the exact FaceConfig type is constructed, not for subclasses.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/constructor[@name='FaceConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe FaceConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero, so Handle is normally still zero here.
			// Returning early when it is already set keeps a second Java object from being created
			// for the same wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// The try/finally has an empty finally block, so an exception from any JNI step below
			// reaches the caller unchanged.
			try {
				// A managed subclass reaches this constructor with GetType() returning the
				// subclass. For example, for a MyConfig deriving from FaceConfig, the Java class
				// registered for MyConfig must be created, not plain FaceConfig, so that Java-side
				// calls dispatch back to MyConfig's overrides.
				if (GetType () != typeof (FaceConfig)) {
					// The local reference returned by the allocation is handed to the wrapper with
					// TransferLocalRef, so the wrapper owns it from this point.
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// Creation is split into two steps. SetHandle runs between them, so the
					// wrapper is already bound when the Java constructor runs, and any callback
					// the constructor makes into managed code can find this instance. The return
					// skips the id_ctor path below.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// The lookup of the "<init>" "()V" constructor happens only on the first direct
				// FaceConfig construction. Later constructions reuse the stored ID.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// Same two-step pattern as the subclass branch, but it uses the cached class
				// reference and constructor ID instead of resolving them from the managed type.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor on the object that SetHandle just bound to
				// this wrapper.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed BlurnessValue getter callback. It stays null
		/// until its handler factory first runs, so at most one delegate is built and reused
		/// afterwards.
		/// </summary>
		static Delegate cb_getBlurnessValue;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on the BlurnessValue getter names this factory. The runtime calls
		/// it when it binds the Java getBlurnessValue method of a managed subclass's Java class to
		/// managed code. It returns the cached wrapped delegate around n_GetBlurnessValue.
		/// </summary>
		static Delegate GetGetBlurnessValueHandler ()
		{
			// The null check makes delegate creation lazy. Repeated registrations get the same
			// object.
			if (cb_getBlurnessValue == null)
				cb_getBlurnessValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetBlurnessValue);
			return cb_getBlurnessValue;
		}

		/// <summary>
		/// Entry point when Java calls getBlurnessValue on an object whose class is backed by a
		/// managed subclass. It finds the managed wrapper for native__this and reads BlurnessValue
		/// through normal virtual dispatch, so a subclass override supplies the float returned to
		/// Java.
		/// </summary>
		static float n_GetBlurnessValue (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the this reference belongs to the JNI call frame. The
			// wrapper only borrows it and must not release it.
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BlurnessValue;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the Java-to-managed setBlurnessValue callback. It is built once by
		/// the factory below.
		/// </summary>
		static Delegate cb_setBlurnessValue_F;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the BlurnessValue setter. It wraps
		/// n_SetBlurnessValue_F, whose Action signature matches the Java "(F)V" method with the JNI
		/// environment and this pointer in front.
		/// </summary>
		static Delegate GetSetBlurnessValue_FHandler ()
		{
			if (cb_setBlurnessValue_F == null)
				cb_setBlurnessValue_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetBlurnessValue_F);
			return cb_setBlurnessValue_F;
		}

		/// <summary>
		/// Runs when Java calls setBlurnessValue on a managed-backed object. It looks up the
		/// wrapper and assigns through the virtual property, so a subclass setter receives the Java
		/// float p0.
		/// </summary>
		static void n_SetBlurnessValue_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.BlurnessValue = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for getBlurnessValue and setBlurnessValue. They are resolved lazily on the
		/// first get or set and shared by all instances.
		/// </summary>
		static IntPtr id_getBlurnessValue;
		static IntPtr id_setBlurnessValue_F;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='BlurnessValue']"
		public virtual unsafe float BlurnessValue {
			// Getter path: resolve the cached method ID, then call Java either virtually or
			// nonvirtually depending on the runtime type. The third Register argument ties this
			// getter to GetGetBlurnessValueHandler for calls coming from Java.
			[Register ("getBlurnessValue", "()F", "GetGetBlurnessValueHandler")]
			get {
				// The "()F" signature must match the Java method exactly, or GetMethodID cannot
				// find the method.
				if (id_getBlurnessValue == IntPtr.Zero)
					id_getBlurnessValue = JNIEnv.GetMethodID (class_ref, "getBlurnessValue", "()F");
				try {

					// For a plain FaceConfig, a virtual call lets Java pick the implementation.
					// For a managed subclass, a virtual call would land in the subclass's Java
					// peer and come back into the managed override, which may call base and loop.
					// The nonvirtual call on ThresholdClass runs FaceConfig's own Java getter
					// instead.
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getBlurnessValue);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBlurnessValue", "()F"));
				} finally {
				}
			}
			// Setter path: mirrors the getter, but passes the new value as a single JNI argument
			// and returns nothing.
			[Register ("setBlurnessValue", "(F)V", "GetSetBlurnessValue_FHandler")]
			set {
				if (id_setBlurnessValue_F == IntPtr.Zero)
					id_setBlurnessValue_F = JNIEnv.GetMethodID (class_ref, "setBlurnessValue", "(F)V");
				try {
					// One JValue slot, because the Java signature "(F)V" takes exactly one float.
					// stackalloc keeps the argument buffer on the stack only for the duration of
					// the call.
					JValue* __args = stackalloc JValue [1];
					// JValue(float) marshals the managed float as a jfloat. Any float value,
					// including NaN or negative numbers, is passed to Java as is.
					__args [0] = new JValue (value);
					// Same exact-type test as the getter. The nonvirtual branch looks up the
					// setter ID on ThresholdClass on every call instead of caching it.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setBlurnessValue_F, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBlurnessValue", "(F)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getBrightnessValue, filled on first use of its factory just
		/// like the blurness callback.
		/// </summary>
		static Delegate cb_getBrightnessValue;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by the Register attribute on the BrightnessValue getter so that Java calls on
		/// a subclass peer reach n_GetBrightnessValue.
		/// </summary>
		static Delegate GetGetBrightnessValueHandler ()
		{
			if (cb_getBrightnessValue == null)
				cb_getBrightnessValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetBrightnessValue);
			return cb_getBrightnessValue;
		}

		/// <summary>
		/// Returns to Java whatever the managed BrightnessValue property yields, including a value
		/// from an override.
		/// </summary>
		static float n_GetBrightnessValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BrightnessValue;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback delegate for setBrightnessValue, built at most once.
		/// </summary>
		static Delegate cb_setBrightnessValue_F;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the setter callback. The Action takes the JNI environment, the Java this and
		/// the float argument.
		/// </summary>
		static Delegate GetSetBrightnessValue_FHandler ()
		{
			if (cb_setBrightnessValue_F == null)
				cb_setBrightnessValue_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetBrightnessValue_F);
			return cb_setBrightnessValue_F;
		}

		/// <summary>
		/// Forwards a Java setBrightnessValue call to the managed setter, borrowing the this
		/// reference without taking ownership of it.
		/// </summary>
		static void n_SetBrightnessValue_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.BrightnessValue = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the brightness getter and setter. They are zero until
		/// first use.
		/// </summary>
		static IntPtr id_getBrightnessValue;
		static IntPtr id_setBrightnessValue_F;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='BrightnessValue']"
		public virtual unsafe float BrightnessValue {
			// Reads the float via "()F". The branch below chooses virtual or nonvirtual dispatch
			// using the same rule as BlurnessValue.
			[Register ("getBrightnessValue", "()F", "GetGetBrightnessValueHandler")]
			get {
				// The cached ID serves only the virtual branch. The nonvirtual branch resolves its
				// own ID against ThresholdClass.
				if (id_getBrightnessValue == IntPtr.Zero)
					id_getBrightnessValue = JNIEnv.GetMethodID (class_ref, "getBrightnessValue", "()F");
				try {

					// Example: for a plain FaceConfig, GetType() equals typeof(FaceConfig), so
					// CallFloatMethod is used. For any derived managed type, the comparison fails
					// and the nonvirtual call runs instead.
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getBrightnessValue);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBrightnessValue", "()F"));
				} finally {
				}
			}
			// Writes the float through "(F)V". The managed side does no range check, so the value
			// reaches Java unchanged.
			[Register ("setBrightnessValue", "(F)V", "GetSetBrightnessValue_FHandler")]
			set {
				// The setter ID is cached separately from the getter ID because each is keyed by
				// its own name and signature.
				if (id_setBrightnessValue_F == IntPtr.Zero)
					id_setBrightnessValue_F = JNIEnv.GetMethodID (class_ref, "setBrightnessValue", "(F)V");
				try {
					// A single stack slot holds the one float argument.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// A subclass instance takes the nonvirtual branch so the Java base setter runs
					// without dispatching back into managed code.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setBrightnessValue_F, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBrightnessValue", "(F)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Reads and writes the Java boolean field isCheckFaceQuality directly. This is separate
		/// from the CheckFaceQuality property, which goes through the isCheckFaceQuality() method.
		/// Java lets a field and a method share a name, so JNI tells them apart by the "Z" field
		/// signature versus the "()Z" method signature.
		/// </summary>
		[Register ("isCheckFaceQuality")]
		public bool IsCheckFaceQuality {
			// Field access involves no virtual dispatch, so there is no ThresholdType check.
			// Subclass overrides of CheckFaceQuality are not consulted here.
			get {
				// Either the getter or the setter may be the first to resolve the field ID. Both
				// store it in the same static field.
				if (id_isCheckFaceQuality_jfieldId == IntPtr.Zero)
					id_isCheckFaceQuality_jfieldId = JNIEnv.GetFieldID (class_ref, "isCheckFaceQuality", "Z");
				// GetBooleanField converts the jboolean field value to a managed bool.
				return JNIEnv.GetBooleanField (Handle, id_isCheckFaceQuality_jfieldId);
			}
			set {
				if (id_isCheckFaceQuality_jfieldId == IntPtr.Zero)
					id_isCheckFaceQuality_jfieldId = JNIEnv.GetFieldID (class_ref, "isCheckFaceQuality", "Z");
				// Writes the bool into the Java field without calling setCheckFaceQuality, so any
				// logic in that Java setter does not run.
				JNIEnv.SetField (Handle, id_isCheckFaceQuality_jfieldId, value);
			}
		}
		/// <summary>
		/// Cached field ID for isCheckFaceQuality, kept separate from id_isCheckFaceQuality, which
		/// holds the method ID.
		/// </summary>
		static IntPtr id_isCheckFaceQuality_jfieldId;

		/// <summary>
		/// Cached delegate for the Java-to-managed isCheckFaceQuality() callback.
		/// </summary>
		static Delegate cb_isCheckFaceQuality;
#pragma warning disable 0169
		/// <summary>
		/// Factory named by the Register attribute on the CheckFaceQuality getter. Its Func returns
		/// bool to match the "()Z" signature.
		/// </summary>
		static Delegate GetIsCheckFaceQualityHandler ()
		{
			if (cb_isCheckFaceQuality == null)
				cb_isCheckFaceQuality = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsCheckFaceQuality);
			return cb_isCheckFaceQuality;
		}

		/// <summary>
		/// Serves Java calls to isCheckFaceQuality() on a managed-backed object by reading
		/// CheckFaceQuality, the method-backed property, not the direct field property
		/// IsCheckFaceQuality.
		/// </summary>
		static bool n_IsCheckFaceQuality (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CheckFaceQuality;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setCheckFaceQuality callback.
		/// </summary>
		static Delegate cb_setCheckFaceQuality_Z;
#pragma warning disable 0169
		/// <summary>
		/// Wraps n_SetCheckFaceQuality_Z, whose bool parameter corresponds to the Z in "(Z)V".
		/// </summary>
		static Delegate GetSetCheckFaceQuality_ZHandler ()
		{
			if (cb_setCheckFaceQuality_Z == null)
				cb_setCheckFaceQuality_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetCheckFaceQuality_Z);
			return cb_setCheckFaceQuality_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the managed CheckFaceQuality setter so an override can
		/// intercept it.
		/// </summary>
		static void n_SetCheckFaceQuality_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CheckFaceQuality = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for isCheckFaceQuality() and setCheckFaceQuality(boolean). The field ID used
		/// by IsCheckFaceQuality is stored elsewhere.
		/// </summary>
		static IntPtr id_isCheckFaceQuality;
		static IntPtr id_setCheckFaceQuality_Z;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='CheckFaceQuality']"
		public virtual unsafe bool CheckFaceQuality {
			// Calls the Java isCheckFaceQuality() method, unlike IsCheckFaceQuality, which reads
			// the field directly.
			[Register ("isCheckFaceQuality", "()Z", "GetIsCheckFaceQualityHandler")]
			get {
				if (id_isCheckFaceQuality == IntPtr.Zero)
					id_isCheckFaceQuality = JNIEnv.GetMethodID (class_ref, "isCheckFaceQuality", "()Z");
				try {

					// Virtual call for the exact type and nonvirtual call on ThresholdClass for
					// subclasses, so a Java-side override cannot recurse back into this getter.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isCheckFaceQuality);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isCheckFaceQuality", "()Z"));
				} finally {
				}
			}
			// Calls setCheckFaceQuality(boolean).
			[Register ("setCheckFaceQuality", "(Z)V", "GetSetCheckFaceQuality_ZHandler")]
			set {
				if (id_setCheckFaceQuality_Z == IntPtr.Zero)
					id_setCheckFaceQuality_Z = JNIEnv.GetMethodID (class_ref, "setCheckFaceQuality", "(Z)V");
				try {
					// One slot for the single boolean argument.
					JValue* __args = stackalloc JValue [1];
					// JValue(bool) marshals the managed bool as a jboolean.
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setCheckFaceQuality_Z, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCheckFaceQuality", "(Z)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getCropFaceValue callback.
		/// </summary>
		static Delegate cb_getCropFaceValue;
#pragma warning disable 0169
		/// <summary>
		/// Factory tied to the CropFaceValue getter. Its Func returns int to match "()I".
		/// </summary>
		static Delegate GetGetCropFaceValueHandler ()
		{
			if (cb_getCropFaceValue == null)
				cb_getCropFaceValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCropFaceValue);
			return cb_getCropFaceValue;
		}

		/// <summary>
		/// Returns the managed CropFaceValue, overridden or not, to a Java caller as a jint.
		/// </summary>
		static int n_GetCropFaceValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CropFaceValue;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setCropFaceValue callback.
		/// </summary>
		static Delegate cb_setCropFaceValue_I;
#pragma warning disable 0169
		/// <summary>
		/// Wraps n_SetCropFaceValue_I for the "(I)V" setter.
		/// </summary>
		static Delegate GetSetCropFaceValue_IHandler ()
		{
			if (cb_setCropFaceValue_I == null)
				cb_setCropFaceValue_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetCropFaceValue_I);
			return cb_setCropFaceValue_I;
		}

		/// <summary>
		/// Hands the Java int p0 to the managed setter.
		/// </summary>
		static void n_SetCropFaceValue_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CropFaceValue = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the CropFaceValue accessors, resolved lazily.
		/// </summary>
		static IntPtr id_getCropFaceValue;
		static IntPtr id_setCropFaceValue_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='CropFaceValue']"
		public virtual unsafe int CropFaceValue {
			// Reads an int through "()I", using the same virtual-or-nonvirtual rule as the float
			// properties.
			[Register ("getCropFaceValue", "()I", "GetGetCropFaceValueHandler")]
			get {
				if (id_getCropFaceValue == IntPtr.Zero)
					id_getCropFaceValue = JNIEnv.GetMethodID (class_ref, "getCropFaceValue", "()I");
				try {

					// Exact FaceConfig type uses CallIntMethod. A subclass uses
					// CallNonvirtualIntMethod against ThresholdClass.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getCropFaceValue);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCropFaceValue", "()I"));
				} finally {
				}
			}
			// Writes an int through "(I)V". The managed side does no validation, so zero or
			// negative values pass straight to Java.
			[Register ("setCropFaceValue", "(I)V", "GetSetCropFaceValue_IHandler")]
			set {
				if (id_setCropFaceValue_I == IntPtr.Zero)
					id_setCropFaceValue_I = JNIEnv.GetMethodID (class_ref, "setCropFaceValue", "(I)V");
				try {
					// Single-slot argument buffer for the int.
					JValue* __args = stackalloc JValue [1];
					// JValue(int) carries the value as a jint.
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setCropFaceValue_I, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCropFaceValue", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getFaceDecodeNumberOfThreads callback.
		/// </summary>
		static Delegate cb_getFaceDecodeNumberOfThreads;
#pragma warning disable 0169
		/// <summary>
		/// Factory named by the FaceDecodeNumberOfThreads getter's Register attribute.
		/// </summary>
		static Delegate GetGetFaceDecodeNumberOfThreadsHandler ()
		{
			if (cb_getFaceDecodeNumberOfThreads == null)
				cb_getFaceDecodeNumberOfThreads = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFaceDecodeNumberOfThreads);
			return cb_getFaceDecodeNumberOfThreads;
		}

		/// <summary>
		/// Returns the managed FaceDecodeNumberOfThreads value to Java.
		/// </summary>
		static int n_GetFaceDecodeNumberOfThreads (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FaceDecodeNumberOfThreads;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setFaceDecodeNumberOfThreads callback.
		/// </summary>
		static Delegate cb_setFaceDecodeNumberOfThreads_I;
#pragma warning disable 0169
		/// <summary>
		/// Wraps n_SetFaceDecodeNumberOfThreads_I for registration against "(I)V".
		/// </summary>
		static Delegate GetSetFaceDecodeNumberOfThreads_IHandler ()
		{
			if (cb_setFaceDecodeNumberOfThreads_I == null)
				cb_setFaceDecodeNumberOfThreads_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFaceDecodeNumberOfThreads_I);
			return cb_setFaceDecodeNumberOfThreads_I;
		}

		/// <summary>
		/// Passes the Java int to the managed setter, which may be overridden.
		/// </summary>
		static void n_SetFaceDecodeNumberOfThreads_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FaceDecodeNumberOfThreads = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the thread-count accessors.
		/// </summary>
		static IntPtr id_getFaceDecodeNumberOfThreads;
		static IntPtr id_setFaceDecodeNumberOfThreads_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='FaceDecodeNumberOfThreads']"
		public virtual unsafe int FaceDecodeNumberOfThreads {
			// Reads the int through "()I". Any limits on the value are enforced, if anywhere, by
			// the Java code and not here.
			[Register ("getFaceDecodeNumberOfThreads", "()I", "GetGetFaceDecodeNumberOfThreadsHandler")]
			get {
				if (id_getFaceDecodeNumberOfThreads == IntPtr.Zero)
					id_getFaceDecodeNumberOfThreads = JNIEnv.GetMethodID (class_ref, "getFaceDecodeNumberOfThreads", "()I");
				try {

					// Dispatch choice is the same as for every other method-backed property:
					// virtual for the exact type, nonvirtual for subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getFaceDecodeNumberOfThreads);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFaceDecodeNumberOfThreads", "()I"));
				} finally {
				}
			}
			// Sends the int through "(I)V" without clamping. For example, 0 or -1 reaches Java
			// exactly as given.
			[Register ("setFaceDecodeNumberOfThreads", "(I)V", "GetSetFaceDecodeNumberOfThreads_IHandler")]
			set {
				if (id_setFaceDecodeNumberOfThreads_I == IntPtr.Zero)
					id_setFaceDecodeNumberOfThreads_I = JNIEnv.GetMethodID (class_ref, "setFaceDecodeNumberOfThreads", "(I)V");
				try {
					// One JValue holds the thread count.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Subclass instances take the nonvirtual route so the Java base setter runs.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setFaceDecodeNumberOfThreads_I, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFaceDecodeNumberOfThreads", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getHeadPitchValue callback.
		/// </summary>
		static Delegate cb_getHeadPitchValue;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the HeadPitchValue getter callback.
		/// </summary>
		static Delegate GetGetHeadPitchValueHandler ()
		{
			if (cb_getHeadPitchValue == null)
				cb_getHeadPitchValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeadPitchValue);
			return cb_getHeadPitchValue;
		}

		/// <summary>
		/// Supplies Java with the managed HeadPitchValue.
		/// </summary>
		static int n_GetHeadPitchValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HeadPitchValue;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setHeadPitchValue callback.
		/// </summary>
		static Delegate cb_setHeadPitchValue_I;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the HeadPitchValue setter callback.
		/// </summary>
		static Delegate GetSetHeadPitchValue_IHandler ()
		{
			if (cb_setHeadPitchValue_I == null)
				cb_setHeadPitchValue_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeadPitchValue_I);
			return cb_setHeadPitchValue_I;
		}

		/// <summary>
		/// Hands the Java int to the managed HeadPitchValue setter.
		/// </summary>
		static void n_SetHeadPitchValue_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.HeadPitchValue = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the head pitch accessors.
		/// </summary>
		static IntPtr id_getHeadPitchValue;
		static IntPtr id_setHeadPitchValue_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='HeadPitchValue']"
		public virtual unsafe int HeadPitchValue {
			// Reads the int via "()I".
			[Register ("getHeadPitchValue", "()I", "GetGetHeadPitchValueHandler")]
			get {
				if (id_getHeadPitchValue == IntPtr.Zero)
					id_getHeadPitchValue = JNIEnv.GetMethodID (class_ref, "getHeadPitchValue", "()I");
				try {

					// Virtual or nonvirtual call, chosen by the runtime type as in the other
					// accessors.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getHeadPitchValue);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHeadPitchValue", "()I"));
				} finally {
				}
			}
			// Writes the int via "(I)V". The value is not checked on the managed side.
			[Register ("setHeadPitchValue", "(I)V", "GetSetHeadPitchValue_IHandler")]
			set {
				if (id_setHeadPitchValue_I == IntPtr.Zero)
					id_setHeadPitchValue_I = JNIEnv.GetMethodID (class_ref, "setHeadPitchValue", "(I)V");
				try {
					// Single argument slot.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Exact-type check picks the call style.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setHeadPitchValue_I, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHeadPitchValue", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getHeadRollValue callback.
		/// </summary>
		static Delegate cb_getHeadRollValue;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the HeadRollValue getter callback.
		/// </summary>
		static Delegate GetGetHeadRollValueHandler ()
		{
			if (cb_getHeadRollValue == null)
				cb_getHeadRollValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeadRollValue);
			return cb_getHeadRollValue;
		}

		/// <summary>
		/// Returns the managed HeadRollValue to a Java caller.
		/// </summary>
		static int n_GetHeadRollValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HeadRollValue;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setHeadRollValue callback.
		/// </summary>
		static Delegate cb_setHeadRollValue_I;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the HeadRollValue setter callback.
		/// </summary>
		static Delegate GetSetHeadRollValue_IHandler ()
		{
			if (cb_setHeadRollValue_I == null)
				cb_setHeadRollValue_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeadRollValue_I);
			return cb_setHeadRollValue_I;
		}

		/// <summary>
		/// Forwards the Java int to the managed HeadRollValue setter.
		/// </summary>
		static void n_SetHeadRollValue_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.HeadRollValue = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the head roll accessors.
		/// </summary>
		static IntPtr id_getHeadRollValue;
		static IntPtr id_setHeadRollValue_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='HeadRollValue']"
		public virtual unsafe int HeadRollValue {
			// Reads the int via "()I".
			[Register ("getHeadRollValue", "()I", "GetGetHeadRollValueHandler")]
			get {
				if (id_getHeadRollValue == IntPtr.Zero)
					id_getHeadRollValue = JNIEnv.GetMethodID (class_ref, "getHeadRollValue", "()I");
				try {

					// Dispatch style depends on whether this is exactly FaceConfig.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getHeadRollValue);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHeadRollValue", "()I"));
				} finally {
				}
			}
			// Writes the int via "(I)V" with no managed range check.
			[Register ("setHeadRollValue", "(I)V", "GetSetHeadRollValue_IHandler")]
			set {
				if (id_setHeadRollValue_I == IntPtr.Zero)
					id_setHeadRollValue_I = JNIEnv.GetMethodID (class_ref, "setHeadRollValue", "(I)V");
				try {
					// Single argument slot for the roll value.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Nonvirtual for subclasses, virtual otherwise.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setHeadRollValue_I, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHeadRollValue", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getHeadYawValue callback.
		/// </summary>
		static Delegate cb_getHeadYawValue;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the HeadYawValue getter callback.
		/// </summary>
		static Delegate GetGetHeadYawValueHandler ()
		{
			if (cb_getHeadYawValue == null)
				cb_getHeadYawValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeadYawValue);
			return cb_getHeadYawValue;
		}

		/// <summary>
		/// Returns the managed HeadYawValue to Java.
		/// </summary>
		static int n_GetHeadYawValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HeadYawValue;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setHeadYawValue callback.
		/// </summary>
		static Delegate cb_setHeadYawValue_I;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the HeadYawValue setter callback.
		/// </summary>
		static Delegate GetSetHeadYawValue_IHandler ()
		{
			if (cb_setHeadYawValue_I == null)
				cb_setHeadYawValue_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeadYawValue_I);
			return cb_setHeadYawValue_I;
		}

		/// <summary>
		/// Passes the Java int to the managed HeadYawValue setter.
		/// </summary>
		static void n_SetHeadYawValue_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.HeadYawValue = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the head yaw accessors.
		/// </summary>
		static IntPtr id_getHeadYawValue;
		static IntPtr id_setHeadYawValue_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='HeadYawValue']"
		public virtual unsafe int HeadYawValue {
			// Reads the int via "()I".
			[Register ("getHeadYawValue", "()I", "GetGetHeadYawValueHandler")]
			get {
				if (id_getHeadYawValue == IntPtr.Zero)
					id_getHeadYawValue = JNIEnv.GetMethodID (class_ref, "getHeadYawValue", "()I");
				try {

					// Virtual call only when the runtime type is exactly FaceConfig.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getHeadYawValue);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHeadYawValue", "()I"));
				} finally {
				}
			}
			// Writes the int via "(I)V".
			[Register ("setHeadYawValue", "(I)V", "GetSetHeadYawValue_IHandler")]
			set {
				if (id_setHeadYawValue_I == IntPtr.Zero)
					id_setHeadYawValue_I = JNIEnv.GetMethodID (class_ref, "setHeadYawValue", "(I)V");
				try {
					// Single argument slot for the yaw value.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Subclasses use the nonvirtual call so the base Java setter runs.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setHeadYawValue_I, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHeadYawValue", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Direct access to the Java boolean field isLivenessRandom. It skips the
		/// isLivenessRandom() and setLivenessRandom methods used by LivenessRandom, so Java setter
		/// logic and managed overrides are bypassed.
		/// </summary>
		[Register ("isLivenessRandom")]
		public bool IsLivenessRandom {
			get {
				// The shared field ID is resolved by whichever accessor runs first.
				if (id_isLivenessRandom_jfieldId == IntPtr.Zero)
					id_isLivenessRandom_jfieldId = JNIEnv.GetFieldID (class_ref, "isLivenessRandom", "Z");
				// Reads the jboolean field as a managed bool.
				return JNIEnv.GetBooleanField (Handle, id_isLivenessRandom_jfieldId);
			}
			set {
				if (id_isLivenessRandom_jfieldId == IntPtr.Zero)
					id_isLivenessRandom_jfieldId = JNIEnv.GetFieldID (class_ref, "isLivenessRandom", "Z");
				// Stores the bool straight into the Java field.
				JNIEnv.SetField (Handle, id_isLivenessRandom_jfieldId, value);
			}
		}
		/// <summary>
		/// Field ID for isLivenessRandom, separate from the method ID id_isLivenessRandom.
		/// </summary>
		static IntPtr id_isLivenessRandom_jfieldId;

		/// <summary>
		/// Cached delegate for the isLivenessRandom() callback.
		/// </summary>
		static Delegate cb_isLivenessRandom;
#pragma warning disable 0169
		/// <summary>
		/// Factory tied to the LivenessRandom getter's Register attribute.
		/// </summary>
		static Delegate GetIsLivenessRandomHandler ()
		{
			if (cb_isLivenessRandom == null)
				cb_isLivenessRandom = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLivenessRandom);
			return cb_isLivenessRandom;
		}

		/// <summary>
		/// Answers Java's isLivenessRandom() through the method-backed LivenessRandom property.
		/// </summary>
		static bool n_IsLivenessRandom (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LivenessRandom;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setLivenessRandom callback.
		/// </summary>
		static Delegate cb_setLivenessRandom_Z;
#pragma warning disable 0169
		/// <summary>
		/// Wraps n_SetLivenessRandom_Z for the "(Z)V" method.
		/// </summary>
		static Delegate GetSetLivenessRandom_ZHandler ()
		{
			if (cb_setLivenessRandom_Z == null)
				cb_setLivenessRandom_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetLivenessRandom_Z);
			return cb_setLivenessRandom_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the managed LivenessRandom setter.
		/// </summary>
		static void n_SetLivenessRandom_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LivenessRandom = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the LivenessRandom accessors. The field ID used by IsLivenessRandom is
		/// stored separately.
		/// </summary>
		static IntPtr id_isLivenessRandom;
		static IntPtr id_setLivenessRandom_Z;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='LivenessRandom']"
		public virtual unsafe bool LivenessRandom {
			// Calls isLivenessRandom() as a method, unlike IsLivenessRandom, which reads the
			// field.
			[Register ("isLivenessRandom", "()Z", "GetIsLivenessRandomHandler")]
			get {
				if (id_isLivenessRandom == IntPtr.Zero)
					id_isLivenessRandom = JNIEnv.GetMethodID (class_ref, "isLivenessRandom", "()Z");
				try {

					// Virtual dispatch for the exact type, nonvirtual for subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isLivenessRandom);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLivenessRandom", "()Z"));
				} finally {
				}
			}
			// Calls setLivenessRandom(boolean).
			[Register ("setLivenessRandom", "(Z)V", "GetSetLivenessRandom_ZHandler")]
			set {
				if (id_setLivenessRandom_Z == IntPtr.Zero)
					id_setLivenessRandom_Z = JNIEnv.GetMethodID (class_ref, "setLivenessRandom", "(Z)V");
				try {
					// Single slot for the boolean.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// The nonvirtual branch resolves the setter ID on every call.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setLivenessRandom_Z, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLivenessRandom", "(Z)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getLivenessRandomCount callback.
		/// </summary>
		static Delegate cb_getLivenessRandomCount;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the LivenessRandomCount getter callback.
		/// </summary>
		static Delegate GetGetLivenessRandomCountHandler ()
		{
			if (cb_getLivenessRandomCount == null)
				cb_getLivenessRandomCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLivenessRandomCount);
			return cb_getLivenessRandomCount;
		}

		/// <summary>
		/// Returns the managed LivenessRandomCount to Java.
		/// </summary>
		static int n_GetLivenessRandomCount (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LivenessRandomCount;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setLivenessRandomCount callback.
		/// </summary>
		static Delegate cb_setLivenessRandomCount_I;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the LivenessRandomCount setter callback.
		/// </summary>
		static Delegate GetSetLivenessRandomCount_IHandler ()
		{
			if (cb_setLivenessRandomCount_I == null)
				cb_setLivenessRandomCount_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLivenessRandomCount_I);
			return cb_setLivenessRandomCount_I;
		}

		/// <summary>
		/// Passes the Java int to the managed LivenessRandomCount setter.
		/// </summary>
		static void n_SetLivenessRandomCount_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LivenessRandomCount = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the count accessors.
		/// </summary>
		static IntPtr id_getLivenessRandomCount;
		static IntPtr id_setLivenessRandomCount_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='LivenessRandomCount']"
		public virtual unsafe int LivenessRandomCount {
			// Reads the int via "()I".
			[Register ("getLivenessRandomCount", "()I", "GetGetLivenessRandomCountHandler")]
			get {
				if (id_getLivenessRandomCount == IntPtr.Zero)
					id_getLivenessRandomCount = JNIEnv.GetMethodID (class_ref, "getLivenessRandomCount", "()I");
				try {

					// Call style chosen by the exact-type test.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getLivenessRandomCount);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLivenessRandomCount", "()I"));
				} finally {
				}
			}
			// Writes the int via "(I)V". The managed code does not compare it with the length of
			// LivenessTypeList or check it in any other way.
			[Register ("setLivenessRandomCount", "(I)V", "GetSetLivenessRandomCount_IHandler")]
			set {
				if (id_setLivenessRandomCount_I == IntPtr.Zero)
					id_setLivenessRandomCount_I = JNIEnv.GetMethodID (class_ref, "setLivenessRandomCount", "(I)V");
				try {
					// Single argument slot for the count.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Subclasses go through the nonvirtual call.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setLivenessRandomCount_I, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLivenessRandomCount", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getLivenessTypeList callback, whose return value is a JNI object
		/// reference.
		/// </summary>
		static Delegate cb_getLivenessTypeList;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the list getter callback. The Func returns IntPtr because a java.util.List
		/// travels as a reference.
		/// </summary>
		static Delegate GetGetLivenessTypeListHandler ()
		{
			if (cb_getLivenessTypeList == null)
				cb_getLivenessTypeList = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLivenessTypeList);
			return cb_getLivenessTypeList;
		}

		/// <summary>
		/// Serves Java's getLivenessTypeList() on a managed-backed object. It reads the managed
		/// list and converts it to a local JNI reference that becomes the method's return value to
		/// Java.
		/// </summary>
		static IntPtr n_GetLivenessTypeList (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum>.ToLocalJniHandle (__this.LivenessTypeList);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setLivenessTypeList callback.
		/// </summary>
		static Delegate cb_setLivenessTypeList_Ljava_util_List_;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the list setter callback. The argument arrives as an IntPtr reference.
		/// </summary>
		static Delegate GetSetLivenessTypeList_Ljava_util_List_Handler ()
		{
			if (cb_setLivenessTypeList_Ljava_util_List_ == null)
				cb_setLivenessTypeList_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLivenessTypeList_Ljava_util_List_);
			return cb_setLivenessTypeList_Ljava_util_List_;
		}

		/// <summary>
		/// Receives a java.util.List from Java and wraps it as a managed IList of LivenessTypeEnum
		/// before calling the managed setter.
		/// </summary>
		static void n_SetLivenessTypeList_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer, because the argument reference belongs to the JNI call and must stay
			// valid for the caller after this method returns.
			global::System.Collections.Generic.IList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> p0 = global::Android.Runtime.JavaList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.LivenessTypeList = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the list accessors.
		/// </summary>
		static IntPtr id_getLivenessTypeList;
		static IntPtr id_setLivenessTypeList_Ljava_util_List_;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='LivenessTypeList']"
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum> LivenessTypeList {
			// Returns the Java list wrapped as an IList of LivenessTypeEnum. Each read builds a
			// new wrapper around the reference the Java getter returns.
			[Register ("getLivenessTypeList", "()Ljava/util/List;", "GetGetLivenessTypeListHandler")]
			get {
				if (id_getLivenessTypeList == IntPtr.Zero)
					id_getLivenessTypeList = JNIEnv.GetMethodID (class_ref, "getLivenessTypeList", "()Ljava/util/List;");
				try {

					// TransferLocalRef hands the local reference from the call to the JavaList
					// wrapper, which then owns it. Nothing needs to be deleted here.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getLivenessTypeList), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLivenessTypeList", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Converts the managed list to a Java list reference and passes it to
			// setLivenessTypeList.
			[Register ("setLivenessTypeList", "(Ljava/util/List;)V", "GetSetLivenessTypeList_Ljava_util_List_Handler")]
			set {
				if (id_setLivenessTypeList_Ljava_util_List_ == IntPtr.Zero)
					id_setLivenessTypeList_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setLivenessTypeList", "(Ljava/util/List;)V");
				// The conversion happens before the try block, so the finally block always has a
				// reference to release, even if the JNI call throws.
				IntPtr native_value = global::Android.Runtime.JavaList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum>.ToLocalJniHandle (value);
				try {
					JValue* __args = stackalloc JValue [1];
					// The JValue carries the list reference, not the elements.
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setLivenessTypeList_Ljava_util_List_, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLivenessTypeList", "(Ljava/util/List;)V"), __args);
				} finally {
					// Deletes the local reference created by ToLocalJniHandle, on success or
					// exception, so repeated sets do not use up the JNI local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getMaxCropImageNum callback.
		/// </summary>
		static Delegate cb_getMaxCropImageNum;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the MaxCropImageNum getter callback.
		/// </summary>
		static Delegate GetGetMaxCropImageNumHandler ()
		{
			if (cb_getMaxCropImageNum == null)
				cb_getMaxCropImageNum = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxCropImageNum);
			return cb_getMaxCropImageNum;
		}

		/// <summary>
		/// Returns the managed MaxCropImageNum to Java.
		/// </summary>
		static int n_GetMaxCropImageNum (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxCropImageNum;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setMaxCropImageNum callback.
		/// </summary>
		static Delegate cb_setMaxCropImageNum_I;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the MaxCropImageNum setter callback.
		/// </summary>
		static Delegate GetSetMaxCropImageNum_IHandler ()
		{
			if (cb_setMaxCropImageNum_I == null)
				cb_setMaxCropImageNum_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMaxCropImageNum_I);
			return cb_setMaxCropImageNum_I;
		}

		/// <summary>
		/// Passes the Java int to the managed MaxCropImageNum setter.
		/// </summary>
		static void n_SetMaxCropImageNum_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MaxCropImageNum = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the MaxCropImageNum accessors.
		/// </summary>
		static IntPtr id_getMaxCropImageNum;
		static IntPtr id_setMaxCropImageNum_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='MaxCropImageNum']"
		public virtual unsafe int MaxCropImageNum {
			// Reads the int via "()I".
			[Register ("getMaxCropImageNum", "()I", "GetGetMaxCropImageNumHandler")]
			get {
				if (id_getMaxCropImageNum == IntPtr.Zero)
					id_getMaxCropImageNum = JNIEnv.GetMethodID (class_ref, "getMaxCropImageNum", "()I");
				try {

					// Virtual call for the exact type, nonvirtual for subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getMaxCropImageNum);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxCropImageNum", "()I"));
				} finally {
				}
			}
			// Writes the int via "(I)V" without a managed bound check.
			[Register ("setMaxCropImageNum", "(I)V", "GetSetMaxCropImageNum_IHandler")]
			set {
				if (id_setMaxCropImageNum_I == IntPtr.Zero)
					id_setMaxCropImageNum_I = JNIEnv.GetMethodID (class_ref, "setMaxCropImageNum", "(I)V");
				try {
					// Single argument slot.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Exact-type test selects the call.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setMaxCropImageNum_I, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxCropImageNum", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getMinFaceSize callback.
		/// </summary>
		static Delegate cb_getMinFaceSize;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the MinFaceSize getter callback.
		/// </summary>
		static Delegate GetGetMinFaceSizeHandler ()
		{
			if (cb_getMinFaceSize == null)
				cb_getMinFaceSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinFaceSize);
			return cb_getMinFaceSize;
		}

		/// <summary>
		/// Returns the managed MinFaceSize to Java.
		/// </summary>
		static int n_GetMinFaceSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MinFaceSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setMinFaceSize callback.
		/// </summary>
		static Delegate cb_setMinFaceSize_I;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the MinFaceSize setter callback.
		/// </summary>
		static Delegate GetSetMinFaceSize_IHandler ()
		{
			if (cb_setMinFaceSize_I == null)
				cb_setMinFaceSize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMinFaceSize_I);
			return cb_setMinFaceSize_I;
		}

		/// <summary>
		/// Forwards the Java int to the managed MinFaceSize setter.
		/// </summary>
		static void n_SetMinFaceSize_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MinFaceSize = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the MinFaceSize accessors.
		/// </summary>
		static IntPtr id_getMinFaceSize;
		static IntPtr id_setMinFaceSize_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='MinFaceSize']"
		public virtual unsafe int MinFaceSize {
			// Reads the int via "()I".
			[Register ("getMinFaceSize", "()I", "GetGetMinFaceSizeHandler")]
			get {
				if (id_getMinFaceSize == IntPtr.Zero)
					id_getMinFaceSize = JNIEnv.GetMethodID (class_ref, "getMinFaceSize", "()I");
				try {

					// Dispatch chosen by the runtime type, as elsewhere.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getMinFaceSize);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinFaceSize", "()I"));
				} finally {
				}
			}
			// Writes the int via "(I)V". The value is not validated in managed code.
			[Register ("setMinFaceSize", "(I)V", "GetSetMinFaceSize_IHandler")]
			set {
				if (id_setMinFaceSize_I == IntPtr.Zero)
					id_setMinFaceSize_I = JNIEnv.GetMethodID (class_ref, "setMinFaceSize", "(I)V");
				try {
					// Single argument slot.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Subclasses use the nonvirtual path.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setMinFaceSize_I, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMinFaceSize", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getNotFaceValue callback.
		/// </summary>
		static Delegate cb_getNotFaceValue;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the NotFaceValue getter callback, using a float-returning Func.
		/// </summary>
		static Delegate GetGetNotFaceValueHandler ()
		{
			if (cb_getNotFaceValue == null)
				cb_getNotFaceValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetNotFaceValue);
			return cb_getNotFaceValue;
		}

		/// <summary>
		/// Returns the managed NotFaceValue float to Java.
		/// </summary>
		static float n_GetNotFaceValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.NotFaceValue;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setNotFaceValue callback.
		/// </summary>
		static Delegate cb_setNotFaceValue_F;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the NotFaceValue setter callback.
		/// </summary>
		static Delegate GetSetNotFaceValue_FHandler ()
		{
			if (cb_setNotFaceValue_F == null)
				cb_setNotFaceValue_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetNotFaceValue_F);
			return cb_setNotFaceValue_F;
		}

		/// <summary>
		/// Passes the Java float to the managed NotFaceValue setter.
		/// </summary>
		static void n_SetNotFaceValue_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NotFaceValue = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the NotFaceValue accessors.
		/// </summary>
		static IntPtr id_getNotFaceValue;
		static IntPtr id_setNotFaceValue_F;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='NotFaceValue']"
		public virtual unsafe float NotFaceValue {
			// Reads the float via "()F".
			[Register ("getNotFaceValue", "()F", "GetGetNotFaceValueHandler")]
			get {
				if (id_getNotFaceValue == IntPtr.Zero)
					id_getNotFaceValue = JNIEnv.GetMethodID (class_ref, "getNotFaceValue", "()F");
				try {

					// Virtual for the exact type, nonvirtual for subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getNotFaceValue);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getNotFaceValue", "()F"));
				} finally {
				}
			}
			// Writes the float via "(F)V" unchanged.
			[Register ("setNotFaceValue", "(F)V", "GetSetNotFaceValue_FHandler")]
			set {
				if (id_setNotFaceValue_F == IntPtr.Zero)
					id_setNotFaceValue_F = JNIEnv.GetMethodID (class_ref, "setNotFaceValue", "(F)V");
				try {
					// Single slot for the float.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Exact-type test picks the call style.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setNotFaceValue_F, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setNotFaceValue", "(F)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getOcclusionValue callback.
		/// </summary>
		static Delegate cb_getOcclusionValue;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the OcclusionValue getter callback.
		/// </summary>
		static Delegate GetGetOcclusionValueHandler ()
		{
			if (cb_getOcclusionValue == null)
				cb_getOcclusionValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetOcclusionValue);
			return cb_getOcclusionValue;
		}

		/// <summary>
		/// Returns the managed OcclusionValue to Java.
		/// </summary>
		static float n_GetOcclusionValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OcclusionValue;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setOcclusionValue callback.
		/// </summary>
		static Delegate cb_setOcclusionValue_F;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the OcclusionValue setter callback.
		/// </summary>
		static Delegate GetSetOcclusionValue_FHandler ()
		{
			if (cb_setOcclusionValue_F == null)
				cb_setOcclusionValue_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetOcclusionValue_F);
			return cb_setOcclusionValue_F;
		}

		/// <summary>
		/// Forwards the Java float to the managed OcclusionValue setter.
		/// </summary>
		static void n_SetOcclusionValue_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OcclusionValue = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method IDs for the OcclusionValue accessors.
		/// </summary>
		static IntPtr id_getOcclusionValue;
		static IntPtr id_setOcclusionValue_F;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='OcclusionValue']"
		public virtual unsafe float OcclusionValue {
			// Reads the float via "()F".
			[Register ("getOcclusionValue", "()F", "GetGetOcclusionValueHandler")]
			get {
				if (id_getOcclusionValue == IntPtr.Zero)
					id_getOcclusionValue = JNIEnv.GetMethodID (class_ref, "getOcclusionValue", "()F");
				try {

					// Virtual call only when GetType() is exactly FaceConfig.
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getOcclusionValue);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOcclusionValue", "()F"));
				} finally {
				}
			}
			// Writes the float via "(F)V".
			[Register ("setOcclusionValue", "(F)V", "GetSetOcclusionValue_FHandler")]
			set {
				if (id_setOcclusionValue_F == IntPtr.Zero)
					id_setOcclusionValue_F = JNIEnv.GetMethodID (class_ref, "setOcclusionValue", "(F)V");
				try {
					// Single argument slot.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Subclasses take the nonvirtual branch.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setOcclusionValue_F, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOcclusionValue", "(F)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Direct access to the Java boolean field isSound. It bypasses the isSound() and setSound
		/// methods behind the Sound property.
		/// </summary>
		[Register ("isSound")]
		public bool IsSound {
			get {
				// The field ID is shared by both accessors and filled on first use.
				if (id_isSound_jfieldId == IntPtr.Zero)
					id_isSound_jfieldId = JNIEnv.GetFieldID (class_ref, "isSound", "Z");
				// Reads the jboolean field as a bool.
				return JNIEnv.GetBooleanField (Handle, id_isSound_jfieldId);
			}
			set {
				if (id_isSound_jfieldId == IntPtr.Zero)
					id_isSound_jfieldId = JNIEnv.GetFieldID (class_ref, "isSound", "Z");
				// Writes the field directly, so any setSound logic in Java does not run.
				JNIEnv.SetField (Handle, id_isSound_jfieldId, value);
			}
		}
		/// <summary>
		/// Field ID for isSound, distinct from the method ID id_isSound.
		/// </summary>
		static IntPtr id_isSound_jfieldId;

		/// <summary>
		/// Cached delegate for the isSound() callback.
		/// </summary>
		static Delegate cb_isSound;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the Sound getter callback.
		/// </summary>
		static Delegate GetIsSoundHandler ()
		{
			if (cb_isSound == null)
				cb_isSound = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsSound);
			return cb_isSound;
		}

		/// <summary>
		/// Answers Java's isSound() through the method-backed Sound property.
		/// </summary>
		static bool n_IsSound (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Sound;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setSound callback.
		/// </summary>
		static Delegate cb_setSound_Z;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the Sound setter callback.
		/// </summary>
		static Delegate GetSetSound_ZHandler ()
		{
			if (cb_setSound_Z == null)
				cb_setSound_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetSound_Z);
			return cb_setSound_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the managed Sound setter.
		/// </summary>
		static void n_SetSound_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Sound = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the Sound accessors.
		/// </summary>
		static IntPtr id_isSound;
		static IntPtr id_setSound_Z;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='Sound']"
		public virtual unsafe bool Sound {
			// Calls isSound() as a method, not the field read by IsSound.
			[Register ("isSound", "()Z", "GetIsSoundHandler")]
			get {
				if (id_isSound == IntPtr.Zero)
					id_isSound = JNIEnv.GetMethodID (class_ref, "isSound", "()Z");
				try {

					// Virtual for the exact type, nonvirtual for subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isSound);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isSound", "()Z"));
				} finally {
				}
			}
			// Calls setSound(boolean).
			[Register ("setSound", "(Z)V", "GetSetSound_ZHandler")]
			set {
				if (id_setSound_Z == IntPtr.Zero)
					id_setSound_Z = JNIEnv.GetMethodID (class_ref, "setSound", "(Z)V");
				try {
					// Single slot for the boolean.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Exact-type test picks the call style.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setSound_Z, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSound", "(Z)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Direct access to the Java boolean field isVerifyLive. It bypasses the isVerifyLive() and
		/// setVerifyLive methods behind VerifyLive.
		/// </summary>
		[Register ("isVerifyLive")]
		public bool IsVerifyLive {
			get {
				// The shared field ID is resolved by whichever accessor runs first.
				if (id_isVerifyLive_jfieldId == IntPtr.Zero)
					id_isVerifyLive_jfieldId = JNIEnv.GetFieldID (class_ref, "isVerifyLive", "Z");
				// Reads the jboolean field as a bool.
				return JNIEnv.GetBooleanField (Handle, id_isVerifyLive_jfieldId);
			}
			set {
				if (id_isVerifyLive_jfieldId == IntPtr.Zero)
					id_isVerifyLive_jfieldId = JNIEnv.GetFieldID (class_ref, "isVerifyLive", "Z");
				// Writes the field without calling setVerifyLive.
				JNIEnv.SetField (Handle, id_isVerifyLive_jfieldId, value);
			}
		}
		/// <summary>
		/// Field ID for isVerifyLive, separate from the method ID id_isVerifyLive.
		/// </summary>
		static IntPtr id_isVerifyLive_jfieldId;

		/// <summary>
		/// Cached delegate for the isVerifyLive() callback.
		/// </summary>
		static Delegate cb_isVerifyLive;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the VerifyLive getter callback.
		/// </summary>
		static Delegate GetIsVerifyLiveHandler ()
		{
			if (cb_isVerifyLive == null)
				cb_isVerifyLive = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVerifyLive);
			return cb_isVerifyLive;
		}

		/// <summary>
		/// Answers Java's isVerifyLive() through the method-backed VerifyLive property.
		/// </summary>
		static bool n_IsVerifyLive (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.VerifyLive;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setVerifyLive callback.
		/// </summary>
		static Delegate cb_setVerifyLive_Z;
#pragma warning disable 0169
		/// <summary>
		/// Factory for the VerifyLive setter callback.
		/// </summary>
		static Delegate GetSetVerifyLive_ZHandler ()
		{
			if (cb_setVerifyLive_Z == null)
				cb_setVerifyLive_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetVerifyLive_Z);
			return cb_setVerifyLive_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the managed VerifyLive setter.
		/// </summary>
		static void n_SetVerifyLive_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Baidu.Idl.Face.Platform.FaceConfig __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.FaceConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.VerifyLive = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the VerifyLive accessors.
		/// </summary>
		static IntPtr id_isVerifyLive;
		static IntPtr id_setVerifyLive_Z;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.baidu.idl.face.platform']/class[@name='FaceConfig']/property[@name='VerifyLive']"
		public virtual unsafe bool VerifyLive {
			// Calls isVerifyLive() as a method, unlike IsVerifyLive.
			[Register ("isVerifyLive", "()Z", "GetIsVerifyLiveHandler")]
			get {
				if (id_isVerifyLive == IntPtr.Zero)
					id_isVerifyLive = JNIEnv.GetMethodID (class_ref, "isVerifyLive", "()Z");
				try {

					// Virtual call for the exact type, nonvirtual for subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isVerifyLive);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isVerifyLive", "()Z"));
				} finally {
				}
			}
			// Calls setVerifyLive(boolean).
			[Register ("setVerifyLive", "(Z)V", "GetSetVerifyLive_ZHandler")]
			set {
				if (id_setVerifyLive_Z == IntPtr.Zero)
					id_setVerifyLive_Z = JNIEnv.GetMethodID (class_ref, "setVerifyLive", "(Z)V");
				try {
					// Single slot for the boolean.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Subclasses use the nonvirtual call so the Java base setter runs without
					// re-entering managed code.
					if (GetType () == ThresholdType)
						 JNIEnv.CallVoidMethod  (Handle, id_setVerifyLive_Z, __args);
					else
						 JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setVerifyLive", "(Z)V"), __args);
				} finally {
				}
			}
		}

	}
}
