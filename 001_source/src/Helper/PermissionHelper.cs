/*
 * Exposes a Java permission-helper class to .NET through JNI, so managed code can call its Java
 * methods and Java code can call back into managed overrides. Calls from .NET turn strings, arrays
 * and lists into JNI local references, dispatch through the static _members table, and free those
 * references in finally blocks. Calls from Java arrive at the static n_ methods, which are reached
 * through the Get...Handler connectors named in each Register attribute; these rebuild the managed
 * arguments and forward to the virtual or abstract member. PermissionHelperInvoker supplies the
 * abstract members for Java instances that have no managed subclass by calling straight into the
 * Java object.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Java.Interop;

namespace Pub.Zentemex.Easypermissions.Helper
{
    /// <summary>
    /// Abstract managed peer of the Java class. DoNotGenerateAcw means no Java wrapper is emitted
    /// for this type itself, and JavaTypeParameters records a Java type parameter T that this
    /// managed type does not carry.
    /// </summary>
    [global::Android.Runtime.RegisterAttribute("pub/zentemex/easypermissions/helper/PermissionHelper", DoNotGenerateAcw = true)]
    [global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
    public abstract class PermissionHelper : Java.Lang.Object
    {
		// Per-type JNI lookup table shared by the members below. It resolves the Java class once
		// and caches method IDs keyed by the name-plus-signature strings passed to
		// InstanceMethods.
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("pub/zentemex/easypermissions/helper/PermissionHelper", typeof (PermissionHelper));

		// Raw JNI handle of the Java class, read from the shared _members table.
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		// managed type this binding stands for. When the receiver is a managed subclass, the
		// InvokeVirtual calls use a non-virtual call, so an override that calls base reaches the
		// Java code instead of looping back into itself.
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Used by the runtime to wrap an existing Java object; transfer says whether this wrapper
		// takes over the given reference.
		protected PermissionHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Creates a new Java instance tied to this managed object, passing host to the Java
		// constructor.
		[Register (".ctor", "(Ljava/lang/Object;)V", "")]
		public unsafe PermissionHelper (global::Java.Lang.Object? host) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Object;)V";

			// A nonzero Handle here means the Java object already exists, so creating a second one
			// is skipped. This is the case when Java constructed a managed subclass and the
			// runtime is activating its peer.
			if (Handle != IntPtr.Zero)
				return;

			// host becomes a local JNI reference. A null host gives a zero handle, which Java
			// receives as null.
			IntPtr native_host = JNIEnv.ToLocalJniHandle (host);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_host);
				// StartCreateInstance allocates the Java object, using the subclass's Java type
				// when GetType() is a managed subclass. SetHandle then binds it to this wrapper
				// and takes over the local reference, and FinishCreateInstance runs the Java
				// constructor once the peer is linked.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// The host reference is released whether or not construction throws.
				JNIEnv.DeleteLocalRef (native_host);
			}
		}

		// Abstract. Java-side implementations are reached through PermissionHelperInvoker, and
		// Java calls to getContext on a managed subclass come in through GetGetContextHandler.
		public abstract Context Context { [Register("getContext", "()Landroid/content/Context;", "GetGetContextHandler")] get; }

		// Unlike Context, this is virtual with a body. It calls the Java getHost and wraps the
		// returned local reference, giving null when Java returns null.
		public virtual unsafe global::Java.Lang.Object? Host {
			[Register ("getHost", "()Ljava/lang/Object;", "GetGetHostHandler")]
			get {
				const string __id = "getHost.()Ljava/lang/Object;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Abstract; p0 is passed as a Java int and p1 as a Java String array.
		[Register ("directRequestPermissions", "(I[Ljava/lang/String;)V", "GetDirectRequestPermissions_IarrayLjava_lang_String_Handler")]
		public abstract void DirectRequestPermissions (int p0, params string[] p1);

		[Register ("shouldShowRequestPermissionRationale", "(Ljava/lang/String;)Z", "GetShouldShowRequestPermissionRationale_Ljava_lang_String_Handler")]
		public abstract bool ShouldShowRequestPermissionRationale (string p0);

		// Argument order must match the JNI signature: three strings, two ints, then the string
		// array.
		[Register ("showRequestPermissionRationale", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)V", "GetShowRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_Handler")]
		public abstract void ShowRequestPermissionRationale (string p0, string p1, string p2, int p3, int p4, params string[] p5);


		// Connector delegate, built on first request and then cached so later registrations reuse
		// the same delegate. The other Get...Handler and n_ pairs below follow the same pattern.
		static Delegate? cb_getContext;
#pragma warning disable 0169
		static Delegate GetGetContextHandler ()
		{
			if (cb_getContext == null)
				cb_getContext = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContext);
			return cb_getContext;
		}

		// Entry point when Java calls getContext on an object whose managed type overrides
		// Context. DoNotTransfer is used because the reference belongs to the Java caller, and the
		// result goes back as a new local reference.
		static IntPtr n_GetContext (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Context);
		}
#pragma warning restore 0169

		static Delegate? cb_getHost;
#pragma warning disable 0169
		static Delegate GetGetHostHandler ()
		{
			if (cb_getHost == null)
				cb_getHost = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHost);
			return cb_getHost;
		}

		static IntPtr n_GetHost (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Host);
		}
#pragma warning restore 0169

		static Delegate? cb_directRequestPermissions_IarrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetDirectRequestPermissions_IarrayLjava_lang_String_Handler ()
		{
			if (cb_directRequestPermissions_IarrayLjava_lang_String_ == null)
				cb_directRequestPermissions_IarrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_DirectRequestPermissions_IarrayLjava_lang_String_);
			return cb_directRequestPermissions_IarrayLjava_lang_String_;
		}

		// Copies the Java array into a managed string[] before the call and writes the managed
		// array back afterwards, so element changes made by the override are visible to the Java
		// caller.
		static void n_DirectRequestPermissions_IarrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string[] p1 = (string[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (string))!;
			__this.DirectRequestPermissions (p0, p1);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		// Static method ID for newInstance(Activity), looked up on the first call; zero means not
		// yet resolved.
		static IntPtr id_newInstance_Landroid_app_Activity_;

		// Calls the Java static factory with an Activity and hands the returned local reference to
		// the wrapper; a null Java result gives null. The runtime picks the managed wrapper type
		// from the Java object's class, using PermissionHelperInvoker when no managed subclass
		// matches.
		[Register ("newInstance", "(Landroid/app/Activity;)Lpub/zentemex/easypermissions/helper/PermissionHelper;", "")]
		public static unsafe PermissionHelper? NewInstance (global::Android.App.Activity? host)
		{
			if (id_newInstance_Landroid_app_Activity_ == IntPtr.Zero)
				id_newInstance_Landroid_app_Activity_ = JNIEnv.GetStaticMethodID (_members.JniPeerType.PeerReference.Handle, "newInstance", "(Landroid/app/Activity;)Lpub/zentemex/easypermissions/helper/PermissionHelper;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (host);
			return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (JNIEnv.CallStaticObjectMethod  (_members.JniPeerType.PeerReference.Handle, id_newInstance_Landroid_app_Activity_, __args), JniHandleOwnership.TransferLocalRef);
		}

		// Separate cached ID for the Fragment overload, because each JNI signature has its own
		// method ID.
		static IntPtr id_newInstance_Landroid_support_v4_app_Fragment_;

		[Register ("newInstance", "(Landroid/support/v4/app/Fragment;)Lpub/zentemex/easypermissions/helper/PermissionHelper;", "")]
		public static unsafe PermissionHelper? NewInstance (global::Android.Support.V4.App.Fragment? host)
		{
			if (id_newInstance_Landroid_support_v4_app_Fragment_ == IntPtr.Zero)
				id_newInstance_Landroid_support_v4_app_Fragment_ = JNIEnv.GetStaticMethodID (_members.JniPeerType.PeerReference.Handle, "newInstance", "(Landroid/support/v4/app/Fragment;)Lpub/zentemex/easypermissions/helper/PermissionHelper;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (host);
			return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (JNIEnv.CallStaticObjectMethod  (_members.JniPeerType.PeerReference.Handle, id_newInstance_Landroid_support_v4_app_Fragment_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_permissionPermanentlyDenied_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetPermissionPermanentlyDenied_Ljava_lang_String_Handler ()
		{
			if (cb_permissionPermanentlyDenied_Ljava_lang_String_ == null)
				cb_permissionPermanentlyDenied_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_PermissionPermanentlyDenied_Ljava_lang_String_);
			return cb_permissionPermanentlyDenied_Ljava_lang_String_;
		}

		// Java callback for permissionPermanentlyDenied. The Java string is copied into a managed
		// string, which is null if Java passed null.
		static bool n_PermissionPermanentlyDenied_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_perms)
		{
			global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? perms = JNIEnv.GetString (native_perms, JniHandleOwnership.DoNotTransfer);
			return __this.PermissionPermanentlyDenied (perms);
		}
#pragma warning restore 0169

		// Calls the Java permissionPermanentlyDenied with one permission name. The temporary Java
		// string is freed in finally even if the call throws.
		[Register ("permissionPermanentlyDenied", "(Ljava/lang/String;)Z", "GetPermissionPermanentlyDenied_Ljava_lang_String_Handler")]
		public virtual unsafe bool PermissionPermanentlyDenied (string perms)
		{
			IntPtr native_perms = JNIEnv.NewString (perms);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_perms);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("permissionPermanentlyDenied.(Ljava/lang/String;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_perms);
			}
		}

		// Builds Java copies of the three strings and the permission array, then calls the Java
		// requestPermissions. The argument slots follow the signature order, so reordering them
		// would send the ints and strings to the wrong parameters.
		[RegisterAttribute("requestPermissions", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)V", "GetRequestPermissions_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_Handler")]
		public virtual unsafe void RequestPermissions(string rationale, string positiveButton, string negativeButton, int theme, int requestCode, params string[] perms) {
			IntPtr native_rationale = JNIEnv.NewString (rationale);
            IntPtr native_positiveButton = JNIEnv.NewString(positiveButton);
            IntPtr native_negativeButton = JNIEnv.NewString(negativeButton);
            // NewArray copies perms into a new Java String array, or gives zero when perms is
            // null.
            IntPtr native_perms = JNIEnv.NewArray(perms);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue[6];
                __args[0] = new JniArgumentValue(native_rationale);
                __args[1] = new JniArgumentValue(native_positiveButton);
                __args[2] = new JniArgumentValue(native_negativeButton);
                __args[3] = new JniArgumentValue(theme);
                __args[4] = new JniArgumentValue(requestCode);
                __args[5] = new JniArgumentValue(native_perms);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("requestPermissions.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)V", this, __args);
			}
			finally {
				JNIEnv.DeleteLocalRef (native_rationale);
                JNIEnv.DeleteLocalRef(native_positiveButton);
                JNIEnv.DeleteLocalRef(native_negativeButton);
                // Before the array reference is released, any element changes Java made are copied
                // back into perms. With a null perms there is nothing to copy.
                if (perms != null) {
                    JNIEnv.CopyArray (native_perms, perms);
                    JNIEnv.DeleteLocalRef (native_perms);
                }
            }
		}

		static Delegate? cb_requestPermissions_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetRequestPermissions_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_Handler ()
		{
			if (cb_requestPermissions_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_ == null)
				cb_requestPermissions_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, int, int, IntPtr>) n_RequestPermissions_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_);
			return cb_requestPermissions_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_;
		}

		// Java callback for requestPermissions. It rebuilds the three strings and the array, runs
		// the managed override, then writes the managed array back into the Java array.
		static void n_RequestPermissions_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_rationale, IntPtr native_positiveButton, IntPtr native_negativeButton, int theme, int requestCode, IntPtr native_perms)
		{
			global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? rationale = JNIEnv.GetString (native_rationale, JniHandleOwnership.DoNotTransfer);
            string? positiveButton = JNIEnv.GetString(native_positiveButton, JniHandleOwnership.DoNotTransfer);
            string? negativeButton = JNIEnv.GetString(native_negativeButton, JniHandleOwnership.DoNotTransfer);
            string[] perms = (string[]?) JNIEnv.GetArray (native_perms, JniHandleOwnership.DoNotTransfer, typeof (string))!;
            __this.RequestPermissions (rationale, positiveButton, negativeButton, theme, requestCode, perms);
			if (perms != null)
				JNIEnv.CopyArray (perms, native_perms);
		}
#pragma warning restore 0169

		static Delegate? cb_shouldShowRequestPermissionRationale_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetShouldShowRequestPermissionRationale_Ljava_lang_String_Handler ()
		{
			if (cb_shouldShowRequestPermissionRationale_Ljava_lang_String_ == null)
				cb_shouldShowRequestPermissionRationale_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_ShouldShowRequestPermissionRationale_Ljava_lang_String_);
			return cb_shouldShowRequestPermissionRationale_Ljava_lang_String_;
		}

		// Java callback for shouldShowRequestPermissionRationale; the managed bool result goes
		// straight back as the Java boolean.
		static bool n_ShouldShowRequestPermissionRationale_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.ShouldShowRequestPermissionRationale (p0);
		}
#pragma warning restore 0169

		static Delegate? cb_showRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetShowRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_Handler ()
		{
			if (cb_showRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_ == null)
				cb_showRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, int, int, IntPtr>) n_ShowRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_);
			return cb_showRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_;
		}

		// Java callback for showRequestPermissionRationale. p3 and p4 arrive as plain ints and
		// need no conversion; only the strings and the array are rebuilt.
		static void n_ShowRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, int p3, int p4, IntPtr native_p5)
		{
			global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string? p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			string[] p5 = (string[]?) JNIEnv.GetArray (native_p5, JniHandleOwnership.DoNotTransfer, typeof (string))!;
			__this.ShowRequestPermissionRationale (p0, p1, p2, p3, p4, p5);
			if (p5 != null)
				JNIEnv.CopyArray (p5, native_p5);
		}
#pragma warning restore 0169

		static Delegate? cb_somePermissionDenied_arrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSomePermissionDenied_arrayLjava_lang_String_Handler ()
		{
			if (cb_somePermissionDenied_arrayLjava_lang_String_ == null)
				cb_somePermissionDenied_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_SomePermissionDenied_arrayLjava_lang_String_);
			return cb_somePermissionDenied_arrayLjava_lang_String_;
		}

		// The result is saved first so that the element copy-back into the Java array still runs
		// before returning.
		static bool n_SomePermissionDenied_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_perms)
		{
			global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string[] perms = (string[]?) JNIEnv.GetArray (native_perms, JniHandleOwnership.DoNotTransfer, typeof (string))!;
			var __ret = __this.SomePermissionDenied (perms);
			if (perms != null)
				JNIEnv.CopyArray (perms, native_perms);
			return __ret;
		}
#pragma warning restore 0169

		// Asks the Java side about the given permissions; the variadic managed array becomes a
		// single Java String array argument.
		[Register ("somePermissionDenied", "([Ljava/lang/String;)Z", "GetSomePermissionDenied_arrayLjava_lang_String_Handler")]
		public virtual unsafe bool SomePermissionDenied (params string[] perms)
		{
			global::System.IntPtr native_perms = JNIEnv.NewArray (perms);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_perms);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("somePermissionDenied.([Ljava/lang/String;)Z", this, __args);
			} finally {
				if (perms != null) {
					JNIEnv.CopyArray (native_perms, perms);
					JNIEnv.DeleteLocalRef (native_perms);
				}
			}
		}

		static Delegate? cb_somePermissionPermanentlyDenied_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSomePermissionPermanentlyDenied_Ljava_util_List_Handler ()
		{
			if (cb_somePermissionPermanentlyDenied_Ljava_util_List_ == null)
				cb_somePermissionPermanentlyDenied_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_SomePermissionPermanentlyDenied_Ljava_util_List_);
			return cb_somePermissionPermanentlyDenied_Ljava_util_List_;
		}

		// The incoming Java list is wrapped as a managed IList<string> without taking over the
		// caller's reference.
		static bool n_SomePermissionPermanentlyDenied_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_perms)
		{
			global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.Collections.Generic.IList<string>? perms = global::Android.Runtime.JavaList<string>.FromJniHandle (native_perms, JniHandleOwnership.DoNotTransfer);
			return __this.SomePermissionPermanentlyDenied (perms);
		}
#pragma warning restore 0169

		// perms is turned into a Java list, with a zero handle for null, and that local reference
		// is released after the call.
		[Register ("somePermissionPermanentlyDenied", "(Ljava/util/List;)Z", "GetSomePermissionPermanentlyDenied_Ljava_util_List_Handler")]
		public virtual unsafe bool SomePermissionPermanentlyDenied (global::System.Collections.Generic.IList<string>? perms)
		{
			global::System.IntPtr native_perms = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (perms);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_perms);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("somePermissionPermanentlyDenied.(Ljava/util/List;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_perms);
			}
		}
	}


	/// <summary>
	/// Concrete wrapper used when a Java instance has no managed subclass. It fills in the abstract
	/// members by calling the Java object directly.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("pub/zentemex/easypermissions/helper/PermissionHelper", DoNotGenerateAcw=true)]
	internal class PermissionHelperInvoker : Pub.Zentemex.Easypermissions.Helper.PermissionHelper {

		/// <summary>
		/// Hides the base table so method lookups and threshold checks use the invoker's own type.
		/// </summary>
		internal new static readonly JniPeerMembers _members = new JniPeerMembers ("pub/zentemex/easypermissions/helper/PermissionHelper", typeof (PermissionHelperInvoker));

		public PermissionHelperInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public override  global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// InvokeAbstractObjectMethod always dispatches virtually, since the Java object supplies
		/// the implementation; the ! asserts the returned Context is not null.
		/// </summary>
		public override unsafe global::Android.Content.Context Context {
			[Register ("getContext", "()Landroid/content/Context;", "GetGetContextHandler")]
			get {
				const string __id = "getContext.()Landroid/content/Context;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}


		[Register ("directRequestPermissions", "(I[Ljava/lang/String;)V", "GetDirectRequestPermissions_IarrayLjava_lang_String_Handler")]
		public override unsafe void DirectRequestPermissions (int p0, params string[] p1)
		{
			const string __id = "directRequestPermissions.(I[Ljava/lang/String;)V";
			// p1 becomes a new Java String array, or zero when p1 is null.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Copies any changes Java made to the array back into p1 before freeing it; a null
				// p1 has no Java array to release.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			}
		}

		[Register ("shouldShowRequestPermissionRationale", "(Ljava/lang/String;)Z", "GetShouldShowRequestPermissionRationale_Ljava_lang_String_Handler")]
		public override unsafe bool ShouldShowRequestPermissionRationale (string p0)
		{
			const string __id = "shouldShowRequestPermissionRationale.(Ljava/lang/String;)Z";
			// p0 becomes a temporary Java string that is released after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[Register ("showRequestPermissionRationale", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)V", "GetShowRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_Handler")]
		public override unsafe void ShowRequestPermissionRationale (string p0, string p1, string p2, int p3, int p4, params string[] p5)
		{
			const string __id = "showRequestPermissionRationale.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)V";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			// Three strings and one array are created up front. All four are released in finally,
			// the array only when p5 is not null.
			IntPtr native_p5 = JNIEnv.NewArray (p5);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (p4);
				__args [5] = new JniArgumentValue (native_p5);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				if (p5 != null) {
					JNIEnv.CopyArray (native_p5, p5);
					JNIEnv.DeleteLocalRef (native_p5);
				}
			}
		}

	}
}
