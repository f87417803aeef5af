using System.Threading;
using Android.App;
using VALVALIX.MobilePayment.Android.UI;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    // JOBS.md 13: Done returns to the start, back steps back.
    public class NavigationScreenTests : AppScreenTest
    {
        public NavigationScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        [Fact]
        public void DoneReturnsToTheStartAndBackStepsBack()
        {
            Start();
            LogIn("txtype_inside_button");
            WaitFor(() => Device.Current is TokenActivity);
            Device.Tap(Id("token_done_button"));
            Assert.IsType<TransactionTypeActivity>(Assert.Single(Device.Activities));

            Device.Tap(Id("txtype_outside_button"));
            Assert.IsType<LoginActivity>(Device.Current);
            Thread.Sleep(1100);
            Device.Back();
            Assert.IsType<TransactionTypeActivity>(Assert.Single(Device.Activities));
        }
    }
}
