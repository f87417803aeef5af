using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Views;
using MobilePayment.Tests.Droid.App;
using Xunit;

namespace MobilePayment.Tests.Droid
{
    // The device is one static stand-in: its tests run alone, after the parallel ones.
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection { }

    // The rules of the device stand-in that the app and the framework rest on.
    [Collection("Device")]
    public class DeviceTests
    {
        public static readonly string AppFolder = Path.Combine(AppContext.BaseDirectory, "Android", "TestApp");

        public static MainActivity Boot(string sDataFolder = null)
        {
            Device.Reset();
            return (MainActivity)Device.Boot(AppFolder, typeof(Resource), sDataFolder);
        }

        [Fact]
        public void LifecycleRunsInAndroidsOrderThroughTheCallbacks()
        {
            Boot();
            Assert.Equal(new[] { "created MainActivity", "started MainActivity", "resumed MainActivity", "resumed FormFragment" }, TestApplication.Log);
            TestApplication.Log.Clear();

            Device.Tap(Resource.Id.go_button);
            Device.Back();
            Assert.Equal(new[] { "paused FormFragment", "paused MainActivity", "created SecondActivity", "started SecondActivity", "resumed SecondActivity", "stopped MainActivity",
                "paused SecondActivity", "started MainActivity", "resumed MainActivity", "resumed FormFragment", "stopped SecondActivity", "destroyed SecondActivity" }, TestApplication.Log);
        }

        [Fact]
        public void ClearTopFinishesTheActivitiesAboveAndBackLeavesTheApp()
        {
            MainActivity oFirst = Boot();
            Device.Tap(Resource.Id.go_button);
            Assert.Equal(new[] { "MainActivity", "SecondActivity" }, Device.Activities.Select(a => a.GetType().Name));

            Device.Current.StartActivity(new Intent(Device.Current, typeof(MainActivity)).AddFlags(ActivityFlags.ClearTop));
            Device.RunUntilIdle();
            Assert.Single(Device.Activities);
            Assert.NotSame(oFirst, Device.Current);
            Assert.Contains("destroyed SecondActivity", TestApplication.Log);
            Assert.Equal("Device App", Device.Current.Title);

            Device.Back();
            Assert.Null(Device.Current);
        }

        [Fact]
        public void WorkFromThePoolRunsOnTheUiThread()
        {
            MainActivity oActivity = Boot();
            int iUiThread = Environment.CurrentManagedThreadId, iRunOnUi = 0, iPosted = 0;
            using (ManualResetEventSlim oDone = new ManualResetEventSlim())
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    oActivity.RunOnUiThread(() => iRunOnUi = Environment.CurrentManagedThreadId);
                    new Handler(Looper.MainLooper).Post(() => iPosted = Environment.CurrentManagedThreadId);
                    oDone.Set();
                });
                oDone.Wait();
            }
            Assert.Equal(0, iRunOnUi + iPosted);

            Device.RunUntilIdle();
            Assert.Equal(iUiThread, iRunOnUi);
            Assert.Equal(iUiThread, iPosted);
        }

        [Fact]
        public void GoneHidesTheWholeSubtree()
        {
            MainActivity oActivity = Boot();
            Assert.DoesNotContain(oActivity.FindViewById(Resource.Id.status_text), Device.VisibleViews());
            oActivity.FindViewById(Resource.Id.form_group).Visibility = ViewStates.Gone;

            Assert.DoesNotContain(oActivity.FindViewById(Resource.Id.store_code), Device.VisibleViews());
            Assert.Throws<InvalidOperationException>(() => Device.Tap(Resource.Id.go_button));
            Assert.Single(Device.Activities);
        }

        [Fact]
        public void TypingAndImeGoReachTheActivityAndTheMenuOffersItsVisibleItems()
        {
            MainActivity oActivity = Boot();
            Device.Type(Resource.Id.store_code, "1001");
            Device.ImeGo(Resource.Id.store_code);
            Assert.Equal("1001", oActivity.Sent);
            Assert.Equal(new[] { "Settings" }, Device.MenuItems);
            Assert.Contains("EditText #store_code: 1001", Device.Screen());
        }

        [Fact]
        public void PreferenceDefaultsAreAppliedOnceAndLastToTheNextRun()
        {
            string sData = Directory.CreateTempSubdirectory("device-data").FullName;
            MainActivity oActivity = Boot(sData);
            PreferenceManager.SetDefaultValues(oActivity, Resource.Xml.preferences, false);
            ISharedPreferences oPreferences = PreferenceManager.GetDefaultSharedPreferences(oActivity);
            Assert.True(oPreferences.GetBoolean("pref_use_v2", false));
            oPreferences.Edit().Remove("pref_use_v2").PutString("pref_timeout", "5").Commit();

            oActivity = Boot(sData);
            PreferenceManager.SetDefaultValues(oActivity, Resource.Xml.preferences, false);
            oPreferences = PreferenceManager.GetDefaultSharedPreferences(oActivity);
            Assert.False(oPreferences.Contains("pref_use_v2"));
            Assert.Equal("5", oPreferences.GetString("pref_timeout", null));

            PreferenceManager.SetDefaultValues(oActivity, Resource.Xml.preferences, true);
            Assert.True(oPreferences.GetBoolean("pref_use_v2", false));
            Assert.Equal("5", oPreferences.GetString("pref_timeout", null));
        }
    }
}
