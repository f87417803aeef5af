/*
 * Cancels an activation from the success view's menu item. A free pump is cancelled and can then
 * be activated again. A pump whose sale was reported through Dispense refuses cancellation.
 * CancelActivation waits until either result group is shown, so both outcomes go through the same
 * helper.
 */
using Android.App;
using VALVALIX.MobilePayment.Android.UI;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    public class CancellationScreenTests : AppScreenTest
    {
        public CancellationScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        // From the activation's success view, its menu item: the cancellation's answer.
        static void CancelActivation()
        {
            Device.ChooseMenuItem("Cancel Activation");
            Assert.IsType<CancellationActivity>(Device.Current);
            WaitFor(() => Shown("transactionCancellationSuccessGroup") || Shown("transactionCancellationFailureGroup"));
        }

        [Fact]
        public void TheMenuCancelsTheActivationAndThePumpCanBeActivatedAgain()
        {
            // Each test uses its own pump number because the class shares one server, which keeps
            // activations from earlier tests.
            ToActivation("1001", "3");
            CancelActivation();
            Assert.Equal("Pump 3 at store #1001 is cancelled.", Text("transactionCancellationSuccessMessage"));
            Device.Tap(Id("transactionCancellationSuccess"));
            Assert.IsType<TransactionTypeActivity>(Device.Current);

            ToActivation("1001", "3");
            Assert.Equal("Pump 3 at store #1001 is activated. You may begin fueling.", Text("activation_success_message_textview"));
        }

        [Fact]
        public void APumpThatReportedItsSaleCannotBeCancelled()
        {
            ToActivation("1001", "4");
            // Reporting 5 gallons on pump 4 before cancelling is the step that makes the
            // cancellation fail.
            Dispense("1001", 4, 5m);
            CancelActivation();
            Assert.Equal("The pump activation could not be cancelled.", Text("transactionCancellationFailMessage"));
        }
    }
}
