// Stand-in for the Java library pub.zentemex.easypermissions (EasyPermissions, PermissionRequest), written from the binding's callers; JNI calls reach it by [Register] name and signature.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Support.V4.App;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using Java.Interop;

namespace Java.Easypermissions
{
    [Register("pub/zentemex/easypermissions/EasyPermissions")]
    static class EasyPermissions
    {
        internal const string PermissionCallbacks = "pub/zentemex/easypermissions/EasyPermissions$PermissionCallbacks";
        internal const string RationaleCallbacks = "pub/zentemex/easypermissions/EasyPermissions$RationaleCallbacks";
        const string AfterPermissionGranted = "pub.zentemex.easypermissions.AfterPermissionGranted";

        // Calls a Java interface method on a receiver that implements it.
        internal static void Notify(object oReceiver, string sInterface, string sName, string sSignature, params object[] aArgs)
        {
            if (JavaVM.IsInstanceOf(oReceiver, sInterface)) JavaVM.Invoke(sInterface, oReceiver, sName, sSignature, aArgs);
        }

        /// <summary>
        /// The library answers true for every permission below Android 6; this stub checks each one
        /// whatever the release.
        /// </summary>
        [Register("hasPermissions", "(Landroid/content/Context;[Ljava/lang/String;)Z", "")]
        static bool HasPermissions(Context oContext, string[] aPerms) => aPerms.All(p => oContext.CheckSelfPermission(p) == Permission.Granted);

        [Register("requestPermissions", "(Landroid/app/Activity;Ljava/lang/String;I[Ljava/lang/String;)V", "")]
        static void RequestPermissions(Activity oHost, string sRationale, int iRequestCode, string[] aPerms) =>
            RequestPermissions(new PermissionRequest(PermissionHelper.NewInstance(oHost), iRequestCode, aPerms) { Rationale = sRationale });

        [Register("requestPermissions", "(Landroid/support/v4/app/Fragment;Ljava/lang/String;I[Ljava/lang/String;)V", "")]
        static void RequestPermissions(Fragment oHost, string sRationale, int iRequestCode, string[] aPerms) =>
            RequestPermissions(new PermissionRequest(PermissionHelper.NewInstance(oHost), iRequestCode, aPerms) { Rationale = sRationale });

        // All granted already: the granted result at once; else the rationale after an earlier denial, or the request.
        [Register("requestPermissions", "(Lpub/zentemex/easypermissions/PermissionRequest;)V", "")]
        static void RequestPermissions(PermissionRequest oRequest)
        {
            PermissionHelper oHelper = oRequest.Helper;
            if (HasPermissions(oHelper.Context, oRequest.Perms))
                OnRequestPermissionsResult(oRequest.RequestCode, oRequest.Perms, oRequest.Perms.Select(p => (int)Permission.Granted).ToArray(), new object[] { oHelper.Host });
            else
                oHelper.RequestPermissions(oRequest.Rationale, oRequest.PositiveButton, oRequest.NegativeButton, oRequest.Theme, oRequest.RequestCode, oRequest.Perms);
        }

        [Register("onRequestPermissionsResult", "(I[Ljava/lang/String;[I[Ljava/lang/Object;)V", "")]
        static void OnRequestPermissionsResult(int iRequestCode, string[] aPerms, int[] aGrantResults, object[] aReceivers)
        {
            List<string> oGranted = new List<string>(), oDenied = new List<string>();
            for (int i = 0; i < aPerms.Length; i++) (aGrantResults[i] == (int)Permission.Granted ? oGranted : oDenied).Add(aPerms[i]);
            foreach (object oReceiver in aReceivers)
            {
                if (oGranted.Count > 0) Notify(oReceiver, PermissionCallbacks, "onPermissionsGranted", "(ILjava/util/List;)V", iRequestCode, oGranted);
                if (oDenied.Count > 0) Notify(oReceiver, PermissionCallbacks, "onPermissionsDenied", "(ILjava/util/List;)V", iRequestCode, oDenied);
                if (oGranted.Count > 0 && oDenied.Count == 0) RunAnnotatedMethods(oReceiver, iRequestCode);
            }
        }

        // The receiver's methods, its base classes' included, annotated @AfterPermissionGranted with this request code.
        static void RunAnnotatedMethods(object oReceiver, int iRequestCode)
        {
            for (Type t = oReceiver.GetType(); t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (Attribute a in m.GetCustomAttributes(false))
                    if (a.GetType().GetCustomAttribute<AnnotationAttribute>()?.JavaName == AfterPermissionGranted
                        && (int)a.GetType().GetProperties().First(p => p.GetCustomAttribute<RegisterAttribute>()?.Name == "value").GetValue(a) == iRequestCode)
                        m.Invoke(oReceiver, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        [Register("permissionPermanentlyDenied", "(Landroid/app/Activity;Ljava/lang/String;)Z", "")]
        static bool PermissionPermanentlyDenied(Activity oHost, string sPerm) => PermissionHelper.NewInstance(oHost).PermissionPermanentlyDenied(sPerm);

        [Register("permissionPermanentlyDenied", "(Landroid/support/v4/app/Fragment;Ljava/lang/String;)Z", "")]
        static bool PermissionPermanentlyDenied(Fragment oHost, string sPerm) => PermissionHelper.NewInstance(oHost).PermissionPermanentlyDenied(sPerm);

        [Register("somePermissionDenied", "(Landroid/app/Activity;[Ljava/lang/String;)Z", "")]
        static bool SomePermissionDenied(Activity oHost, string[] aPerms) => PermissionHelper.NewInstance(oHost).SomePermissionDenied(aPerms);

        [Register("somePermissionDenied", "(Landroid/support/v4/app/Fragment;[Ljava/lang/String;)Z", "")]
        static bool SomePermissionDenied(Fragment oHost, string[] aPerms) => PermissionHelper.NewInstance(oHost).SomePermissionDenied(aPerms);

        [Register("somePermissionPermanentlyDenied", "(Landroid/app/Activity;Ljava/util/List;)Z", "")]
        static bool SomePermissionPermanentlyDenied(Activity oHost, IList<string> oPerms) => PermissionHelper.NewInstance(oHost).SomePermissionPermanentlyDenied(oPerms);

        [Register("somePermissionPermanentlyDenied", "(Landroid/support/v4/app/Fragment;Ljava/util/List;)Z", "")]
        static bool SomePermissionPermanentlyDenied(Fragment oHost, IList<string> oPerms) => PermissionHelper.NewInstance(oHost).SomePermissionPermanentlyDenied(oPerms);
    }

    [Register("pub/zentemex/easypermissions/PermissionRequest")]
    class PermissionRequest
    {
        internal PermissionRequest(PermissionHelper oHelper, int iRequestCode, string[] aPerms) { Helper = oHelper; RequestCode = iRequestCode; Perms = aPerms; }

        internal PermissionHelper Helper { get; }
        internal int RequestCode { get; }
        internal string[] Perms { get; }
        internal string Rationale { get; set; } = "This app needs these permissions to work.";
        /// <summary>
        /// The button texts are fixed in this stub; the library's builder also sets them and the
        /// theme, which this Builder cannot.
        /// </summary>
        internal string PositiveButton { get; } = "OK";
        internal string NegativeButton { get; } = "Cancel";
        internal int Theme { get; set; } = -1;

        [Register("pub/zentemex/easypermissions/PermissionRequest$Builder")]
        class Builder
        {
            readonly PermissionRequest m_oRequest;

            [Register(".ctor", "(Landroid/app/Activity;I[Ljava/lang/String;)V", "")]
            Builder(Activity oHost, int iRequestCode, string[] aPerms) { m_oRequest = new PermissionRequest(PermissionHelper.NewInstance(oHost), iRequestCode, aPerms); }

            [Register(".ctor", "(Landroid/support/v4/app/Fragment;I[Ljava/lang/String;)V", "")]
            Builder(Fragment oHost, int iRequestCode, string[] aPerms) { m_oRequest = new PermissionRequest(PermissionHelper.NewInstance(oHost), iRequestCode, aPerms); }

            [Register("setRationale", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/PermissionRequest$Builder;", "")]
            Builder SetRationale(string s) { m_oRequest.Rationale = s; return this; }

            [Register("build", "()Lpub/zentemex/easypermissions/PermissionRequest;", "")]
            PermissionRequest Build() => m_oRequest;
        }
    }
}
