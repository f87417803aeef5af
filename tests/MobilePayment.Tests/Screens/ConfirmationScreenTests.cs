/*
 * Checks that No on the Confirmation screen returns to LocationActivity with the store code and
 * pump still filled in.
 */
using Android.App;
using VALVALIX.MobilePayment.Android.UI;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    public class ConfirmationScreenTests : AppScreenTest
    {
        public ConfirmationScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        [Fact]
        public void NoGoesBackToTheStoreAndPump()
        {
            ToConfirmation("1001", "1");
            Device.Tap(Id("btn_confirmation_no"));
            Assert.IsType<LocationActivity>(Device.Current);
            Assert.Equal("1001", Text("editText_store"));
            Assert.Equal("1", Text("editText_pump"));
        }
    }
}
