/*
 * Launcher screen where the user chooses an inside-store or outside/pump transaction before
 * logging in. InitializeForm registers a single content group with nothing to hide and wires two
 * buttons. Each button sets ServiceConfiguration.TransactionType and then navigates down to
 * LoginActivity. PopulateForm starts geolocation at once if location permission is already held;
 * otherwise it requests location and storage permissions through EasyPermissions. The system's
 * answer arrives in OnRequestPermissionsResult and is handed to EasyPermissions, which calls back
 * OnPermissionsGranted or OnPermissionsDenied. A grant restarts geolocation only when fine
 * location is among the granted permissions. ExecuteService performs no work here.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Locations;
using Android.Text;
using Android.Animation;
using Android.Util;
using Android.Views;
using System;
using System.IO;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using VALVALIX.MobilePayment.Android.UI.ViewManagement;

using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Core.WebServices;

using BririDex.Shared.Core.Diagnostics;

using Android.Support.V4.App;
using Android.Support.V4.Content;

using Pub.Zentemex.Easypermissions;

using Com.Google.Zxing;
using System.Collections.Generic;

using Com.Google.Zxing.Client.Result;
using System.Linq;

using ZXing.QrCode.Internal;
using ZXingActivity = Com.Google.Zxing.Client.Android.CaptureActivity;
using ViewGroup = VALVALIX.MobilePayment.Core.UI.ViewManagement.ViewGroup;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Android.UI
{
    /// <summary>
    /// MainLauncher makes this the app's entry activity. AdjustPan pans the window instead of
    /// resizing it when the soft keyboard opens.
    /// </summary>
    [Activity(Label = "@string/common_launcher_label", WindowSoftInputMode = global::Android.Views.SoftInput.AdjustPan, MainLauncher = true, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class TransactionTypeActivity : BaseActivity, EasyPermissions.IPermissionCallbacks
    {
        /// <summary>
        /// Ties the permission request made in PopulateForm to the check in OnPermissionsGranted.
        /// Both places must use the same value.
        /// </summary>
        private const int REQUEST_CODE_LOCATION_AND_STORAGE_PERMISSION = 100;

        #region Methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Log
            Logger.Trace("[TransactionTypeActivity:OnCreate]");

            // SupportActionBar
            SupportActionBar.SetTitle(Resource.String.txtype_actionbar_title);

            // SetContentView
            SetContentView(Resource.Layout.TransactionType);

            // Initialize Form
            InitializeForm();
        }

        /// <summary>
        /// Converts the Permission enum values to ints before handing them to EasyPermissions,
        /// which takes an int array. A null grantResults becomes an empty array.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Log
            Logger.Trace(string.Format("[TransactionTypeActivity:OnRequestPermissionsResult] requestCode={0}", requestCode));
            Logger.Trace(string.Format("[TransactionTypeActivity:OnRequestPermissionsResult] permissions={0}", string.Join(",", permissions)));
            Logger.Trace(string.Format("[TransactionTypeActivity:OnRequestPermissionsResult] grantResults={0}", string.Join(",", grantResults)));

            // Convert to Ints
            List<int> grantResultsAsInt = new List<int>();
            if (grantResults != null)
            {
                foreach (global::Android.Content.PM.Permission oPermission in grantResults)
                {
                    grantResultsAsInt.Add((int)oPermission);
                }
            }

            // Log
            Logger.Trace(string.Format("[TransactionTypeActivity:OnRequestPermissionsResult] grantResultsAsInt={0}", string.Join(",", grantResultsAsInt.ToArray())));

            // EasyPermissions then calls OnPermissionsGranted and/or OnPermissionsDenied on this
            // activity.
            EasyPermissions.OnRequestPermissionsResult(requestCode, permissions, grantResultsAsInt.ToArray(), this);
        }

        /// <summary>
        /// Denial is only logged. Geolocation stays off until a later PopulateForm finds the
        /// permission held or asks again.
        /// </summary>
        public void OnPermissionsDenied(int requestCode, IList<string> list)
        {
            // Log
            Logger.Trace("[TransactionTypeActivity:OnPermissionsDenied]");
        }

        public void OnPermissionsGranted(int requestCode, IList<string> list)
        {
            // Log
            Logger.Trace("[TransactionTypeActivity:OnPermissionsGranted]");
            Logger.Trace(string.Format("[TransactionTypeActivity:OnPermissionsGranted] requestCode={0}", requestCode));
            Logger.Trace(string.Format("[TransactionTypeActivity:OnPermissionsGranted] list={0}", string.Join(",", list.ToArray())));
            // A grant of only the storage permissions does not start geolocation. Fine location
            // must be in the granted list, and the request code must match.
            if (requestCode == REQUEST_CODE_LOCATION_AND_STORAGE_PERMISSION && list != null && list.Contains(global::Android.Manifest.Permission.AccessFineLocation))
            {
                StartGeolocation();
            }
        }

        /// <summary>
        /// The content group has nothing to hide, so showing it simply makes the main content
        /// visible.
        /// </summary>
        protected override void InitializeForm()
        {
            // Log
            Logger.Trace("[TransactionTypeActivity:InitializeForm]");

            // Create Platform Views
            AndroidView content = new AndroidView { View = FindViewById(Resource.Id.txtype_content) };

            // Add View Group
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Content, 
                new System.Collections.Generic.List<IPlatformView> { content },
                new System.Collections.Generic.List<IPlatformView> { }, true));

            // Show
            m_oViewManager.ShowGroup(PlatformViewIdType.Content);
            
            // FindViewById
            Button buttonInside = FindViewById<Button>(Resource.Id.txtype_inside_button);
            // TransactionType is set before navigating, so LoginActivity and later service calls
            // see the choice the user just made.
            buttonInside.Click += (sender, args) =>
            {
                // Check EventTooSoon
                if (m_oEventLimiter.EventTooSoon(buttonInside) == false)
                {
                    // Log
                    Logger.Trace("[TransactionTypeActivity:InitializeForm:anonymous] txtype_inside_button clicked");

                    // Update the MAPI ServiceConfiguration TransactionType so that the Service Url can switch to InSide
                    ServiceConfiguration.TransactionType = ServiceConfiguration.TransactionTypeEnum.Inside;

                    // Navigate
                    NavigateDown(typeof(LoginActivity));
                }
            };
            
            // FindViewById
            Button buttonPump = FindViewById<Button>(Resource.Id.txtype_outside_button);
            // The pump button takes the same path with the Outside type.
            buttonPump.Click += (sender, args) =>
            {
                // Check EventTooSoon
                if (m_oEventLimiter.EventTooSoon(buttonPump) == false)
                {
                    // Log
                    Logger.Trace("[TransactionTypeActivity:InitializeForm:anonymous] txtype_outside_button clicked");

                    // Update the MAPI ServiceConfiguration TransactionType so that the Service Url can switch to OutSide / Pump
                    ServiceConfiguration.TransactionType = ServiceConfiguration.TransactionTypeEnum.Outside;

                    // Navigate
                    NavigateDown(typeof(LoginActivity));
                }
            };
        }

        protected override void PopulateForm()
        {
            // Log
            Logger.Trace("[TransactionTypeActivity:PopulateForm]");

            // Request Android Runtime Permissions
            string[] perms = { global::Android.Manifest.Permission.AccessFineLocation,
                global::Android.Manifest.Permission.ReadExternalStorage,
                global::Android.Manifest.Permission.WriteExternalStorage};

            // Only fine location decides whether to ask. Missing storage permissions alone do not
            // trigger a request when location is already granted.
            string[] REQUEST_PERMISSIONS_LOCATION = { global::Android.Manifest.Permission.AccessFineLocation };

            if (EasyPermissions.HasPermissions(this, REQUEST_PERMISSIONS_LOCATION))
            {
                // Log
                Logger.Trace("[TransactionTypeActivity:PopulateForm] Has Location Permission");

                // Start GPS
                StartGeolocation();
            }
            else
            { 
                // The message is the rationale passed to EasyPermissions. The request code routes
                // the answer back to OnPermissionsGranted.
                EasyPermissions.RequestPermissions(this, "Location is used to locate the nearest store.\n\nStorage is used for Mapping and QR Codes.", REQUEST_CODE_LOCATION_AND_STORAGE_PERMISSION, perms);
            }

        }

        protected override int ShowActionBarMenu()
        {
            // Log
            Logger.Trace("[TransactionTypeActivity:ShowActionBarMenu]");

            // The same action bar menu is returned every time, regardless of state.
            return (Resource.Menu.menu_txtype_actionbar);
        }

        protected override bool ExecuteService()
        {
            // Initialize Form
            bool bSuccess = false;

            // Log
            Logger.Trace("[TransactionTypeActivity:ExecuteService]");
            
            // No service call is made on this screen, so false is returned unchanged.
            return (bSuccess);
        }

        #endregion
    }
}
