/*
 * Tests the app's start. The first boot registers the platform services in the TinyIoC container
 * and shows the two transaction-type buttons. It then prompts for location, then read storage,
 * then write storage, and GPS fixes reach the geolocation manager only after location is allowed.
 * A second boot on the same data folder prompts for nothing. The tests also check that the
 * application tracks the current activity and its visibility, and that Done and Back leave a
 * single start activity. GpsScreenTest resets the geolocation singleton around each test so no
 * listener carries over.
 */
using System;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Widget;
using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Droid.App;
using BririDex.Shared.Droid.DeviceServices;
using BririDex.Shared.Droid.Diagnostics;
using BririDex.Shared.Droid.Environment;
using BririDex.Shared.Droid.UI.Alert;
using TinyIoC;
using TinyMessenger;
using VALVALIX.MobilePayment.Android.UI;
using VALVALIX.MobilePayment.Core.Geolocation;
using Xunit;
using AppResource = VALVALIX.MobilePayment.Android.Resource;

namespace MobilePayment.Tests.Screens
{
    // A screen test whose app listens to the GPS. The app's GeolocationManager is one per process: each test starts with a new one, as a new
    // process would, and leaves none listening.
    public abstract class GpsScreenTest : AppScreenTest, IDisposable
    {
        protected GpsScreenTest(ScreenServerFixture oServer) : base(oServer)
        {
            // A previous test may have left an instance listening; clearing it here lets this
            // test's start work with its own manager, as a fresh process would.
            NewGeolocationManager();
        }

        /// <summary>
        /// xUnit disposes each test class instance after its test, so the manager this test used
        /// stops listening before the next test runs.
        /// </summary>
        public void Dispose() => NewGeolocationManager();

        protected static void NewGeolocationManager()
        {
            GeolocationManager.Instance.StopListening();
            // The manager is stopped before the private static field is nulled, because once the
            // field is null this code can no longer reach the listening instance to stop it.
            typeof(GeolocationManager).GetField("c_oInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    // JOBS.md 1, 13 and 34: the application's start, the launcher, and the way back to it.
    public class StartScreenTests : GpsScreenTest
    {
        public StartScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        [Fact]
        public void FirstStartRegistersTheServicesAsksForLocationAndStorageThenListensToTheGps()
        {
            Start(false);
            TinyIoCContainer oContainer = TinyIoCContainer.Current;
            Assert.IsType<AndroidLogger>(oContainer.Resolve<IPlatformLogger>());
            Assert.IsType<TinyMessengerHub>(oContainer.Resolve<ITinyMessengerHub>());
            Assert.IsType<AndroidSystemInfo>(oContainer.Resolve<IPlatformSystemInfo>());
            Assert.IsType<AndroidApplicationInfo>(oContainer.Resolve<IPlatformApplicationInfo>());
            Assert.IsType<AndroidPhone>(oContainer.Resolve<IPlatformPhone>());
            Assert.IsType<AndroidEmail>(oContainer.Resolve<IPlatformEmail>());
            Assert.IsType<AndroidMap>(oContainer.Resolve<IPlatformMap>());
            Assert.IsType<AndroidSMS>(oContainer.Resolve<IPlatformSMS>());
            Assert.IsType<AndroidAlertManager<int>>(oContainer.Resolve<IAlertManager<int>>());
            Assert.IsType<AndroidAudibleAlertTask>(oContainer.Resolve<IAudibleAlertTask>());
            Assert.Equal(("Inside", "Outside"), (Device.View<Button>(Id("txtype_inside_button")).Text, Device.View<Button>(Id("txtype_outside_button")).Text));

            // The prompt asks for location, then storage; until location is allowed, no fix reaches the app
            Assert.Equal(Android.Manifest.Permission.AccessFineLocation, Device.Prompt.Permission);
            Device.SetLocation(38.5, -97.5);
            // The fix set before location is allowed is not delivered, so LastPosition is still
            // null.
            Assert.Null(GeolocationManager.Instance.LastPosition);
            Device.AnswerPrompt(PromptAnswer.Allow);
            Assert.Equal(Android.Manifest.Permission.ReadExternalStorage, Device.Prompt.Permission);
            Device.AnswerPrompt(PromptAnswer.Allow);
            Assert.Equal(Android.Manifest.Permission.WriteExternalStorage, Device.Prompt.Permission);
            Device.AnswerPrompt(PromptAnswer.Allow);
            // A second fix is needed after the grants, since the first one never reached the
            // manager.
            Device.SetLocation(38.5, -97.5);
            Assert.Equal((38.5, -97.5), (GeolocationManager.Instance.LastPosition.Latitude, GeolocationManager.Instance.LastPosition.Longitude));

            // The next start on the same data asks nothing and listens at once
            NewGeolocationManager();
            Device.Boot(AppContext.BaseDirectory, typeof(AppResource), Device.DataFolder);
            Assert.Null(Device.Prompt);
            Device.SetLocation(39.1, -97.9);
            Assert.Equal(39.1, GeolocationManager.Instance.LastPosition.Latitude);
        }

        [Fact]
        public void LifecycleTrackingKeepsTheCurrentActivityAndWhetherTheAppIsVisible()
        {
            Start();
            BaseApplication oApp = (BaseApplication)Application.Context;
            Assert.IsType<TransactionTypeActivity>(oApp.CurrentActivity);
            Device.Tap(Id("txtype_outside_button"));
            Assert.IsType<LoginActivity>(oApp.CurrentActivity);
            Assert.True(oApp.IsApplicationVisible());

            // Home sends the app to the background, which turns IsApplicationVisible false.
            Device.Home();
            Assert.False(oApp.IsApplicationVisible());
        }

        // JOBS.md 13: Done returns to the start, back steps back.
        [Fact]
        public void DoneReturnsToTheStartAndBackStepsBack()
        {
            Start();
            LogIn("txtype_inside_button");
            WaitFor(() => Device.Current is TokenActivity);
            Device.Tap(Id("token_done_button"));
            // Done returns to the start and leaves exactly one activity on the stack.
            Assert.IsType<TransactionTypeActivity>(Assert.Single(Device.Activities));

            Device.Tap(Id("txtype_outside_button"));
            Assert.IsType<LoginActivity>(Device.Current);
            Thread.Sleep(1100);
            Device.Back();
            // Back from login returns to the start without leaving a second copy of it on the
            // stack.
            Assert.IsType<TransactionTypeActivity>(Assert.Single(Device.Activities));
        }
    }
}
