// Stand-in for pub.zentemex.easypermissions.helper (PermissionHelper, BaseSupportPermissionsHelper and its activity and support-fragment forms), written from the binding's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using Android.Support.V7.App;

namespace Java.Easypermissions
{
    [Register("pub/zentemex/easypermissions/helper/PermissionHelper")]
    abstract class PermissionHelper
    {
        protected PermissionHelper(Java.Lang.Object oHost) { Host = oHost; }

        public Java.Lang.Object Host { [Register("getHost", "()Ljava/lang/Object;", "")] get; }
        public abstract Context Context { [Register("getContext", "()Landroid/content/Context;", "")] get; }

        /// <summary>
        /// A plain Activity throws here, unlike the library, which gives it its own activity helper
        /// (and a low-API helper before Android M).
        /// </summary>
        [Register("newInstance", "(Landroid/app/Activity;)Lpub/zentemex/easypermissions/helper/PermissionHelper;", "")]
        internal static PermissionHelper NewInstance(Activity oHost) => oHost is AppCompatActivity oActivity ? new AppCompatActivityPermissionHelper(oActivity)
            : throw new MissingMethodException("pub/zentemex/easypermissions/helper/PermissionHelper for an Activity that is no AppCompatActivity has no replacement in the stand-in");

        [Register("newInstance", "(Landroid/support/v4/app/Fragment;)Lpub/zentemex/easypermissions/helper/PermissionHelper;", "")]
        internal static PermissionHelper NewInstance(Fragment oHost) => new SupportFragmentPermissionHelper(oHost);

        [Register("directRequestPermissions", "(I[Ljava/lang/String;)V", "")]
        public abstract void DirectRequestPermissions(int iRequestCode, string[] aPerms);

        [Register("shouldShowRequestPermissionRationale", "(Ljava/lang/String;)Z", "")]
        public abstract bool ShouldShowRequestPermissionRationale(string sPerm);

        [Register("showRequestPermissionRationale", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)V", "")]
        public abstract void ShowRequestPermissionRationale(string sRationale, string sPositive, string sNegative, int iTheme, int iRequestCode, string[] aPerms);

        // The rationale first when a permission was denied before, else the request.
        [Register("requestPermissions", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)V", "")]
        public void RequestPermissions(string sRationale, string sPositive, string sNegative, int iTheme, int iRequestCode, string[] aPerms)
        {
            if (SomePermissionDenied(aPerms)) ShowRequestPermissionRationale(sRationale, sPositive, sNegative, iTheme, iRequestCode, aPerms);
            else DirectRequestPermissions(iRequestCode, aPerms);
        }

        [Register("permissionPermanentlyDenied", "(Ljava/lang/String;)Z", "")]
        public bool PermissionPermanentlyDenied(string sPerm) => !ShouldShowRequestPermissionRationale(sPerm);

        [Register("somePermissionDenied", "([Ljava/lang/String;)Z", "")]
        public bool SomePermissionDenied(string[] aPerms) => aPerms.Any(ShouldShowRequestPermissionRationale);

        [Register("somePermissionPermanentlyDenied", "(Ljava/util/List;)Z", "")]
        public bool SomePermissionPermanentlyDenied(IList<string> oPerms) => oPerms.Any(PermissionPermanentlyDenied);
    }

    // The rationale as a RationaleDialogFragmentCompat in the host's support fragment manager.
    [Register("pub/zentemex/easypermissions/helper/BaseSupportPermissionsHelper")]
    abstract class BaseSupportPermissionsHelper : PermissionHelper
    {
        protected BaseSupportPermissionsHelper(Java.Lang.Object oHost) : base(oHost) { }

        public abstract FragmentManager SupportFragmentManager { [Register("getSupportFragmentManager", "()Landroid/support/v4/app/FragmentManager;", "")] get; }

        /// <summary>
        /// Nothing checks whether a rationale dialog is already in the manager under the tag, so
        /// each call shows another one; the library returns early when it finds one there.
        /// </summary>
        public override void ShowRequestPermissionRationale(string sRationale, string sPositive, string sNegative, int iTheme, int iRequestCode, string[] aPerms) =>
            RationaleDialogFragmentCompat.NewInstance(sRationale, sPositive, sNegative, iTheme, iRequestCode, aPerms).ShowAllowingStateLoss(SupportFragmentManager, RationaleDialogFragmentCompat.Tag);
    }

    [Register("pub/zentemex/easypermissions/helper/AppCompatActivityPermissionHelper")]
    class AppCompatActivityPermissionHelper : BaseSupportPermissionsHelper
    {
        readonly AppCompatActivity m_oActivity;

        internal AppCompatActivityPermissionHelper(AppCompatActivity oActivity) : base(oActivity) { m_oActivity = oActivity; }

        public override Context Context => m_oActivity;
        public override FragmentManager SupportFragmentManager => m_oActivity.SupportFragmentManager;
        public override void DirectRequestPermissions(int iRequestCode, string[] aPerms) => m_oActivity.RequestPermissions(aPerms, iRequestCode);
        public override bool ShouldShowRequestPermissionRationale(string sPerm) => m_oActivity.ShouldShowRequestPermissionRationale(sPerm);
    }

    [Register("pub/zentemex/easypermissions/helper/SupportFragmentPermissionHelper")]
    class SupportFragmentPermissionHelper : BaseSupportPermissionsHelper
    {
        readonly Fragment m_oFragment;

        internal SupportFragmentPermissionHelper(Fragment oFragment) : base(oFragment) { m_oFragment = oFragment; }

        public override Context Context => m_oFragment.Activity;
        public override FragmentManager SupportFragmentManager => m_oFragment.ChildFragmentManager;
        public override void DirectRequestPermissions(int iRequestCode, string[] aPerms) => m_oFragment.RequestPermissions(aPerms, iRequestCode);
        public override bool ShouldShowRequestPermissionRationale(string sPerm) => m_oFragment.ShouldShowRequestPermissionRationale(sPerm);
    }
}
