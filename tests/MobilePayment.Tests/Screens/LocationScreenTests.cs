/*
 * Drives the Location screen in both transaction types. Inside asks only for a store and turns it
 * into a token. Outside asks for store and pump and leads to Confirmation, which shows the store's
 * address and a map marker. In both, an unconfigured store shows the error dialog and keeps the
 * form for another try; IME Go and the Enter button each submit.
 */
using Android.App;
using Android.Content;
using VALVALIX.MobilePayment.Android.UI;
using VALVALIX.MobilePayment.Core.WebServices;
using Xunit;

namespace MobilePayment.Tests.Screens
{
    public class LocationScreenTests : AppScreenTest
    {
        public LocationScreenTests(ScreenServerFixture oServer) : base(oServer)
        {
        }

        [Fact]
        public void InsideAStoreCodeGetsATokenAndAnUnknownStoreShowsTheErrorAlert()
        {
            // With a store required Inside and no GPS fix, Login skips its call and Location asks for the token, with the child merchant
            // that an earlier login saved (LocationModel does not retry a parent merchant as LoginModel does).
            Start();
            // Writing M-1001 after Start replaces the parent merchant M-1000 that Start put in the
            // settings.
            Settings().PutBoolean("pref_gps_store_location", true).PutString("pref_auth_merchantid", "M-1001").Commit();
            LogIn("txtype_inside_button");
            WaitFor(() => Device.Current is LocationActivity);
            // Inside labels the form Store and hides the pump field, so IME Go on the store field
            // submits it.
            Assert.Equal("Store", Text("textView_store_and_pump"));
            Assert.False(Shown("editText_pump"));

            Device.Type(Id("editText_store"), "1009");
            Device.ImeGo(Id("editText_store"));
            WaitFor(() => Device.Dialog != null);
            Assert.Contains("Store #1009 is not configured.", Device.Dialog.Message);
            Assert.Contains("Error Code: 9", Device.Dialog.Message);
            Device.AnswerDialog(DialogButtonType.Positive);
            // After OK the same screen remains with its store field, so the corrected code is sent
            // with the Enter button this time instead of IME Go.
            Assert.True(Shown("editText_store"));

            Device.Type(Id("editText_store"), "1001");
            Device.Tap(Id("btn_location_enter"));
            WaitFor(() => Device.Current is TokenActivity);
            Assert.Equal("1001", ServiceConfiguration.StoreCode);
            Assert.Matches("^[0-9]{7}$", ServiceConfiguration.Token);
        }

        [Fact]
        public void OutsideAStoreAndPumpShowTheStoresAddressAndAMapMarkerOnTheStore()
        {
            Start();
            LogIn("txtype_outside_button");
            WaitFor(() => Device.Current is LocationActivity);
            Assert.Equal("Store and Pump", Text("textView_store_and_pump"));
            Device.Type(Id("editText_store"), "1009");
            Device.Type(Id("editText_pump"), "4");
            Device.ImeGo(Id("editText_pump"));
            WaitFor(() => Device.Dialog != null);
            Assert.Contains("Store #1009 is not configured.", Device.Dialog.Message);
            Device.AnswerDialog(DialogButtonType.Positive);

            Device.Type(Id("editText_store"), "1001");
            Device.Tap(Id("btn_location_enter"));
            WaitFor(() => Device.Current is ConfirmationActivity);
            // The store name, both address lines and the map come from the server's record for
            // store 1001. The second line puts two spaces between state and ZIP, and the map's
            // camera sits on the marker at zoom 15.
            Assert.Equal("Prairie Fuel Elm Street", Text("txt_confirmation_store"));
            Assert.Equal("120 Elm Street", Text("txt_confirmation_address"));
            Assert.Equal("Millbrook, KS  67001", Text("txt_confirmation_address_2"));
            Assert.Equal("Pump 4 at store #1001", Text("txt_confirmation_pump_id"));
            Assert.Contains("Map: markers (38.5, -97.5), camera (38.5, -97.5) zoom 15", Device.Screen());
        }
    }
}
