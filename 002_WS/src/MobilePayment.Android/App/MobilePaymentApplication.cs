/*
 * Android application class built on BaseApplication, with an empty settings registration step.
 * Its geolocation registration gives this application, as a context, to the shared
 * GeolocationManager singleton.
 */
using System;
using Android.App;
using Android.Runtime;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.App;

using VALVALIX.MobilePayment.Core.Geolocation;





namespace VALVALIX.MobilePayment.Android.App
{
    [Application(Debuggable = false)]
    public class MobilePaymentApplication : BaseApplication, global::Android.App.Application.IActivityLifecycleCallbacks
    {
        //
        // Constructor
        //
        public MobilePaymentApplication(IntPtr handle, JniHandleOwnership ownerShip) : base(handle, ownerShip)
        {
            System.Console.WriteLine("[MobilePaymentApplication:MobilePaymentApplication]");
        }

        public override void OnCreate()
        {
            base.OnCreate();
        }

        //
        // RegisterSettings
        //
        protected override void RegisterSettings()
        {
        }



        //
        // Android specific manager setup
        //
        protected override void RegisterGeolocationManager()
        {
            // AndroidSetup only stores a factory. No Geolocator exists until the first
            // StartListening call, and that call needs this setup to have run, or the factory it
            // invokes is null.
            GeolocationManager.Instance.AndroidSetup(this);
        }
    }
}
