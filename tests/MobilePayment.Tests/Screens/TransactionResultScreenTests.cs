using System;
using System.Diagnostics;
using System.Linq;
using System.Text.Json.Nodes;
using Android.App;
using VALVALIX.MobilePayment.Android.UI;
using VALVALIX.MobilePayment.Core.WebServices;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    // The screens after a sale: the way there as a person goes, and the pump and the host's other callers as the test plays them.
    public abstract class TransactionScreenTest : AppScreenTest
    {
        protected TransactionScreenTest(ScreenServerFixture oServer) : base(oServer)
        {
        }

        // Outside: log in, store and pump on Location, Confirmation Yes, then the activation's Continue; the result screen's overall timeout
        // (minutes) and poll interval (seconds) are set before it. oBeforeContinue runs once the pump is activated.
        protected void ToResult(string sStoreCode, string sPump, string sOverallTimeout, Action oBeforeContinue = null)
        {
            ToActivation(sStoreCode, sPump);
            Settings().PutString("pref_txresult_overall_timeout", sOverallTimeout).PutString("pref_txresult_poll_interval", "1").Commit();
            oBeforeContinue?.Invoke();
            Device.Tap(Id("activation_success_button"));
            Assert.IsType<TransactionResultActivity>(Device.Current);
        }
    }

    public class TransactionResultScreenTests : TransactionScreenTest
    {
        public TransactionResultScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        [Fact]
        public void PollsWithACountUntilThePumpReportsItsSaleThenShowsTheSale()
        {
            ToResult("1001", "1", "1");
            // The status ends in the poll count. ": 1" means the first poll has run.
            WaitFor(() => Text("common_progress_bar_status_textview").EndsWith(": 1"));
            Assert.True(Shown("common_progress_bar_cancel_button"));

            // 10.5 gallons at $3.199 comes to 33.5895, shown as $33.59.
            JsonNode oSale = Dispense("1001", 1, 10.5m)["FuelTransactionResult"];
            WaitFor(() => Shown("txresult_success_group"));
            Assert.Equal("Amount: $33.59", Text("txresult_success_amount_textview"));
            Assert.Equal("Unit Price: $3.199/Gallon", Text("txresult_success_unitprice_textview"));
            Assert.Equal("Quantity: 10.5 Gallon(s)", Text("txresult_success_quantity_textview"));
            Assert.Equal("Transaction ID: " + oSale["TransactionID"], Text("txresult_success_transactionid_textview"));
            Assert.Equal("Approval Code: " + oSale["NpcApprovalCode"], Text("txresult_success_approvalcode_textview"));
            Assert.Equal(new[] { "Settings" }, Device.MenuItems);
        }

        // The overall timeout ends the polling on a sale still in progress; Retry polls again; a sale the host no longer knows is not found;
        // a host that does not answer.
        [Fact]
        public void TimeoutOrNotFoundShowFailureWhoseMenuOffersRetryAndHistory()
        {
            // A timeout of "0" ends the polling at once, while the sale is still in progress.
            ToResult("1001", "2", "0");
            WaitFor(() => Shown("txresult_failure_group"));
            Assert.Equal("The transaction was not found.", Text("txresult_failure_error_textview"));
            Assert.Equal(new[] { "Retry", "History", "Settings" }, Device.MenuItems);
            // 4 × 3.199 = 12.796, shown as $12.80. Retry polls again and finds this sale.
            Dispense("1001", 2, 4m);
            Device.ChooseMenuItem("Retry");
            WaitFor(() => Shown("txresult_success_group"));
            Assert.Equal("Amount: $12.80", Text("txresult_success_amount_textview"));

            // The sale is cancelled before Continue, so the host no longer knows it when polling
            // starts.
            ToResult("1001", "2", "0", () => Call("CancelCardTransaction", new { ServiceConfiguration.Token, MerchantID = "M-1001", Store = new { StoreCode = "1001", PumpID = 2 } }));
            WaitFor(() => Shown("txresult_failure_group"));
            Assert.Equal("Transaction not found.", Text("txresult_failure_error_textview"));
            Device.ChooseMenuItem("History");
            Assert.IsType<TransactionHistoryActivity>(Device.Current);

            // Starting and then stopping a server yields a URL nothing listens on.
            var oGone = PaymentServer.Program.Start("--port", "0");
            oGone.StopAsync().Wait();
            ToResult("1001", "2", "0", () => Settings().PutString("pref_webservice_root_url", oGone.Urls.First() + "/MPayAutoActivate/AuthService/").Commit());
            WaitFor(() => Shown("txresult_failure_group"));
        }

        [Fact]
        public void TheCancelButtonStopsThePolling()
        {
            ToResult("1001", "3", "1");
            WaitFor(() => Text("common_progress_bar_status_textview").EndsWith(": 1"));
            Stopwatch oWatch = Stopwatch.StartNew();
            Device.Tap(Id("common_progress_bar_cancel_button"));
            WaitFor(() => Shown("txresult_failure_group"));
            // Cancel must end the polling within 5 seconds.
            Assert.True(oWatch.Elapsed.TotalSeconds < 5);
            string sCount = Text("common_progress_bar_status_textview");
            // Waiting longer than one 1-second interval and then running the queue would show any
            // poll still scheduled as a changed count.
            System.Threading.Thread.Sleep(1200);
            Device.RunUntilIdle();
            Assert.Equal(sCount, Text("common_progress_bar_status_textview"));
        }
    }
}
