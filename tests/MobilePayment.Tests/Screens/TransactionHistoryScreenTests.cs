/*
 * Tests the transaction history screen. The first test makes two sales by calling the host
 * directly before the app starts: a pump sale at store 1001 and an inside payment at store 1002.
 * It then checks the two five-line rows. Picking the inside row opens a dialog saying no receipt
 * exists for its POS type, and picking the fuel row opens its receipt. The second test logs in
 * against a second payment server with a different customer and then stops that server. History
 * then fails when the main host rejects that token, and again when the host is gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using VALVALIX.MobilePayment.Android.UI;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    public class TransactionHistoryScreenTests : TransactionScreenTest
    {
        public TransactionHistoryScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        // Pat's sales, each in its own session as the store and the pump report them: a fuel sale at a Commander store, an inside sale at an SFC store.
        [Fact]
        public void PastSalesShowAsFiveLineRowsThatOpenTheirReceiptOrAMessage()
        {
            // A token is requested again for each call below, so each sale runs in its own
            // session.
            object oLogin = new { Email = "pat@example.com", PIN = "1234", MerchantID = "M-1001" };
            // Activates pump 4 at store 1001 before the fuel sale is dispensed on it.
            Call("ActivateStorePump", new { Token = (string)Call("GetAuthToken", oLogin)["Token"], MerchantID = "M-1001", Store = new { StoreCode = "1001", PumpID = 4 } });
            var oFuel = Dispense("1001", 4, 10.5m)["FuelTransactionResult"];
            // The fixed transaction time of 14:07 is what the first row shows as "2:07p".
            var oInside = Call("PayByToken", new { Token = (string)Call("GetAuthToken", oLogin)["Token"], Payment = new { Transaction = new { StoreCode = "1002", MerchantID = "M-1001", Amount = 12.34, TransactionDate = "2026-03-05T14:07:00" } } });

            Start();
            LogIn("txtype_inside_button");
            WaitFor(() => Device.Current is TokenActivity);
            Device.ChooseMenuItem("History");
            WaitFor(() => Shown("txnhistory_success_view"));
            List<string> asRows = Device.Rows(Id("txnhistory_success_list"));
            Assert.Equal(2, asRows.Count);
            Assert.StartsWith("$12.34 on Mar 5 at 2:07p |    Inside Store #1002 |    Transaction ID: " + oInside["TransID"] + " |    Approval Code: ", asRows[0]);
            // The fuel row's date is not fixed by the test, so it is matched by pattern. The rest
            // is exact: 10.5 × $3.199 = 33.5895, shown as $33.59.
            Assert.Matches(@"^\$33\.59 on \w+ \d+ at \d+:\d\d[ap] \|    Pump #4 at Store #1001 \|    10\.5 Gallon\(s\) at \$3\.199/Gallon \|    Transaction ID: "
                + oFuel["TransactionID"] + @" \|    Approval Code: " + oFuel["NpcApprovalCode"] + "$", asRows[1]);

            Device.PickItem(Id("txnhistory_success_list"), 0);
            // The inside sale's store reports a POS type with no receipt, so picking its row shows
            // a message dialog instead of the receipt screen.
            Assert.Equal("Receipt not available for this transaction.\n\nPOS Type is \"Verifone_SFC\"", Device.Dialog.Message);
            Device.AnswerDialog(DialogButtonType.Positive);
            Device.PickItem(Id("txnhistory_success_list"), 1);
            WaitFor(() => Device.Current is TransactionReceiptActivity && Shown("txReceiptSuccessGroup"));
            Assert.Contains("\nPump 4  Regular\n10.5 Gallon @ $3.199\nTotal $33.59\nTransaction " + oFuel["TransactionID"] + "\n", Text("txReceiptText"));
            Device.Tap(Id("txReceiptSuccessDone"));
            // Done on a receipt opened from the history returns to the history, not to the start.
            Assert.IsType<TransactionHistoryActivity>(Device.Current);
        }

        // The host no longer knows the session (it was started again) nor the customer: the failure view shows its message. A host that is gone gives the failure view too.
        [Fact]
        public void AServiceErrorShowsTheFailureView()
        {
            // Copies the server's data file with the main customer's e-mail replaced, so the
            // second server knows a customer the main one does not.
            string sData = Path.Combine(Path.GetTempPath(), "paymentserver-sam.json");
            File.WriteAllText(sData, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "paymentserver.json")).Replace("pat@example.com", "sam@example.com"));
            // Port 0 lets the system choose a free port; Urls gives the address actually bound.
            var oOther = PaymentServer.Program.Start("--port", "0", "--data", sData);
            try
            {
                Start();
                Settings().PutString("pref_webservice_root_url", oOther.Urls.First() + "/MPayAutoActivate/AuthService/").Commit();
                LogIn("txtype_inside_button", "sam@example.com");
                WaitFor(() => Device.Current is TokenActivity);
            }
            finally { oOther.StopAsync().Wait(); }
            Device.ChooseMenuItem("Settings");
            // Back on the main server, the token issued by the stopped server is unknown, so
            // History gets "Invalid token.".
            Device.EditPreference("pref_webservice_root_url", m_oServer.RootUrl);
            Device.Back();
            Device.ChooseMenuItem("History");
            WaitFor(() => Shown("txnhistory_failure_view"));
            Assert.Equal("Invalid token.", Text("txnhistory_failure_error_textview"));
            Device.Tap(Id("txnhistory_failure_done_button"));
            Assert.IsType<TransactionTypeActivity>(Device.Current);

            // The host gone (the other one, stopped): no answer, the failure view
            LogIn("txtype_inside_button");
            WaitFor(() => Device.Current is TokenActivity);
            Device.ChooseMenuItem("Settings");
            // The stopped server's URL no longer answers, so the history request gets no response
            // at all.
            Device.EditPreference("pref_webservice_root_url", oOther.Urls.First() + "/MPayAutoActivate/AuthService/");
            Device.Back();
            Device.ChooseMenuItem("History");
            WaitFor(() => Shown("txnhistory_failure_view"));
        }
    }
}
