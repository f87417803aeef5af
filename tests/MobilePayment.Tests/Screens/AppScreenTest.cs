using System;
using System.Diagnostics;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Preferences;
using Microsoft.AspNetCore.Builder;
using Xunit;
using AppResource = VALVALIX.MobilePayment.Android.Resource;

namespace MobilePayment.Tests.Screens
{
    // The PaymentServer stand-in that a class of screen tests runs against.
    public class ScreenServerFixture : IDisposable
    {
        public WebApplication Server { get; } = PaymentServer.Program.Start("--port", "0");

        // The Host URL setting that a person types in Settings.
        public string RootUrl => Server.Urls.First() + "/MPayAutoActivate/AuthService/";

        public void Dispose() => Server.StopAsync().GetAwaiter().GetResult();
    }

    // A screen test starts the app as a person does: MobilePaymentApplication, then the launcher, on a new device; the device runs one test at a time.
    [Collection("Device")]
    public abstract class AppScreenTest : IClassFixture<ScreenServerFixture>
    {
        protected readonly ScreenServerFixture m_oServer;

        protected AppScreenTest(ScreenServerFixture oServer)
        {
            m_oServer = oServer;
        }

        protected static int Id(string sName) => Device.IdOf(sName);

        // Starts the app on a new device; the permissions it asks for are allowed, and its settings point at the server, with the parent merchant.
        protected void Start(bool bAllow = true)
        {
            Device.Reset();
            Device.ResetSensors();
            Device.Boot(AppContext.BaseDirectory, typeof(AppResource));
            while (bAllow && Device.Prompt != null) Device.AnswerPrompt(PromptAnswer.Allow);
            Settings().PutBoolean("pref_webservice_use_v2", false).PutString("pref_webservice_root_url", m_oServer.RootUrl).PutString("pref_auth_merchantid", "M-1000").Commit();
        }

        // The app's default settings, which the next screen reads.
        protected static ISharedPreferencesEditor Settings() => PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit();

        // Runs the app's UI thread until the condition holds: the app's web service calls answer from the thread pool.
        protected static void WaitFor(Func<bool> oCondition, int iSeconds = 10)
        {
            Stopwatch oWatch = Stopwatch.StartNew();
            while (!oCondition() && oWatch.Elapsed.TotalSeconds < iSeconds) Device.RunUntilIdle(100);
            Assert.True(oCondition(), "Still on " + Device.Screen());
        }

        // From the launcher: Inside or Outside, then the e-mail and PIN with IME Go.
        protected static void LogIn(string sTypeButton, string sEmail = "pat@example.com", string sPin = "1234")
        {
            Device.Tap(Id(sTypeButton));
            Device.Type(Id("txtEmail"), sEmail);
            Device.Type(Id("txtPassword"), sPin);
            Device.ImeGo(Id("txtPassword"));
        }
    }
}
