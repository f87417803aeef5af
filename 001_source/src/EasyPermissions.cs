/*
 * Exposes a Java permission helper class to C# by forwarding each static call through JNI. Each
 * call turns its arguments into JNI references, invokes the Java method by its name-and-signature
 * string through the shared _members table, and releases the temporary references in a finally
 * block. For array arguments, the Java array contents are copied back into the caller's managed
 * arrays after the call, so changes made on the Java side show up in C#. Two nested invoker
 * classes wrap Java objects that implement the callback interfaces. They call into Java through
 * method IDs cached per instance, and their static n_ methods carry calls from Java back to the
 * managed implementation.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
namespace Pub.Zentemex.Easypermissions
{
    /// <summary>
    /// Maps this class onto the existing Java class named here. DoNotGenerateAcw tells the build
    /// not to create a Java wrapper class for it, because the Java type already exists.
    /// </summary>
    [global::Android.Runtime.Register ("pub/zentemex/easypermissions/EasyPermissions", DoNotGenerateAcw=true)]
    public class EasyPermissions : global::Java.Lang.Object
    {
        /// <summary>
        /// Raw JNI handle of the Java class, read from the shared _members table on every access
        /// rather than stored separately.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Lets the runtime find the JNI class name and the method caches for this type. Every
        /// static call below goes through this same _members object.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the base object which Java class and which managed
        /// type this binding level stands for. Both come from _members.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java object that already exists. transfer says whether this wrapper takes over
        /// the reference or leaves it with the caller. The runtime uses this form when a Java
        /// instance reaches C#.
        /// </summary>
        protected EasyPermissions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
        /// <summary>
        /// Creates a new Java instance through its no-argument constructor, whose JNI signature is
        /// ()V.
        /// </summary>
        [Register (".ctor", "()V", "")]
        public unsafe EasyPermissions () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero Handle means a Java object is already attached, for example set by a
            // subclass or by the runtime. Returning here keeps a second Java instance from being
            // created.
            if (Handle != IntPtr.Zero)
                return;

            // GetType() is passed instead of the fixed class, so that a C# subclass is matched
            // with its own Java type.
            global::Java.Interop.JniObjectReference _o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            // TransferLocalRef hands the fresh local reference to this wrapper, which then owns
            // it. The reference is bound before FinishCreateInstance completes construction, so
            // keep the three calls in this order.
            SetHandle (_o.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

        // Metadata.xml XPath class reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']"

        [Register ("hasPermissions", "(Landroid/content/Context;[Ljava/lang/String;)Z", "")]
        public static unsafe bool HasPermissions (global::Android.Content.Context context, params string[] perms)
        {
            // Two JNI argument slots live on the stack. The first holds the context handle, with
            // null sent as a null Java reference; the second holds a new Java String array built
            // from perms.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : context.Handle);
            // native_perms is a local reference. The finally block releases it even when the Java
            // call throws.
            IntPtr native_perms = JNIEnv.NewArray (perms);
            __args [1] = new JniArgumentValue (native_perms);
            try {
                // The Java method is found by its name plus JNI signature, and its boolean result
                // is returned unchanged.
                return _members.StaticMethods.InvokeBooleanMethod ("hasPermissions.(Landroid/content/Context;[Ljava/lang/String;)Z", __args);
            } finally {
                // After the call, the Java array contents are copied back into perms and the local
                // reference is dropped. If perms is null there is nothing to copy, and a zero
                // handle means no Java array exists to release.
                if (perms != null) {
                    if (native_perms != IntPtr.Zero) {
                        JNIEnv.CopyArray (native_perms, perms);
                        JNIEnv.DeleteLocalRef (native_perms);
                    }
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']/method[@name='hasPermissions' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]']]"

        [Register ("onRequestPermissionsResult", "(I[Ljava/lang/String;[I[Ljava/lang/Object;)V", "")]
        public static unsafe void OnRequestPermissionsResult (int requestCode, string[] permissions, int[] grantResults, params global::Java.Lang.Object[] receivers)
        {
            // Four argument slots, in the order the signature expects. The int request code is
            // passed by value; each of the three arrays becomes a fresh Java array local
            // reference.
            JniArgumentValue* __args = stackalloc JniArgumentValue [4];
            __args [0] = new JniArgumentValue (requestCode);

            IntPtr native_permissions = JNIEnv.NewArray (permissions);
            __args [1] = new JniArgumentValue (native_permissions);

            IntPtr native_grantResults = JNIEnv.NewArray (grantResults);
            __args [2] = new JniArgumentValue (native_grantResults);

            // receivers are converted element by element into a Java Object array, which matches
            // the Object... parameter in the signature.
            IntPtr native_receivers = JNIEnv.NewArray<global::Java.Lang.Object> (receivers);
            __args [3] = new JniArgumentValue (native_receivers);
            try {
                // The whole result (request code, permission names, grant codes, receivers) is
                // handed to the Java method in one call. Nothing is returned to C#.
                _members.StaticMethods.InvokeVoidMethod ("onRequestPermissionsResult.(I[Ljava/lang/String;[I[Ljava/lang/Object;)V", __args);
            } finally {
                // All three arrays get the same cleanup: copy the Java contents back into the
                // managed array, then delete the local reference. An array is skipped when the
                // caller passed null or no Java array was made.
                if (permissions != null) {
                    if (native_permissions != IntPtr.Zero) {
                        JNIEnv.CopyArray (native_permissions, permissions);
                        JNIEnv.DeleteLocalRef (native_permissions);
                    }
                }

                if (grantResults != null) {
                    if (native_grantResults != IntPtr.Zero) {
                        JNIEnv.CopyArray (native_grantResults, grantResults);
                        JNIEnv.DeleteLocalRef (native_grantResults);
                    }
                }

                if (receivers != null) {
                    if (native_receivers != IntPtr.Zero) {
                        JNIEnv.CopyArray<global::Java.Lang.Object> (native_receivers, receivers);
                        JNIEnv.DeleteLocalRef (native_receivers);
                    }
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']/method[@name='onRequestPermissionsResult' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String[]'] and parameter[3][@type='int[]'] and parameter[4][@type='java.lang.Object...']]"

        [Register ("permissionPermanentlyDenied", "(Landroid/app/Activity;Ljava/lang/String;)Z", "")]
        public static unsafe bool PermissionPermanentlyDenied (global::Android.App.Activity host, string deniedPermission)
        {
            // deniedPermission becomes a new Java String. Java strings are immutable, so unlike
            // the array methods there is nothing to copy back; only the local reference has to be
            // freed.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue ((host == null) ? IntPtr.Zero : host.Handle);
            IntPtr native_deniedPermission = JNIEnv.NewString (deniedPermission);
            __args [1] = new JniArgumentValue (native_deniedPermission);
            try {
                return _members.StaticMethods.InvokeBooleanMethod ("permissionPermanentlyDenied.(Landroid/app/Activity;Ljava/lang/String;)Z", __args);
            } finally {
                // This runs even if the Java call throws, so the string reference cannot leak.
                JNIEnv.DeleteLocalRef (native_deniedPermission);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']/method[@name='permissionPermanentlyDenied' and count(parameter)=2 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.lang.String']]"
        [Register ("permissionPermanentlyDenied", "(Landroid/support/v4/app/Fragment;Ljava/lang/String;)Z", "")]
        public static unsafe bool PermissionPermanentlyDenied (global::Android.Support.V4.App.Fragment host, string deniedPermission)
        {
            // Same steps as the Activity overload. Only the host type differs; here it is a
            // support-library Fragment, and the signature string selects the Java overload that
            // takes one.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue ((host == null) ? IntPtr.Zero : host.Handle);
            IntPtr native_deniedPermission = JNIEnv.NewString (deniedPermission);
            __args [1] = new JniArgumentValue (native_deniedPermission);
            try {
                return _members.StaticMethods.InvokeBooleanMethod ("permissionPermanentlyDenied.(Landroid/support/v4/app/Fragment;Ljava/lang/String;)Z", __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_deniedPermission);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']/method[@name='permissionPermanentlyDenied' and count(parameter)=2 and parameter[1][@type='android.support.v4.app.Fragment'] and parameter[2][@type='java.lang.String']]"
        [Register ("requestPermissions", "(Landroid/app/Activity;Ljava/lang/String;I[Ljava/lang/String;)V", "")]
        public static unsafe void RequestPermissions (global::Android.App.Activity host, string rationale, int requestCode, params string[] perms)
        {
            // Slot order must match the signature (Activity, String, int, String[]): host handle,
            // rationale string, request code, permissions array. A null host or rationale is
            // passed on as a null reference.
            JniArgumentValue* __args = stackalloc JniArgumentValue [4];
            __args [0] = new JniArgumentValue ((host == null) ? IntPtr.Zero : host.Handle);
            IntPtr native_rationale = JNIEnv.NewString (rationale);
            __args [1] = new JniArgumentValue (native_rationale);
            __args [2] = new JniArgumentValue (requestCode);
            IntPtr native_perms = JNIEnv.NewArray (perms);
            __args [3] = new JniArgumentValue (native_perms);
            try {
                // Void call, so the only effects are on the Java side plus whatever is copied back
                // into perms.
                _members.StaticMethods.InvokeVoidMethod ("requestPermissions.(Landroid/app/Activity;Ljava/lang/String;I[Ljava/lang/String;)V", __args);
            } finally {
                // Two local references were created, and both are released here. The rationale
                // string is always released; the permissions array is released only after its
                // contents have been copied back into perms.
                JNIEnv.DeleteLocalRef (native_rationale);
                if (perms != null) {
                    if (native_perms != IntPtr.Zero) {
                        JNIEnv.CopyArray (native_perms, perms);
                        JNIEnv.DeleteLocalRef (native_perms);
                    }
                }
            }
        }

        /// <summary>
        /// Fragment form of the request above. It differs only in the host type and in the
        /// signature string that picks the Java overload.
        /// </summary>
        [Register ("requestPermissions", "(Landroid/support/v4/app/Fragment;Ljava/lang/String;I[Ljava/lang/String;)V", "")]
        public static unsafe void RequestPermissions (global::Android.Support.V4.App.Fragment host, string rationale, int requestCode, params string[] perms)
        {
            // Same four slots as the Activity form: host handle, rationale, request code,
            // permissions array.
            JniArgumentValue* __args = stackalloc JniArgumentValue [4];
            __args [0] = new JniArgumentValue ((host == null) ? IntPtr.Zero : host.Handle);
            IntPtr native_rationale = JNIEnv.NewString (rationale);
            __args [1] = new JniArgumentValue (native_rationale);
            __args [2] = new JniArgumentValue (requestCode);
            IntPtr native_perms = JNIEnv.NewArray (perms);
            __args [3] = new JniArgumentValue (native_perms);
            try {
                _members.StaticMethods.InvokeVoidMethod ("requestPermissions.(Landroid/support/v4/app/Fragment;Ljava/lang/String;I[Ljava/lang/String;)V", __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_rationale);
                if (perms != null) {
                    if (native_perms != IntPtr.Zero) {
                        JNIEnv.CopyArray (native_perms, perms);
                        JNIEnv.DeleteLocalRef (native_perms);
                    }
                }
            }
        }

        /// <summary>
        /// Takes a prepared request object and passes only its handle, with null sent as a null
        /// reference. No temporary references are made, so this method needs no finally block.
        /// </summary>
        [Register ("requestPermissions", "(Lpub/zentemex/easypermissions/PermissionRequest;)V", "")]
        public static unsafe void RequestPermissions (global::Pub.Zentemex.Easypermissions.PermissionRequest request)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue ((request == null) ? IntPtr.Zero : request.Handle);
            _members.StaticMethods.InvokeVoidMethod ("requestPermissions.(Lpub/zentemex/easypermissions/PermissionRequest;)V", __args);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']/method[@name='requestPermissions' and count(parameter)=1 and parameter[1][@type='pub.zentemex.easypermissions.PermissionRequest']]"

        [Register ("somePermissionDenied", "(Landroid/app/Activity;[Ljava/lang/String;)Z", "")]
        public static unsafe bool SomePermissionDenied (global::Android.App.Activity host, params string[] perms)
        {
            // perms is copied into a new Java String array. The Java boolean is returned
            // unchanged, and the array is copied back and freed afterwards.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue ((host == null) ? IntPtr.Zero : host.Handle);
            IntPtr native_perms = JNIEnv.NewArray (perms);
            __args [1] = new JniArgumentValue (native_perms);
            try {
                return _members.StaticMethods.InvokeBooleanMethod ("somePermissionDenied.(Landroid/app/Activity;[Ljava/lang/String;)Z", __args);
            } finally {
                if (perms != null) {
                    if (native_perms != IntPtr.Zero) {
                        JNIEnv.CopyArray (native_perms, perms);
                        JNIEnv.DeleteLocalRef (native_perms);
                    }
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']/method[@name='somePermissionDenied' and count(parameter)=2 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.lang.String[]']]"

        [Register ("somePermissionDenied", "(Landroid/support/v4/app/Fragment;[Ljava/lang/String;)Z", "")]
        public static unsafe bool SomePermissionDenied (global::Android.Support.V4.App.Fragment host, params string[] perms)
        {
            // Fragment overload with the same steps; the signature string routes the call to the
            // Fragment form in Java.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue ((host == null) ? IntPtr.Zero : host.Handle);
            IntPtr native_perms = JNIEnv.NewArray (perms);
            __args [1] = new JniArgumentValue (native_perms);
            try {
                return _members.StaticMethods.InvokeBooleanMethod ("somePermissionDenied.(Landroid/support/v4/app/Fragment;[Ljava/lang/String;)Z", __args);
            } finally {
                if (perms != null) {
                    if (native_perms != IntPtr.Zero) {
                        JNIEnv.CopyArray (native_perms, perms);
                        JNIEnv.DeleteLocalRef (native_perms);
                    }
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']/method[@name='somePermissionDenied' and count(parameter)=2 and parameter[1][@type='android.support.v4.app.Fragment'] and parameter[2][@type='java.lang.String[]']]"

        [Register ("somePermissionPermanentlyDenied", "(Landroid/app/Activity;Ljava/util/List;)Z", "")]
        public static unsafe bool SomePermissionPermanentlyDenied (global::Android.App.Activity host, IList<string> deniedPermissions)
        {
            // deniedPermissions is turned into a Java List through JavaList.ToLocalJniHandle.
            // Unlike the array methods, nothing is copied back into the managed list afterwards.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue ((host == null) ? IntPtr.Zero : host.Handle);
            IntPtr native_deniedPermissions = Android.Runtime.JavaList<string>.ToLocalJniHandle (deniedPermissions);
            __args [1] = new JniArgumentValue (native_deniedPermissions);
            try {
                return _members.StaticMethods.InvokeBooleanMethod ("somePermissionPermanentlyDenied.(Landroid/app/Activity;Ljava/util/List;)Z", __args);
            } finally {
                // The List local reference is released even when the Java call throws.
                JNIEnv.DeleteLocalRef (native_deniedPermissions);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']/method[@name='somePermissionPermanentlyDenied' and count(parameter)=2 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.util.List&lt;java.lang.String&gt;']]"
        [Register ("somePermissionPermanentlyDenied", "(Landroid/support/v4/app/Fragment;Ljava/util/List;)Z", "")]
        public static unsafe bool SomePermissionPermanentlyDenied (global::Android.Support.V4.App.Fragment host, IList<string> deniedPermissions)
        {
            // Fragment overload of the check above, with identical list handling.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue ((host == null) ? IntPtr.Zero : host.Handle);
            IntPtr native_deniedPermissions = Android.Runtime.JavaList<string>.ToLocalJniHandle (deniedPermissions);
            __args [1] = new JniArgumentValue (native_deniedPermissions);
            try {
                return _members.StaticMethods.InvokeBooleanMethod ("somePermissionPermanentlyDenied.(Landroid/support/v4/app/Fragment;Ljava/util/List;)Z", __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_deniedPermissions);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='EasyPermissions']/method[@name='somePermissionPermanentlyDenied' and count(parameter)=2 and parameter[1][@type='android.support.v4.app.Fragment'] and parameter[2][@type='java.util.List&lt;java.lang.String&gt;']]"

        internal static readonly JniPeerMembers _members = new XAPeerMembers ("pub/zentemex/easypermissions/EasyPermissions", typeof (global::Pub.Zentemex.Easypermissions.EasyPermissions));

        // Metadata.xml XPath interface reference: path="/api/package[@name='pub.zentemex.easypermissions']/interface[@name='EasyPermissions.PermissionCallbacks']"
        [global::Android.Runtime.Register ("pub/zentemex/easypermissions/EasyPermissions$PermissionCallbacks", DoNotGenerateAcw=true)]
        internal class IPermissionCallbacksInvoker : global::Java.Lang.Object, IPermissionCallbacks {

            /// <summary>
            /// Invoker that lets C# call a Java object implementing the permission callbacks
            /// through IPermissionCallbacks. This table describes the Java interface type;
            /// java_class_ref reads its class handle for the instance check in Validate.
            /// </summary>
            internal static readonly JniPeerMembers _members = new JniPeerMembers ("pub/zentemex/easypermissions/EasyPermissions$PermissionCallbacks", typeof (IPermissionCallbacksInvoker));

            /// <summary>
            /// Handle of the interface type itself, used only to test instances. It is not the same
            /// as class_ref, which is the concrete class of the wrapped object.
            /// </summary>
            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            /// <summary>
            /// Returns the wrapped object's own class, not the interface, so that method lookups
            /// resolve against the real implementation.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Global reference to the wrapped object's runtime class. It is set in the
            /// constructor, deleted in Dispose, and every method ID below is looked up against it.
            /// </summary>
            IntPtr class_ref;

            /// <summary>
            /// Returns the managed peer for a handle, creating one if needed. The new modifier
            /// hides the base GetObject so callers get the interface type directly.
            /// </summary>
            public static new global::Pub.Zentemex.Easypermissions.EasyPermissions.IPermissionCallbacks GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.EasyPermissions.IPermissionCallbacks> (handle, transfer);
            }

            /// <summary>
            /// Runs before the base constructor, so a handle whose object does not implement the
            /// Java interface fails with InvalidCastException before any wrapper state exists. The
            /// message names the object's actual Java class.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                                JNIEnv.GetClassNameFromInstance (handle), "pub.zentemex.easypermissions.EasyPermissions.PermissionCallbacks"));
                return handle;
            }

            /// <summary>
            /// Deletes the global class reference once. Zeroing it afterwards keeps a repeated
            /// Dispose from deleting it again.
            /// </summary>
            protected override void Dispose (bool disposing)
            {
                if (this.class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (this.class_ref);
                this.class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// GetObjectClass returns a local reference, which is valid only for the current JNI
            /// frame. It is promoted to a global reference so later calls can use it, and the local
            /// one is freed at once.
            /// </summary>
            public IPermissionCallbacksInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                this.class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            /// <summary>
            /// Cached delegate for the Java-to-C# entry point. It is built on first request and
            /// reused after that.
            /// </summary>
            static Delegate cb_onPermissionsDenied_ILjava_util_List_;

            /// <summary>
            /// The connector string in the attribute on IPermissionCallbacks.OnPermissionsDenied
            /// names this method, which is how the runtime finds the handler when it binds the Java
            /// native method.
            /// </summary>
            static Delegate GetOnPermissionsDenied_ILjava_util_List_Handler ()
            {
                // The Action type lists the raw JNI values in order: environment pointer,
                // receiver, int argument, List reference.
                if (cb_onPermissionsDenied_ILjava_util_List_ == null)
                    cb_onPermissionsDenied_ILjava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_OnPermissionsDenied_ILjava_util_List_);
                return cb_onPermissionsDenied_ILjava_util_List_;
            }

            /// <summary>
            /// Called from Java. It finds the managed object behind native__this, wraps the Java
            /// List as an IList&lt;string&gt;, and calls the interface method. DoNotTransfer is
            /// used because Java still owns both references.
            /// </summary>
            static void n_OnPermissionsDenied_ILjava_util_List_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
            {
                global::Pub.Zentemex.Easypermissions.EasyPermissions.IPermissionCallbacks __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.EasyPermissions.IPermissionCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                System.Collections.Generic.IList<string> p1 = Android.Runtime.JavaList<string>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
                __this.OnPermissionsDenied (p0, p1);
            }
            /// <summary>
            /// Method ID cache, kept per instance because it depends on that instance's class_ref.
            /// Zero means it has not been looked up yet.
            /// </summary>
            IntPtr id_onPermissionsDenied_ILjava_util_List_;

            /// <summary>
            /// C#-to-Java direction. It looks up the method ID once, builds a Java List from p1,
            /// calls the Java method on Handle, then frees the List local reference.
            /// </summary>
            public unsafe void OnPermissionsDenied (int p0, System.Collections.Generic.IList<string> p1)
            {
                if (id_onPermissionsDenied_ILjava_util_List_ == IntPtr.Zero)
                    id_onPermissionsDenied_ILjava_util_List_ = JNIEnv.GetMethodID (class_ref, "onPermissionsDenied", "(ILjava/util/List;)V");
                IntPtr native_p1 = Android.Runtime.JavaList<string>.ToLocalJniHandle (p1);
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (p0);
                __args [1] = new JValue (native_p1);
                JNIEnv.CallVoidMethod (Handle, id_onPermissionsDenied_ILjava_util_List_, __args);
                JNIEnv.DeleteLocalRef (native_p1);
            }

            static Delegate cb_onPermissionsGranted_ILjava_util_List_;

            /// <summary>
            /// Handler for onPermissionsGranted, found through the connector string on
            /// IPermissionCallbacks.OnPermissionsGranted. It uses the same lazy caching as the
            /// denied handler.
            /// </summary>
            static Delegate GetOnPermissionsGranted_ILjava_util_List_Handler ()
            {
                if (cb_onPermissionsGranted_ILjava_util_List_ == null)
                    cb_onPermissionsGranted_ILjava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_OnPermissionsGranted_ILjava_util_List_);
                return cb_onPermissionsGranted_ILjava_util_List_;
            }

            /// <summary>
            /// Mirrors the denied entry point: the peer is looked up without taking ownership, and
            /// the List is wrapped rather than copied.
            /// </summary>
            static void n_OnPermissionsGranted_ILjava_util_List_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
            {
                global::Pub.Zentemex.Easypermissions.EasyPermissions.IPermissionCallbacks __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.EasyPermissions.IPermissionCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                System.Collections.Generic.IList<string> p1 = Android.Runtime.JavaList<string>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
                __this.OnPermissionsGranted (p0, p1);
            }
            IntPtr id_onPermissionsGranted_ILjava_util_List_;

            /// <summary>
            /// Same lookup, call and release sequence as OnPermissionsDenied, aimed at the Java
            /// onPermissionsGranted method.
            /// </summary>
            public unsafe void OnPermissionsGranted (int p0, System.Collections.Generic.IList<string> p1)
            {
                if (id_onPermissionsGranted_ILjava_util_List_ == IntPtr.Zero)
                    id_onPermissionsGranted_ILjava_util_List_ = JNIEnv.GetMethodID (class_ref, "onPermissionsGranted", "(ILjava/util/List;)V");
                IntPtr native_p1 = Android.Runtime.JavaList<string>.ToLocalJniHandle (p1);
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (p0);
                __args [1] = new JValue (native_p1);
                JNIEnv.CallVoidMethod (Handle, id_onPermissionsGranted_ILjava_util_List_, __args);
                JNIEnv.DeleteLocalRef (native_p1);
            }

            /// <summary>
            /// This callback comes from the platform result callback interface that
            /// IPermissionCallbacks extends. Its Java signature carries the grant results as int[].
            /// </summary>
            static Delegate cb_onRequestPermissionsResult_IarrayLjava_lang_String_arrayI;

            static Delegate GetOnRequestPermissionsResult_IarrayLjava_lang_String_arrayIHandler ()
            {
                if (cb_onRequestPermissionsResult_IarrayLjava_lang_String_arrayI == null)
                    cb_onRequestPermissionsResult_IarrayLjava_lang_String_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr, IntPtr>) n_OnRequestPermissionsResult_IarrayLjava_lang_String_arrayI);
                return cb_onRequestPermissionsResult_IarrayLjava_lang_String_arrayI;
            }

            /// <summary>
            /// The Java int[] grant results are read as an array of the Permission enum, so each
            /// code maps to its enum value. For example, a Java 0 becomes Permission.Granted and -1
            /// becomes Permission.Denied.
            /// </summary>
            static void n_OnRequestPermissionsResult_IarrayLjava_lang_String_arrayI (IntPtr jnienv, IntPtr native__this, int requestCode, IntPtr native_permissions, IntPtr native_grantResults)
            {
                global::Pub.Zentemex.Easypermissions.EasyPermissions.IPermissionCallbacks __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.EasyPermissions.IPermissionCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                string[] permissions = (string[]) JNIEnv.GetArray (native_permissions, JniHandleOwnership.DoNotTransfer, typeof (string));
                global::Android.Content.PM.Permission[] grantResults = (global::Android.Content.PM.Permission[]) JNIEnv.GetArray (native_grantResults, JniHandleOwnership.DoNotTransfer, typeof (global::Android.Content.PM.Permission));
                __this.OnRequestPermissionsResult (requestCode, permissions, grantResults);
                // After the managed handler returns, any changes it made to either array are
                // written back into the Java arrays, so the Java caller sees them.
                if (permissions != null)
                    JNIEnv.CopyArray (permissions, native_permissions);
                if (grantResults != null)
                    JNIEnv.CopyArray<global::Android.Content.PM.Permission> (grantResults, native_grantResults);
            }
            IntPtr id_onRequestPermissionsResult_IarrayLjava_lang_String_arrayI;

            /// <summary>
            /// Reverse direction: the enum array is turned into a Java int[] before the call.
            /// Afterwards both arrays are copied back into the managed ones and freed, each only
            /// when the caller passed a non-null array.
            /// </summary>
            public unsafe void OnRequestPermissionsResult (int requestCode, string[] permissions, [global::Android.Runtime.GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
            {
                if (id_onRequestPermissionsResult_IarrayLjava_lang_String_arrayI == IntPtr.Zero)
                    id_onRequestPermissionsResult_IarrayLjava_lang_String_arrayI = JNIEnv.GetMethodID (class_ref, "onRequestPermissionsResult", "(I[Ljava/lang/String;[I)V");
                IntPtr native_permissions = JNIEnv.NewArray (permissions);
                IntPtr native_grantResults = JNIEnv.NewArray<global::Android.Content.PM.Permission> (grantResults);
                JValue* __args = stackalloc JValue [3];
                __args [0] = new JValue (requestCode);
                __args [1] = new JValue (native_permissions);
                __args [2] = new JValue (native_grantResults);
                JNIEnv.CallVoidMethod (Handle, id_onRequestPermissionsResult_IarrayLjava_lang_String_arrayI, __args);
                if (permissions != null) {
                    JNIEnv.CopyArray (native_permissions, permissions);
                    JNIEnv.DeleteLocalRef (native_permissions);
                }
                if (grantResults != null) {
                    JNIEnv.CopyArray<global::Android.Content.PM.Permission> (native_grantResults, grantResults);
                    JNIEnv.DeleteLocalRef (native_grantResults);
                }
            }

        }
        /// <summary>
        /// Wraps a Java object that implements the rationale callbacks. It has the same layout as
        /// the permission invoker: Validate checks the type, the constructor pins the object's
        /// class as a global reference, and Dispose releases it.
        /// </summary>
        [global::Android.Runtime.Register ("pub/zentemex/easypermissions/EasyPermissions$RationaleCallbacks", DoNotGenerateAcw=true)]
        internal class IRationaleCallbacksInvoker : global::Java.Lang.Object, IRationaleCallbacks {

            /// <summary>
            /// Interface class handle used only by Validate. It reads _members, which is declared
            /// at the end of this class; C# initializes static fields before any static member is
            /// used, so that position does not matter.
            /// </summary>
            static IntPtr java_class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            /// <summary>
            /// As in the permission invoker, the object's concrete class is returned so method IDs
            /// resolve against it.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            IntPtr class_ref;

            public static new global::Pub.Zentemex.Easypermissions.EasyPermissions.IRationaleCallbacks GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.EasyPermissions.IRationaleCallbacks> (handle, transfer);
            }

            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                                JNIEnv.GetClassNameFromInstance (handle), "pub.zentemex.easypermissions.EasyPermissions.RationaleCallbacks"));
                return handle;
            }

            /// <summary>
            /// Releases the class reference once and zeroes the field, so a repeated Dispose does
            /// nothing.
            /// </summary>
            protected override void Dispose (bool disposing)
            {
                if (this.class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (this.class_ref);
                this.class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Validate runs first, so the class reference is only created for a handle that passed
            /// the instance check.
            /// </summary>
            public IRationaleCallbacksInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                this.class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            static Delegate cb_onRationaleAccepted_I;

            /// <summary>
            /// Handler named by the connector string on IRationaleCallbacks.OnRationaleAccepted. It
            /// is created once and cached in the static field.
            /// </summary>
            static Delegate GetOnRationaleAccepted_IHandler ()
            {
                if (cb_onRationaleAccepted_I == null)
                    cb_onRationaleAccepted_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnRationaleAccepted_I);
                return cb_onRationaleAccepted_I;
            }

            /// <summary>
            /// Java-to-C# entry point. It finds the managed peer without taking ownership and
            /// forwards the int unchanged.
            /// </summary>
            static void n_OnRationaleAccepted_I (IntPtr jnienv, IntPtr native__this, int p0)
            {
                global::Pub.Zentemex.Easypermissions.EasyPermissions.IRationaleCallbacks __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.EasyPermissions.IRationaleCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.OnRationaleAccepted (p0);
            }
            IntPtr id_onRationaleAccepted_I;

            /// <summary>
            /// Looks up the method ID on first use, then calls the Java method with the single int.
            /// No Java references are created, so nothing needs freeing.
            /// </summary>
            public unsafe void OnRationaleAccepted (int p0)
            {
                if (id_onRationaleAccepted_I == IntPtr.Zero)
                    id_onRationaleAccepted_I = JNIEnv.GetMethodID (class_ref, "onRationaleAccepted", "(I)V");
                JNIEnv.CallVoidMethod (Handle, id_onRationaleAccepted_I, new JValue (p0));
            }

            static Delegate cb_onRationaleDenied_I;

            /// <summary>
            /// Handler for onRationaleDenied, with the same lazy caching as the accepted handler.
            /// </summary>
            static Delegate GetOnRationaleDenied_IHandler ()
            {
                if (cb_onRationaleDenied_I == null)
                    cb_onRationaleDenied_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnRationaleDenied_I);
                return cb_onRationaleDenied_I;
            }

            /// <summary>
            /// Forwards the int from Java to the managed OnRationaleDenied in the same way.
            /// </summary>
            static void n_OnRationaleDenied_I (IntPtr jnienv, IntPtr native__this, int p0)
            {
                global::Pub.Zentemex.Easypermissions.EasyPermissions.IRationaleCallbacks __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.EasyPermissions.IRationaleCallbacks> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.OnRationaleDenied (p0);
            }
            IntPtr id_onRationaleDenied_I;

            /// <summary>
            /// Same pattern as OnRationaleAccepted, but targeting the Java onRationaleDenied
            /// method.
            /// </summary>
            public unsafe void OnRationaleDenied (int p0)
            {
                if (id_onRationaleDenied_I == IntPtr.Zero)
                    id_onRationaleDenied_I = JNIEnv.GetMethodID (class_ref, "onRationaleDenied", "(I)V");
                JNIEnv.CallVoidMethod (Handle, id_onRationaleDenied_I, new JValue (p0));
            }

            internal static readonly JniPeerMembers _members = new JniPeerMembers ("pub/zentemex/easypermissions/EasyPermissions$RationaleCallbacks", typeof (IRationaleCallbacksInvoker));
        }

        /// <summary>
        /// Maps the Java interface onto this C# interface. It names IPermissionCallbacksInvoker as
        /// the wrapper used when a Java object implementing the interface reaches C#. Because the
        /// interface extends the platform result callback, implementers must also provide
        /// OnRequestPermissionsResult.
        /// </summary>
        [global::Android.Runtime.Register ("pub/zentemex/easypermissions/EasyPermissions$PermissionCallbacks", "", "Pub.Zentemex.Easypermissions.EasyPermissions/IPermissionCallbacksInvoker")]
        public interface IPermissionCallbacks : global::Android.Support.V4.App.ActivityCompat.IOnRequestPermissionsResultCallback
        {

            // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/interface[@name='EasyPermissions.PermissionCallbacks']/method[@name='onPermissionsDenied' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.util.List&lt;java.lang.String&gt;']]"
            [global::Android.Runtime.Register ("onPermissionsDenied", "(ILjava/util/List;)V", "GetOnPermissionsDenied_ILjava_util_List_Handler:Pub.Zentemex.Easypermissions.EasyPermissions/IPermissionCallbacksInvoker, EasyPermissions.Xamarin.Android")]
            void OnPermissionsDenied (int p0, IList<string> p1);

            // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/interface[@name='EasyPermissions.PermissionCallbacks']/method[@name='onPermissionsGranted' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.util.List&lt;java.lang.String&gt;']]"
            [global::Android.Runtime.Register ("onPermissionsGranted", "(ILjava/util/List;)V", "GetOnPermissionsGranted_ILjava_util_List_Handler:Pub.Zentemex.Easypermissions.EasyPermissions/IPermissionCallbacksInvoker, EasyPermissions.Xamarin.Android")]
            void OnPermissionsGranted (int p0, IList<string> p1);
        }


        // Metadata.xml XPath interface reference: path="/api/package[@name='pub.zentemex.easypermissions']/interface[@name='EasyPermissions.RationaleCallbacks']"
        [global::Android.Runtime.Register ("pub/zentemex/easypermissions/EasyPermissions$RationaleCallbacks", "", "Pub.Zentemex.Easypermissions.EasyPermissions/IRationaleCallbacksInvoker")]
        public interface IRationaleCallbacks : IJavaObject
        {

            // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/interface[@name='EasyPermissions.RationaleCallbacks']/method[@name='onRationaleAccepted' and count(parameter)=1 and parameter[1][@type='int']]"
            [global::Android.Runtime.Register ("onRationaleAccepted", "(I)V", "GetOnRationaleAccepted_IHandler:Pub.Zentemex.Easypermissions.EasyPermissions/IRationaleCallbacksInvoker, EasyPermissions.Xamarin.Android")]
            void OnRationaleAccepted (int p0);

            // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/interface[@name='EasyPermissions.RationaleCallbacks']/method[@name='onRationaleDenied' and count(parameter)=1 and parameter[1][@type='int']]"
            [global::Android.Runtime.Register ("onRationaleDenied", "(I)V", "GetOnRationaleDenied_IHandler:Pub.Zentemex.Easypermissions.EasyPermissions/IRationaleCallbacksInvoker, EasyPermissions.Xamarin.Android")]
            void OnRationaleDenied (int p0);
        }
    }
}
