using System;
using System.Threading;
using Android.App;
using BririDex.Shared.Core.Geolocation;
using Xamarin.Geolocation;
using Xunit;
using AppGeolocationManager = VALVALIX.MobilePayment.Core.Geolocation.GeolocationManager;

namespace MobilePayment.Tests.DeviceServices
{
    // JOBS.md 31: the geolocation manager listens to the device's GPS until its timeout, keeps the last position and gives its status.
    [Collection("Device")]
    public class GeolocationTests : DeviceTest
    {
        [Fact]
        public void ListeningKeepsTheLastPositionUntilTheTimeout()
        {
            // As BaseApplication makes it, under the framework's name
            var oManager = new GeolocationManager();
            // The manager gets the application context before it is asked to listen.
            oManager.AndroidSetup(m_oApplication);

            // A timeout of 1, which the 2-second sleep below outlasts.
            Assert.True(oManager.StartListening(1));
            // Accuracy is given here; the later fixes leave it out.
            Device.SetLocation(38.5, -97.5, 12);
            Assert.Equal((38.5, -97.5, 12.0), (oManager.LastPosition.Latitude, oManager.LastPosition.Longitude, oManager.LastPosition.Accuracy));
            // The timestamp is the time of the fix, within 5 seconds of now.
            Assert.True(DateTimeOffset.UtcNow - oManager.LastPosition.Timestamp < TimeSpan.FromSeconds(5));

            // After the timeout a new fix no longer reaches it
            Thread.Sleep(2000);
            Device.SetLocation(40.0, -100.0);
            Assert.Equal(38.5, oManager.LastPosition.Latitude);

            // Started again with the same timeout
            oManager.StartListening();
            Device.SetLocation(40.0, -100.0);
            Assert.Equal(40.0, oManager.LastPosition.Latitude);

            // No timeout: it does not listen
            Assert.False(oManager.StartListening(0));
            Device.SetLocation(41.0, -100.0);
            Assert.Equal(40.0, oManager.LastPosition.Latitude);
        }

        [Fact]
        public void StatusMessageTellsNoFixAFreshOneAndAnOldOne()
        {
            DateTimeOffset dNow = DateTimeOffset.UtcNow;
            var oFresh = new Position { Latitude = 38.5, Longitude = -97.5, Timestamp = dNow.AddMinutes(-1) };
            var oOld = new Position { Latitude = 38.5, Longitude = -97.5, Timestamp = dNow.AddMinutes(-10) };

            Assert.Equal("Location: NO", AppGeolocationManager.StatusMessage(null, 5));
            // Coordinates print with five decimals; the second argument is an age limit, which a
            // fix 1 minute old is within and one 10 minutes old is past.
            Assert.Equal("Location: YES\nPos=38.50000,-97.50000\nTime=" + oFresh.Timestamp, AppGeolocationManager.StatusMessage(oFresh, 5));
            Assert.StartsWith("Location: EXPIRED\n", AppGeolocationManager.StatusMessage(oOld, 5));
            // A limit of 0 never expires a fix.
            Assert.StartsWith("Location: YES\n", AppGeolocationManager.StatusMessage(oOld, 0));
        }
    }
}
