/*
 * Checks the Settings screen opened from the options menu. It lists 18 preferences, masks the
 * stored password, and shows values committed before it opened. It accepts edits, and a later
 * login proves the app then uses the edited host URL and e-mail.
 */
using System.Linq;
using Android.App;
using VALVALIX.MobilePayment.Android.UI;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    // JOBS.md 12: the Settings screen, from the options menu.
    public class SettingsScreenTests : AppScreenTest
    {
        public SettingsScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        /// <summary>
        /// Reads the rendered screen and keeps only the lines that carry a bracketed preference
        /// key, one line per preference in the form title, key and value.
        /// </summary>
        static string[] Preferences() => Device.Screen().Split('\n').Where(s => s.Contains(" [pref_")).ToArray();

        [Fact]
        public void SettingsListEveryPreferenceWithPasswordsMaskedAndTheAppUsesTheEditedOnes()
        {
            Start();
            // A host URL that cannot be reached is committed first, so the later successful login
            // shows that the screen's edits, not these values, reached the app.
            Settings().PutBoolean("pref_webservice_use_v2", true).PutString("pref_webservice_root_url", "http://127.0.0.1:9/Nowhere/").Commit();
            Device.ChooseMenuItem("Settings");
            Assert.IsType<SettingsActivity>(Device.Current);
            Assert.Equal(18, Preferences().Length);
            Assert.Contains("Service User [pref_auth_username]: SERVICE_USERNAME", Preferences());
            // The stored password is shown only as a run of asterisks, never as its value.
            Assert.Contains("Service Password [pref_auth_password]: ****************", Preferences());
            Assert.Contains("Host URL [pref_webservice_root_url]: http://127.0.0.1:9/Nowhere/", Preferences());

            Device.EditPreference("pref_webservice_use_v2", "false");
            // Points the app back at the fixture's server; without this edit the login would go to
            // the unreachable URL.
            Device.EditPreference("pref_webservice_root_url", m_oServer.RootUrl);
            Device.EditPreference("pref_auth_email", "pat@example.com");
            Assert.Contains("Host URL [pref_webservice_root_url]: " + m_oServer.RootUrl, Preferences());
            Assert.Contains("E-mail Address [pref_auth_email]: pat@example.com", Preferences());

            // The login takes the edited server and the saved e-mail; the PIN is typed
            Device.Back();
            Device.Tap(Id("txtype_inside_button"));
            Device.Type(Id("txtPassword"), "1234");
            Device.ImeGo(Id("txtPassword"));
            // Reaching the token screen shows the login used the edited host and the saved e-mail.
            WaitFor(() => Device.Current is TokenActivity);
        }
    }
}
