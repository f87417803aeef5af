/*
 * Drives the Android UI helpers on the shared simulated Device and checks what it shows. Each test
 * calls Boot first, which resets the Device and launches MainActivity from the test app's folder.
 * The test then works the screens through Device helpers such as PickItem, Type, ChooseMenuItem
 * and Back, and reads the results back through Device and the views. The Device is static, so
 * every test here belongs to the "Device" collection, whose definition turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.Settings;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Lists;
using MobilePayment.Tests.Core;
using MobilePayment.Tests.Droid.App;
using TinyIoC;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using VALVALIX.Shared.Droid.UI;
using Xunit;
using AppView = VALVALIX.MobilePayment.Android.UI.ViewManagement.AndroidView;
using FrameworkView = BririDex.Shared.Droid.UI.ViewCoordination.AndroidView;

namespace MobilePayment.Tests.Droid
{
    // The device is one static stand-in: its tests run alone, after the parallel ones.
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection { }

    // The Android half of the framework on the device stand-in (JOBS.md 21, 25, 26, 27, 35).
    [Collection("Device")]
    public class FrameworkTests
    {
        /// <summary>
        /// The test app's files are found relative to the test output directory, so the tests do
        /// not depend on the working directory.
        /// </summary>
        static readonly string AppFolder = Path.Combine(AppContext.BaseDirectory, "Android", "TestApp");

        /// <summary>
        /// Reset runs before every boot so that activities, dialogs and menus from an earlier test
        /// cannot leak in. Two boots given the same sDataFolder share stored state, which the
        /// settings test relies on.
        /// </summary>
        static MainActivity Boot(string sDataFolder = null)
        {
            Device.Reset();
            // The cast expects the booted app's first activity to be MainActivity; any other type
            // throws InvalidCastException.
            return (MainActivity)Device.Boot(AppFolder, typeof(Resource), sDataFolder);
        }

        // A caller's master-detail manager: fuel types over their grades, each list in its spinner.
        class FuelGradeManager : BaseMasterDetailSpinnerManager<string, string>
        {
            /// <summary>
            /// The fuel spinner is the master and the grade spinner is the detail. Each adapter is
            /// given the same list object as MasterData or DetailData, not a copy.
            /// </summary>
            public FuelGradeManager(MainActivity oActivity) : base(oActivity, oActivity.FindViewById<Spinner>(Resource.Id.fuel_spinner), oActivity.FindViewById<Spinner>(Resource.Id.grade_spinner))
            {
                MasterData = new List<string> { "Gasoline", "Diesel" };
                DetailData = new List<string> { "Regular", "Premium" };
                MasterSpinner.Adapter = new BaseListCollectionAdapter<string> { AdapterData = MasterData, AdapterContext = oActivity };
                DetailSpinner.Adapter = new BaseListCollectionAdapter<string> { AdapterData = DetailData, AdapterContext = oActivity };
            }
        }

        /// <summary>
        /// The table is filled as Regular, Diesel, Premium, yet the spinner rows must come out as
        /// Diesel, Premium, Regular. Populate(null) returns false and leaves the earlier selection,
        /// Premium, in place.
        /// </summary>
        [Fact]
        public void SpinnerManagersAndTheListAdapterFillRealViews()
        {
            MainActivity oActivity = Boot();
            CodeTable<string, int> oTable = new CodeTable<string, int> { new CodeTableElement<string, int>("Regular", 1, 2), new CodeTableElement<string, int>("Diesel", 3, 1), new CodeTableElement<string, int>("Premium", 2, 2) };
            CodeTableSpinnerManager<string, int> oManager = new CodeTableSpinnerManager<string, int>(oActivity, oActivity.FindViewById<Spinner>(Resource.Id.fuel_spinner), oTable);
            Assert.True(oManager.Populate(oTable[2]).Result);
            Assert.False(oManager.Populate(null).Result);
            Assert.Equal(new[] { "Diesel", "Premium", "Regular" }, Device.Rows(Resource.Id.fuel_spinner));
            Assert.Equal("Premium", oManager.GetSelected().Display);
            // Row 2 in display order is Regular, whose code is 1. That is why the selected code
            // reads 1 after the pick.
            Device.PickItem(Resource.Id.fuel_spinner, 2);
            Assert.Equal(1, oManager.GetSelected().Code);

            FuelGradeManager oFuelGrades = new FuelGradeManager(oActivity);
            // Only the detail is picked (row 1, Premium). The master stays on its first row,
            // Gasoline.
            Device.PickItem(Resource.Id.grade_spinner, 1);
            Assert.Equal(("Gasoline", "Premium"), (oFuelGrades.GetMasterSelected(), oFuelGrades.GetDetailSelected()));
            // ThrowsAsync returns a task, and Wait blocks until the assertion has checked the
            // exception. Without Wait, a missing NotSupportedException would go unnoticed.
            Assert.ThrowsAsync<NotSupportedException>(() => oFuelGrades.Populate("Diesel")).Wait();

            ListView oList = oActivity.FindViewById<ListView>(Resource.Id.store_list);
            int iClicked = -1;
            // The handler is attached before the adapter, so the simulated click at row 1 reaches
            // it with Position 1.
            oList.ItemClick += (s, e) => iClicked = e.Position;
            oList.Adapter = new BaseListCollectionAdapter<string> { AdapterData = new List<string> { "Store 1001", "Store 1002" }, AdapterContext = oActivity };
            Assert.Equal(new[] { "Store 1001", "Store 1002" }, Device.Rows(Resource.Id.store_list));
            Device.PickItem(Resource.Id.store_list, 1);
            Assert.Equal(1, iClicked);
        }

        /// <summary>
        /// The coordinator and the ViewManager drive the same two views, form_group and
        /// status_text. After each call the test reads the form's state through its store_code
        /// view.
        /// </summary>
        [Fact]
        public void BothAndroidViewsShowAndHideUnderTheCoordinatorAndTheViewManager()
        {
            MainActivity oActivity = Boot();
            View oForm = oActivity.FindViewById(Resource.Id.form_group), oStatus = oActivity.FindViewById(Resource.Id.status_text);
            ViewCoordinator<CoordinatedViewType> oCoordinator = new ViewCoordinator<CoordinatedViewType>();
            oCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new FrameworkView { View = oForm }));
            oCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Failure, new FrameworkView { View = oStatus }));
            // Showing the Failure group shows the status text and hides the form, because each
            // group was added with AddInferHidden.
            Assert.True(oCoordinator.ShowGroup(CoordinatedViewType.Failure));
            Assert.Equal((false, true), (Device.IsShown(oActivity.FindViewById(Resource.Id.store_code)), Device.IsShown(oStatus)));

            ViewManager oManager = new ViewManager();
            // After ShowGroup(Content), the form is shown and the status is hidden. So the first
            // list holds the views to show for the group, and the second holds the views to hide.
            oManager.Add(VALVALIX.MobilePayment.Core.UI.ViewManagement.ViewGroup.Create(PlatformViewIdType.Content, new List<IPlatformView> { new AppView { View = oForm } }, new List<IPlatformView> { new AppView { View = oStatus } }, true));
            Assert.True(oManager.ShowGroup(PlatformViewIdType.Content));
            Assert.Equal((true, false), (Device.IsShown(oActivity.FindViewById(Resource.Id.store_code)), Device.IsShown(oStatus)));
            // An AppView with no View assigned reports false from Show instead of throwing.
            Assert.False(new AppView().Show());
        }

        [Fact]
        public void FragmentActivityRunsItsFormFragmentAndCoordinatesItsViews()
        {
            Boot();
            // StartActivity only queues the start. RunUntilIdle lets the Device create the
            // activity and its fragment before the test reads Current.
            Device.Current.StartActivity(new Intent(Device.Current, typeof(FormActivity)));
            Device.RunUntilIdle();
            FormActivity oForm = (FormActivity)Device.Current;
            LoginFragment oLogin = (LoginFragment)oForm.SupportFragmentManager.FindFragmentById(Resource.Id.fragment_container);
            // Each population counter is 1 after start. The Refresh menu item below must raise
            // both counters to 2.
            Assert.Equal((1, 1), (oForm.Populated, oLogin.Populated));

            Device.Type(Resource.Id.email, "pat@example.com");
            // The IME action must hand the typed text to the fragment and close the keyboard.
            Device.ImeGo(Resource.Id.email);
            Assert.Equal(("pat@example.com", false), (oLogin.Sent, Device.KeyboardShown));

            Assert.Equal(new[] { "Settings", "Refresh" }, Device.MenuItems);
            Device.ChooseMenuItem("Refresh");
            Assert.Equal((2, 2), (oForm.Populated, oLogin.Populated));
            Device.ChooseMenuItem("Settings");
            Assert.Equal(Resource.Id.action_settings, oForm.MenuItemHandled);

            oForm.Fail("No store");
            // The failure dialog puts "Message: " before the text and ends with the id after a
            // blank line.
            Assert.Equal("Message: No store\n\nId:42", Device.Dialog.Message);
            Device.AnswerDialog(DialogButtonType.Positive);

            // The busy view's group disables back through AndroidNavigation; the content's enables it again
            Thread.Sleep(30);
            // While the Activity group is shown, Back leaves the form open. Once Content is shown
            // again, Back closes it and returns to MainActivity.
            oForm.Show(CoordinatedViewType.Activity);
            Device.Back();
            Assert.Same(oForm, Device.Current);
            oForm.Show(CoordinatedViewType.Content);
            Device.Back();
            Assert.IsType<MainActivity>(Device.Current);

            Device.Current.StartActivity(new Intent(Device.Current, typeof(FormActivity)));
            Device.RunUntilIdle();
            ((FormActivity)Device.Current).NavigateUp(BaseFragmentActivity.NavigateUpTypeEnum.Home);
            Device.RunUntilIdle();
            Assert.Equal(new[] { "MainActivity" }, Device.Activities.Select(a => a.GetType().Name));
        }

        [Fact]
        public void PreferenceActivityShowsAndEditsThePreferences()
        {
            Boot();
            // The settings screen is reached through MainActivity's menu, not by an intent built
            // in the test.
            Device.ChooseMenuItem("Settings");
            Assert.IsType<SettingsActivity>(Device.Current);
            Assert.Equal("Settings", Device.Current.Title);
            string sScreen = Device.Screen();
            // Screen renders each preference as "Title [key]: summary". The password summary shows
            // asterisks instead of the value: six for the default, three after "abc" is entered.
            Assert.Contains("Host URL [pref_host_url]: http://127.0.0.1:5080/", sScreen);
            Assert.Contains("Password [pref_password]: ******", sScreen);
            Assert.Contains("Timeout [pref_timeout]: Long", sScreen);

            Device.EditPreference("pref_password", "abc");
            // The timeout is stored as the raw value "5" but shown by its list label, Short.
            Device.EditPreference("pref_timeout", "5");
            Assert.Contains("Password [pref_password]: ***", Device.Screen());
            Assert.Contains("Timeout [pref_timeout]: Short", Device.Screen());
            Assert.Equal("5", PreferenceManager.GetDefaultSharedPreferences(Device.Current).GetString("pref_timeout", null));

            // Without the preference XML's id the screen cannot be built
            Device.Current.StartActivity(new Intent(Device.Current, typeof(SettingsActivity)));
            // Assert.Throws<Exception> passes only when the thrown type is exactly Exception, not
            // a subclass.
            Assert.Throws<Exception>(() => Device.RunUntilIdle());
        }

        [Fact]
        public void ResizingImageViewKeepsTheImagesAspectRatio()
        {
            MainActivity oActivity = Boot();
            ResizingImageView oBanner = oActivity.FindViewById<ResizingImageView>(Resource.Id.banner);
            // The width is fixed at 300 and the height is left unspecified. A measured height of
            // 150 means the view keeps the image's ratio of width to height, which is 2:1 here.
            oBanner.Measure(View.MeasureSpec.MakeMeasureSpec(300, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            Assert.Equal((300, 150), (oBanner.MeasuredWidth, oBanner.MeasuredHeight));

            ResizingImageView oEmpty = new ResizingImageView(oActivity);
            // With no image, the view takes the full width of 200 and the largest height allowed,
            // 80.
            oEmpty.Measure(View.MeasureSpec.MakeMeasureSpec(200, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(80, MeasureSpecMode.AtMost));
            Assert.Equal((200, 80), (oEmpty.MeasuredWidth, oEmpty.MeasuredHeight));
        }

        [Fact]
        public void AndroidSettingsKeepTheirValuesFromOneRunToTheNext()
        {
            // A fresh temp folder means the first boot starts with no stored settings, and the
            // second boot sees what the first one wrote.
            string sData = Directory.CreateTempSubdirectory("device-data").FullName;
            // The logger already registered, if any, is kept so it can be put back once the
            // capturing logger is no longer needed.
            TinyIoCContainer.Current.TryResolve(out IPlatformLogger oPrevious);
            CapturingLogger oLogger = new CapturingLogger();
            TinyIoCContainer.Current.Register<IPlatformLogger>(oLogger);
            try
            {
                AndroidSettings oSettings = new AndroidSettings(Boot(sData).ApplicationContext, Resource.Xml.preferences);
                // With nothing stored yet, the values come from the defaults in the preference
                // XML.
                Assert.Equal(("http://127.0.0.1:5080/", true), (oSettings.GetString("pref_host_url"), oSettings.GetBool("pref_use_v2")));
                oSettings.Set("pref_host_url", "http://127.0.0.1:6000/");
                oSettings.Set("pref_retries", 3);
                oSettings.Set("pref_use_v2", false);
                oSettings.Refresh();
                // GetInt on a key that holds a string URL returns 0 rather than throwing.
                Assert.Equal((3, false, 0), (oSettings.GetInt("pref_retries"), oSettings.GetBool("pref_use_v2"), oSettings.GetInt("pref_host_url")));
                oSettings.Dump();
                Assert.Contains("[AndroidSettings:Dump] pref_retries=3", oLogger.Lines);

                oSettings = new AndroidSettings(Boot(sData).ApplicationContext, Resource.Xml.preferences);
                Assert.Equal(("http://127.0.0.1:6000/", false), (oSettings.GetString("pref_host_url"), oSettings.GetBool("pref_use_v2")));
                // The second construction must log that the settings were already initialized,
                // with a value of 1.
                Assert.Contains("[AndroidSettings:IsHiddenInitialized] sInitialized=1", oLogger.Lines);
            }
            finally
            {
                // If no logger was registered before the test, the capturing logger stays
                // registered afterwards.
                if (oPrevious != null) TinyIoCContainer.Current.Register(oPrevious);
            }
        }
    }
}
