/*
 * Runs core models with no screen behind them against the shared PaymentServer: token payment with
 * verification, store search, the app event log, the registration page flow, and the settings
 * migrator. The constructor points ServiceConfiguration at the server. Dispose resets it and
 * removes every settings key these tests write, so later tests in the collection start clean. The
 * payment tests first call PaySetup, which writes the store-side settings and logs in for a
 * customer token. To simulate a lost answer, one test routes calls through a proxy that forwards
 * them to the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BririDex.Shared.Core.App.Migration;
using BririDex.Shared.Core.Environment;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using MobilePayment.Tests.Core;
using VALVALIX.MobilePayment.Core.App.Migration;
using VALVALIX.MobilePayment.Core.Database.AppEvents;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.ModelsV2;
using VALVALIX.MobilePayment.Core.ModelsV2.AppEvents;
using VALVALIX.MobilePayment.Core.ModelsV2.Pay;
using VALVALIX.MobilePayment.Core.WebServices;
using Xunit;
using V2 = VALVALIX.MobilePayment.Core.WebServicesV2.Common;

namespace MobilePayment.Tests.App
{
    // The core calls that no screen makes: their caller runs them
    [Collection(AppFixture.Collection)]
    public class CoreCallTests : IDisposable
    {
        /// <summary>
        /// The first six keys pair by index with the values PaySetup writes. The app version key is
        /// written only by the migrator test; Dispose removes all seven.
        /// </summary>
        private static readonly string[] c_asPayKeys = { "pref_webservice_root_url", "pref_auth_username", "pref_auth_password", "pref_auth_merchantid", "pref_auth_storeid", "pref_auth_terminalid", BaseMigrator.PREF_APP_VERSION };
        private readonly PaymentServerFixture m_oServer;

        public CoreCallTests(PaymentServerFixture oServer)
        {
            m_oServer = oServer;
            AppFixture.PointAt(oServer);
        }

        public void Dispose()
        {
            AppFixture.Reset();
            foreach (string sKey in c_asPayKeys) CoreFixture.Settings.Values.Remove(sKey);
        }

        // The store side's settings, and a customer's token from a login
        private async Task<string> PaySetup(string sRootUrl)
        {
            string[] asValues = { sRootUrl, PaymentServerFixture.Username, PaymentServerFixture.Password, "M-1001", "1001", "LANE-2" };
            // The loop runs over the six values, so it never reaches the app version key at index
            // six.
            for (int i = 0; i < asValues.Length; i++) CoreFixture.Settings.Values[c_asPayKeys[i]] = asValues[i];
            // The login uses the root URL set by PointAt, even when the pay settings point at the
            // proxy.
            return (await AppFixture.Login("pat@example.com", "1234")).Token;
        }

        // Passes every call on to the server, but drops the answer of one method, as a lost connection would
        private static WebApplication StartAnswerDroppingProxy(string sServerUrl, string sDroppedMethod)
        {
            WebApplicationBuilder oBuilder = WebApplication.CreateSlimBuilder();
            oBuilder.Logging.SetMinimumLevel(LogLevel.Warning);
            // Port 0 lets the system pick a free port. Callers read the real address back from
            // Urls.
            oBuilder.WebHost.UseUrls("http://127.0.0.1:0");
            WebApplication oProxy = oBuilder.Build();
            oProxy.MapPost("/{**path}", async (HttpContext ctx, string path) =>
            {
                using HttpClient oClient = new HttpClient();
                // The body is forwarded as JSON together with the Authorization header, so the
                // server handles the call as if the model had sent it directly.
                HttpRequestMessage oRequest = new HttpRequestMessage(HttpMethod.Post, sServerUrl + "/" + path) { Content = new StringContent(await new StreamReader(ctx.Request.Body).ReadToEndAsync(), Encoding.UTF8, "application/json") };
                oRequest.Headers.TryAddWithoutValidation("Authorization", ctx.Request.Headers.Authorization.ToString());
                HttpResponseMessage oAnswer = await oClient.SendAsync(oRequest);
                // The dropped method still reaches the server and takes effect there; only its
                // answer is replaced with a 504. Every other answer is passed back with the
                // server's status code.
                return path.EndsWith(sDroppedMethod) ? Results.StatusCode(504) : Results.Text(await oAnswer.Content.ReadAsStringAsync(), "application/json", null, (int)oAnswer.StatusCode);
            });
            // The method is synchronous, so it blocks until the proxy is listening before
            // returning it.
            oProxy.StartAsync().GetAwaiter().GetResult();
            return oProxy;
        }

        [Fact]
        public async Task PayAndVerifyPaysByTokenAndVerifiesWhenThePaymentsAnswerIsLost()
        {
            string sToken = await PaySetup(m_oServer.RootUrl);
            PayAndVerifyExecuteResult oPaid = await new PayModel().PayAndVerify(12.34m, 12.34m, 0m, sToken, DateTime.Now);
            Assert.True(oPaid.Success);
            // On the direct route the payment's own answer arrives, so Verified stays false.
            Assert.False(oPaid.Verified);
            Assert.Equal("Approved $12.34", oPaid.Result.DisplayMessage);

            WebApplication oProxy = StartAnswerDroppingProxy(m_oServer.App.Urls.First(), "PayByToken");
            try
            {
                // The pay root URL becomes the proxy address followed by the service path, while
                // the login still goes to the server itself.
                await PaySetup(oProxy.Urls.First() + "/MPayAutoActivate/AuthService/");
                PayAndVerifyExecuteResult oVerified = await new PayModel().PayAndVerify(7.89m, 7.89m, 0m, sToken, DateTime.Now);
                // PayByToken's answer is lost, so Result stays null. Success instead comes from
                // the verification lookup, which reports the completed inside-store sale of 7.89.
                Assert.Null(oVerified.Result);
                Assert.True(oVerified.Verified);
                Assert.True(oVerified.Success);
                Assert.Equal(V2.TransactionResult.eTransactionStatusType.InsideStoreTransactionComplete, oVerified.ResultVerification.TransactionResult.TransactionStatus);
                Assert.Equal(7.89m, oVerified.ResultVerification.TransactionResult.InsideStoreTransactionResult.Amount);
            }
            finally
            {
                // The proxy is stopped even when an assertion fails, so its port is released.
                await oProxy.StopAsync();
            }
        }

        [Fact]
        public async Task StoreModelFindsTheStoresInRange()
        {
            // The search is around latitude 38.5, longitude -97.5 with range 10. It must return
            // stores 1001 and 1002, in that order.
            var oResult = await new StoreModel().ExecuteFindStores(38.5f, -97.5f, 10f);

            Assert.True(oResult.Success);
            Assert.Equal(new[] { "1001", "1002" }, oResult.Result.Stores.Select(s => s.StoreCode));
        }

        [Fact]
        public async Task AppEventLogStoresMaskedServiceCallsAndResultScreensAndTrimsOldEvents()
        {
            string sToken = await PaySetup(m_oServer.RootUrl);
            // Logging is turned on before the calls so that they are recorded. Reset turns it off
            // again in Dispose.
            ServiceConfiguration.AppEventEnabled = true;
            await new PayModel().PayAndVerify(3.00m, 3.00m, 0m, sToken, DateTime.Now);
            await new StoreModel().ExecuteFindStores(38.5f, -97.5f, 10f);
            AppEventModel oModel = new AppEventModel();
            await oModel.AddResultScreenEvent("TransactionResult", "Failure", "Transaction not found.");

            var oEvents = await oModel.GetAll();
            AppEvent oPay = oEvents.Single(e => e.Summary == "PayByToken");
            Assert.Equal(AppEventType.WebService, oPay.Type);
            Assert.Equal("Status Code = OK", oPay.Detail);
            // The token and the merchant are masked in the logged request. The six-character
            // merchant M-1001 appears as six asterisks.
            Assert.Contains("\"Token\":\"*******\"", oPay.Parameter1);
            Assert.Contains("\"MerchantID\":\"******\"", oPay.Parameter1);
            Assert.StartsWith("Response = {", oPay.Parameter2);
            Assert.Contains(oEvents, e => e.Summary == "GetTransactionResultByToken");
            // Every merchant of an answer is masked too
            string sStores = oEvents.Single(e => e.Summary == "FindStores").Parameter2;
            Assert.Contains("\"MerchantID\":\"******\"", sStores);
            // No part of any merchant id may remain in the logged FindStores answer.
            Assert.DoesNotContain("M-1", sStores);
            Assert.Equal("Message = Transaction not found.", oEvents.Single(e => e.Type == AppEventType.ResultScreen).Parameter1);

            // Up to the upper threshold at once, then one event more through the log
            DateTime dNow = DateTime.Now;
            // Events are added until the log holds 225, numbered from the current count up to 224.
            // Each CreatedDate is one tick later than the one before, so the order by age is
            // defined.
            await new AppEventDataModel().Insert<AppEvent>(Enumerable.Range(oEvents.Count, 225 - oEvents.Count).Select(i =>
                new AppEvent { Type = AppEventType.ResultScreen, CreatedDate = dNow.AddTicks(i), Summary = "Screen " + i }).ToList(), e => false);
            await oModel.AddResultScreenEvent("Screen 225", "", "");
            oEvents = await oModel.GetAll();
            // The 226th event makes the log trim to its newest 200. Those are Screen 225 first
            // down to Screen 26 last, so 26 events are dropped, including the events logged
            // earlier.
            Assert.Equal(200, oEvents.Count);
            Assert.Equal("Screen 225", oEvents[0].Summary);
            Assert.DoesNotContain(oEvents, e => e.Summary == "PayByToken" || e.Summary == "Screen 25");
            Assert.Equal("Screen 26", oEvents[199].Summary);
        }

        [Fact]
        public void RegistrationFollowsTheEnrolmentPagesToCompletion()
        {
            // The model takes the enrolment URL, then the path fragments for the enrolment,
            // hosted, result and completion pages.
            RegistrationModel oModel = new RegistrationModel("https://enroll.example/Account/Enroll", "/Account/Enroll", "/HostedPage/", "/Result", "/Complete");
            Assert.Equal("https://enroll.example/Account/Enroll", oModel.GetRegistrationUrl());

            Assert.Equal(RegistrationModel.NavigationAction.Continue, oModel.HandleNavigation("https://enroll.example/Account/Enroll", true));
            Assert.Equal(RegistrationModel.NavigationAction.Continue, oModel.HandleNavigation("https://cards.example/pay/HostedPage/card/TK-88?user=77", true));
            // The user query from the hosted page URL is carried over onto the enrolment URL.
            Assert.Equal("https://enroll.example/Account/Enroll?user=77", oModel.GetRegistrationUrl());
            Assert.Equal(RegistrationModel.NavigationAction.Continue, oModel.HandleNavigation("https://cards.example/Result?ID=TK-88&ReasonCode=1", true));
            Assert.Equal(RegistrationModel.NavigationAction.Complete, oModel.HandleNavigation("https://enroll.example/Account/Complete", true));

            // A result page without a reason code goes on, so that the person reads its message
            oModel.ResetStateMachine();
            // After ResetStateMachine, a hosted page that carries a user query continues even
            // without first passing through the enrolment page.
            Assert.Equal(RegistrationModel.NavigationAction.Continue, oModel.HandleNavigation("https://cards.example/pay/HostedPage/card/TK-90?user=77", true));
            Assert.Equal(RegistrationModel.NavigationAction.Continue, oModel.HandleNavigation("https://cards.example/Result?ID=TK-90", true));

            oModel.ResetStateMachine();
            // A hosted page without a user query restarts the flow. So does the enrolment page
            // when the flag is false.
            Assert.Equal(RegistrationModel.NavigationAction.Restart, oModel.HandleNavigation("https://cards.example/pay/HostedPage/card/TK-88", true));
            oModel.ResetStateMachine();
            Assert.Equal(RegistrationModel.NavigationAction.Restart, oModel.HandleNavigation("https://enroll.example/Account/Enroll", false));
        }

        private class AppInfo : IPlatformApplicationInfo
        {
            public string Name => "Mobile Payment";
            /// <summary>
            /// The migrator stores only the first three parts of this version, "1.5.2".
            /// </summary>
            public string Version => "1.5.2.40";
            public string HostSystem => "";
        }

        [Fact]
        public void MigratorRunsTheUpdateOnceAndMovesTheOldMerchant()
        {
            // An empty stored version makes the migrator run its update.
            CoreFixture.Settings.Values[BaseMigrator.PREF_APP_VERSION] = "";
            CoreFixture.Settings.Values["pref_auth_merchantid"] = "TEST";
            // Only the merchant "TEST" is replaced with "PUME".
            Assert.True(new MEMigrator().UpdateApplication(new AppInfo()));
            Assert.Equal("PUME", CoreFixture.Settings.GetString("pref_auth_merchantid"));
            Assert.Equal("1.5.2", CoreFixture.Settings.GetString(BaseMigrator.PREF_APP_VERSION));

            CoreFixture.Settings.Values["pref_auth_merchantid"] = "M-1001";
            // The stored version matches now, so the update does not run again and the merchant
            // set just before is kept.
            Assert.True(new MEMigrator().UpdateApplication(new AppInfo()));
            Assert.Equal("M-1001", CoreFixture.Settings.GetString("pref_auth_merchantid"));

            CoreFixture.Settings.Values[BaseMigrator.PREF_APP_VERSION] = "";
            // Clearing the version makes the update run again, but M-1001 is not TEST, so the
            // merchant stays as it was.
            Assert.True(new MEMigrator().UpdateApplication(new AppInfo()));
            Assert.Equal("M-1001", CoreFixture.Settings.GetString("pref_auth_merchantid"));
            Assert.Equal("1.5.2", CoreFixture.Settings.GetString(BaseMigrator.PREF_APP_VERSION));
        }
    }
}
