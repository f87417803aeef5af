/*
 * Drives two sales to the result screen and checks which way out each one offers. Store 1001's
 * sale shows a receipt button, and the receipt's text is checked at both ends. Store 1002's sale
 * shows only a plain done button. Both paths end on the transaction-type screen.
 */
using Android.App;
using VALVALIX.MobilePayment.Android.UI;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    public class ReceiptScreenTests : TransactionScreenTest
    {
        public ReceiptScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        // A Commander store's sale has a Receipt button that shows the receipt; an SFC store's sale has only Done.
        [Fact]
        public void TheResultOpensTheReceiptWhenTheStoresPosSupportsIt()
        {
            ToResult("1001", "1", "1");
            // The FuelTransactionResult node of the played sale supplies the transaction ID and
            // approval code the receipt must end with; 10.5 gallons at $3.199 is 33.5895, shown
            // rounded as $33.59.
            var oSale = Dispense("1001", 1, 10.5m)["FuelTransactionResult"];
            WaitFor(() => Shown("txresult_success_group"));
            // On this store the done-without-receipt button stays hidden, so the receipt button is
            // the way on.
            Assert.False(Shown("txresult_success_without_receipt_done_button"));
            Device.Tap(Id("txresult_success_receipt_button"));
            WaitFor(() => Device.Current is TransactionReceiptActivity && Shown("txReceiptSuccessGroup"));
            Assert.StartsWith("Prairie Fuel Elm Street\n120 Elm Street\nMillbrook, KS 67001\n", Text("txReceiptText"));
            Assert.EndsWith("\nPump 1  Regular\n10.5 Gallon @ $3.199\nTotal $33.59\nTransaction " + oSale["TransactionID"] + "\nApproval " + oSale["NpcApprovalCode"], Text("txReceiptText"));
            Device.Tap(Id("txReceiptSuccessDone"));
            Assert.IsType<TransactionTypeActivity>(Device.Current);

            ToResult("1002", "1", "1");
            Dispense("1002", 1, 2m);
            WaitFor(() => Shown("txresult_success_group"));
            // Store 1002 gives no receipt, so the receipt button is hidden and the plain done
            // button is the only exit.
            Assert.False(Shown("txresult_success_receipt_button"));
            Device.Tap(Id("txresult_success_without_receipt_done_button"));
            Assert.IsType<TransactionTypeActivity>(Device.Current);
        }
    }
}
