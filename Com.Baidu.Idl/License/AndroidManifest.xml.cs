/*
 * Exposes a Java license class and its nested error-code enum to C# through JNI. Each member
 * resolves the Java class, then looks up and caches a field or method ID on first use, and finally
 * calls into the Java object behind Handle. Along the way it converts strings, arrays and objects
 * between their managed and Java forms and releases any temporary local references. Calls from
 * managed code go through the public members. The static n_ methods and their Get…Handler
 * delegates carry calls the other way, from Java into managed overrides of the virtual methods.
 * The cached IDs and delegates are static, so every instance shares them.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Idl.License {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']"
	[global::Android.Runtime.Register ("com/baidu/idl/license/AndroidLicenser", DoNotGenerateAcw=true)]
	public class AndroidLicenser : global::Java.Lang.Object {

		/// <summary>
		/// Cached JNI field ID for the Java boolean field is_remote_authorize. IntPtr.Zero means it
		/// has not been looked up yet. The getter and the setter share this value, so whichever of
		/// them runs first fills it.
		/// </summary>
		static IntPtr is_remote_authorize_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/field[@name='is_remote_authorize']"
		[Register ("is_remote_authorize")]
		public bool IsRemoteAuthorize {
			// Looks the field up by name with the JNI type descriptor "Z", which is boolean, and
			// then reads it from the Java object that this wrapper's Handle refers to.
			get {
				if (is_remote_authorize_jfieldId == IntPtr.Zero)
					is_remote_authorize_jfieldId = JNIEnv.GetFieldID (class_ref, "is_remote_authorize", "Z");
				return JNIEnv.GetBooleanField (Handle, is_remote_authorize_jfieldId);
			}
			// Uses the same cached ID as the getter and writes the managed bool straight into the
			// Java field. No conversion or local reference is involved, because the value is a
			// primitive.
			set {
				if (is_remote_authorize_jfieldId == IntPtr.Zero)
					is_remote_authorize_jfieldId = JNIEnv.GetFieldID (class_ref, "is_remote_authorize", "Z");
				JNIEnv.SetField (Handle, is_remote_authorize_jfieldId, value);
			}
		}

		/// <summary>
		/// Holds the Java class reference once FindClass has resolved it. It is passed by ref so
		/// that the first lookup can store the result and later reads can reuse it.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every field and method ID lookup in the outer class starts from this class reference.
		/// The class is therefore resolved lazily, on the first member access rather than when the
		/// type loads.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/baidu/idl/license/AndroidLicenser", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class used for nonvirtual calls. When a managed subclass wraps the object,
		/// instance methods call the implementation of this class directly instead of dispatching
		/// virtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every instance method compares GetType() with this type. If they are equal, the object
		/// is exactly AndroidLicenser and a normal virtual JNI call is made. Any other result means
		/// a managed subclass, which gets the nonvirtual path.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AndroidLicenser); }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating a Java object. The transfer
		/// argument says whether this wrapper takes over the reference it is given. The constructor
		/// is protected, so outside code gets instances from Instance or through a subclass.
		/// </summary>
		protected AndroidLicenser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the static Java method getInstance. It is filled on the first read of
		/// Instance.
		/// </summary>
		static IntPtr id_getInstance;
		/// <summary>
		/// Calls the static getInstance on every read and does not cache the result on the managed
		/// side. TransferLocalRef hands the returned local reference over to the wrapper, so the
		/// reference is not leaked.
		/// </summary>
		public static unsafe global::Com.Baidu.Idl.License.AndroidLicenser Instance {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='getInstance' and count(parameter)=0]"
			[Register ("getInstance", "()Lcom/baidu/idl/license/AndroidLicenser;", "GetGetInstanceHandler")]
			get {
				if (id_getInstance == IntPtr.Zero)
					id_getInstance = JNIEnv.GetStaticMethodID (class_ref, "getInstance", "()Lcom/baidu/idl/license/AndroidLicenser;");
				// The signature "()Lcom/baidu/idl/license/AndroidLicenser;" means no arguments and
				// a return value of this same class. GetObject then turns that Java reference into
				// a managed AndroidLicenser.
				return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getInstance), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Caches the delegate that Java uses to reach a managed override of Authenticate. It is
		/// created once and reused after that.
		/// </summary>
		static Delegate cb_authenticate_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Authenticate names this method as a string. That is how it is
		/// reached, which is why the unused-member warning is suppressed around it. It wraps
		/// n_Authenticate… in a delegate through JNINativeWrapper.CreateDelegate and stores it so
		/// that later bindings reuse the same delegate.
		/// </summary>
		static Delegate GetAuthenticate_Landroid_content_Context_Handler ()
		{
			if (cb_authenticate_Landroid_content_Context_ == null)
				cb_authenticate_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_Authenticate_Landroid_content_Context_);
			return cb_authenticate_Landroid_content_Context_;
		}

		/// <summary>
		/// Entry point when Java calls authenticate on an object backed by a managed subclass. It
		/// wraps the Java this and Context with DoNotTransfer, because the Java caller still owns
		/// those references. It then calls the virtual Authenticate, so the subclass override runs.
		/// </summary>
		static int n_Authenticate_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.Authenticate (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the instance method authenticate. Its signature
		/// "(Landroid/content/Context;)I" takes a Context and returns an int.
		/// </summary>
		static IntPtr id_authenticate_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='authenticate' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("authenticate", "(Landroid/content/Context;)I", "GetAuthenticate_Landroid_content_Context_Handler")]
		public unsafe virtual int Authenticate (global::Android.Content.Context p0)
		{
			// The lookup uses the outer class_ref. A lookup with a mismatched name or signature
			// string would fail, so both must match the Java declaration exactly.
			if (id_authenticate_Landroid_content_Context_ == IntPtr.Zero)
				id_authenticate_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "authenticate", "(Landroid/content/Context;)I");
			// One JValue per Java parameter, in the order given by the signature. The buffer lives
			// on the stack and only for the duration of the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			int __ret;
			// The managed type is exactly AndroidLicenser, so a virtual call is made, which Java
			// dispatches normally. In the other branch the object is a managed subclass. A virtual
			// call there would route back through n_Authenticate into the override, and if the
			// override called base, it would recurse. The nonvirtual call prevents that.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallIntMethod  (Handle, id_authenticate_Landroid_content_Context_, __args);
			else
				__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "authenticate", "(Landroid/content/Context;)I"), __args);
			// Returns the Java int unchanged. The code gives that value no meaning here.
			return __ret;
		}

		/// <summary>
		/// Cached delegate that lets Java call a managed override of Get_decrypted_license.
		/// </summary>
		static Delegate cb_get_decrypted_license;
#pragma warning disable 0169
		/// <summary>
		/// Named as a string in the Register attribute of Get_decrypted_license. It is created once
		/// and then reused.
		/// </summary>
		static Delegate GetGet_decrypted_licenseHandler ()
		{
			if (cb_get_decrypted_license == null)
				cb_get_decrypted_license = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get_decrypted_license);
			return cb_get_decrypted_license;
		}

		/// <summary>
		/// Runs the managed Get_decrypted_license for a Java caller. NewString turns the managed
		/// result into a new Java string, and that reference is what Java receives.
		/// </summary>
		static IntPtr n_Get_decrypted_license (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_decrypted_license ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_decrypted_license. The signature "()Ljava/lang/String;" takes no
		/// arguments and returns a String.
		/// </summary>
		static IntPtr id_get_decrypted_license;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_decrypted_license' and count(parameter)=0]"
		[Register ("get_decrypted_license", "()Ljava/lang/String;", "GetGet_decrypted_licenseHandler")]
		public virtual unsafe string Get_decrypted_license ()
		{
			// Filled on first use from class_ref. Later calls skip the lookup.
			if (id_get_decrypted_license == IntPtr.Zero)
				id_get_decrypted_license = JNIEnv.GetMethodID (class_ref, "get_decrypted_license", "()Ljava/lang/String;");
			// Same virtual-or-nonvirtual choice as Authenticate. GetString with TransferLocalRef
			// converts the returned Java string to a managed string and releases the local
			// reference in one step.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_decrypted_license), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_decrypted_license", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached ID for the static method get_device_id. The handler string in its Register
		/// attribute is empty, so there is no callback path for this method. Because it is static,
		/// it cannot be overridden from managed code.
		/// </summary>
		static IntPtr id_get_device_id_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_device_id' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("get_device_id", "(Landroid/content/Context;)Ljava/lang/String;", "")]
		public static unsafe string Get_device_id (global::Android.Content.Context p0)
		{
			// The static lookup uses GetStaticMethodID. That must match the Java method being
			// static, or the lookup fails.
			if (id_get_device_id_Landroid_content_Context_ == IntPtr.Zero)
				id_get_device_id_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "get_device_id", "(Landroid/content/Context;)Ljava/lang/String;");
			// A single argument, the Context, is wrapped directly in a JValue. The caller keeps
			// its own reference, so nothing needs to be deleted afterwards.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Called on the class rather than on an instance, so Handle is not used and no object
			// is needed. The returned local string reference is converted and released by
			// GetString.
			return JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_get_device_id_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_env_device_id.
		/// </summary>
		static Delegate cb_get_env_device_id_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute of Get_env_device_id. It is built once
		/// and reused.
		/// </summary>
		static Delegate GetGet_env_device_id_Landroid_content_Context_Handler ()
		{
			if (cb_get_env_device_id_Landroid_content_Context_ == null)
				cb_get_env_device_id_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Get_env_device_id_Landroid_content_Context_);
			return cb_get_env_device_id_Landroid_content_Context_;
		}

		/// <summary>
		/// Wraps the Java this and Context without taking ownership, calls the managed method, and
		/// returns its string as a new Java string.
		/// </summary>
		static IntPtr n_Get_env_device_id_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_env_device_id (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_env_device_id, which takes a Context and returns a String.
		/// </summary>
		static IntPtr id_get_env_device_id_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_env_device_id' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("get_env_device_id", "(Landroid/content/Context;)Ljava/lang/String;", "GetGet_env_device_id_Landroid_content_Context_Handler")]
		public virtual unsafe string Get_env_device_id (global::Android.Content.Context p0)
		{
			// Looks the ID up from class_ref on first use only.
			if (id_get_env_device_id_Landroid_content_Context_ == IntPtr.Zero)
				id_get_env_device_id_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "get_env_device_id", "(Landroid/content/Context;)Ljava/lang/String;");
			// The Context is the only argument and sits in slot 0.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Virtual call for an exact AndroidLicenser, nonvirtual for a managed subclass. Both
			// paths convert and release the returned local string reference.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_env_device_id_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_env_device_id", "(Landroid/content/Context;)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_env_package_name.
		/// </summary>
		static Delegate cb_get_env_package_name_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Get_env_package_name. It is built once and reused.
		/// </summary>
		static Delegate GetGet_env_package_name_Landroid_content_Context_Handler ()
		{
			if (cb_get_env_package_name_Landroid_content_Context_ == null)
				cb_get_env_package_name_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Get_env_package_name_Landroid_content_Context_);
			return cb_get_env_package_name_Landroid_content_Context_;
		}

		/// <summary>
		/// Callback shape shared with the other Context-to-String methods: wrap the arguments
		/// without ownership, call the virtual method, and return a new Java string.
		/// </summary>
		static IntPtr n_Get_env_package_name_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_env_package_name (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_env_package_name, which takes a Context and returns a String.
		/// </summary>
		static IntPtr id_get_env_package_name_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_env_package_name' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("get_env_package_name", "(Landroid/content/Context;)Ljava/lang/String;", "GetGet_env_package_name_Landroid_content_Context_Handler")]
		public virtual unsafe string Get_env_package_name (global::Android.Content.Context p0)
		{
			// The ID is resolved once from class_ref and reused on the virtual path.
			if (id_get_env_package_name_Landroid_content_Context_ == IntPtr.Zero)
				id_get_env_package_name_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "get_env_package_name", "(Landroid/content/Context;)Ljava/lang/String;");
			// The Context goes into slot 0 of a one-slot argument buffer.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The GetType check picks between virtual and nonvirtual dispatch so that a managed
			// override does not loop back into itself.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_env_package_name_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_env_package_name", "(Landroid/content/Context;)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_env_signature_md5.
		/// </summary>
		static Delegate cb_get_env_signature_md5_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Get_env_signature_md5. It is created on the first
		/// request and returned afterwards.
		/// </summary>
		static Delegate GetGet_env_signature_md5_Landroid_content_Context_Handler ()
		{
			if (cb_get_env_signature_md5_Landroid_content_Context_ == null)
				cb_get_env_signature_md5_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Get_env_signature_md5_Landroid_content_Context_);
			return cb_get_env_signature_md5_Landroid_content_Context_;
		}

		/// <summary>
		/// Converts the managed string result into a new Java string for the Java caller. The
		/// incoming references stay owned by that caller.
		/// </summary>
		static IntPtr n_Get_env_signature_md5_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_env_signature_md5 (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_env_signature_md5, which takes a Context and returns a String.
		/// </summary>
		static IntPtr id_get_env_signature_md5_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_env_signature_md5' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("get_env_signature_md5", "(Landroid/content/Context;)Ljava/lang/String;", "GetGet_env_signature_md5_Landroid_content_Context_Handler")]
		public virtual unsafe string Get_env_signature_md5 (global::Android.Content.Context p0)
		{
			// Resolved from class_ref the first time it is needed.
			if (id_get_env_signature_md5_Landroid_content_Context_ == IntPtr.Zero)
				id_get_env_signature_md5_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "get_env_signature_md5", "(Landroid/content/Context;)Ljava/lang/String;");
			// A single argument: the Context in slot 0.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The same dispatch rule as the other instance methods. The nonvirtual path looks its
			// ID up each call from ThresholdClass.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_env_signature_md5_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_env_signature_md5", "(Landroid/content/Context;)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_expire_time.
		/// </summary>
		static Delegate cb_get_expire_time;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Get_expire_time. It wraps the long-returning
		/// callback.
		/// </summary>
		static Delegate GetGet_expire_timeHandler ()
		{
			if (cb_get_expire_time == null)
				cb_get_expire_time = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_Get_expire_time);
			return cb_get_expire_time;
		}

		/// <summary>
		/// The result is a primitive long, so it is returned as is. No Java string or reference is
		/// created, unlike the string-returning callbacks.
		/// </summary>
		static long n_Get_expire_time (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Get_expire_time ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_expire_time. Its signature "()J" takes nothing and returns a Java
		/// long, which maps to a C# long.
		/// </summary>
		static IntPtr id_get_expire_time;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_expire_time' and count(parameter)=0]"
		[Register ("get_expire_time", "()J", "GetGet_expire_timeHandler")]
		public virtual unsafe long Get_expire_time ()
		{
			// Looked up once from class_ref.
			if (id_get_expire_time == IntPtr.Zero)
				id_get_expire_time = JNIEnv.GetMethodID (class_ref, "get_expire_time", "()J");
			// CallLongMethod returns the value directly, so there is no local reference to convert
			// or release. The nonvirtual branch covers managed subclasses.
			if (GetType () == ThresholdType)
				return JNIEnv.CallLongMethod  (Handle, id_get_expire_time);
			else
				return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_expire_time", "()J"));
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_license_algorithm.
		/// </summary>
		static Delegate cb_get_license_algorithm;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Get_license_algorithm. It is built once and reused.
		/// </summary>
		static Delegate GetGet_license_algorithmHandler ()
		{
			if (cb_get_license_algorithm == null)
				cb_get_license_algorithm = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get_license_algorithm);
			return cb_get_license_algorithm;
		}

		/// <summary>
		/// Runs the managed method and returns its result to Java as a new Java string.
		/// </summary>
		static IntPtr n_Get_license_algorithm (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_license_algorithm ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_license_algorithm, which takes no arguments and returns a String.
		/// </summary>
		static IntPtr id_get_license_algorithm;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_license_algorithm' and count(parameter)=0]"
		[Register ("get_license_algorithm", "()Ljava/lang/String;", "GetGet_license_algorithmHandler")]
		public virtual unsafe string Get_license_algorithm ()
		{
			// Resolved on first use from class_ref.
			if (id_get_license_algorithm == IntPtr.Zero)
				id_get_license_algorithm = JNIEnv.GetMethodID (class_ref, "get_license_algorithm", "()Ljava/lang/String;");
			// Virtual or nonvirtual call depending on the managed type. GetString converts and
			// releases the returned reference.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_license_algorithm), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_license_algorithm", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_license_api_key.
		/// </summary>
		static Delegate cb_get_license_api_key;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute of Get_license_api_key.
		/// </summary>
		static Delegate GetGet_license_api_keyHandler ()
		{
			if (cb_get_license_api_key == null)
				cb_get_license_api_key = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get_license_api_key);
			return cb_get_license_api_key;
		}

		/// <summary>
		/// Wraps the Java this without taking ownership and hands the managed string back to Java
		/// as a new Java string.
		/// </summary>
		static IntPtr n_Get_license_api_key (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_license_api_key ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_license_api_key, with signature "()Ljava/lang/String;".
		/// </summary>
		static IntPtr id_get_license_api_key;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_license_api_key' and count(parameter)=0]"
		[Register ("get_license_api_key", "()Ljava/lang/String;", "GetGet_license_api_keyHandler")]
		public virtual unsafe string Get_license_api_key ()
		{
			// Filled on the first call only.
			if (id_get_license_api_key == IntPtr.Zero)
				id_get_license_api_key = JNIEnv.GetMethodID (class_ref, "get_license_api_key", "()Ljava/lang/String;");
			// The usual dispatch choice. Both branches release the returned local reference
			// through TransferLocalRef.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_license_api_key), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_license_api_key", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_license_device_id.
		/// </summary>
		static Delegate cb_get_license_device_id;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Get_license_device_id. It is created once and reused.
		/// </summary>
		static Delegate GetGet_license_device_idHandler ()
		{
			if (cb_get_license_device_id == null)
				cb_get_license_device_id = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get_license_device_id);
			return cb_get_license_device_id;
		}

		/// <summary>
		/// Returns the managed string result to Java as a new Java string.
		/// </summary>
		static IntPtr n_Get_license_device_id (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_license_device_id ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_license_device_id, which takes no arguments and returns a String. It
		/// is separate from the Context-taking device-id methods above, which have their own names
		/// and IDs.
		/// </summary>
		static IntPtr id_get_license_device_id;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_license_device_id' and count(parameter)=0]"
		[Register ("get_license_device_id", "()Ljava/lang/String;", "GetGet_license_device_idHandler")]
		public virtual unsafe string Get_license_device_id ()
		{
			// Resolved from class_ref on first use.
			if (id_get_license_device_id == IntPtr.Zero)
				id_get_license_device_id = JNIEnv.GetMethodID (class_ref, "get_license_device_id", "()Ljava/lang/String;");
			// The GetType check decides between virtual and nonvirtual dispatch, as in the other
			// methods.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_license_device_id), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_license_device_id", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_license_info.
		/// </summary>
		static Delegate cb_get_license_info_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Get_license_info. It is built once.
		/// </summary>
		static Delegate GetGet_license_info_Ljava_lang_String_Handler ()
		{
			if (cb_get_license_info_Ljava_lang_String_ == null)
				cb_get_license_info_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Get_license_info_Ljava_lang_String_);
			return cb_get_license_info_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for the one String-in, String-out method. The argument arrives as a Java string
		/// reference that must be converted before the managed method can use it.
		/// </summary>
		static IntPtr n_Get_license_info_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer only reads the Java string into a managed one. The reference still
			// belongs to the Java caller and must not be released here.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_license_info (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_license_info, with signature "(Ljava/lang/String;)Ljava/lang/String;".
		/// </summary>
		static IntPtr id_get_license_info_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_license_info' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("get_license_info", "(Ljava/lang/String;)Ljava/lang/String;", "GetGet_license_info_Ljava_lang_String_Handler")]
		public virtual unsafe string Get_license_info (string p0)
		{
			// Looked up once from class_ref.
			if (id_get_license_info_Ljava_lang_String_ == IntPtr.Zero)
				id_get_license_info_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "get_license_info", "(Ljava/lang/String;)Ljava/lang/String;");
			// Creates a new Java local reference holding a copy of p0. This method owns that
			// reference and releases it in the finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			// The try starts after the argument string exists, so the cleanup in finally always
			// has a reference to release.
			try {
				// Exact-type objects use a virtual call. Subclass-backed objects use the
				// nonvirtual call so that an override is not re-entered.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_license_info_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_license_info", "(Ljava/lang/String;)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs whether the call returns or throws. Without it, each call would leave one
				// more Java string reference held until the thread's JNI frame ends.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_license_package_name.
		/// </summary>
		static Delegate cb_get_license_package_name;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Get_license_package_name. It is built once and
		/// reused.
		/// </summary>
		static Delegate GetGet_license_package_nameHandler ()
		{
			if (cb_get_license_package_name == null)
				cb_get_license_package_name = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get_license_package_name);
			return cb_get_license_package_name;
		}

		/// <summary>
		/// Returns the managed result to Java as a new Java string.
		/// </summary>
		static IntPtr n_Get_license_package_name (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_license_package_name ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_license_package_name, which takes no arguments and returns a String.
		/// </summary>
		static IntPtr id_get_license_package_name;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_license_package_name' and count(parameter)=0]"
		[Register ("get_license_package_name", "()Ljava/lang/String;", "GetGet_license_package_nameHandler")]
		public virtual unsafe string Get_license_package_name ()
		{
			// Filled from class_ref the first time through.
			if (id_get_license_package_name == IntPtr.Zero)
				id_get_license_package_name = JNIEnv.GetMethodID (class_ref, "get_license_package_name", "()Ljava/lang/String;");
			// The usual dispatch choice. The returned local reference is converted and released by
			// GetString.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_license_package_name), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_license_package_name", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Get_license_signature_md5.
		/// </summary>
		static Delegate cb_get_license_signature_md5;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Get_license_signature_md5.
		/// </summary>
		static Delegate GetGet_license_signature_md5Handler ()
		{
			if (cb_get_license_signature_md5 == null)
				cb_get_license_signature_md5 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get_license_signature_md5);
			return cb_get_license_signature_md5;
		}

		/// <summary>
		/// Hands the managed string back to Java as a new Java string.
		/// </summary>
		static IntPtr n_Get_license_signature_md5 (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Get_license_signature_md5 ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for get_license_signature_md5, which takes no arguments and returns a String.
		/// </summary>
		static IntPtr id_get_license_signature_md5;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='get_license_signature_md5' and count(parameter)=0]"
		[Register ("get_license_signature_md5", "()Ljava/lang/String;", "GetGet_license_signature_md5Handler")]
		public virtual unsafe string Get_license_signature_md5 ()
		{
			// Looked up once from class_ref.
			if (id_get_license_signature_md5 == IntPtr.Zero)
				id_get_license_signature_md5 = JNIEnv.GetMethodID (class_ref, "get_license_signature_md5", "()Ljava/lang/String;");
			// Virtual call for an exact AndroidLicenser, nonvirtual call for a managed subclass.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_get_license_signature_md5), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "get_license_signature_md5", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for the three-argument init overload. The four-argument overload has its
		/// own delegate, because each overload binds separately.
		/// </summary>
		static Delegate cb_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of the three-argument Init. It is created once.
		/// </summary>
		static Delegate GetInit_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, int>) n_Init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_);
			return cb_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for init(Context, String, String). The Context is wrapped and both
		/// strings are converted without taking ownership, then the matching managed overload is
		/// called.
		/// </summary>
		static int n_Init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Both string conversions read Java references that the caller still owns, so nothing
			// is released in this method.
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.Init (p0, p1, p2);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='init' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("init", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)I", "GetInit_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe int Init (global::Android.Content.Context p0, string p1, string p2)
		{
			// Resolved from class_ref on first use.
			if (id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "init", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)I");
			// Both strings are turned into Java local references before the try. This method owns
			// them and must release both.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			// For example, Init(ctx, "a", "b") fills slot 0 with ctx, slot 1 with the Java string
			// "a" and slot 2 with "b". That order matches the Context, String, String in the
			// signature.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (native_p2);
			try {
				int __ret;
				// The usual dispatch rule: virtual for an exact AndroidLicenser, nonvirtual for a
				// managed subclass.
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod  (Handle, id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_, __args);
				else
					__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)I"), __args);
				// The int result is returned unchanged. Its meaning is left to the Java side.
				return __ret;
			} finally {
				// Both argument strings are released whether or not the call throws.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		/// <summary>
		/// Cached delegate for the four-argument init overload, kept apart from the three-argument
		/// one.
		/// </summary>
		static Delegate cb_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of the four-argument Init.
		/// </summary>
		static Delegate GetInit_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_IHandler ()
		{
			if (cb_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I == null)
				cb_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, int, int>) n_Init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I);
			return cb_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I;
		}

		/// <summary>
		/// Same as the three-argument callback, except the trailing int p3 arrives as a plain value
		/// and is passed on without conversion.
		/// </summary>
		static int n_Init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, int p3)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.Init (p0, p1, p2, p3);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for init with signature
		/// "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;I)I".
		/// </summary>
		static IntPtr id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='init' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='int']]"
		[Register ("init", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;I)I", "GetInit_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_IHandler")]
		public virtual unsafe int Init (global::Android.Content.Context p0, string p1, string p2, int p3)
		{
			// Looked up once from class_ref.
			if (id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I == IntPtr.Zero)
				id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I = JNIEnv.GetMethodID (class_ref, "init", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;I)I");
			// Two Java strings are created here and released in finally.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			// Four slots. For example, Init(ctx, "a", "b", 3) puts ctx, "a", "b" and 3 in slots 0
			// to 3, matching the signature order.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (native_p2);
			// The int needs no Java object, so it is the only argument that is never released.
			__args [3] = new JValue (p3);
			try {
				int __ret;
				// Dispatch is chosen by the managed type, as in the other instance methods.
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod  (Handle, id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_I, __args);
				else
					__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;I)I"), __args);
				return __ret;
			} finally {
				// Both strings are released on every exit path, including an exception from the
				// Java call.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls into a managed override of Put_local_license.
		/// </summary>
		static Delegate cb_put_local_license_Landroid_content_Context_arrayLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Put_local_license. It is built once and reused.
		/// </summary>
		static Delegate GetPut_local_license_Landroid_content_Context_arrayLjava_lang_String_Handler ()
		{
			if (cb_put_local_license_Landroid_content_Context_arrayLjava_lang_String_ == null)
				cb_put_local_license_Landroid_content_Context_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int>) n_Put_local_license_Landroid_content_Context_arrayLjava_lang_String_);
			return cb_put_local_license_Landroid_content_Context_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Callback for the Context plus String[] method. The array is copied in, and afterwards
		/// any changes are copied back out.
		/// </summary>
		static int n_Put_local_license_Landroid_content_Context_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Baidu.Idl.License.AndroidLicenser __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Builds a managed string array from the Java array without taking ownership of the
			// Java reference.
			string[] p1 = (string[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (string));
			int __ret = __this.Put_local_license (p0, p1);
			// Copies the managed elements back into the Java array after the override runs, so
			// element changes made in managed code reach the Java caller. The copy is skipped when
			// the conversion produced null.
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for put_local_license, with signature
		/// "(Landroid/content/Context;[Ljava/lang/String;)I".
		/// </summary>
		static IntPtr id_put_local_license_Landroid_content_Context_arrayLjava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser']/method[@name='put_local_license' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]']]"
		[Register ("put_local_license", "(Landroid/content/Context;[Ljava/lang/String;)I", "GetPut_local_license_Landroid_content_Context_arrayLjava_lang_String_Handler")]
		public virtual unsafe int Put_local_license (global::Android.Content.Context p0, string[] p1)
		{
			// Resolved from class_ref on first use.
			if (id_put_local_license_Landroid_content_Context_arrayLjava_lang_String_ == IntPtr.Zero)
				id_put_local_license_Landroid_content_Context_arrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "put_local_license", "(Landroid/content/Context;[Ljava/lang/String;)I");
			// Creates a Java array holding copies of the elements of p1. Java works on that copy,
			// not on the managed array itself.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			// The Java array reference is released in finally, after its contents have been copied
			// back.
			try {
				int __ret;
				// Virtual call for an exact AndroidLicenser, nonvirtual call for a managed
				// subclass.
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod  (Handle, id_put_local_license_Landroid_content_Context_arrayLjava_lang_String_, __args);
				else
					__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "put_local_license", "(Landroid/content/Context;[Ljava/lang/String;)I"), __args);
				return __ret;
			} finally {
				// The copy-back and release happen only when p1 is not null.
				if (p1 != null) {
					// Copies the Java array back into p1, so changes made on the Java side show up
					// in the caller's array. For example, if p1 is {"x", "y"} and Java sets
					// element 1 to "z", p1 is {"x", "z"} after the call returns.
					JNIEnv.CopyArray (native_p1, p1);
					// Released after the copy-back, because the copy still needs the reference.
					JNIEnv.DeleteLocalRef (native_p1);
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']"
		[global::Android.Runtime.Register ("com/baidu/idl/license/AndroidLicenser$ErrorCode", DoNotGenerateAcw=true)]
		public sealed class ErrorCode : global::Java.Lang.Enum {

			/// <summary>
			/// Cached static field ID for the enum constant LICENSE_DECRYPT_ERROR. The nested
			/// class_ref resolves it in the ErrorCode class, not in the outer class.
			/// </summary>
			static IntPtr LICENSE_DECRYPT_ERROR_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/field[@name='LICENSE_DECRYPT_ERROR']"
			[Register ("LICENSE_DECRYPT_ERROR")]
			public static global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode LicenseDecryptError {
				// Reads the static field on every access. TransferLocalRef hands the returned
				// local reference to the wrapper.
				get {
					if (LICENSE_DECRYPT_ERROR_jfieldId == IntPtr.Zero)
						LICENSE_DECRYPT_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LICENSE_DECRYPT_ERROR", "Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.GetStaticObjectField (class_ref, LICENSE_DECRYPT_ERROR_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached static field ID for LICENSE_EXPIRED.
			/// </summary>
			static IntPtr LICENSE_EXPIRED_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/field[@name='LICENSE_EXPIRED']"
			[Register ("LICENSE_EXPIRED")]
			public static global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode LicenseExpired {
				// Resolves the field once by name and enum type descriptor, then reads it on each
				// access.
				get {
					if (LICENSE_EXPIRED_jfieldId == IntPtr.Zero)
						LICENSE_EXPIRED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LICENSE_EXPIRED", "Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.GetStaticObjectField (class_ref, LICENSE_EXPIRED_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached static field ID for LICENSE_INFO_CHECK_ERROR.
			/// </summary>
			static IntPtr LICENSE_INFO_CHECK_ERROR_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/field[@name='LICENSE_INFO_CHECK_ERROR']"
			[Register ("LICENSE_INFO_CHECK_ERROR")]
			public static global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode LicenseInfoCheckError {
				// Looked up by name in the ErrorCode class and read fresh on every get.
				get {
					if (LICENSE_INFO_CHECK_ERROR_jfieldId == IntPtr.Zero)
						LICENSE_INFO_CHECK_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LICENSE_INFO_CHECK_ERROR", "Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.GetStaticObjectField (class_ref, LICENSE_INFO_CHECK_ERROR_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached static field ID for LICENSE_INFO_FORMAT_ERROR.
			/// </summary>
			static IntPtr LICENSE_INFO_FORMAT_ERROR_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/field[@name='LICENSE_INFO_FORMAT_ERROR']"
			[Register ("LICENSE_INFO_FORMAT_ERROR")]
			public static global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode LicenseInfoFormatError {
				// Same pattern as the other constants: look the ID up once, read the field on
				// every access.
				get {
					if (LICENSE_INFO_FORMAT_ERROR_jfieldId == IntPtr.Zero)
						LICENSE_INFO_FORMAT_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LICENSE_INFO_FORMAT_ERROR", "Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.GetStaticObjectField (class_ref, LICENSE_INFO_FORMAT_ERROR_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached static field ID for LICENSE_INIT_ERROR.
			/// </summary>
			static IntPtr LICENSE_INIT_ERROR_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/field[@name='LICENSE_INIT_ERROR']"
			[Register ("LICENSE_INIT_ERROR")]
			public static global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode LicenseInitError {
				// Reads the enum constant from the ErrorCode class each time the property is read.
				get {
					if (LICENSE_INIT_ERROR_jfieldId == IntPtr.Zero)
						LICENSE_INIT_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LICENSE_INIT_ERROR", "Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.GetStaticObjectField (class_ref, LICENSE_INIT_ERROR_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached static field ID for LICENSE_LOCAL_FILE_ERROR.
			/// </summary>
			static IntPtr LICENSE_LOCAL_FILE_ERROR_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/field[@name='LICENSE_LOCAL_FILE_ERROR']"
			[Register ("LICENSE_LOCAL_FILE_ERROR")]
			public static global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode LicenseLocalFileError {
				// The type descriptor passed with the name must name the ErrorCode enum, or the
				// lookup fails.
				get {
					if (LICENSE_LOCAL_FILE_ERROR_jfieldId == IntPtr.Zero)
						LICENSE_LOCAL_FILE_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LICENSE_LOCAL_FILE_ERROR", "Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.GetStaticObjectField (class_ref, LICENSE_LOCAL_FILE_ERROR_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached static field ID for LICENSE_MISS_REQUIRED_INFO.
			/// </summary>
			static IntPtr LICENSE_MISS_REQUIRED_INFO_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/field[@name='LICENSE_MISS_REQUIRED_INFO']"
			[Register ("LICENSE_MISS_REQUIRED_INFO")]
			public static global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode LicenseMissRequiredInfo {
				// Resolved on first access, then reused.
				get {
					if (LICENSE_MISS_REQUIRED_INFO_jfieldId == IntPtr.Zero)
						LICENSE_MISS_REQUIRED_INFO_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LICENSE_MISS_REQUIRED_INFO", "Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.GetStaticObjectField (class_ref, LICENSE_MISS_REQUIRED_INFO_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached static field ID for LICENSE_REMOTE_DATA_ERROR.
			/// </summary>
			static IntPtr LICENSE_REMOTE_DATA_ERROR_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/field[@name='LICENSE_REMOTE_DATA_ERROR']"
			[Register ("LICENSE_REMOTE_DATA_ERROR")]
			public static global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode LicenseRemoteDataError {
				// Reads the constant each time and wraps the returned reference as an ErrorCode.
				get {
					if (LICENSE_REMOTE_DATA_ERROR_jfieldId == IntPtr.Zero)
						LICENSE_REMOTE_DATA_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LICENSE_REMOTE_DATA_ERROR", "Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.GetStaticObjectField (class_ref, LICENSE_REMOTE_DATA_ERROR_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached static field ID for SUCCESS.
			/// </summary>
			static IntPtr SUCCESS_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/field[@name='SUCCESS']"
			[Register ("SUCCESS")]
			public static global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode Success {
				// Same lookup-then-read pattern as the other constants.
				get {
					if (SUCCESS_jfieldId == IntPtr.Zero)
						SUCCESS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SUCCESS", "Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.GetStaticObjectField (class_ref, SUCCESS_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// The nested class's own class handle. It is separate from the outer one, so the two
			/// classes are resolved and cached independently.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Hides the outer class_ref within ErrorCode, so every lookup in this nested class
			/// targets the ErrorCode class.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/baidu/idl/license/AndroidLicenser$ErrorCode", ref java_class_handle);
				}
			}

			/// <summary>
			/// Points the wrapper's class at the ErrorCode class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Reports ErrorCode as the wrapper's managed type. ErrorCode is sealed, so no managed
			/// subclass can differ from it.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (ErrorCode); }
			}

			/// <summary>
			/// Wraps an existing Java enum value. The constructor is internal, so instances come
			/// from the constants, ValueOf or Values.
			/// </summary>
			internal ErrorCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached ID for the static valueOf method, which maps a constant's name to the enum
			/// value.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;

			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;", "")]
			public static unsafe global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode ValueOf (string p0)
			{
				// Resolved from the nested class_ref on first use.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
				// The name is converted to a Java string owned by this method and released in
				// finally.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				try {
					// Java's Enum.valueOf rejects a name that matches no constant by throwing. A
					// matching name returns that constant, wrapped with ownership of the returned
					// reference.
					return global::Java.Lang.Object.GetObject<global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					// Releases the Java name string whether or not the lookup threw.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Cached ID for the static values method, which returns all of the enum's constants.
			/// </summary>
			static IntPtr id_values;

			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.license']/class[@name='AndroidLicenser.ErrorCode']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;", "")]
			public static unsafe global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode[] Values ()
			{
				// Looked up once from the nested class_ref.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/baidu/idl/license/AndroidLicenser$ErrorCode;");
				// Java's values returns a new array on each call. GetArray converts it into a
				// managed ErrorCode array and releases the returned local reference.
				return (global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Baidu.Idl.License.AndroidLicenser.ErrorCode));
			}

		}
	}
}
