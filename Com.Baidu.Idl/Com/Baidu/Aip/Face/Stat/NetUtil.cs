/*
 * Managed wrappers that let .NET code call a Java networking helper and its nested abstract
 * request class through JNI. The static calls on NetUtil look up their Java method IDs on first
 * use, cache them in static fields and pass their one argument through a stack-allocated JValue.
 * RequestAdapter works in both directions. Its virtual getters call the Java implementation, and
 * the static n_ callbacks, bound through the Register connector names, let Java reach overrides in
 * managed subclasses. RequestAdapterInvoker wraps Java-created adapter instances and implements
 * the abstract members by calling back into Java.
 */
using System;
using Android.Runtime;

namespace Com.Baidu.Aip.Face.Stat {
	/// <summary>
	///  from public final class com.baidu.aip.face.stat.NetUtil
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil']"
	[Register ("com/baidu/aip/face/stat/NetUtil", DoNotGenerateAcw=true)]
	public class NetUtil : global::Java.Lang.Object {

		/// <summary>
		/// Holds the class reference that JNIEnv.FindClass fills on first use. Every static call
		/// below resolves its method IDs against it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/baidu/aip/face/stat/NetUtil", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class and managed type this wrapper maps to.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (NetUtil); }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java reference. transfer says whether the
		/// wrapper takes over that JNI reference.
		/// </summary>
		protected NetUtil (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Zero means the static method ID has not been looked up yet. After the first lookup the
		/// value is reused by every call.
		/// </summary>
		static IntPtr id_isConnected_Landroid_content_Context_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil']/method[@name='isConnected' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("isConnected", "(Landroid/content/Context;)Z", "")]
		public static unsafe bool IsConnected (global::Android.Content.Context? p0)
		{
			// The signature "(Landroid/content/Context;)Z" selects the overload that takes one
			// Context and returns a Java boolean.
			if (id_isConnected_Landroid_content_Context_ == IntPtr.Zero)
				id_isConnected_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "isConnected", "(Landroid/content/Context;)Z");
			try {
				// One JValue slot for the single argument. It lives on the stack only for the
				// duration of this call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// The Java boolean comes back already converted to a managed bool.
				bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isConnected_Landroid_content_Context_, __args);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached ID for uploadData. The Java method is generic in T, but the managed parameter
		/// uses the non-generic RequestAdapter wrapper.
		/// </summary>
		static IntPtr id_uploadData_Lcom_baidu_aip_face_stat_NetUtil_RequestAdapter_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil']/method[@name='uploadData' and count(parameter)=1 and parameter[1][@type='com.baidu.aip.face.stat.NetUtil.RequestAdapter&lt;T&gt;']]"
		[Register ("uploadData", "(Lcom/baidu/aip/face/stat/NetUtil$RequestAdapter;)V", "")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
		public static unsafe void UploadData (global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter? p0)
		{
			// Looked up lazily, like id_isConnected, and kept for later calls.
			if (id_uploadData_Lcom_baidu_aip_face_stat_NetUtil_RequestAdapter_ == IntPtr.Zero)
				id_uploadData_Lcom_baidu_aip_face_stat_NetUtil_RequestAdapter_ = JNIEnv.GetStaticMethodID (class_ref, "uploadData", "(Lcom/baidu/aip/face/stat/NetUtil$RequestAdapter;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// If p0 is a managed subclass, any Java calls back into its getters or
				// parseResponse during this call arrive through the n_ callbacks of
				// RequestAdapter.
				JNIEnv.CallStaticVoidMethod  (class_ref, id_uploadData_Lcom_baidu_aip_face_stat_NetUtil_RequestAdapter_, __args);
			} finally {
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']"
		/// <summary>
		///  from public static abstract class com.baidu.aip.face.stat.NetUtil.RequestAdapter<T>
		/// </summary>
		[Register ("com/baidu/aip/face/stat/NetUtil$RequestAdapter", DoNotGenerateAcw=true)]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
		public abstract class RequestAdapter : global::Java.Lang.Object {
			/// <summary>
			/// From the field <c>NetUtil.RequestAdapter.RESPONSE_STATUS_ERROR_IO</c>.
			/// </summary>
			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/field[@name='RESPONSE_STATUS_ERROR_IO']"
			[Register ("RESPONSE_STATUS_ERROR_IO")]
			public const int ResponseStatusErrorIo = (int) 2;
			/// <summary>
			/// From the field <c>NetUtil.RequestAdapter.RESPONSE_STATUS_ERROR_PARSE_JSON</c>.
			/// </summary>
			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/field[@name='RESPONSE_STATUS_ERROR_PARSE_JSON']"
			[Register ("RESPONSE_STATUS_ERROR_PARSE_JSON")]
			public const int ResponseStatusErrorParseJson = (int) 3;
			/// <summary>
			/// From the field <c>NetUtil.RequestAdapter.RESPONSE_STATUS_ERROR_RESPONSE_CODE</c>.
			/// </summary>
			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/field[@name='RESPONSE_STATUS_ERROR_RESPONSE_CODE']"
			[Register ("RESPONSE_STATUS_ERROR_RESPONSE_CODE")]
			public const int ResponseStatusErrorResponseCode = (int) 4;
			/// <summary>
			/// From the field <c>NetUtil.RequestAdapter.RESPONSE_STATUS_ERROR_TIMEOUT</c>.
			/// </summary>
			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/field[@name='RESPONSE_STATUS_ERROR_TIMEOUT']"
			[Register ("RESPONSE_STATUS_ERROR_TIMEOUT")]
			public const int ResponseStatusErrorTimeout = (int) 1;
			/// <summary>
			/// From the field <c>NetUtil.RequestAdapter.RESPONSE_STATUS_ERROR_UNKNOWN</c>.
			/// </summary>
			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/field[@name='RESPONSE_STATUS_ERROR_UNKNOWN']"
			[Register ("RESPONSE_STATUS_ERROR_UNKNOWN")]
			public const int ResponseStatusErrorUnknown = (int) 5;
			/// <summary>
			/// From the field <c>NetUtil.RequestAdapter.RESPONSE_STATUS_NORMAL</c>.
			/// </summary>
			// Metadata.xml XPath field reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/field[@name='RESPONSE_STATUS_NORMAL']"
			[Register ("RESPONSE_STATUS_NORMAL")]
			public const int ResponseStatusNormal = (int) 0;
			// The nested Java class is named with '$' in JNI. It gets its own cached class
			// reference, separate from the one for NetUtil.
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/baidu/aip/face/stat/NetUtil$RequestAdapter", ref java_class_handle);
				}
			}

			// In the getters below, ThresholdClass is the class used for non-virtual calls to the
			// Java base implementation.
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			// The getters compare GetType() with this value to choose between virtual and
			// non-virtual dispatch.
			protected override global::System.Type ThresholdType {
				get { return typeof (RequestAdapter); }
			}

			// Wraps a Java object that already exists instead of creating a new one.
			protected RequestAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Cached ID of the no-argument Java constructor.
			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/constructor[@name='NetUtil.RequestAdapter' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public RequestAdapter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// When Java creates the object first and then activates its managed peer, Handle
				// is already set here. Returning early keeps a second Java object from being
				// created.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// For a managed subclass, the Java instance is created from the Java peer
					// class registered for that subclass. This lets Java dispatch to the
					// subclass's overrides.
					if (GetType () != typeof (RequestAdapter)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						// StartCreateInstance only allocates the Java object. FinishCreateInstance
						// runs the Java constructor after SetHandle has linked it to this managed
						// object.
						JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}

					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					// The constructor runs after the handle is set, so any callbacks made during
					// Java construction can find this managed peer.
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/method[@name='getConnectTimeout' and count(parameter)=0]"
			public virtual unsafe int ConnectTimeout {
				// The third argument names the static method that supplies the delegate Java uses
				// when a managed subclass overrides getConnectTimeout.
				[Register ("getConnectTimeout", "()I", "GetGetConnectTimeoutHandler")]
				get {
					try {
						if (id_getConnectTimeout == IntPtr.Zero)
							id_getConnectTimeout = JNIEnv.GetMethodID (class_ref, "getConnectTimeout", "()I");

						// If the runtime type is exactly ThresholdType, the call dispatches
						// virtually. A subclass calling base.ConnectTimeout takes the non-virtual
						// path instead, so Java runs RequestAdapter's own getConnectTimeout.
						// Dispatching virtually there would land in the override again. For
						// example, an override that returns base.ConnectTimeout + 1000 would loop
						// forever without the non-virtual call.
						if (GetType () == ThresholdType)
							return JNIEnv.CallIntMethod (Handle, id_getConnectTimeout);
						else
							return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConnectTimeout", "()I"));
					} finally {
					}
				}
			}

			// The method ID is shared by all instances and filled on first access.
			static IntPtr id_getConnectTimeout;

			// Holds the delegate built by GetGetConnectTimeoutHandler so it is created only once.
			static Delegate cb_getConnectTimeout;
#pragma warning disable 0169
			// Java calls this when getConnectTimeout is invoked on the Java peer of a managed
			// subclass.
			static unsafe int n_GetConnectTimeout (IntPtr jnienv, IntPtr native__this)
			{
				// DoNotTransfer leaves native__this owned by the Java caller. The lookup returns
				// the existing managed peer of that Java object.
				global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// Reading the virtual property runs the subclass override, if there is one.
				return __this.ConnectTimeout;
			}
#pragma warning restore 0169

			// Builds the native-callable delegate on first request and reuses it afterwards.
			static Delegate GetGetConnectTimeoutHandler ()
			{
				if (cb_getConnectTimeout == null)
					cb_getConnectTimeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetConnectTimeout);
				return cb_getConnectTimeout;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/method[@name='getReadTimeout' and count(parameter)=0]"
			public virtual unsafe int ReadTimeout {
				// Follows the same dispatch pattern as ConnectTimeout, using the getReadTimeout
				// method.
				[Register ("getReadTimeout", "()I", "GetGetReadTimeoutHandler")]
				get {
					try {
						if (id_getReadTimeout == IntPtr.Zero)
							id_getReadTimeout = JNIEnv.GetMethodID (class_ref, "getReadTimeout", "()I");

						// The exact binding type uses a virtual call. A subclass calling base uses
						// a non-virtual one, so it does not recurse into its own override.
						if (GetType () == ThresholdType)
							return JNIEnv.CallIntMethod (Handle, id_getReadTimeout);
						else
							return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getReadTimeout", "()I"));
					} finally {
					}
				}
			}

			static IntPtr id_getReadTimeout;

			static Delegate cb_getReadTimeout;
#pragma warning disable 0169
			// Callback Java uses for getReadTimeout on managed subclasses. It returns the managed
			// property's value as a Java int.
			static unsafe int n_GetReadTimeout (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.ReadTimeout;
			}
#pragma warning restore 0169

			static Delegate GetGetReadTimeoutHandler ()
			{
				if (cb_getReadTimeout == null)
					cb_getReadTimeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetReadTimeout);
				return cb_getReadTimeout;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/method[@name='getRequestMethod' and count(parameter)=0]"
			public virtual unsafe string? RequestMethod {
				// Returns a Java String, which is converted to a managed string.
				[Register ("getRequestMethod", "()Ljava/lang/String;", "GetGetRequestMethodHandler")]
				get {
					try {
						if (id_getRequestMethod == IntPtr.Zero)
							id_getRequestMethod = JNIEnv.GetMethodID (class_ref, "getRequestMethod", "()Ljava/lang/String;");

						// CallObjectMethod returns a local reference. GetString with
						// TransferLocalRef converts it to a managed string and releases that
						// reference.
						if (GetType () == ThresholdType)
							return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getRequestMethod), JniHandleOwnership.TransferLocalRef);
						else
							return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequestMethod", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
			}

			static IntPtr id_getRequestMethod;

			static Delegate cb_getRequestMethod;
#pragma warning disable 0169
			static unsafe IntPtr n_GetRequestMethod (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The managed string is turned into a new Java String reference and returned to
				// the Java caller.
				return JNIEnv.NewString (__this.RequestMethod);
			}
#pragma warning restore 0169

			static Delegate GetGetRequestMethodHandler ()
			{
				if (cb_getRequestMethod == null)
					cb_getRequestMethod = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequestMethod);
				return cb_getRequestMethod;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/method[@name='getRequestString' and count(parameter)=0]"
			public abstract unsafe string? RequestString {
				// There is no Java base implementation to call, so subclasses must supply this
				// getter. For Java-created objects, RequestAdapterInvoker supplies it.
				[Register ("getRequestString", "()Ljava/lang/String;", "GetGetRequestStringHandler")]
				get;
			}

			static Delegate cb_getRequestString;
#pragma warning disable 0169
			// Java calls this when getRequestString is invoked on the peer of a managed subclass.
			// It converts the override's result with NewString.
			static unsafe IntPtr n_GetRequestString (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.NewString (__this.RequestString);
			}
#pragma warning restore 0169

			static Delegate GetGetRequestStringHandler ()
			{
				if (cb_getRequestString == null)
					cb_getRequestString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequestString);
				return cb_getRequestString;
			}

			// Reads cb_getRetryCount, which is declared further down. The order of members in a C#
			// class does not affect this.
			static Delegate GetGetRetryCountHandler ()
			{
				if (cb_getRetryCount == null)
					cb_getRetryCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetRetryCount);
				return cb_getRetryCount;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/method[@name='getRetryCount' and count(parameter)=0]"
			public virtual unsafe int RetryCount {
				[Register ("getRetryCount", "()I", "GetGetRetryCountHandler")]
				get {
					try {
						if (id_getRetryCount == IntPtr.Zero)
							id_getRetryCount = JNIEnv.GetMethodID (class_ref, "getRetryCount", "()I");

						// Uses the same virtual versus non-virtual choice as ConnectTimeout, so
						// base calls from overrides reach the Java implementation.
						if (GetType () == ThresholdType)
							return JNIEnv.CallIntMethod (Handle, id_getRetryCount);
						else
							return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRetryCount", "()I"));
					} finally {
					}
				}
			}

			static IntPtr id_getRetryCount;

			static Delegate cb_getRetryCount;
#pragma warning disable 0169
			// Callback for getRetryCount on managed subclasses. It reads the managed property on
			// the resolved peer.
			static unsafe int n_GetRetryCount (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.RetryCount;
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/method[@name='getURL' and count(parameter)=0]"
			public abstract unsafe string? URL {
				// Abstract like RequestString, with the Java-backed override in
				// RequestAdapterInvoker.
				[Register ("getURL", "()Ljava/lang/String;", "GetGetURLHandler")]
				get;
			}

			static Delegate cb_getURL;
#pragma warning disable 0169
			// Returns the override's URL to Java as a new Java String reference.
			static unsafe IntPtr n_GetURL (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.NewString (__this.URL);
			}
#pragma warning restore 0169

			static Delegate GetGetURLHandler ()
			{
				if (cb_getURL == null)
					cb_getURL = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetURL);
				return cb_getURL;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.aip.face.stat']/class[@name='NetUtil.RequestAdapter']/method[@name='parseResponse' and count(parameter)=1 and parameter[1][@type='java.io.InputStream']]"
			[Register ("parseResponse", "(Ljava/io/InputStream;)V", "GetParseResponse_Ljava_io_InputStream_Handler")]
			public abstract unsafe void ParseResponse (global::System.IO.Stream? p0);

			// Cached delegate for the parseResponse callback, created by the handler below.
			static Delegate cb_parseResponse_Ljava_io_InputStream_;
#pragma warning disable 0169
			static unsafe void n_ParseResponse_Ljava_io_InputStream_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Resolves the managed peer without taking ownership of the Java reference.
				global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Baidu.Aip.Face.Stat.NetUtil.RequestAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// Wraps the Java InputStream as a System.IO.Stream, so the managed override reads
				// the Java response stream through it. DoNotTransfer leaves the reference with the
				// Java caller.
				global::System.IO.Stream? p0 = global::Android.Runtime.InputStreamInvoker.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.ParseResponse (p0);
			}
#pragma warning restore 0169

			static Delegate GetParseResponse_Ljava_io_InputStream_Handler ()
			{
				if (cb_parseResponse_Ljava_io_InputStream_ == null)
					cb_parseResponse_Ljava_io_InputStream_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ParseResponse_Ljava_io_InputStream_);
				return cb_parseResponse_Ljava_io_InputStream_;
			}
		}

		/// <summary>
		/// Used when a Java object of this abstract class reaches managed code with no managed
		/// peer. It registers under the same Java class name as RequestAdapter.
		/// </summary>
		[Register ("com/baidu/aip/face/stat/NetUtil$RequestAdapter", DoNotGenerateAcw=true)]
		internal class RequestAdapterInvoker : RequestAdapter {

			static IntPtr id_getRequestString;
			public override unsafe string? RequestString {
				[Register ("getRequestString", "()Ljava/lang/String;", "GetGetRequestStringHandler")]
				get {
					// The Invoker keeps its own cached method ID, separate from the base class's
					// fields.
					if (id_getRequestString == IntPtr.Zero)
						id_getRequestString = JNIEnv.GetMethodID (class_ref, "getRequestString", "()Ljava/lang/String;");
					// A virtual call is correct here because the Java object itself holds the
					// implementation.
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getRequestString), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr id_getURL;
			public override unsafe string? URL {
				[Register ("getURL", "()Ljava/lang/String;", "GetGetURLHandler")]
				get {
					if (id_getURL == IntPtr.Zero)
						id_getURL = JNIEnv.GetMethodID (class_ref, "getURL", "()Ljava/lang/String;");
					// The Java result is converted to a managed string, and the local reference is
					// released through TransferLocalRef.
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getURL), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr id_parseResponse_Ljava_io_InputStream_;
			[Register ("parseResponse", "(Ljava/io/InputStream;)V", "GetParseResponse_Ljava_io_InputStream_Handler")]
			public override unsafe void ParseResponse (global::System.IO.Stream? p0)
			{
				if (id_parseResponse_Ljava_io_InputStream_ == IntPtr.Zero)
					id_parseResponse_Ljava_io_InputStream_ = JNIEnv.GetMethodID (class_ref, "parseResponse", "(Ljava/io/InputStream;)V");
				// Exposes the managed stream to Java as a local InputStream reference.
				IntPtr native_p0 = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					JNIEnv.CallVoidMethod (Handle, id_parseResponse_Ljava_io_InputStream_, __args);
				} finally {
					// Deletes the local reference even if the Java call throws, so repeated calls
					// do not accumulate local references.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Public so the runtime can construct the wrapper from a raw handle.
			/// </summary>
			public RequestAdapterInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

			/// <summary>
			/// Returning the Invoker type makes GetType() equal ThresholdType in the inherited
			/// virtual getters. Those getters then use plain virtual Java calls, so Java's own
			/// overrides run.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (RequestAdapterInvoker); }
			}

		}

	}
}
