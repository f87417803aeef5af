/*
 * Drives the activation screen through the app's whole flow against the class's server. A first
 * Yes on a free pump shows success and offers Cancel Activation. A second Yes on the same pump
 * shows the server's in-use message. For a store that requires a code, the token's last three
 * digits appear as green LEDs while a bare TCP listener holds the request open.
 */
using System.Net;
using System.Net.Sockets;
using Android.App;
using Android.Views;
using VALVALIX.MobilePayment.Android.UI;
using VALVALIX.MobilePayment.Core.WebServices;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    public class ActivationScreenTests : AppScreenTest
    {
        public ActivationScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        [Fact]
        public void YesActivatesThePumpAndAPumpInUseShowsTheServersMessage()
        {
            ToActivation("1001", "2");
            Assert.Equal("Pump 2 at store #1001 is activated. You may begin fueling.", Text("activation_success_message_textview"));
            Assert.Contains("Cancel Activation", Device.MenuItems);

            // The server of this class keeps the first activation of pump 2, so repeating it fails
            // with the in-use message and no cancel item.
            ToActivation("1001", "2");
            Assert.Equal("Pump 2 is in use.", Text("activation_failure_message_textview"));
            Assert.DoesNotContain("Cancel Activation", Device.MenuItems);
            Device.Tap(Id("activation_failure_button"));
            Assert.IsType<TransactionTypeActivity>(Device.Current);
        }

        [Fact]
        public void AStoreThatRequiresTheCodeShowsTheTokensLastThreeDigitsAsLedsWhileActivating()
        {
            ToConfirmation("1002", "1");

            // The host takes the activation and holds it, then closes without an answer. The next screen's OnResume sets RootUrl from the settings again.
            TcpListener oHost = new TcpListener(IPAddress.Loopback, 0);
            oHost.Start();
            try
            {
                // RootUrl points at the bare listener, so the activation request hangs; the LED
                // check runs during that wait. Accepting and disposing the client then closes the
                // connection with no answer, which the screen shows as failure.
                ServiceConfiguration.RootUrl = "http://127.0.0.1:" + ((IPEndPoint)oHost.LocalEndpoint).Port + "/MPayAutoActivate/AuthService/";
                Device.Tap(Id("btn_confirmation_yes"));
                string sScreen = Device.Screen(), sToken = ServiceConfiguration.Token;
                Assert.Contains("Give this code to the cashier:", sScreen);
                // Each LED image name ends with one token digit: with token 1234567, code1, code2
                // and code3 show led_green_5, led_green_6 and led_green_7.
                for (int i = 0; i < 3; i++) Assert.Contains("Image #code" + (i + 1) + ": led_green_" + sToken[sToken.Length - 3 + i], sScreen);
                oHost.AcceptTcpClient().Dispose();
            }
            finally { oHost.Stop(); }

            WaitFor(() => Shown("activation_failure_layout"));
            Assert.Equal("The pump could not be activated.", Text("activation_failure_message_textview"));
        }
    }
}
