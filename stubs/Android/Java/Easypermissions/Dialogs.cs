// Stand-in for pub.zentemex.easypermissions' dialogs (RationaleDialogFragmentCompat, AppSettingsDialog and its Builder), shown on the stand-in device; written from the binding's callers.
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Java.Easypermissions
{
    [Register("pub/zentemex/easypermissions/RationaleDialogFragmentCompat")]
    class RationaleDialogFragmentCompat
    {
        internal const string Tag = "RationaleDialogFragmentCompat";
        string m_sRationale, m_sPositive, m_sNegative;
        int m_iRequestCode;
        string[] m_aPerms;

        /// <summary>
        /// The theme argument is dropped, so the dialog keeps the device's look, while the library
        /// styles its rationale dialog with that theme.
        /// </summary>
        [Register("newInstance", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;II[Ljava/lang/String;)Lpub/zentemex/easypermissions/RationaleDialogFragmentCompat;", "")]
        internal static RationaleDialogFragmentCompat NewInstance(string sRationale, string sPositive, string sNegative, int iTheme, int iRequestCode, string[] aPerms) =>
            new RationaleDialogFragmentCompat { m_sRationale = sRationale, m_sPositive = sPositive, m_sNegative = sNegative, m_iRequestCode = iRequestCode, m_aPerms = aPerms };

        // The callbacks are the manager's parent fragment, else its activity. Accepting requests the permissions; declining reports them denied.
        [Register("showAllowingStateLoss", "(Landroid/support/v4/app/FragmentManager;Ljava/lang/String;)V", "")]
        internal void ShowAllowingStateLoss(FragmentManager oManager, string sTag)
        {
            // No fragment is added to the manager and the tag goes unused, so searching the
            // manager for that tag finds nothing, unlike the library's dialog fragment, which is
            // shown in the manager under the tag.
            Java.Lang.Object oHost = (Java.Lang.Object)oManager.Parent ?? oManager.Activity;
            Device.Show(new DeviceDialog(null, m_sRationale, m_sPositive, () =>
            {
                EasyPermissions.Notify(oHost, EasyPermissions.RationaleCallbacks, "onRationaleAccepted", "(I)V", m_iRequestCode);
                (oHost is Fragment oFragment ? PermissionHelper.NewInstance(oFragment) : PermissionHelper.NewInstance((Activity)oHost)).DirectRequestPermissions(m_iRequestCode, m_aPerms);
            }, m_sNegative, () =>
            {
                EasyPermissions.Notify(oHost, EasyPermissions.RationaleCallbacks, "onRationaleDenied", "(I)V", m_iRequestCode);
                EasyPermissions.Notify(oHost, EasyPermissions.PermissionCallbacks, "onPermissionsDenied", "(ILjava/util/List;)V", m_iRequestCode, new System.Collections.Generic.List<string>(m_aPerms));
            }));
        }
    }

    [Register("pub/zentemex/easypermissions/AppSettingsDialog")]
    class AppSettingsDialog
    {
        Java.Lang.Object m_oHost;
        string m_sTitle = "Permissions Required", m_sRationale = "Open the app settings to change this app's permissions.", m_sPositive = "OK", m_sNegative = "Cancel";
        int m_iRequestCode = 16061;

        // Confirming opens the app's page in the device settings.
        [Register("show", "()V", "")]
        void Show() => Device.Show(new DeviceDialog(m_sTitle, m_sRationale, m_sPositive, () =>
        {
            Context oContext = m_oHost as Context ?? ((Fragment)m_oHost).Context;
            Intent oIntent = new Intent("android.settings.APPLICATION_DETAILS_SETTINGS", Android.Net.Uri.FromParts("package", oContext.PackageName, null));
            if (m_oHost is Fragment oFragment) oFragment.StartActivityForResult(oIntent, m_iRequestCode);
            else ((Activity)m_oHost).StartActivityForResult(oIntent, m_iRequestCode);
        }, m_sNegative, null));

        [Register("pub/zentemex/easypermissions/AppSettingsDialog$Builder")]
        class Builder
        {
            readonly AppSettingsDialog m_oDialog = new AppSettingsDialog();

            [Register(".ctor", "(Landroid/app/Activity;)V", "")]
            Builder(Activity oActivity) { m_oDialog.m_oHost = oActivity; }

            [Register(".ctor", "(Landroid/support/v4/app/Fragment;)V", "")]
            Builder(Fragment oFragment) { m_oDialog.m_oHost = oFragment; }

            [Register("setTitle", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "")]
            Builder SetTitle(string s) { m_oDialog.m_sTitle = s; return this; }

            [Register("setRationale", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "")]
            Builder SetRationale(string s) { m_oDialog.m_sRationale = s; return this; }

            [Register("setPositiveButton", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "")]
            Builder SetPositiveButton(string s) { m_oDialog.m_sPositive = s; return this; }

            [Register("setNegativeButton", "(Ljava/lang/String;)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "")]
            Builder SetNegativeButton(string s) { m_oDialog.m_sNegative = s; return this; }

            [Register("setRequestCode", "(I)Lpub/zentemex/easypermissions/AppSettingsDialog$Builder;", "")]
            Builder SetRequestCode(int i) { m_oDialog.m_iRequestCode = i; return this; }

            [Register("build", "()Lpub/zentemex/easypermissions/AppSettingsDialog;", "")]
            AppSettingsDialog Build() => m_oDialog;
        }
    }
}
