using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using Android.App;
using Android.Content;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using VALVALIX.MobilePayment.Android.UI;
using Microsoft.AspNetCore.Builder;
using Xunit;
using AppResource = VALVALIX.MobilePayment.Android.Resource;

namespace MobilePayment.Tests.Screens
{
    // The PaymentServer stand-in that a class of screen tests runs against.
    public class ScreenServerFixture : IDisposable
    {
        /// <summary>
        /// Each test class gets its own server through IClassFixture, so pump state is shared only
        /// within a class.
        /// </summary>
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
            // The reset is here, not in a constructor, so a test can start the app more than once,
            // each time on a new device.
            Device.Reset();
            Device.ResetSensors();
            // The app is read from the test output folder, with the app's Resource class for its
            // view IDs.
            Device.Boot(AppContext.BaseDirectory, typeof(AppResource));
            while (bAllow && Device.Prompt != null) Device.AnswerPrompt(PromptAnswer.Allow);
            // Written after boot and before any screen past the launcher reads them: v2 off, the
            // server's root URL and the parent merchant.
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

        protected static string Text(string sId) => Device.View<TextView>(Id(sId)).Text;
        /// <summary>
        /// False when no activity is current or the view is not on it.
        /// </summary>
        protected static bool Shown(string sId) => Device.Current?.FindViewById(Id(sId)) is View oView && Device.IsShown(oView);

        // From the launcher: Inside or Outside, then the e-mail and PIN with IME Go.
        protected static void LogIn(string sTypeButton, string sEmail = "pat@example.com", string sPin = "1234")
        {
            Device.Tap(Id(sTypeButton));
            Device.Type(Id("txtEmail"), sEmail);
            Device.Type(Id("txtPassword"), sPin);
            // IME Go on the PIN field submits in place of the login button.
            Device.ImeGo(Id("txtPassword"));
        }

        // A new start, Outside, then the store code and pump with IME Go on the pump: the Confirmation screen.
        protected void ToConfirmation(string sStoreCode, string sPumpID)
        {
            Start();
            LogIn("txtype_outside_button");
            // The login answers from a web service call, so the screen change is awaited.
            WaitFor(() => Device.Current is LocationActivity);
            Device.Type(Id("editText_store"), sStoreCode);
            Device.Type(Id("editText_pump"), sPumpID);
            Device.ImeGo(Id("editText_pump"));
            WaitFor(() => Device.Current is ConfirmationActivity);
        }

        // Confirmation's Yes, then the activation's answer: the success or failure view.
        protected void ToActivation(string sStoreCode, string sPumpID)
        {
            ToConfirmation(sStoreCode, sPumpID);
            Device.Tap(Id("btn_confirmation_yes"));
            // Either result ends the wait; callers assert which one.
            WaitFor(() => Shown("activation_success_layout") || Shown("activation_failure_layout"));
        }

        // The pump reports its sale; the server's answer is the sale as recorded.
        protected JsonNode Dispense(string sStoreCode, int iPump, decimal dGallons) =>
            Send(m_oServer.Server.Urls.First() + "/pump/dispense", "{\"StoreCode\":\"" + sStoreCode + "\",\"PumpID\":" + iPump + ",\"Gallons\":" + dGallons + "}");

        // A host method called as the app calls it, with the service user.
        protected JsonNode Call(string sMethod, object oRequest) =>
            Send(m_oServer.RootUrl + "AuthTypeBasic/" + sMethod, System.Text.Json.JsonSerializer.Serialize(oRequest));

        static JsonNode Send(string sUrl, string sJson)
        {
            using HttpClient oClient = new HttpClient();
            oClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("SERVICE_USERNAME:SERVICE_PASSWORD")));
            // Blocks on .Result; EnsureSuccessStatusCode throws on a non-success status, which
            // fails the test.
            HttpResponseMessage oResponse = oClient.PostAsync(sUrl, new StringContent(sJson, Encoding.UTF8, "application/json")).Result;
            return JsonNode.Parse(oResponse.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
        }
    }
}
