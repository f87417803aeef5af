/*
 * Calls the phone, e-mail, map and SMS services and reads back the intents the device recorded, in
 * call order. Each successful call returns true and leaves one intent flagged NewTask. A call that
 * starts nothing returns false and records nothing, including when Application.Context is null.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using BririDex.Shared.Droid.DeviceServices;
using Xunit;

namespace MobilePayment.Tests.DeviceServices
{
    // JOBS.md 28: dial, e-mail, map and SMS start their intents, which the device records.
    [Collection("Device")]
    public class DeviceServicesTests : DeviceTest
    {
        [Fact]
        public void DeviceServicesStartTheirIntents()
        {
            Assert.True(new AndroidPhone().Dial("5551234"));
            Assert.True(new AndroidEmail().SendEmail(new List<string> { "pat@example.com" }, "Receipt", "Pump 2"));
            Assert.True(new AndroidMap().ShowMap("38.5", "-97.5"));
            Assert.True(new AndroidMap().ShowMap(" 1 Main St ", "Salina", "KS", "67401"));
            // Two recipients still produce a single intent, the fifth in the list; the assertion
            // below checks only the first number in its smsto URI.
            Assert.True(new AndroidSMS().SendSMS(new List<string> { "5551234", "5559876" }, "Token 1234567"));

            List<Intent> oIntents = Device.Intents;
            Assert.Equal(5, oIntents.Count);
            Assert.Equal((Intent.ActionDial, "tel:5551234"), (oIntents[0].Action, oIntents[0].Data.ToString()));
            Assert.Equal((Intent.ActionSend, "message/rfc822"), (oIntents[1].Action, oIntents[1].Type));
            Assert.Equal(new[] { "pat@example.com" }, oIntents[1].Extras[Intent.ExtraEmail]);
            Assert.Equal("Receipt|Pump 2", oIntents[1].GetStringExtra(Intent.ExtraSubject) + "|" + oIntents[1].GetStringExtra(Intent.ExtraText));
            Assert.Equal((Intent.ActionView, "geo:38.5,-97.5"), (oIntents[2].Action, oIntents[2].Data.ToString()));
            // The address parts are trimmed and joined with ", " with a space before the ZIP, then
            // percent-encoded into a geo:0,0 query: " 1 Main St " arrives as "1%20Main%20St".
            Assert.Equal("geo:0,0?q=1%20Main%20St%2C%20Salina%2C%20KS%2067401", oIntents[3].Data.ToString());
            Assert.Equal((Intent.ActionSendto, "smsto:5551234", "Token 1234567"), (oIntents[4].Action, oIntents[4].Data.ToString(), oIntents[4].GetStringExtra("sms_body")));
            Assert.All(oIntents, i => Assert.Equal(ActivityFlags.NewTask, i.Flags));
        }

        [Fact]
        public void NothingStartedGivesFalse()
        {
            // An empty or a null recipient list is refused with false, and neither adds an intent,
            // as the Assert.Empty at the end confirms.
            Assert.False(new AndroidSMS().SendSMS(new List<string>(), "Token"));
            Assert.False(new AndroidSMS().SendSMS(null, "Token"));

            // No running app to start from: the failure is caught
            SetApplicationContext(null);
            // Dial returns false here; Device.Intents stays empty for the whole test, so the two
            // refused SMS calls above also started nothing.
            Assert.False(new AndroidPhone().Dial("5551234"));
            Assert.Empty(Device.Intents);
        }
    }
}
