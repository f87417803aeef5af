/*
 * Checks that each of the two start buttons opens the login screen and records the matching
 * transaction type in the shared ServiceConfiguration.
 */
using Android.App;
using VALVALIX.MobilePayment.Android.UI;
using VALVALIX.MobilePayment.Core.WebServices;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    public class TransactionTypeScreenTests : AppScreenTest
    {
        public TransactionTypeScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        [Fact]
        public void ChoosingInsideOrOutsideSetsTheTypeAndOpensLogin()
        {
            Start();
            Device.Tap(Id("txtype_inside_button"));
            Assert.IsType<LoginActivity>(Device.Current);
            Assert.Equal(ServiceConfiguration.TransactionTypeEnum.Inside, ServiceConfiguration.TransactionType);

            // Start runs again so the second tap begins from the start screen; the type must then
            // change from Inside to Outside rather than keep the first choice.
            Start();
            Device.Tap(Id("txtype_outside_button"));
            Assert.IsType<LoginActivity>(Device.Current);
            Assert.Equal(ServiceConfiguration.TransactionTypeEnum.Outside, ServiceConfiguration.TransactionType);
        }
    }
}
