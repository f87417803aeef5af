/*
 * Managed wrappers over the Java PermissionRequest class and its nested Builder. Each class keeps
 * a static JniPeerMembers keyed by its JNI class name, and all its handle lookups and method calls
 * go through it. A Builder is made from an Activity or a support Fragment, a request code and
 * permission names. Both constructors hand off to CreateInstance, which picks the Java constructor
 * by its signature string. SetRationale and Build then call the Java methods non-virtually and
 * wrap the local references they return. SetRationale's result is a Builder wrapper, so calls can
 * chain, and Build yields the PermissionRequest.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Pub.Zentemex.Easypermissions
{
	// Metadata.xml XPath class reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='PermissionRequest']"
	[global::Android.Runtime.Register ("pub/zentemex/easypermissions/PermissionRequest", DoNotGenerateAcw=true)]
	public sealed class PermissionRequest : global::Java.Lang.Object
	{
		/// <summary>
		/// The JNI name must match the Register attribute above, since ThresholdClass and
		/// ThresholdType both read from this one instance.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("pub/zentemex/easypermissions/PermissionRequest", typeof (PermissionRequest));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}


		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the given reference.
		/// </summary>
		internal PermissionRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='PermissionRequest.Builder']"
		[global::Android.Runtime.Register ("pub/zentemex/easypermissions/PermissionRequest$Builder", DoNotGenerateAcw=true)]
		public sealed class Builder : global::Java.Lang.Object {

			internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("pub/zentemex/easypermissions/PermissionRequest$Builder", typeof (PermissionRequest.Builder));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}


			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='PermissionRequest.Builder']/constructor[@name='PermissionRequest.Builder' and count(parameter)=3 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String...']]"
			[Register (".ctor", "(Landroid/app/Activity;I[Ljava/lang/String;)V", "")]
			public unsafe Builder (global::Android.App.Activity activity, int requestCode, params string[] perms) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base call passes IntPtr.Zero, so Handle is normally zero here; a non-zero
				// handle means a Java peer already exists, and no second one is created.
				if (Handle != IntPtr.Zero)
					return;

				// The signature string picks the Activity overload of the Java constructor and
				// must match this constructor's Register attribute.
				CreateInstance ("(Landroid/app/Activity;I[Ljava/lang/String;)V", activity, requestCode, perms);
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='PermissionRequest.Builder']/constructor[@name='PermissionRequest.Builder' and count(parameter)=3 and parameter[1][@type='android.support.v4.app.Fragment'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String...']]"
			[Register (".ctor", "(Landroid/support/v4/app/Fragment;I[Ljava/lang/String;)V", "")]
			public unsafe Builder (global::Android.Support.V4.App.Fragment fragment, int requestCode, params string[] perms) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				CreateInstance ("(Landroid/support/v4/app/Fragment;I[Ljava/lang/String;)V", fragment, requestCode, perms);
			}

			/// <summary>
			/// Copies perms into a new Java String array. It then packs the host handle, request
			/// code and array as three JNI arguments, in the Java constructor's parameter order.
			/// StartCreateInstance allocates the Java object and SetHandle binds this wrapper to
			/// it. FinishCreateInstance then runs the constructor chosen by __id.
			/// </summary>
			unsafe void CreateInstance (string __id, global::Java.Lang.Object host, int requestCode, string[] perms)
			{
				IntPtr native_perms = JNIEnv.NewArray (perms);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [3];
					// A null host is passed to Java as a null reference rather than failing here.
					__args [0] = new JniArgumentValue ((host == null) ? IntPtr.Zero : host.Handle);
					__args [1] = new JniArgumentValue (requestCode);
					__args [2] = new JniArgumentValue (native_perms);
					var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
					// The wrapper takes ownership of the new local reference before the Java
					// constructor is finished.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					// Runs even when creation throws: it copies the Java array back into perms and
					// frees its local reference; with null perms neither step runs.
					if (perms != null) {
						JNIEnv.CopyArray (native_perms, perms);
						JNIEnv.DeleteLocalRef (native_perms);
					}
				}
			}

			[Register ("build", "()Lpub/zentemex/easypermissions/PermissionRequest;", "")]
			public unsafe global::Pub.Zentemex.Easypermissions.PermissionRequest Build ()
			{
				const string __id = "build.()Lpub/zentemex/easypermissions/PermissionRequest;";
				// Passes null arguments because build takes none; the non-virtual call always runs
				// the Builder's own build.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// TransferLocalRef hands the returned local reference to the wrapper, which then
				// owns it.
				return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.PermissionRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			[Register ("setRationale", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/PermissionRequest$Builder;", "")]
			public unsafe global::Pub.Zentemex.Easypermissions.PermissionRequest.Builder SetRationale (string rationale)
			{
				// The id joins the Java method name and its JNI signature, and InvokeStringSetter
				// does the marshalling.
				return InvokeStringSetter ("setRationale.(Ljava/lang/String;)Lpub/zentemex/easypermissions/PermissionRequest$Builder;", rationale);
			}

			/// <summary>
			/// Converts text to a Java string and passes it as the only argument, then wraps the
			/// returned object as a Builder. The finally deletes the string's local reference even
			/// when the call throws.
			/// </summary>
			unsafe global::Pub.Zentemex.Easypermissions.PermissionRequest.Builder InvokeStringSetter (string __id, string text)
			{
				IntPtr native_text = JNIEnv.NewString (text);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_text);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.PermissionRequest.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_text);
				}
			}
		}
	}
}
