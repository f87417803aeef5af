using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace MobilePayment.Tests
{
    // Starts the PaymentServer stand-in (stubs/PaymentServer, with its paymentserver.json) on a free loopback port, and stops it.
    // Tests that use it join [Collection(PaymentServerFixture.Collection)]: one server, and one test at a time on the static ServiceConfiguration.
    public class PaymentServerFixture : IDisposable
    {
        public const string Collection = "PaymentServer";
        /// <summary>
        /// The same pair that Send in AppScreenTest sends as Basic credentials.
        /// </summary>
        public const string Username = "SERVICE_USERNAME", Password = "SERVICE_PASSWORD";

        /// <summary>
        /// Port 0 lets the system choose a free port; App.Urls gives the one bound.
        /// </summary>
        public WebApplication App { get; } = PaymentServer.Program.Start("--port", "0");

        // The app's Host URL setting: the server plus the root that ServiceConfiguration uses.
        public string RootUrl => App.Urls.First() + "/MPayAutoActivate/AuthService/";

        // The pump reports its sale.
        public async Task Dispense(string sStoreCode, uint uPumpID, decimal dGallons)
        {
            using HttpClient oClient = new HttpClient();
            string sJson = "{\"StoreCode\":\"" + sStoreCode + "\",\"PumpID\":" + uPumpID + ",\"Gallons\":" + dGallons + "}";
            (await oClient.PostAsync(App.Urls.First() + "/pump/dispense", new StringContent(sJson, Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Dispose is synchronous, so it blocks until the server has stopped.
        /// </summary>
        public void Dispose() => App.StopAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// xUnit makes one PaymentServerFixture for every class in this collection and disposes it
    /// after the last.
    /// </summary>
    [CollectionDefinition(PaymentServerFixture.Collection)]
    public class PaymentServerCollection : ICollectionFixture<PaymentServerFixture>
    {
    }
}
