/*
 * Wraps a Java dialog fragment class so C# can create it, show it and subclass it through JNI.
 * NewInstance calls the Java static factory with the rationale text, button labels, theme, request
 * code and permissions, and returns a managed wrapper for the fragment Java builds.
 * ShowAllowingStateLoss forwards to Java by virtual call. Its n_ callback is reached through the
 * handler named in its Register attribute and routes Java calls into a managed override. All JNI
 * lookups in the class go through the static _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Pub.Zentemex.Easypermissions.Helper;

namespace Pub.Zentemex.Easypermissions
{
    // Metadata.xml XPath class reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='RationaleDialogFragmentCompat']"
    [global::Android.Runtime.Register("pub/zentemex/easypermissions/RationaleDialogFragmentCompat", DoNotGenerateAcw = true)]
    public class RationaleDialogFragmentCompat : global::Android.Support.V7.App.AppCompatDialogFragment
    {
        /// <summary>
        /// JNI handle of the Java class, read from the peer table at the bottom of the class.
        /// </summary>
        internal static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// Same class handle as class_ref, reported to the base fragment class as the Java class of
        /// this binding level.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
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
        /// Wraps a Java fragment that already exists, taking or leaving ownership of the reference
        /// as transfer says.
        /// </summary>
        protected RationaleDialogFragmentCompat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='RationaleDialogFragmentCompat']/constructor[@name='RationaleDialogFragmentCompat' and count(parameter)=0]"
        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe RationaleDialogFragmentCompat() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already attached, so no second Java
            // fragment is created.
            if (Handle != IntPtr.Zero)
                return;

            // The no-argument "()V" constructor needs no argument array, hence null. GetType()
            // lets a managed subclass be created as its own Java type.
            var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='RationaleDialogFragmentCompat']/method[@name='newInstance' and count(parameter)=6 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='java.lang.String[]']]"
        [global::Android.Runtime.Register("newInstance", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)Lpub/zentemex/easypermissions/RationaleDialogFragmentCompat;", "")]
        public static unsafe global::Pub.Zentemex.Easypermissions.RationaleDialogFragmentCompat NewInstance(string rationaleMsg, string positiveButton, string negativeButton, int theme, int requestCode, string[] permissions)
        {
            // Both strings and the permissions array become local references owned by this method.
            // They are deleted in the finally block after the call, even if the call throws.
            IntPtr native_rationaleMsg = JNIEnv.NewString(rationaleMsg);
            IntPtr native_positiveButton = JNIEnv.NewString(positiveButton);
            IntPtr native_negativeButton = JNIEnv.NewString(negativeButton);
            IntPtr native_permissions = JNIEnv.NewArray(permissions);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[6];
                __args[0] = new JniArgumentValue(native_rationaleMsg);
                __args[1] = new JniArgumentValue(native_positiveButton);
                __args[2] = new JniArgumentValue(native_negativeButton);
                __args[3] = new JniArgumentValue(theme);
                __args[4] = new JniArgumentValue(requestCode);
                __args[5] = new JniArgumentValue(native_permissions);
                // Static call with no instance. The key names the Java factory together with its
                // full JNI signature, including the return type.
                var __rm = _members.StaticMethods.InvokeObjectMethod("newInstance.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)Lpub/zentemex/easypermissions/RationaleDialogFragmentCompat;", __args);
                // TransferLocalRef lets the returned wrapper take over the local reference Java
                // handed back, so it is not deleted here.
                return global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.RationaleDialogFragmentCompat>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_rationaleMsg);
                JNIEnv.DeleteLocalRef(native_positiveButton);
                JNIEnv.DeleteLocalRef(native_negativeButton);
                // Copies the array elements back into permissions so the caller sees any change
                // Java made. Copying and releasing are both skipped when permissions is null.
                if (permissions != null)
                {
                    JNIEnv.CopyArray(native_permissions, permissions);
                    JNIEnv.DeleteLocalRef(native_permissions);
                }
            }
        }
        #region Exposed managed Java methods

        /// <summary>
        /// Delegate for Java-to-managed calls of showAllowingStateLoss, created on the first
        /// handler request and reused after that.
        /// </summary>
        static Delegate cb_showAllowingStateLoss_Landroid_support_v4_app_FragmentManager_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute of ShowAllowingStateLoss. The runtime asks for it when
        /// registering native methods for a managed subclass.
        /// </summary>
        static Delegate GetShowAllowingStateLoss_Landroid_support_v4_app_FragmentManager_Ljava_lang_String_Handler()
        {
            if (cb_showAllowingStateLoss_Landroid_support_v4_app_FragmentManager_Ljava_lang_String_ == null)
                cb_showAllowingStateLoss_Landroid_support_v4_app_FragmentManager_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, IntPtr>)n_ShowAllowingStateLoss_Landroid_support_v4_app_FragmentManager_Ljava_lang_String_);
            return cb_showAllowingStateLoss_Landroid_support_v4_app_FragmentManager_Ljava_lang_String_;
        }

        /// <summary>
        /// Runs when Java calls showAllowingStateLoss on an object backed by a managed subclass.
        /// All three incoming references belong to the JNI caller, so each is wrapped with
        /// DoNotTransfer and none is released here.
        /// </summary>
        static void n_ShowAllowingStateLoss_Landroid_support_v4_app_FragmentManager_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_manager, IntPtr native_tag)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Pub.Zentemex.Easypermissions.RationaleDialogFragmentCompat>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var manager = global::Java.Lang.Object.GetObject<global::Android.Support.V4.App.FragmentManager>(native_manager, JniHandleOwnership.DoNotTransfer);
            string tag = JNIEnv.GetString(native_tag, JniHandleOwnership.DoNotTransfer);
            __this.ShowAllowingStateLoss(manager, tag);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='pub.zentemex.easypermissions']/class[@name='RationaleDialogFragmentCompat']/method[@name='showAllowingStateLoss' and count(parameter)=2 and parameter[1][@type='android.support.v4.app.FragmentManager'] and parameter[2][@type='java.lang.String']]"
        [global::Android.Runtime.Register("showAllowingStateLoss", "(Landroid/support/v4/app/FragmentManager;Ljava/lang/String;)V", "GetShowAllowingStateLoss_Landroid_support_v4_app_FragmentManager_Ljava_lang_String_Handler")]
        public virtual unsafe void ShowAllowingStateLoss(global::Android.Support.V4.App.FragmentManager manager, string tag)
        {
            IntPtr native_tag = JNIEnv.NewString(tag);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                // A null manager is sent as a zero handle, which Java sees as null. Otherwise the
                // manager's own handle is passed, so no local reference is made or freed for it.
                __args[0] = new JniArgumentValue((manager == null) ? IntPtr.Zero : manager.Handle);
                __args[1] = new JniArgumentValue(native_tag);
                // A virtual invocation lets a subclass override of showAllowingStateLoss run.
                _members.InstanceMethods.InvokeVirtualVoidMethod("showAllowingStateLoss.(Landroid/support/v4/app/FragmentManager;Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                // Only tag produced a local reference in this method, so it is the only one
                // deleted.
                JNIEnv.DeleteLocalRef(native_tag);
            }
        }
        #endregion

        /// <summary>
        /// Peer table for this class, shared by class_ref, the constructor and every JNI call
        /// above. It binds the Java class name to this managed type.
        /// </summary>
        internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers("pub/zentemex/easypermissions/RationaleDialogFragmentCompat", typeof(RationaleDialogFragmentCompat));
    }
}
