/*
 * Drives the login screen as GpsScreenTest sets it up. Inside with GPS store location on uses the
 * device's fix to find the nearest store, saves the child merchant and opens Token. It opens
 * Location instead when there is no fix or no store nearby. Outside ignores an incomplete form and
 * shows the server's error dialog for a wrong PIN, then opens Location with the right one. One
 * test checks that the busy view hides the form and disables Back.
 */
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Preferences;
using VALVALIX.MobilePayment.Android.UI;
using VALVALIX.MobilePayment.Core.WebServices;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    // JOBS.md 3: log in with e-mail and PIN.
    public class LoginScreenTests : GpsScreenTest
    {
        public LoginScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        [Fact]
        public void InsideLoginFromSavedFieldsLocatesTheNearestStoreSavesTheChildMerchantAndOpensToken()
        {
            Start();
            // The PIN is saved only so the test can check below that opening the login screen
            // removes it. With pref_login_gps_popup set, exactly one toast is expected on login.
            Settings().PutString("pref_auth_email", "pat@example.com").PutString("pref_auth_pin", "1234")
                .PutBoolean("pref_gps_store_location", true).PutBoolean("pref_login_gps_popup", true).Commit();
            Device.SetLocation(38.56, -97.42);
            Device.Tap(Id("txtype_inside_button"));
            // The e-mail is filled in; a PIN kept in the preferences before is removed, and typed
            Assert.Equal(("pat@example.com", ""), (Text("txtEmail"), Text("txtPassword")));
            Assert.False(PreferenceManager.GetDefaultSharedPreferences(Application.Context).Contains("pref_auth_pin"));
            Device.Type(Id("txtPassword"), "1234");

            Device.ImeGo(Id("txtPassword"));
            // The toast has the same form as GeolocationManager.StatusMessage, with five decimals:
            // 38.56 appears as 38.56000.
            Assert.StartsWith("Location: YES\nPos=38.56000,-97.42000", Device.Toasts.Single());
            WaitFor(() => Device.Current is TokenActivity);
            // The fix at (38.56, -97.42) locates store 1002, and the login replaces the M-1000
            // that Start saved with the child merchant M-1001.
            Assert.Equal("1002", ServiceConfiguration.StoreCodeGeolocated);
            Assert.Equal("M-1001", PreferenceManager.GetDefaultSharedPreferences(Application.Context).GetString("pref_auth_merchantid", ""));
        }

        [Fact]
        public void WhileTheLoginRunsItsPleaseWaitViewShowsAndBackIsDisabled()
        {
            // The app's ViewManager with its AndroidView and AndroidNavigation: the busy view hides the form and disables back
            Start();
            Device.Tap(Id("txtype_outside_button"));
            LoginActivity oLogin = (LoginActivity)Device.Current;
            oLogin.ShowActivityView();
            Assert.True(Shown("loadingPanel") && !Shown("main_view") && !oLogin.BackButtonEnabled);
            // Both Back presses follow the same 1.1-second wait after the view change, so
            // BackButtonEnabled is the only thing that differs between them.
            Thread.Sleep(1100);
            Device.Back();
            Assert.Same(oLogin, Device.Current);

            oLogin.ShowContentView();
            Assert.True(Shown("main_view") && !Shown("loadingPanel") && oLogin.BackButtonEnabled);
            Thread.Sleep(1100);
            Device.Back();
            Assert.IsType<TransactionTypeActivity>(Device.Current);
        }

        [Fact]
        public void InsideWithAStoreRequiredButNoneLocatedOpensLocation()
        {
            // No GPS fix: no login, Location at once
            Start();
            Settings().PutBoolean("pref_gps_store_location", true).Commit();
            LogIn("txtype_inside_button");
            // No WaitFor is needed here: the change of screen already happened during LogIn's IME
            // Go.
            Assert.IsType<LocationActivity>(Device.Current);

            // A fix far from every store: the login succeeds and locates none
            NewGeolocationManager();
            Start();
            Settings().PutBoolean("pref_gps_store_location", true).Commit();
            // The fix at (45, -90) is kept in UserLocationLatitude but matches no store, so
            // StoreCodeGeolocated stays empty and no dialog appears.
            Device.SetLocation(45.0, -90.0);
            LogIn("txtype_inside_button");
            WaitFor(() => Device.Current is LocationActivity);
            Assert.Equal((45.0f, "", null), (ServiceConfiguration.UserLocationLatitude, ServiceConfiguration.StoreCodeGeolocated, Device.Dialog));
        }

        [Fact]
        public void OutsideLoginIgnoresAnEmptyFieldShowsTheWrongPinsErrorThenOpensLocation()
        {
            Start();
            Device.Tap(Id("txtype_outside_button"));
            Device.Type(Id("txtEmail"), "pat@example.com");
            // With the PIN empty, login_button does nothing: the form stays shown and no dialog
            // opens.
            Device.Tap(Id("login_button"));
            Assert.True(Shown("main_view"));
            Assert.Null(Device.Dialog);

            Device.Type(Id("txtPassword"), "9999");
            Device.ImeGo(Id("txtPassword"));
            WaitFor(() => Device.Dialog != null);
            Assert.Equal("Error - Transaction Not Completed", Device.Dialog.Title);
            // The message joins the server's text, its error code and a support line, separated by
            // blank lines.
            Assert.Equal("Message: Invalid e-mail or PIN.\n\nError Code: 101\n\nIf the problem continues, please contact support.", Device.Dialog.Message);
            Device.AnswerDialog(DialogButtonType.Positive);
            Assert.True(Shown("main_view"));

            Thread.Sleep(1100);
            Device.Type(Id("txtPassword"), "1234");
            Device.ImeGo(Id("txtPassword"));
            WaitFor(() => Device.Current is LocationActivity);
            // Without pref_login_gps_popup set, a successful login shows no toast.
            Assert.Empty(Device.Toasts);
        }
    }
}
