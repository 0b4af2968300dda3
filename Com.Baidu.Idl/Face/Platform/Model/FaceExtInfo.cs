/*
 * Exposes a Java face-information object to managed code over JNI. Each property and method looks
 * up its Java field or method ID once, caches it in a static field, and forwards the call to the
 * wrapped Java instance through Handle. Calls also run the other way: each Register attribute
 * names a handler getter whose delegate lets Java reach a managed subclass override through the
 * matching n_ method. On every call, comparing GetType() with ThresholdType chooses between a
 * virtual and a non-virtual JNI call. The only shared state is the static cache of class, field,
 * method and delegate handles, which every instance and subclass uses.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform.Model
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']"
	[Register ("com/baidu/idl/face/platform/model/FaceExtInfo", DoNotGenerateAcw=true)]
	public class FaceExtInfo : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI field ID for the Java int[] field. It is zero until the first get or set of
		/// Landmarks looks it up, and is then reused by every instance.
		/// </summary>
		static IntPtr landmarks_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/field[@name='landmarks']"
		[Register ("landmarks")]
		public global::System.Collections.Generic.IList<int> Landmarks {
			// Reads the Java array field and wraps it in a JavaArray<int>. TransferLocalRef hands
			// the local reference from GetObjectField to that wrapper, so this getter has nothing
			// left to delete.
			get {
				// The "[I" signature must match the Java field type, an int array, exactly, or
				// GetFieldID fails at runtime.
				if (landmarks_jfieldId == IntPtr.Zero)
					landmarks_jfieldId = JNIEnv.GetFieldID (class_ref, "landmarks", "[I");
				return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, landmarks_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			// The setter repeats the lazy field ID lookup, so a set before any get still works.
			set {
				if (landmarks_jfieldId == IntPtr.Zero)
					landmarks_jfieldId = JNIEnv.GetFieldID (class_ref, "landmarks", "[I");
				// ToLocalJniHandle builds a Java int[] from the managed list and returns a local
				// reference that this setter owns and must release.
				IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
				try {
					// After SetField the Java object's field refers to the new array, so the local
					// reference is no longer needed to keep the array reachable.
					JNIEnv.SetField (Handle, landmarks_jfieldId, native_value);
				} finally {
					// The finally block deletes the local reference even when SetField throws.
					// Repeated sets in a long loop would otherwise fill the JNI local reference
					// table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Holds the class reference that FindClass fills in through its ref argument, so the class
		/// is looked up once and then shared by every ID lookup in this type.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// Each use of class_ref goes through FindClass, which returns the cached handle
				// once java_class_handle is set.
				return JNIEnv.FindClass ("com/baidu/idl/face/platform/model/FaceExtInfo", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark the class where this wrapper's Java binding stops.
		/// Members compare GetType() with ThresholdType to pick virtual or non-virtual dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// A managed subclass has a different GetType() than this value, which is what sends its
		/// calls down the non-virtual path.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (FaceExtInfo); }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object. The transfer argument says whether
		/// this wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected FaceExtInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the Java no-argument constructor. It is looked up only when an exact
		/// FaceExtInfo is created.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/constructor[@name='FaceExtInfo' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public FaceExtInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the Java side created the object first and this
			// constructor runs to attach its managed peer. In that case no second Java instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass the Java object must be an instance of the subclass's own
				// Java type, so it is created from GetType() with the "()V" signature rather than
				// from class_ref.
				if (GetType () != typeof (FaceExtInfo)) {
					// StartCreateInstance allocates the Java object, and SetHandle binds it to
					// this wrapper, taking over the local reference.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// FinishCreateInstance then runs the Java constructor. Calling these in this
					// order, with SetHandle in between, registers the managed peer before the Java
					// constructor runs.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Exact FaceExtInfo: the object is created from class_ref using the cached "()V"
				// constructor ID.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// This follows the same start, bind, finish order as the subclass branch, but with
				// an explicit class and constructor ID.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Delegate that Java calls when a managed subclass overrides Confidence. It is created
		/// lazily and kept in a static field so one instance serves every call.
		/// </summary>
		static Delegate cb_getConfidence;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of Confidence's Register attribute. The runtime finds this
		/// getter by that name, so renaming it breaks the override path.
		/// </summary>
		static Delegate GetGetConfidenceHandler ()
		{
			if (cb_getConfidence == null)
				cb_getConfidence = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetConfidence);
			return cb_getConfidence;
		}

		/// <summary>
		/// Entry point from Java. The native this pointer is mapped to its managed peer with
		/// DoNotTransfer because that reference belongs to the JNI caller.
		/// </summary>
		static float n_GetConfidence (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The virtual property is read here, so a managed override supplies the value Java
			// receives.
			return __this.Confidence;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for getConfidence.
		/// </summary>
		static IntPtr id_getConfidence;
		public virtual float Confidence {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='getConfidence' and count(parameter)=0]"
			[Register ("getConfidence", "()F", "GetGetConfidenceHandler")]
			get {
				// The method ID is looked up against class_ref once. Because the cache is static,
				// every instance and subclass shares it.
				if (id_getConfidence == IntPtr.Zero)
					id_getConfidence = JNIEnv.GetMethodID (class_ref, "getConfidence", "()F");
				// For the exact type, a normal virtual call lets Java dispatch as usual. For a
				// subclass, the call is made non-virtually on ThresholdClass so the Java base
				// implementation runs; a virtual call would reach the subclass's registered native
				// method, call back into the managed override, and could loop if that override
				// calls base. The non-virtual path looks up its method ID on every call instead of
				// using the cache.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getConfidence);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConfidence", "()F"));
			}
		}

		/// <summary>
		/// Same pattern as Confidence, but the handler delegate returns a Java int.
		/// </summary>
		static Delegate cb_getFaceId;
#pragma warning disable 0169
		static Delegate GetGetFaceIdHandler ()
		{
			if (cb_getFaceId == null)
				cb_getFaceId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFaceId);
			return cb_getFaceId;
		}

		/// <summary>
		/// Resolves the managed peer without taking ownership of the reference, then reads the
		/// possibly overridden FaceId.
		/// </summary>
		static int n_GetFaceId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FaceId;
		}
#pragma warning restore 0169

		static IntPtr id_getFaceId;
		/// <summary>
		/// The "()I" signature makes this go through the JNI int call variants on both the virtual
		/// and non-virtual paths.
		/// </summary>
		public virtual int FaceId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='getFaceId' and count(parameter)=0]"
			[Register ("getFaceId", "()I", "GetGetFaceIdHandler")]
			get {
				// The ID is cached on first use, as with every getter here.
				if (id_getFaceId == IntPtr.Zero)
					id_getFaceId = JNIEnv.GetMethodID (class_ref, "getFaceId", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getFaceId);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFaceId", "()I"));
			}
		}

		/// <summary>
		/// The handler returns an IntPtr, because an object result has to cross back to Java as a
		/// JNI reference.
		/// </summary>
		static Delegate cb_getFaceRect;
#pragma warning disable 0169
		static Delegate GetGetFaceRectHandler ()
		{
			if (cb_getFaceRect == null)
				cb_getFaceRect = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFaceRect);
			return cb_getFaceRect;
		}

		/// <summary>
		/// Entry point for Java callers of an overridden getFaceRect.
		/// </summary>
		static IntPtr n_GetFaceRect (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle returns the managed Rect from the override to Java as a new local
			// reference, which the JNI caller then owns.
			return JNIEnv.ToLocalJniHandle (__this.FaceRect);
		}
#pragma warning restore 0169

		static IntPtr id_getFaceRect;
		/// <summary>
		/// The result is a managed Rect wrapper around a Java android.graphics.Rect, not a copied
		/// value.
		/// </summary>
		public virtual global::Android.Graphics.Rect FaceRect {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='getFaceRect' and count(parameter)=0]"
			[Register ("getFaceRect", "()Landroid/graphics/Rect;", "GetGetFaceRectHandler")]
			get {
				// The signature includes the full return class name, "Landroid/graphics/Rect;",
				// and must match the Java method exactly.
				if (id_getFaceRect == IntPtr.Zero)
					id_getFaceRect = JNIEnv.GetMethodID (class_ref, "getFaceRect", "()Landroid/graphics/Rect;");
				// TransferLocalRef lets the Rect wrapper take over the local reference returned by
				// CallObjectMethod, so nothing is left to delete here.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (JNIEnv.CallObjectMethod (Handle, id_getFaceRect), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFaceRect", "()Landroid/graphics/Rect;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// FaceWidth uses the same int-returning pattern as FaceId.
		/// </summary>
		static Delegate cb_getFaceWidth;
#pragma warning disable 0169
		static Delegate GetGetFaceWidthHandler ()
		{
			if (cb_getFaceWidth == null)
				cb_getFaceWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFaceWidth);
			return cb_getFaceWidth;
		}

		/// <summary>
		/// Java reaches this only through a managed subclass that overrides FaceWidth.
		/// </summary>
		static int n_GetFaceWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FaceWidth;
		}
#pragma warning restore 0169

		static IntPtr id_getFaceWidth;
		public virtual int FaceWidth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='getFaceWidth' and count(parameter)=0]"
			[Register ("getFaceWidth", "()I", "GetGetFaceWidthHandler")]
			get {
				// The ID is looked up once per process and then shared.
				if (id_getFaceWidth == IntPtr.Zero)
					id_getFaceWidth = JNIEnv.GetMethodID (class_ref, "getFaceWidth", "()I");
				// The virtual or non-virtual choice works here exactly as it does in Confidence.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getFaceWidth);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFaceWidth", "()I"));
			}
		}

		/// <summary>
		/// This and the liveness flags after it follow the Confidence pattern with the boolean
		/// signature "()Z"; CallBooleanMethod converts the Java boolean to bool.
		/// </summary>
		static Delegate cb_isLiveEye;
#pragma warning disable 0169
		static Delegate GetIsLiveEyeHandler ()
		{
			if (cb_isLiveEye == null)
				cb_isLiveEye = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLiveEye);
			return cb_isLiveEye;
		}

		/// <summary>
		/// Returns the managed override's bool to the Java caller.
		/// </summary>
		static bool n_IsLiveEye (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLiveEye;
		}
#pragma warning restore 0169

		static IntPtr id_isLiveEye;
		public virtual bool IsLiveEye {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='isLiveEye' and count(parameter)=0]"
			[Register ("isLiveEye", "()Z", "GetIsLiveEyeHandler")]
			get {
				// A lookup failure, such as a signature mismatch, surfaces here on first access
				// rather than when the type loads.
				if (id_isLiveEye == IntPtr.Zero)
					id_isLiveEye = JNIEnv.GetMethodID (class_ref, "isLiveEye", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isLiveEye);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLiveEye", "()Z"));
			}
		}

		/// <summary>
		/// Delegate for the isLiveHeadDown override path, created on first request.
		/// </summary>
		static Delegate cb_isLiveHeadDown;
#pragma warning disable 0169
		static Delegate GetIsLiveHeadDownHandler ()
		{
			if (cb_isLiveHeadDown == null)
				cb_isLiveHeadDown = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLiveHeadDown);
			return cb_isLiveHeadDown;
		}

		/// <summary>
		/// Wraps the Java receiver without ownership and reads the virtual IsLiveHeadDown.
		/// </summary>
		static bool n_IsLiveHeadDown (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLiveHeadDown;
		}
#pragma warning restore 0169

		static IntPtr id_isLiveHeadDown;
		public virtual bool IsLiveHeadDown {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='isLiveHeadDown' and count(parameter)=0]"
			[Register ("isLiveHeadDown", "()Z", "GetIsLiveHeadDownHandler")]
			get {
				// The ID is cached in id_isLiveHeadDown after the first access.
				if (id_isLiveHeadDown == IntPtr.Zero)
					id_isLiveHeadDown = JNIEnv.GetMethodID (class_ref, "isLiveHeadDown", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isLiveHeadDown);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLiveHeadDown", "()Z"));
			}
		}

		/// <summary>
		/// Delegate for the isLiveHeadTurnLeft override path.
		/// </summary>
		static Delegate cb_isLiveHeadTurnLeft;
#pragma warning disable 0169
		static Delegate GetIsLiveHeadTurnLeftHandler ()
		{
			if (cb_isLiveHeadTurnLeft == null)
				cb_isLiveHeadTurnLeft = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLiveHeadTurnLeft);
			return cb_isLiveHeadTurnLeft;
		}

		/// <summary>
		/// Java callback target. It forwards to the virtual property so a subclass override
		/// answers.
		/// </summary>
		static bool n_IsLiveHeadTurnLeft (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLiveHeadTurnLeft;
		}
#pragma warning restore 0169

		static IntPtr id_isLiveHeadTurnLeft;
		/// <summary>
		/// Read-only: the Java side exposes only isLiveHeadTurnLeft, so there is no setter.
		/// </summary>
		public virtual bool IsLiveHeadTurnLeft {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='isLiveHeadTurnLeft' and count(parameter)=0]"
			[Register ("isLiveHeadTurnLeft", "()Z", "GetIsLiveHeadTurnLeftHandler")]
			get {
				if (id_isLiveHeadTurnLeft == IntPtr.Zero)
					id_isLiveHeadTurnLeft = JNIEnv.GetMethodID (class_ref, "isLiveHeadTurnLeft", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isLiveHeadTurnLeft);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLiveHeadTurnLeft", "()Z"));
			}
		}

		/// <summary>
		/// Delegate for isLiveHeadTurnLeftOrRight. It is a separate Java method, not computed here
		/// from the left and right flags.
		/// </summary>
		static Delegate cb_isLiveHeadTurnLeftOrRight;
#pragma warning disable 0169
		static Delegate GetIsLiveHeadTurnLeftOrRightHandler ()
		{
			if (cb_isLiveHeadTurnLeftOrRight == null)
				cb_isLiveHeadTurnLeftOrRight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLiveHeadTurnLeftOrRight);
			return cb_isLiveHeadTurnLeftOrRight;
		}

		/// <summary>
		/// Forwards to the managed IsLiveHeadTurnLeftOrRight, which may be overridden.
		/// </summary>
		static bool n_IsLiveHeadTurnLeftOrRight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLiveHeadTurnLeftOrRight;
		}
#pragma warning restore 0169

		static IntPtr id_isLiveHeadTurnLeftOrRight;
		/// <summary>
		/// The value comes from the Java method; it is not derived from IsLiveHeadTurnLeft or
		/// IsLiveHeadTurnRight in managed code.
		/// </summary>
		public virtual bool IsLiveHeadTurnLeftOrRight {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='isLiveHeadTurnLeftOrRight' and count(parameter)=0]"
			[Register ("isLiveHeadTurnLeftOrRight", "()Z", "GetIsLiveHeadTurnLeftOrRightHandler")]
			get {
				if (id_isLiveHeadTurnLeftOrRight == IntPtr.Zero)
					id_isLiveHeadTurnLeftOrRight = JNIEnv.GetMethodID (class_ref, "isLiveHeadTurnLeftOrRight", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isLiveHeadTurnLeftOrRight);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLiveHeadTurnLeftOrRight", "()Z"));
			}
		}

		/// <summary>
		/// Delegate for the isLiveHeadTurnRight override path.
		/// </summary>
		static Delegate cb_isLiveHeadTurnRight;
#pragma warning disable 0169
		static Delegate GetIsLiveHeadTurnRightHandler ()
		{
			if (cb_isLiveHeadTurnRight == null)
				cb_isLiveHeadTurnRight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLiveHeadTurnRight);
			return cb_isLiveHeadTurnRight;
		}

		/// <summary>
		/// Java callback target for an overridden IsLiveHeadTurnRight.
		/// </summary>
		static bool n_IsLiveHeadTurnRight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLiveHeadTurnRight;
		}
#pragma warning restore 0169

		static IntPtr id_isLiveHeadTurnRight;
		public virtual bool IsLiveHeadTurnRight {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='isLiveHeadTurnRight' and count(parameter)=0]"
			[Register ("isLiveHeadTurnRight", "()Z", "GetIsLiveHeadTurnRightHandler")]
			get {
				// The method ID is cached on first read.
				if (id_isLiveHeadTurnRight == IntPtr.Zero)
					id_isLiveHeadTurnRight = JNIEnv.GetMethodID (class_ref, "isLiveHeadTurnRight", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isLiveHeadTurnRight);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLiveHeadTurnRight", "()Z"));
			}
		}

		/// <summary>
		/// Delegate for the isLiveHeadUp override path.
		/// </summary>
		static Delegate cb_isLiveHeadUp;
#pragma warning disable 0169
		static Delegate GetIsLiveHeadUpHandler ()
		{
			if (cb_isLiveHeadUp == null)
				cb_isLiveHeadUp = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLiveHeadUp);
			return cb_isLiveHeadUp;
		}

		/// <summary>
		/// Forwards a Java call to the managed IsLiveHeadUp.
		/// </summary>
		static bool n_IsLiveHeadUp (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLiveHeadUp;
		}
#pragma warning restore 0169

		static IntPtr id_isLiveHeadUp;
		public virtual bool IsLiveHeadUp {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='isLiveHeadUp' and count(parameter)=0]"
			[Register ("isLiveHeadUp", "()Z", "GetIsLiveHeadUpHandler")]
			get {
				// The method ID is resolved against class_ref, not the subclass, so it names the
				// Java declaration.
				if (id_isLiveHeadUp == IntPtr.Zero)
					id_isLiveHeadUp = JNIEnv.GetMethodID (class_ref, "isLiveHeadUp", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isLiveHeadUp);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLiveHeadUp", "()Z"));
			}
		}

		/// <summary>
		/// Delegate for the isLiveMouth override path.
		/// </summary>
		static Delegate cb_isLiveMouth;
#pragma warning disable 0169
		static Delegate GetIsLiveMouthHandler ()
		{
			if (cb_isLiveMouth == null)
				cb_isLiveMouth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLiveMouth);
			return cb_isLiveMouth;
		}

		/// <summary>
		/// Java callback target for an overridden IsLiveMouth.
		/// </summary>
		static bool n_IsLiveMouth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsLiveMouth;
		}
#pragma warning restore 0169

		static IntPtr id_isLiveMouth;
		public virtual bool IsLiveMouth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='isLiveMouth' and count(parameter)=0]"
			[Register ("isLiveMouth", "()Z", "GetIsLiveMouthHandler")]
			get {
				// The ID is cached on first read; the non-virtual branch below does not use it.
				if (id_isLiveMouth == IntPtr.Zero)
					id_isLiveMouth = JNIEnv.GetMethodID (class_ref, "isLiveMouth", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isLiveMouth);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLiveMouth", "()Z"));
			}
		}

		/// <summary>
		/// Pitch, Roll and Yaw each return a Java float via the "()F" signature, using the same
		/// pattern as Confidence.
		/// </summary>
		static Delegate cb_getPitch;
#pragma warning disable 0169
		static Delegate GetGetPitchHandler ()
		{
			if (cb_getPitch == null)
				cb_getPitch = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetPitch);
			return cb_getPitch;
		}

		/// <summary>
		/// Returns the managed Pitch, whether overridden or base, to the Java caller.
		/// </summary>
		static float n_GetPitch (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Pitch;
		}
#pragma warning restore 0169

		static IntPtr id_getPitch;
		public virtual float Pitch {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='getPitch' and count(parameter)=0]"
			[Register ("getPitch", "()F", "GetGetPitchHandler")]
			get {
				// The ID is cached in id_getPitch after the first read.
				if (id_getPitch == IntPtr.Zero)
					id_getPitch = JNIEnv.GetMethodID (class_ref, "getPitch", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getPitch);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPitch", "()F"));
			}
		}

		/// <summary>
		/// Delegate for the getRoll override path.
		/// </summary>
		static Delegate cb_getRoll;
#pragma warning disable 0169
		static Delegate GetGetRollHandler ()
		{
			if (cb_getRoll == null)
				cb_getRoll = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetRoll);
			return cb_getRoll;
		}

		/// <summary>
		/// Forwards a Java call to the managed Roll.
		/// </summary>
		static float n_GetRoll (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Roll;
		}
#pragma warning restore 0169

		static IntPtr id_getRoll;
		public virtual float Roll {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='getRoll' and count(parameter)=0]"
			[Register ("getRoll", "()F", "GetGetRollHandler")]
			get {
				// The ID is cached in id_getRoll.
				if (id_getRoll == IntPtr.Zero)
					id_getRoll = JNIEnv.GetMethodID (class_ref, "getRoll", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getRoll);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRoll", "()F"));
			}
		}

		/// <summary>
		/// Delegate for the getYaw override path.
		/// </summary>
		static Delegate cb_getYaw;
#pragma warning disable 0169
		static Delegate GetGetYawHandler ()
		{
			if (cb_getYaw == null)
				cb_getYaw = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetYaw);
			return cb_getYaw;
		}

		/// <summary>
		/// Forwards a Java call to the managed Yaw.
		/// </summary>
		static float n_GetYaw (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Yaw;
		}
#pragma warning restore 0169

		static IntPtr id_getYaw;
		public virtual float Yaw {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='getYaw' and count(parameter)=0]"
			[Register ("getYaw", "()F", "GetGetYawHandler")]
			get {
				// The ID is cached in id_getYaw.
				if (id_getYaw == IntPtr.Zero)
					id_getYaw = JNIEnv.GetMethodID (class_ref, "getYaw", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getYaw);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getYaw", "()F"));
			}
		}

		/// <summary>
		/// An Action delegate, because addFaceInfo returns void; its third IntPtr carries the
		/// FaceInfo argument.
		/// </summary>
		static Delegate cb_addFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_;
#pragma warning disable 0169
		static Delegate GetAddFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_Handler ()
		{
			if (cb_addFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_ == null)
				cb_addFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_);
			return cb_addFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_;
		}

		/// <summary>
		/// Java entry point for an overridden AddFaceInfo. Both the receiver and the argument are
		/// references owned by the JNI caller.
		/// </summary>
		static void n_AddFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The argument is wrapped with DoNotTransfer for the same reason as the receiver, so
			// this method never deletes it.
			global::Com.Baidu.Idl.Facesdk.FaceInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Facesdk.FaceInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddFaceInfo (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for addFaceInfo. The suffix of the field name spells out the Java parameter
		/// type, which keeps overloads apart.
		/// </summary>
		static IntPtr id_addFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='addFaceInfo' and count(parameter)=1 and parameter[1][@type='com.baidu.idl.facesdk.FaceInfo']]"
		[Register ("addFaceInfo", "(Lcom/baidu/idl/facesdk/FaceInfo;)V", "GetAddFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_Handler")]
		public virtual unsafe void AddFaceInfo (global::Com.Baidu.Idl.Facesdk.FaceInfo p0)
		{
			// The parameter type is part of the lookup signature, so only the overload taking a
			// FaceInfo is matched.
			if (id_addFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_ == IntPtr.Zero)
				id_addFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_ = JNIEnv.GetMethodID (class_ref, "addFaceInfo", "(Lcom/baidu/idl/facesdk/FaceInfo;)V");
			// Arguments are passed in a stack-allocated JValue array, which is why the method is
			// unsafe. The array lives only for this call, so nothing needs freeing.
			JValue* __args = stackalloc JValue [1];
			// JValue wraps p0's JNI handle, so the Java method receives the same object that backs
			// p0.
			__args [0] = new JValue (p0);
			// The same virtual or non-virtual choice as the getters applies; on either path the
			// argument array is passed through unchanged.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_addFaceInfo_Lcom_baidu_idl_facesdk_FaceInfo_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addFaceInfo", "(Lcom/baidu/idl/facesdk/FaceInfo;)V"), __args);
		}

		/// <summary>
		/// A Func with three IntPtr inputs: the JNI environment, the receiver and the Rect
		/// argument, returning an int.
		/// </summary>
		static Delegate cb_getLandmarksOutOfDetectCount_Landroid_graphics_Rect_;
#pragma warning disable 0169
		static Delegate GetGetLandmarksOutOfDetectCount_Landroid_graphics_Rect_Handler ()
		{
			if (cb_getLandmarksOutOfDetectCount_Landroid_graphics_Rect_ == null)
				cb_getLandmarksOutOfDetectCount_Landroid_graphics_Rect_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetLandmarksOutOfDetectCount_Landroid_graphics_Rect_);
			return cb_getLandmarksOutOfDetectCount_Landroid_graphics_Rect_;
		}

		/// <summary>
		/// Java entry point for an overridden GetLandmarksOutOfDetectCount.
		/// </summary>
		static int n_GetLandmarksOutOfDetectCount_Landroid_graphics_Rect_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Rect argument is wrapped without ownership, because the JNI caller still holds
			// that reference.
			global::Android.Graphics.Rect p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (native_p0, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetLandmarksOutOfDetectCount (p0);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_getLandmarksOutOfDetectCount_Landroid_graphics_Rect_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='getLandmarksOutOfDetectCount' and count(parameter)=1 and parameter[1][@type='android.graphics.Rect']]"
		[Register ("getLandmarksOutOfDetectCount", "(Landroid/graphics/Rect;)I", "GetGetLandmarksOutOfDetectCount_Landroid_graphics_Rect_Handler")]
		public virtual unsafe int GetLandmarksOutOfDetectCount (global::Android.Graphics.Rect p0)
		{
			// Looked up with the full "(Landroid/graphics/Rect;)I" signature, which selects this
			// overload by its parameter and return types.
			if (id_getLandmarksOutOfDetectCount_Landroid_graphics_Rect_ == IntPtr.Zero)
				id_getLandmarksOutOfDetectCount_Landroid_graphics_Rect_ = JNIEnv.GetMethodID (class_ref, "getLandmarksOutOfDetectCount", "(Landroid/graphics/Rect;)I");
			// A single JValue slot holds the Rect argument for the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			int __ret;
			// The count comes only from the Java method; the landmarks are not counted in managed
			// code.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallIntMethod  (Handle, id_getLandmarksOutOfDetectCount_Landroid_graphics_Rect_, __args);
			else
				__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLandmarksOutOfDetectCount", "(Landroid/graphics/Rect;)I"), __args);
			return __ret;
		}

		static Delegate cb_getLiveInfo;
#pragma warning disable 0169
		static Delegate GetGetLiveInfoHandler ()
		{
			if (cb_getLiveInfo == null)
				cb_getLiveInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLiveInfo);
			return cb_getLiveInfo;
		}

		/// <summary>
		/// Java entry point for an overridden GetLiveInfo.
		/// </summary>
		static IntPtr n_GetLiveInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewArray copies the managed int[] from the override into a new Java int[] and
			// returns it as a local reference for the Java caller.
			return JNIEnv.NewArray (__this.GetLiveInfo ());
		}
#pragma warning restore 0169

		static IntPtr id_getLiveInfo;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='getLiveInfo' and count(parameter)=0]"
		[Register ("getLiveInfo", "()[I", "GetGetLiveInfoHandler")]
		public virtual int[] GetLiveInfo ()
		{
			// The "()[I" signature means the Java method returns an int array, which comes back as
			// a generic object reference.
			if (id_getLiveInfo == IntPtr.Zero)
				id_getLiveInfo = JNIEnv.GetMethodID (class_ref, "getLiveInfo", "()[I");
			// GetArray copies the Java int[] into a new managed int[] and, with TransferLocalRef,
			// takes over the local reference from CallObjectMethod. Later changes to the returned
			// array do not reach Java.
			if (GetType () == ThresholdType)
				return (int[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_getLiveInfo), JniHandleOwnership.TransferLocalRef, typeof (int));
			else
				return (int[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLiveInfo", "()[I")), JniHandleOwnership.TransferLocalRef, typeof (int));
		}

		/// <summary>
		/// Delegate for the isOutofDetectRect override path. It takes the Rect argument and returns
		/// bool.
		/// </summary>
		static Delegate cb_isOutofDetectRect_Landroid_graphics_Rect_;
#pragma warning disable 0169
		static Delegate GetIsOutofDetectRect_Landroid_graphics_Rect_Handler ()
		{
			if (cb_isOutofDetectRect_Landroid_graphics_Rect_ == null)
				cb_isOutofDetectRect_Landroid_graphics_Rect_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsOutofDetectRect_Landroid_graphics_Rect_);
			return cb_isOutofDetectRect_Landroid_graphics_Rect_;
		}

		/// <summary>
		/// Java entry point for an overridden IsOutofDetectRect.
		/// </summary>
		static bool n_IsOutofDetectRect_Landroid_graphics_Rect_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.Face.Platform.Model.FaceExtInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Rect argument is wrapped without ownership, as in GetLandmarksOutOfDetectCount.
			global::Android.Graphics.Rect p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.IsOutofDetectRect (p0);
		}
#pragma warning restore 0169

		static IntPtr id_isOutofDetectRect_Landroid_graphics_Rect_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform.model']/class[@name='FaceExtInfo']/method[@name='isOutofDetectRect' and count(parameter)=1 and parameter[1][@type='android.graphics.Rect']]"
		[Register ("isOutofDetectRect", "(Landroid/graphics/Rect;)Z", "GetIsOutofDetectRect_Landroid_graphics_Rect_Handler")]
		public virtual unsafe bool IsOutofDetectRect (global::Android.Graphics.Rect p0)
		{
			// Cached ID for the Rect overload of isOutofDetectRect.
			if (id_isOutofDetectRect_Landroid_graphics_Rect_ == IntPtr.Zero)
				id_isOutofDetectRect_Landroid_graphics_Rect_ = JNIEnv.GetMethodID (class_ref, "isOutofDetectRect", "(Landroid/graphics/Rect;)Z");
			// The argument array works as in AddFaceInfo: stack-allocated, with a lifetime of one
			// call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			bool __ret;
			// The result comes from the Java method through whichever dispatch path GetType()
			// selects.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod  (Handle, id_isOutofDetectRect_Landroid_graphics_Rect_, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isOutofDetectRect", "(Landroid/graphics/Rect;)Z"), __args);
			return __ret;
		}
	}
}
