/*
 * Wraps a Java dialog class and its nested builder so .NET code can call them through JNI. Each
 * managed method packs its arguments into a JniArgumentValue buffer. It then invokes the Java
 * method by name and JNI signature through the shared _members table and wraps any returned Java
 * reference. Each static n_ method runs the other direction: Java calls it through a cached
 * delegate, and it looks up the managed peer and calls the virtual managed method, so overrides in
 * managed subclasses are reached from Java. Builder setters return a builder for chaining, Build
 * yields the dialog, and Show displays it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Pub.Zentemex.Easypermissions
{
	// Metadata.xml XPath class reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='AppSettingsDialog']"
	[global::Android.Runtime.Register("pub/zentemex/easypermissions/AppSettingsDialog", DoNotGenerateAcw = true)]
	public class AppSettingsDialog : global::Java.Lang.Object, global::Android.OS.IParcelable
	{
		/// <summary>
		/// Binds this managed type to the Java class name. Every instance call, static field read
		/// and type query in this class resolves through this one table, so the string must match
		/// the Java class exactly.
		/// </summary>
		internal new static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("pub/zentemex/easypermissions/AppSettingsDialog", typeof (AppSettingsDialog));

		/// <summary>
		/// Returning this class's own table makes the Java.Lang.Object base route calls for this
		/// object through this class's member lookups rather than the base's.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the binding runtime which Java class and managed
		/// type this wrapper declares, which it uses when deciding how to dispatch calls on
		/// subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Raw JNI class handle for internal code that needs the class reference directly; it comes
		/// from the same table as ThresholdClass.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists; transfer says whether
		/// this wrapper takes over the incoming reference or leaves it with the caller.
		/// </summary>
		protected AppSettingsDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		/// <summary>
		/// Mirrors the Java static field of the same name. As a C# const, the value is copied into
		/// calling assemblies at build time, so it must stay equal to the Java side.
		/// </summary>
		[Register ("DEFAULT_SETTINGS_REQ_CODE")]
		public const int DefaultSettingsReqCode = 16061;

		/// <summary>
		/// Cached delegate used for Java-side callbacks; it is created on first request and reused
		/// afterwards.
		/// </summary>
		static Delegate cb_describeContents;
		/// <summary>
		/// Named by the third argument of the Register attribute on DescribeContents. The runtime
		/// calls it when registering a managed subclass's override, so Java can reach
		/// n_DescribeContents.
		/// </summary>
		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents == null)
				cb_describeContents = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_DescribeContents));
			return cb_describeContents;
		}

		[Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			return _members.InstanceMethods.InvokeVirtualInt32Method ("describeContents.()I", this, null);
		}

		/// <summary>
		/// Java-to-managed entry point. The peer is fetched with DoNotTransfer because the
		/// reference belongs to the JNI caller, and the call goes through the virtual method so a
		/// subclass override runs.
		/// </summary>
		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			global::Pub.Zentemex.Easypermissions.AppSettingsDialog __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DescribeContents ();
		}

		/// <summary>
		/// Same lazy caching as the other handlers, here for show.
		/// </summary>
		static Delegate cb_show;
		static Delegate GetShowHandler ()
		{
			if (cb_show == null)
				cb_show = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr> (n_Show));
			return cb_show;
		}

		/// <summary>
		/// ()V means no parameters and no result; the call goes to the Java show method on the
		/// wrapped object.
		/// </summary>
		[Register ("show", "()V", "GetShowHandler")]
		public virtual unsafe void Show ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("show.()V", this, null);
		}

		/// <summary>
		/// Lets Java reach a managed override of Show; the ! asserts the peer lookup yields an
		/// object.
		/// </summary>
		static void n_Show (IntPtr jnienv, IntPtr native__this)
		{
			global::Pub.Zentemex.Easypermissions.AppSettingsDialog __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Show ();
		}

		/// <summary>
		/// Cached delegate for the writeToParcel callback, built once with the four-argument shape
		/// the JNI callback uses: environment, this, parcel, flags.
		/// </summary>
		static Delegate cb_writeToParcel_Landroid_os_Parcel_I;
		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I == null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr, int> (n_WriteToParcel_Landroid_os_Parcel_I));
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel? dest, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null parcel is sent as a zero handle, which Java receives as null.
			__args [0] = new JniArgumentValue ((dest == null) ? IntPtr.Zero : dest.Handle);
			__args [1] = new JniArgumentValue ((int) flags);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Rebuilds managed values from the raw JNI arguments. The parcel may come back null, and
		/// the int flags are cast straight back to the enum before the virtual call.
		/// </summary>
		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_dest, int native_flags)
		{
			global::Pub.Zentemex.Easypermissions.AppSettingsDialog __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.OS.Parcel? dest = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_dest, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.ParcelableWriteFlags flags = (global::Android.OS.ParcelableWriteFlags) native_flags;
			__this.WriteToParcel (dest, flags);
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='AppSettingsDialog']/field[@name='CREATOR']"
		[Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator? Creator {
			// Reads the Java static field on every access rather than caching it. TransferLocalRef
			// hands the returned local reference to the wrapper, and a null field yields null.
			get {
				const string __id = "CREATOR.Landroid/os/Parcelable$Creator;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='AppSettingsDialog.Builder']"
		[global::Android.Runtime.Register ("pub/zentemex/easypermissions/AppSettingsDialog$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object {

			/// <summary>
			/// Separate table for the nested Java class, whose binary name uses $ to join the outer
			/// and inner class names.
			/// </summary>
			internal new static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("pub/zentemex/easypermissions/AppSettingsDialog$Builder", typeof (AppSettingsDialog.Builder));

			/// <summary>
			/// As in the outer class, routes this builder's calls through its own member table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Declares the builder's Java class and managed type for dispatch decisions, following
			/// the outer class's pattern.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Raw JNI class handle for the builder class.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Wraps an existing Java builder, such as the object each setter returns from Java.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached callback delegate for build, created once.
			/// </summary>
			static Delegate cb_build;
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_Build));
				return cb_build;
			}

			/// <summary>
			/// Returns the dialog Java builds from the settings gathered so far. The returned local
			/// reference is owned by the wrapper, and a null Java result gives null.
			/// </summary>
			[Register ("build", "()Lpub/zentemex/easypermissions/AppSettingsDialog;", "GetBuildHandler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog? Build ()
			{
				const string __id = "build.()Lpub/zentemex/easypermissions/AppSettingsDialog;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Converts the managed result to a new local JNI reference, which Java receives as its
			/// return value.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}

			/// <summary>
			/// Delegate cache for the int overload of setNegativeButton. Each overload keeps its
			/// own cache because the JNI signatures differ.
			/// </summary>
			static Delegate cb_setNegativeButton_I;
			static Delegate GetSetNegativeButton_IHandler ()
			{
				if (cb_setNegativeButton_I == null)
					cb_setNegativeButton_I = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int, IntPtr> (n_SetNegativeButton_I));
				return cb_setNegativeButton_I;
			}

			/// <summary>
			/// Int overload: textId travels as a Java int, and the result wraps the builder the
			/// Java method returns, which lets calls be chained.
			/// </summary>
			[Register ("setNegativeButton", "(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetNegativeButton_IHandler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetNegativeButton (int textId)
			{
				const string __id = "setNegativeButton.(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (textId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Java-to-managed path for the int overload; the result is handed back as a local
			/// reference.
			/// </summary>
			static IntPtr n_SetNegativeButton_I (IntPtr jnienv, IntPtr native__this, int textId)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetNegativeButton (textId));
			}

			/// <summary>
			/// Delegate cache for the string overload of setNegativeButton.
			/// </summary>
			static Delegate cb_setNegativeButton_Ljava_lang_String_;
			static Delegate GetSetNegativeButton_Ljava_lang_String_Handler ()
			{
				if (cb_setNegativeButton_Ljava_lang_String_ == null)
					cb_setNegativeButton_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr> (n_SetNegativeButton_Ljava_lang_String_));
				return cb_setNegativeButton_Ljava_lang_String_;
			}

			/// <summary>
			/// String overload: the managed text is copied into a Java string whose local reference
			/// must be freed after the call.
			/// </summary>
			[Register ("setNegativeButton", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetNegativeButton_Ljava_lang_String_Handler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetNegativeButton (string? text)
			{
				const string __id = "setNegativeButton.(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				IntPtr native_text = JNIEnv.NewString (text);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_text);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Runs in finally so the local reference is released even when the Java call
					// throws, since local references are limited within a JNI frame.
					JNIEnv.DeleteLocalRef (native_text);
				}
			}

			/// <summary>
			/// The incoming Java string is read without taking ownership, because the caller still
			/// holds that reference.
			/// </summary>
			static IntPtr n_SetNegativeButton_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_text)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? text = JNIEnv.GetString (native_text, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetNegativeButton (text));
			}

			/// <summary>
			/// Delegate cache for setOpenInNewTask.
			/// </summary>
			static Delegate cb_setOpenInNewTask_Z;
			static Delegate GetSetOpenInNewTask_ZHandler ()
			{
				if (cb_setOpenInNewTask_Z == null)
					cb_setOpenInNewTask_Z = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool, IntPtr> (n_SetOpenInNewTask_Z));
				return cb_setOpenInNewTask_Z;
			}

			/// <summary>
			/// The Z in the signature is a Java boolean, passed directly in the argument buffer.
			/// </summary>
			[Register ("setOpenInNewTask", "(Z)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetOpenInNewTask_ZHandler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetOpenInNewTask (bool openInNewTask)
			{
				const string __id = "setOpenInNewTask.(Z)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (openInNewTask);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Java-to-managed path; the JNI boolean already arrives as a managed bool.
			/// </summary>
			static IntPtr n_SetOpenInNewTask_Z (IntPtr jnienv, IntPtr native__this, bool openInNewTask)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetOpenInNewTask (openInNewTask));
			}

			/// <summary>
			/// Delegate cache for the int overload of setPositiveButton.
			/// </summary>
			static Delegate cb_setPositiveButton_I;
			static Delegate GetSetPositiveButton_IHandler ()
			{
				if (cb_setPositiveButton_I == null)
					cb_setPositiveButton_I = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int, IntPtr> (n_SetPositiveButton_I));
				return cb_setPositiveButton_I;
			}

			/// <summary>
			/// Same shape as the int SetNegativeButton, but targeting the positive button's Java
			/// setter.
			/// </summary>
			[Register ("setPositiveButton", "(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetPositiveButton_IHandler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetPositiveButton (int textId)
			{
				const string __id = "setPositiveButton.(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (textId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Returns the managed result to Java as a local reference.
			/// </summary>
			static IntPtr n_SetPositiveButton_I (IntPtr jnienv, IntPtr native__this, int textId)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetPositiveButton (textId));
			}

			/// <summary>
			/// Delegate cache for the string overload of setPositiveButton.
			/// </summary>
			static Delegate cb_setPositiveButton_Ljava_lang_String_;
			static Delegate GetSetPositiveButton_Ljava_lang_String_Handler ()
			{
				if (cb_setPositiveButton_Ljava_lang_String_ == null)
					cb_setPositiveButton_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr> (n_SetPositiveButton_Ljava_lang_String_));
				return cb_setPositiveButton_Ljava_lang_String_;
			}

			/// <summary>
			/// Like the other string setters, this creates a Java string for the text, makes the
			/// call, and frees the string in finally.
			/// </summary>
			[Register ("setPositiveButton", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetPositiveButton_Ljava_lang_String_Handler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetPositiveButton (string? text)
			{
				const string __id = "setPositiveButton.(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				IntPtr native_text = JNIEnv.NewString (text);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_text);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_text);
				}
			}

			/// <summary>
			/// Reads the caller's string without taking its reference.
			/// </summary>
			static IntPtr n_SetPositiveButton_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_text)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? text = JNIEnv.GetString (native_text, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetPositiveButton (text));
			}

			/// <summary>
			/// Delegate cache for the int overload of setRationale.
			/// </summary>
			static Delegate cb_setRationale_I;
			static Delegate GetSetRationale_IHandler ()
			{
				if (cb_setRationale_I == null)
					cb_setRationale_I = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int, IntPtr> (n_SetRationale_I));
				return cb_setRationale_I;
			}

			/// <summary>
			/// Passes the int unchanged to the Java setRationale(int) overload. JNI picks the
			/// overload by the exact signature in the id, not by the argument value.
			/// </summary>
			[Register ("setRationale", "(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetRationale_IHandler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetRationale (int rationale)
			{
				const string __id = "setRationale.(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (rationale);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Java-to-managed path for the int rationale.
			/// </summary>
			static IntPtr n_SetRationale_I (IntPtr jnienv, IntPtr native__this, int rationale)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetRationale (rationale));
			}

			/// <summary>
			/// Delegate cache for the string overload of setRationale.
			/// </summary>
			static Delegate cb_setRationale_Ljava_lang_String_;
			static Delegate GetSetRationale_Ljava_lang_String_Handler ()
			{
				if (cb_setRationale_Ljava_lang_String_ == null)
					cb_setRationale_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr> (n_SetRationale_Ljava_lang_String_));
				return cb_setRationale_Ljava_lang_String_;
			}

			[Register ("setRationale", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetRationale_Ljava_lang_String_Handler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetRationale (string? rationale)
			{
				const string __id = "setRationale.(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				// This local Java string is owned by the method until the finally block deletes
				// it.
				IntPtr native_rationale = JNIEnv.NewString (rationale);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_rationale);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_rationale);
				}
			}

			/// <summary>
			/// Reads the rationale text from Java without taking the reference.
			/// </summary>
			static IntPtr n_SetRationale_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_rationale)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? rationale = JNIEnv.GetString (native_rationale, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetRationale (rationale));
			}

			/// <summary>
			/// Delegate cache for setRequestCode.
			/// </summary>
			static Delegate cb_setRequestCode_I;
			static Delegate GetSetRequestCode_IHandler ()
			{
				if (cb_setRequestCode_I == null)
					cb_setRequestCode_I = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int, IntPtr> (n_SetRequestCode_I));
				return cb_setRequestCode_I;
			}

			/// <summary>
			/// Passes the request code through as a Java int and returns the wrapped builder for
			/// chaining.
			/// </summary>
			[Register ("setRequestCode", "(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetRequestCode_IHandler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetRequestCode (int requestCode)
			{
				const string __id = "setRequestCode.(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (requestCode);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Java-to-managed path for the request code setter.
			/// </summary>
			static IntPtr n_SetRequestCode_I (IntPtr jnienv, IntPtr native__this, int requestCode)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetRequestCode (requestCode));
			}

			/// <summary>
			/// Delegate cache for setThemeResId.
			/// </summary>
			static Delegate cb_setThemeResId_I;
			static Delegate GetSetThemeResId_IHandler ()
			{
				if (cb_setThemeResId_I == null)
					cb_setThemeResId_I = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int, IntPtr> (n_SetThemeResId_I));
				return cb_setThemeResId_I;
			}

			/// <summary>
			/// Sends the theme value as a Java int and wraps the returned builder.
			/// </summary>
			[Register ("setThemeResId", "(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetThemeResId_IHandler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetThemeResId (int themeResId)
			{
				const string __id = "setThemeResId.(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (themeResId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Java-to-managed path for the theme setter.
			/// </summary>
			static IntPtr n_SetThemeResId_I (IntPtr jnienv, IntPtr native__this, int themeResId)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetThemeResId (themeResId));
			}

			/// <summary>
			/// Delegate cache for the int overload of setTitle.
			/// </summary>
			static Delegate cb_setTitle_I;
			static Delegate GetSetTitle_IHandler ()
			{
				if (cb_setTitle_I == null)
					cb_setTitle_I = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int, IntPtr> (n_SetTitle_I));
				return cb_setTitle_I;
			}

			/// <summary>
			/// Int overload of setTitle, chosen by C# overload resolution here and by the JNI
			/// signature on the Java side.
			/// </summary>
			[Register ("setTitle", "(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetTitle_IHandler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetTitle (int title)
			{
				const string __id = "setTitle.(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (title);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Java-to-managed path for the int title.
			/// </summary>
			static IntPtr n_SetTitle_I (IntPtr jnienv, IntPtr native__this, int title)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetTitle (title));
			}

			/// <summary>
			/// Delegate cache for the string overload of setTitle.
			/// </summary>
			static Delegate cb_setTitle_Ljava_lang_String_;
			static Delegate GetSetTitle_Ljava_lang_String_Handler ()
			{
				if (cb_setTitle_Ljava_lang_String_ == null)
					cb_setTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr> (n_SetTitle_Ljava_lang_String_));
				return cb_setTitle_Ljava_lang_String_;
			}

			[Register ("setTitle", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "GetSetTitle_Ljava_lang_String_Handler")]
			public virtual unsafe global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder? SetTitle (string? title)
			{
				const string __id = "setTitle.(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;";
				// Converts the title into a Java string whose local reference the finally block
				// releases.
				IntPtr native_title = JNIEnv.NewString (title);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_title);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_title);
				}
			}

			/// <summary>
			/// Reads the title from the caller's Java string without taking ownership.
			/// </summary>
			static IntPtr n_SetTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title)
			{
				global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.AppSettingsDialog.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetTitle (title));
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='AppSettingsDialog.Builder']/constructor[@name='AppSettingsDialog.Builder' and count(parameter)=1 and parameter[1][@type='android.app.Activity']]"
			[Register (".ctor", "(Landroid/app/Activity;)V", "")]
			public unsafe Builder (global::Android.App.Activity activity) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero handle means a Java object already exists and this managed peer is
				// being attached to it. Creating a second Java object would be wrong, so
				// construction stops here.
				if (Handle != IntPtr.Zero)
					return;

				// Constructors need only the JNI signature; the Java class comes from the member
				// table.
				const string __id = "(Landroid/app/Activity;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null activity is passed to Java as null.
				__args [0] = new JniArgumentValue ((activity == null) ? IntPtr.Zero : activity.Handle);
				// Creation is split into steps. StartCreateInstance creates the Java object for
				// the runtime type from GetType, SetHandle attaches it to this wrapper and takes
				// the local reference, and FinishCreateInstance completes construction, which
				// matters when the runtime type is a managed subclass.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='AppSettingsDialog.Builder']/constructor[@name='AppSettingsDialog.Builder' and count(parameter)=1 and parameter[1][@type='android.support.v4.app.Fragment']]"
			[Register (".ctor", "(Landroid/support/v4/app/Fragment;)V", "")]
			public unsafe Builder (global::Android.Support.V4.App.Fragment fragment) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same early return as the activity constructor when a Java peer already exists.
				if (Handle != IntPtr.Zero)
					return;

				// This signature selects the Java constructor that takes the support-library
				// Fragment.
				const string __id = "(Landroid/support/v4/app/Fragment;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null fragment is passed to Java as null.
				__args [0] = new JniArgumentValue ((fragment == null) ? IntPtr.Zero : fragment.Handle);
				// Same start, attach, finish order as the activity constructor. SetHandle must
				// come before FinishCreateInstance so the peer is registered when construction
				// completes.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			}
		}
	}
}
