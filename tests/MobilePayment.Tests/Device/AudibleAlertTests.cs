using System;
using System.Threading;
using Android.App;
using Android.Media;
using BririDex.Shared.Droid.UI.Alert;
using Xunit;

namespace MobilePayment.Tests.DeviceServices
{
    // JOBS.md 29, audible half: the alert follows the ringer mode at each play and repeats until stopped.
    [Collection("Device")]
    public class AudibleAlertTests : DeviceTest
    {
        static void WaitUntil(Func<bool> bCondition)
        {
            // This waits for up to 50 × 100 ms = 5 s, then asserts once more so a timeout fails
            // the test.
            for (int i = 0; i < 50 && !bCondition(); i++) Thread.Sleep(100);
            Assert.True(bCondition());
        }

        [Fact]
        public void AlertPlaysOrVibratesByRingerModeUntilStopped()
        {
            var oSounds = Device.Sounds;
            var oVibrations = Device.Vibrations;
            var oTask = new AndroidAudibleAlertTask(1);

            // Normal: the notification sound and a vibration at once
            oTask.Start();
            WaitUntil(() => oSounds.Count == 1 && oVibrations.Count == 1);
            Assert.Equal("Notification content://settings/system/notification_sound", oSounds.ToArray()[0]);
            Assert.Equal(1000, oVibrations.ToArray()[0]);

            // Vibrate: the next play only vibrates
            Device.RingerMode = RingerMode.Vibrate;
            // The ringer mode is read again at each play, so the change applies on the next repeat
            // without restarting the task.
            WaitUntil(() => oVibrations.Count == 2);
            Assert.Single(oSounds);

            // Silent: the next play does nothing
            Device.RingerMode = RingerMode.Silent;
            // 1.5 s leaves room for further plays, so unchanged counts show that a silent play
            // records nothing.
            Thread.Sleep(1500);
            Assert.Equal((1, 2), (oSounds.Count, oVibrations.Count));

            // Stopped: no more plays, whatever the ringer says
            oTask.PleaseStop();
            // Going back to Normal after the stop must not start the plays again.
            Device.RingerMode = RingerMode.Normal;
            Thread.Sleep(1500);
            Assert.Equal((1, 2), (oSounds.Count, oVibrations.Count));
        }
    }
}
