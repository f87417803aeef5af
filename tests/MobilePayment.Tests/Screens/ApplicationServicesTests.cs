using System.Threading;
using Android.App;
using Android.Content;
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Droid.App;
using TinyIoC;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    // JOBS.md 29 (dialog half): the alert manager that the started application registers.
    public class ApplicationServicesTests : AppScreenTest
    {
        public ApplicationServicesTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        [Fact]
        public void AlertShowsItsDialogPlaysWhenAudibleAndBringsTheAppToTheFront()
        {
            Start();
            // Resolved from the container that the started application filled.
            IAlertManager<int> oAlerts = TinyIoCContainer.Current.Resolve<IAlertManager<int>>();

            // Refresh shows nothing; the app's screens are not the framework's refreshing screens
            Assert.True(oAlerts.Refresh());
            Device.RunUntilIdle();
            Assert.Null(Device.Dialog);

            // Not audible: the dialog alone, which only its OK button closes
            oAlerts.Notify("Pump 2", "Your pump is ready.", 0, false);
            Device.RunUntilIdle();
            Assert.Equal(("Pump 2", "Your pump is ready.", "OK", false), (Device.Dialog.Title, Device.Dialog.Message, Device.Dialog.ButtonText(DialogButtonType.Positive), Device.Dialog.Cancelable));
            Device.AnswerDialog(DialogButtonType.Positive);
            // The non-audible alert played no sound.
            Assert.Empty(Device.Sounds);

            // Audible, with the app in the background: the dialog and the notification sound, and the app back in front; OK stops the sound
            Device.Home();
            oAlerts.Notify("Receipt", "Your receipt is ready.", 0);
            Device.RunUntilIdle();
            // The sound arrives off the UI thread: polled up to 50 times 100 ms, 5 seconds.
            for (int i = 0; i < 50 && Device.Sounds.IsEmpty; i++) Thread.Sleep(100);
            Assert.Equal(("Receipt", 1), (Device.Dialog.Title, Device.Sounds.Count));
            Assert.True(((BaseApplication)Application.Context).IsApplicationInForeground());
            Device.AnswerDialog(DialogButtonType.Positive);
        }
    }
}
