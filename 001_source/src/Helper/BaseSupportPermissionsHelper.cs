/*
 * Lets C# code call and subclass a Java permission-helper class across JNI. The abstract class
 * forwards ShowRequestPermissionRationale to Java and leaves SupportFragmentManager abstract. Its
 * static n_ methods are reached through the handler methods named in the Register attributes, and
 * they let Java call managed overrides of those two members. BaseSupportPermissionsHelperInvoker
 * is the concrete type used for a Java instance with no managed subclass, and it forwards the
 * abstract getters and permission calls straight to Java. Every call looks up its Java member in a
 * shared peer table by a name-plus-signature key, and each JNI local reference made for arguments
 * is released in a finally block.
 */
using System;
using Android.Support.V4.App;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Android.Content;
using Android.Content.PM;

namespace Pub.Zentemex.Easypermissions.Helper
{
    // Metadata.xml XPath class reference: path="/api/package[@name='pub.zentemex.easypermissions.helper']/class[@name='BaseSupportPermissionsHelper']"
    [global::Android.Runtime.Register("pub/zentemex/easypermissions/helper/BaseSupportPermissionsHelper", DoNotGenerateAcw = true)]
    [global::Java.Interop.JavaTypeParameters(new string[] { "T" })]
    public abstract class BaseSupportPermissionsHelper : global::Pub.Zentemex.Easypermissions.Helper.PermissionHelper
    {
        // JNI handle of the Java class, read from the shared peer table, so it stays valid for as
        // long as _members does.
        internal static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        // Gives the base-class JNI helpers this class's peer table, so member lookups resolve
        // against this Java class rather than the parent's.
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        // Returns the same class handle as class_ref, reported to the base class as the Java class
        // of this binding level.
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        // Managed type that pairs with the class handle above.
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        // Wraps an existing Java object; transfer says whether this wrapper takes over the given
        // reference and later releases it. The invoker builds on this constructor.
        protected BaseSupportPermissionsHelper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='pub.zentemex.easypermissions.helper']/class[@name='BaseSupportPermissionsHelper']/constructor[@name='BaseSupportPermissionsHelper' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
        [global::Android.Runtime.Register(".ctor", "(Ljava/lang/Object;)V", "")]
        public unsafe BaseSupportPermissionsHelper(global::Java.Lang.Object host) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already attached to this wrapper, so
            // creating a second one must be skipped.
            if (Handle != IntPtr.Zero)
                return;

            // The host goes to Java as a local reference owned by this method, and the finally
            // block deletes it whether or not construction succeeds.
            IntPtr native_host = JNIEnv.ToLocalJniHandle(host);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_host);
                // Passing GetType() instead of this class lets a managed subclass be created as
                // its own Java type, so Java can call its overrides back.
                var __r = _members.InstanceMethods.StartCreateInstance("(Ljava/lang/Object;)V", GetType(), __args);
                // Attaching the new handle, with ownership of the returned local reference,
                // between the start and finish steps means the wrapper is already bound to its
                // Java object when FinishCreateInstance runs.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Ljava/lang/Object;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_host);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions.helper']/class[@name='BaseSupportPermissionsHelper']/method[@name='getSupportFragmentManager' and count(parameter)=0]"
        public abstract global::Android.Support.V4.App.FragmentManager SupportFragmentManager
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions.helper']/class[@name='BaseSupportPermissionsHelper']/method[@name='getSupportFragmentManager' and count(parameter)=0]"
            [global::Android.Runtime.Register("getSupportFragmentManager", "()Landroid/support/v4/app/FragmentManager;", "GetGetSupportFragmentManagerHandler")]
            get;
        }

        // Delegate for Java-to-managed calls of getSupportFragmentManager. It is created on the
        // first handler request and reused after that.
        static Delegate cb_getSupportFragmentManager;
#pragma warning disable 0169
        // Named in the Register attribute of SupportFragmentManager. The runtime asks for it when
        // it registers native methods for a managed subclass.
        static Delegate GetGetSupportFragmentManagerHandler()
        {
            if (cb_getSupportFragmentManager == null)
              cb_getSupportFragmentManager = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetSupportFragmentManager);
            return cb_getSupportFragmentManager;
        }

        // Entry point used when Java calls getSupportFragmentManager on an object backed by a
        // managed subclass.
        static IntPtr n_GetSupportFragmentManager(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer: the incoming this-reference belongs to the JNI caller, so the managed
            // peer is looked up without taking ownership of it.
            var __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.BaseSupportPermissionsHelper>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The fragment manager goes back to Java as a new local reference, which the Java
            // caller then owns.
            return JNIEnv.ToLocalJniHandle(__this.SupportFragmentManager);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions.helper']/class[@name='BaseSupportPermissionsHelper']/method[@name='showRequestPermissionRationale' and count(parameter)=6 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='java.lang.String[]']]"
        [global::Android.Runtime.Register("showRequestPermissionRationale", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)V", "GetShowRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_Handler")]
        public override unsafe void ShowRequestPermissionRationale(string rationale, string positiveButton, string negativeButton, int theme, int requestCode, params string[] perms)
        {
            // Four local references are created here, and each is deleted in the finally block;
            // theme and requestCode travel by value.
            IntPtr native_rationale = JNIEnv.NewString(rationale);
            IntPtr native_positiveButton = JNIEnv.NewString(positiveButton);
            IntPtr native_negativeButton = JNIEnv.NewString(negativeButton);
            IntPtr native_perms = JNIEnv.NewArray(perms);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[6];
                __args[0] = new JniArgumentValue(native_rationale);
                __args[1] = new JniArgumentValue(native_positiveButton);
                __args[2] = new JniArgumentValue(native_negativeButton);
                __args[3] = new JniArgumentValue(theme);
                __args[4] = new JniArgumentValue(requestCode);
                __args[5] = new JniArgumentValue(native_perms);
                // A virtual invocation means a Java subclass's override of
                // showRequestPermissionRationale runs instead of this class's version.
                _members.InstanceMethods.InvokeVirtualVoidMethod("showRequestPermissionRationale.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_rationale);
                JNIEnv.DeleteLocalRef(native_positiveButton);
                JNIEnv.DeleteLocalRef(native_negativeButton);
                // The array reference is copied back and released only when perms is non-null.
                if (perms != null)
                {
                    // Copies the Java array's elements back into perms, so any element Java
                    // replaced during the call is visible to the caller.
                    JNIEnv.CopyArray(native_perms, perms);
                    JNIEnv.DeleteLocalRef(native_perms);
                }
            }
        }

        // Cached delegate for the Java-to-managed route of showRequestPermissionRationale. It is
        // filled on first request, like cb_getSupportFragmentManager.
        static Delegate cb_showRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_;
#pragma warning disable 0169
        static Delegate GetShowRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_Handler()
        {
            if (cb_showRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_ == null)
                cb_showRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, int, int, IntPtr>)n_ShowRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_);
            return cb_showRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_;
        }

        // Runs when Java calls showRequestPermissionRationale on an object backed by a managed
        // subclass. It turns each JNI argument into a managed value without taking ownership, then
        // calls the managed override.
        static void n_ShowRequestPermissionRationale_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IIarrayLjava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_rationale, IntPtr native_positiveButton, IntPtr native_negativeButton, int theme, int requestCode, IntPtr native_perms)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.Helper.BaseSupportPermissionsHelper>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string rationale = JNIEnv.GetString(native_rationale, JniHandleOwnership.DoNotTransfer);
            string positiveButton = JNIEnv.GetString(native_positiveButton, JniHandleOwnership.DoNotTransfer);
            string negativeButton = JNIEnv.GetString(native_negativeButton, JniHandleOwnership.DoNotTransfer);
            string[] perms = (string[])JNIEnv.GetArray(native_perms, JniHandleOwnership.DoNotTransfer, typeof(string));
            __this.ShowRequestPermissionRationale(rationale, positiveButton, negativeButton, theme, requestCode, perms);
            // Writes the managed array back into the Java array, so changes the override made
            // reach the Java caller. This is skipped when perms came back null.
            if (perms != null)
                JNIEnv.CopyArray(perms, native_perms);
        }
#pragma warning restore 0169

        // Peer table shared by every JNI call in this class and by class_ref. XAPeerMembers binds
        // the Java class name to this managed type.
        internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers("pub/zentemex/easypermissions/helper/BaseSupportPermissionsHelper", typeof(BaseSupportPermissionsHelper));
    }

    /// <summary>
    /// Concrete wrapper for Java objects whose class is this abstract one, since the abstract
    /// managed class cannot itself be instantiated.
    /// </summary>
    [global::Android.Runtime.Register("pub/zentemex/easypermissions/helper/BaseSupportPermissionsHelper", DoNotGenerateAcw = true)]
    internal class BaseSupportPermissionsHelperInvoker : BaseSupportPermissionsHelper
    {
        public BaseSupportPermissionsHelperInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// Returns the invoker's own peer table, declared below, in place of the base class's
        /// table.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Forwards to the Java implementation. TransferLocalRef hands the returned local reference
        /// to the new wrapper, which becomes responsible for releasing it.
        /// </summary>
        public override unsafe global::Android.Support.V4.App.FragmentManager SupportFragmentManager
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions.helper']/class[@name='BaseSupportPermissionsHelper']/method[@name='getSupportFragmentManager' and count(parameter)=0]"
            [global::Android.Runtime.Register("getSupportFragmentManager", "()Landroid/support/v4/app/FragmentManager;", "GetGetSupportFragmentManagerHandler")]
            get
            {
                const string __id = "getSupportFragmentManager.()Landroid/support/v4/app/FragmentManager;";
                // Abstract-method invocation dispatches through the Java object's actual class,
                // which supplies the body.
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Android.Support.V4.App.FragmentManager>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Context comes from PermissionHelper and is forwarded to Java the same way as
        /// SupportFragmentManager.
        /// </summary>
        public override unsafe global::Android.Content.Context Context
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions.helper']/class[@name='BaseSupportPermissionsHelper']/method[@name='getContext' and count(parameter)=0]"
            [global::Android.Runtime.Register("getContext", "()Landroid/content/Context;", "GetGetContextHandler")]
            get
            {
                const string __id = "getContext.()Landroid/content/Context;";
                var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod(__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Android.Content.Context>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Separate peer table mapping the same Java class to the invoker type.
        /// </summary>
        static readonly JniPeerMembers _members = new JniPeerMembers("pub/zentemex/easypermissions/helper/BaseSupportPermissionsHelper", typeof(BaseSupportPermissionsHelperInvoker));

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions.helper']/class[@name='BaseSupportPermissionsHelper']/method[@name='directRequestPermissions' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String[]']]"
        [global::Android.Runtime.Register("directRequestPermissions", "(I[Ljava/lang/String;)V", "GetDirectRequestPermissions_IarrayLjava_lang_String_Handler")]
        public override unsafe void DirectRequestPermissions(int p0, params string[] p1)
        {
            // p1 becomes a Java String array local reference. As in
            // ShowRequestPermissionRationale, its elements are copied back and the reference
            // released only when p1 is non-null.
            const string __id = "directRequestPermissions.(I[Ljava/lang/String;)V";
            IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray(p1);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(p0);
                __args[1] = new JniArgumentValue(native_p1);
                _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
            }
            finally
            {
                if (p1 != null)
                {
                    global::Android.Runtime.JNIEnv.CopyArray(native_p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef(native_p1);
                }
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions.helper']/class[@name='BaseSupportPermissionsHelper']/method[@name='shouldShowRequestPermissionRationale' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register("shouldShowRequestPermissionRationale", "(Ljava/lang/String;)Z", "GetShouldShowRequestPermissionRationale_Ljava_lang_String_Handler")]
        public override unsafe bool ShouldShowRequestPermissionRationale(string p0)
        {
            // Returning from inside the try still runs the finally block, so the local string is
            // deleted after Java's boolean result has been read.
            const string __id = "shouldShowRequestPermissionRationale.(Ljava/lang/String;)Z";
            IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString(p0);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(native_p0);
                return _members.InstanceMethods.InvokeAbstractBooleanMethod(__id, this, __args);
            }
            finally
            {
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_p0);
            }
        }

    }
}
