/*
 * Tests the EasyPermissions binding against the Device class. The constructor resets Device,
 * installs a manifest that declares the camera and fine-location permissions, and attaches a
 * fragment to a host activity. Each test sends a request through EasyPermissions and answers the
 * prompt or dialog on Device. Both hosts forward their results back into EasyPermissions, which
 * invokes the IRecordingHost callbacks. The tests then compare each host's Calls list with the
 * expected sequence of callbacks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Fragment = Android.Support.V4.App.Fragment;
using Pub.Zentemex.Easypermissions;
using Pub.Zentemex.Easypermissions.Helper;
using Xunit;

namespace MobilePayment.Tests.Binding
{
    // The EasyPermissions binding on an activity and a support fragment of the stand-in device (JOBS.md 36-40).
    [Collection("Device")]
    public class EasyPermissionsTests
    {
        /// <summary>
        /// These are the only two permissions the manifest declares, and the only ones the tests
        /// request.
        /// </summary>
        const string Camera = "android.permission.CAMERA", Location = "android.permission.ACCESS_FINE_LOCATION";
        /// <summary>
        /// Being static, the manifest is written once per test run, and every test installs the
        /// same file.
        /// </summary>
        static readonly string s_sManifest = WriteManifest();

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets a fresh activity, a fresh
        /// fragment and empty Calls lists.
        /// </summary>
        readonly HostActivity m_oActivity = new HostActivity();
        readonly HostFragment m_oFragment = new HostFragment();

        /// <summary>
        /// Reset runs before Install, so no grant or denial from an earlier test carries over. The
        /// fragment is added under the tag "host", which attaches it to the activity; the helper
        /// test later relies on this when it expects the fragment's context to be the activity.
        /// </summary>
        public EasyPermissionsTests()
        {
            Device.Reset();
            Device.Install(s_sManifest);
            m_oActivity.SupportFragmentManager.BeginTransaction().Add(m_oFragment, "host").Commit();
        }

        /// <summary>
        /// The file name is fixed, so each run overwrites it. Its package name,
        /// com.example.permissions, reappears in the settings intent data that the app settings
        /// test checks.
        /// </summary>
        static string WriteManifest()
        {
            string sPath = Path.Combine(Path.GetTempPath(), "EasyPermissionsTests.AndroidManifest.xml");
            File.WriteAllText(sPath, "<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"com.example.permissions\">"
                + $"<uses-permission android:name=\"{Camera}\" /><uses-permission android:name=\"{Location}\" /></manifest>");
            return sPath;
        }

        [Fact]
        public void HasPermissionsOnceGranted()
        {
            Assert.False(EasyPermissions.HasPermissions(m_oActivity, Camera));
            EasyPermissions.RequestPermissions(m_oActivity, "Camera scans codes", 1, Camera);
            Device.AnswerPrompt(PromptAnswer.Allow);
            // Grants belong to the device, not to one host, so a check made through the fragment's
            // context sees the grant made through the activity.
            Assert.True(EasyPermissions.HasPermissions(m_oFragment.Context, Camera));
            // HasPermissions is true only when every listed permission is granted, and Location
            // has not been granted yet.
            Assert.False(EasyPermissions.HasPermissions(m_oActivity, Camera, Location));
        }

        [Fact]
        public void RequestPermissionsReachesTheCallbacks()
        {
            // Because Camera has not been granted yet, this request raises a prompt.
            EasyPermissions.RequestPermissions(m_oActivity, "Camera scans codes", 1, Camera);
            Assert.Equal(Camera, Device.Prompt.Permission);
            Device.AnswerPrompt(PromptAnswer.Allow);

            // Already granted: the granted result comes without a prompt
            EasyPermissions.RequestPermissions(new PermissionRequest.Builder(m_oActivity, 1, Camera).SetRationale("Camera scans codes").Build());
            Assert.Null(Device.Prompt);
            // Each grant produces a callback followed by "after 1", because request code 1 matches
            // the AfterPermissionGranted method on the activity; the second pair comes from the
            // builder request that skipped the prompt.
            Assert.Equal(new[] { "granted 1 " + Camera, "after 1", "granted 1 " + Camera, "after 1" }, m_oActivity.Calls);

            EasyPermissions.RequestPermissions(m_oFragment, "Location finds the nearest store", 2, Location);
            Device.AnswerPrompt(PromptAnswer.Deny);
            // The fragment has no AfterPermissionGranted method, so a denial records only the
            // denied callback.
            Assert.Equal(new[] { "denied 2 " + Location }, m_oFragment.Calls);
        }

        [Fact]
        public void DeniedAndPermanentlyDenied()
        {
            // A single request for two permissions raises two prompts, answered in array order:
            // Camera is denied, and Location is denied with "don't ask again".
            EasyPermissions.RequestPermissions(m_oActivity, "Needed", 3, Camera, Location);
            Device.AnswerPrompt(PromptAnswer.Deny);
            Device.AnswerPrompt(PromptAnswer.DenyDontAskAgain);

            Assert.True(EasyPermissions.SomePermissionDenied(m_oActivity, Camera, Location));
            // A permanent denial does not count as "denied" here, which is why Location gives
            // false while a plain denial of Camera gives true.
            Assert.False(EasyPermissions.SomePermissionDenied(m_oFragment, Location));
            Assert.False(EasyPermissions.PermissionPermanentlyDenied(m_oActivity, Camera));
            Assert.True(EasyPermissions.PermissionPermanentlyDenied(m_oFragment, Location));
            Assert.True(EasyPermissions.SomePermissionPermanentlyDenied(m_oActivity, new List<string> { Camera, Location }));
            // Camera was denied only once and may still be asked for, so a list holding just
            // Camera is not permanently denied.
            Assert.False(EasyPermissions.SomePermissionPermanentlyDenied(m_oFragment, new List<string> { Camera }));
        }

        [Fact]
        public void AppSettingsDialogOpensTheAppSettingsOnConfirm()
        {
            new AppSettingsDialog.Builder(m_oActivity).Build().Show();
            // The negative button closes the dialog without launching any intent.
            Device.Dialog.Click(DialogButtonType.Negative);
            Assert.Empty(Device.Intents);

            new AppSettingsDialog.Builder(m_oFragment).SetTitle("Location needed").SetRationale("Allow location in the settings").Build().Show();
            Assert.Equal("Location needed", Device.Dialog.Title);
            Device.Dialog.Click(DialogButtonType.Positive);
            Intent oIntent = Assert.Single(Device.Intents);
            Assert.Equal("android.settings.APPLICATION_DETAILS_SETTINGS", oIntent.Action);
            // The positive button opens the app's details page in the system settings, addressed
            // by the package URI taken from the installed manifest.
            Assert.Equal("package:com.example.permissions", oIntent.Data.ToString());
        }

        [Fact]
        public void PermissionHelperAndRationaleDialog()
        {
            PermissionHelper oFragmentHelper = PermissionHelper.NewInstance(m_oFragment);
            // A helper made for a fragment reports the activity it is attached to as its context.
            Assert.Same(m_oActivity, oFragmentHelper.Context);
            // The request code is 4; the first request has no earlier denial, so the system prompt
            // appears directly.
            oFragmentHelper.RequestPermissions("Camera scans codes", "Allow", "Not now", 0, 4, Camera);
            Device.AnswerPrompt(PromptAnswer.Deny);
            // The denial is recorded on the device, so a helper for the activity also sees that
            // the rationale should now be shown.
            Assert.True(PermissionHelper.NewInstance(m_oActivity).ShouldShowRequestPermissionRationale(Camera));

            // After a denial the helper shows the rationale in the fragment
            oFragmentHelper.RequestPermissions("Camera scans codes", "Allow", "Not now", 0, 4, Camera);
            // This time a rationale dialog appears instead of a prompt, using the rationale and
            // button texts passed to the helper.
            Assert.Equal(("Camera scans codes", "Allow"), (Device.Dialog.Message, Device.Dialog.ButtonText(DialogButtonType.Positive)));
            Device.Dialog.Click(DialogButtonType.Negative);
            // Declining the rationale records "rationale denied" and then reports the permission
            // as denied again, without prompting.
            Assert.Equal(new[] { "denied 4 " + Camera, "rationale denied 4", "denied 4 " + Camera }, m_oFragment.Calls);

            // The dialog fragment can also be shown directly on the activity's fragment manager;
            // the activity then receives its callbacks.
            RationaleDialogFragmentCompat.NewInstance("Camera scans codes", "Allow", "Not now", 0, 5, new[] { Camera }).ShowAllowingStateLoss(m_oActivity.SupportFragmentManager, "rationale");
            Device.Dialog.Click(DialogButtonType.Positive);
            Device.AnswerPrompt(PromptAnswer.Allow);
            // Accepting the rationale leads to the prompt. There is no "after" entry, because
            // request code 5 does not match the AfterPermissionGranted value of 1.
            Assert.Equal(new[] { "rationale accepted 5", "granted 5 " + Camera }, m_oActivity.Calls);
        }

        [Fact]
        public void RationaleAfterADenialThenThePrompt()
        {
            EasyPermissions.RequestPermissions(m_oActivity, "Camera scans codes", 1, Camera);
            Device.AnswerPrompt(PromptAnswer.Deny);
            EasyPermissions.RequestPermissions(m_oActivity, "Camera scans codes", 1, Camera);

            Assert.Null(Device.Prompt);
            // When no button texts are given, the rationale dialog uses "OK" and "Cancel".
            Assert.Equal(("Camera scans codes", "OK", "Cancel"), (Device.Dialog.Message, Device.Dialog.ButtonText(DialogButtonType.Positive), Device.Dialog.ButtonText(DialogButtonType.Negative)));
            Device.Dialog.Click(DialogButtonType.Positive);
            Device.AnswerPrompt(PromptAnswer.Allow);
            // The full sequence is: denial, rationale accepted, prompt allowed, then the method
            // marked with AfterPermissionGranted runs.
            Assert.Equal(new[] { "denied 1 " + Camera, "rationale accepted 1", "granted 1 " + Camera, "after 1" }, m_oActivity.Calls);
        }

        [Fact]
        public void AfterPermissionGrantedRunsOnlyWhenAllAreGranted()
        {
            EasyPermissions.RequestPermissions(m_oActivity, "Needed", 1, Camera, Location);
            Device.AnswerPrompt(PromptAnswer.Allow);
            Device.AnswerPrompt(PromptAnswer.Deny);
            // With one permission granted and one denied, both callbacks fire, but "after 1" is
            // never recorded because not every permission in request 1 was granted.
            Assert.Equal(new[] { "granted 1 " + Camera, "denied 1 " + Location }, m_oActivity.Calls);
        }

        // Records the callbacks that EasyPermissions makes on its host.
        interface IRecordingHost : EasyPermissions.IPermissionCallbacks, EasyPermissions.IRationaleCallbacks
        {
            /// <summary>
            /// Both hosts get these default interface implementations and only supply Calls. Each
            /// entry joins the request code and comma-separated permissions into the string that
            /// the tests compare.
            /// </summary>
            List<string> Calls { get; }
            void EasyPermissions.IPermissionCallbacks.OnPermissionsGranted(int iRequestCode, IList<string> oPerms) => Calls.Add($"granted {iRequestCode} {string.Join(",", oPerms)}");
            void EasyPermissions.IPermissionCallbacks.OnPermissionsDenied(int iRequestCode, IList<string> oPerms) => Calls.Add($"denied {iRequestCode} {string.Join(",", oPerms)}");
            void EasyPermissions.IRationaleCallbacks.OnRationaleAccepted(int iRequestCode) => Calls.Add("rationale accepted " + iRequestCode);
            void EasyPermissions.IRationaleCallbacks.OnRationaleDenied(int iRequestCode) => Calls.Add("rationale denied " + iRequestCode);
        }

        class HostActivity : AppCompatActivity, IRecordingHost
        {
            public List<string> Calls { get; } = new List<string>();
            /// <summary>
            /// The Permission values are cast to int for EasyPermissions. Passing this routes the
            /// callbacks, and the AfterPermissionGranted method, to this activity.
            /// </summary>
            public override void OnRequestPermissionsResult(int iRequestCode, string[] aPerms, Permission[] aResults) => EasyPermissions.OnRequestPermissionsResult(iRequestCode, aPerms, aResults.Select(r => (int)r).ToArray(), this);
            /// <summary>
            /// This runs only after every permission in a request with code 1 is granted, as the
            /// mixed-result test shows.
            /// </summary>
            [AfterPermissionGranted(Value = 1)] void AfterCameraGranted() => Calls.Add("after 1");
        }


        class HostFragment : Fragment, IRecordingHost
        {
            public List<string> Calls { get; } = new List<string>();
            /// <summary>
            /// The forwarding is the same as in the activity, but with no AfterPermissionGranted
            /// method only the callbacks are recorded.
            /// </summary>
            public override void OnRequestPermissionsResult(int iRequestCode, string[] aPerms, Permission[] aResults) => EasyPermissions.OnRequestPermissionsResult(iRequestCode, aPerms, aResults.Select(r => (int)r).ToArray(), this);
        }
    }
}
