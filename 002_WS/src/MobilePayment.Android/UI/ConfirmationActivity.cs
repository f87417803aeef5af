/*
 * Shows the store chosen on the location screen with its address and pump, places that store on a
 * Google map, and lets the user confirm or go back. OnCreate adds the map fragment and wires the
 * buttons. OnResume fills the text from ServiceConfiguration.MPayStoreLocation, and the map
 * callback later marks the same location once the map is ready.
 */
using Android.App;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Widget;
using VALVALIX.MobilePayment.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;
using System;
using Android.Views;

namespace VALVALIX.MobilePayment.Android.UI
{
    [Activity(Label = "ConfirmationActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConfirmationActivity : BaseActivity, IOnMapReadyCallback
    {
        #region fields
        /// <summary>
        /// Tag under which CreateMap adds the fragment and MarkMap looks it up again.
        /// </summary>
        protected const string MapFragmentTag = "map_fragment";
        #endregion     fields

        /// <summary>
        /// Stays null until OnMapReady runs; MarkMap does nothing while it is null.
        /// </summary>
        private GoogleMap _googleMap;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Logger.Trace("[ConfirmationActivity:OnCreate]");

            SupportActionBar.SetTitle(Resource.String.txt_mpay_title);


            Logger.Trace("[ConfirmationActivity:OnCreate] Before Fragment");
            // The fragment is added before the layout is set; Commit only schedules the
            // transaction, so the map_view container from the layout set next exists when it runs.
            CreateMap();
            Logger.Trace("[ConfirmationActivity:OnCreate] After Fragment, Before Inflate");
   

            SetContentView(Resource.Layout.activity_confirmation);

            Logger.Trace("[ConfirmationActivity:OnCreate] After Inflate");
                //Instead of doing a full initialize of app here, it is handled in 
            //InitializeWebServices, which is always called when the Activitiy's
            //OnResume method executes, which is after OnCreate is executed.

            InitializeForm();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            Logger.Trace("[ConfirmationActivity:IOnMapReadyCallback.OnMapReady]");

            _googleMap = googleMap;

            // Marks the map only if the address lookup stored a store location; without one, the
            // map shows no marker.
            RunOnUiThread(delegate
            {
                MPayStoreLocation oMPayStoreLocation = ServiceConfiguration.MPayStoreLocation;
                if (oMPayStoreLocation != null)
                {
                    MarkMap(oMPayStoreLocation.Latitude, oMPayStoreLocation.Longitude);
                }
            });
        }

        protected void CreateMap()
        {
            Logger.Trace("[ConfirmationActivity:CreateMap]");
            GoogleMapOptions oGoogleMapOptions = new GoogleMapOptions()
                .InvokeMapType(global::Android.Gms.Maps.GoogleMap.MapTypeNormal)
                .InvokeZoomControlsEnabled(true)
                .InvokeCompassEnabled(false);

            FragmentTransaction ft = FragmentManager.BeginTransaction();

            MapFragment mapFragment = MapFragment.NewInstance(oGoogleMapOptions);
            ft.Add(Resource.Id.map_view, mapFragment, MapFragmentTag);
            ft.Commit();

            // Registers this activity as the callback, so OnMapReady runs once the map has loaded.
            mapFragment.GetMapAsync(this);
        }

        /// <summary>
        /// Needs both the tagged fragment and the ready map; it adds a marker and animates the
        /// camera to zoom level 15 centred on the point. Each call adds another marker.
        /// </summary>
        protected void MarkMap(double dLatitude, double dLongitude)
        {
            Logger.Trace("[ConfirmationActivity:MarkMap]");

            MapFragment mapFragment = FragmentManager.FindFragmentByTag(MapFragmentTag) as MapFragment;
            if (mapFragment != null)
            {
                Logger.Trace("[ConfirmationActivity:MarkMap] Get the map");
                if (_googleMap != null)
                {
                    Logger.Trace("[ConfirmationActivity:MarkMap] Update the map");

                    MarkerOptions marker = new MarkerOptions().SetPosition(new LatLng(dLatitude, dLongitude));
                    _googleMap.AddMarker(marker);

                    CameraPosition cameraPosition = new CameraPosition.Builder().Target(new LatLng(dLatitude, dLongitude)).Zoom(15).Build();
                    _googleMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(cameraPosition));
                }
            }
            Logger.Trace("[ConfirmationActivity:MarkMap] Done");
        }


        protected override void InitializeForm()
        {
            Button btnYes = FindViewById<Button>(Resource.Id.btn_confirmation_yes);
            btnYes.Click += delegate
            {
                if (!m_oEventLimiter.EventTooSoon(btnYes))
                {
                    Logger.Trace("[ConfirmationActivity:InitializeForm:anonymous] confirmation_yes_button clicked");


                    // Calling Finish after starting ActivationActivity removes this screen from
                    // the back stack, so going back from activation skips the confirmation.
                    NavigateDown(typeof(ActivationActivity));
                    Finish();
                }
            };

            Button btnNo = FindViewById<Button>(Resource.Id.btn_confirmation_no);
            btnNo.Click += delegate
            {
                if (!m_oEventLimiter.EventTooSoon(btnNo))
                {
                    Logger.Trace("[ConfirmationActivity:InitializeForm:anonymous] confirmation_no_button clicked");

                    // Uses Normal mode, so this screen closes and the location screen shows again.
                    NavigateUp();
                }
            };
        }


        /// <summary>
        /// Runs on every resume; with no stored location, the text views keep their layout
        /// contents.
        /// </summary>
        protected override void PopulateForm()
        {
            Logger.Trace("[ConfirmationActivity:PopulateForm]");

            

            MPayStoreLocation oMPayStoreLocation = ServiceConfiguration.MPayStoreLocation;

            if (oMPayStoreLocation != null)
            {
                FindViewById<TextView>(Resource.Id.txt_confirmation_store).Text = oMPayStoreLocation.StoreName;
                FindViewById<TextView>(Resource.Id.txt_confirmation_address).Text = oMPayStoreLocation.Street;
                // City, state and zip are joined as "X, Y  Z", with two spaces before the zip.
                FindViewById<TextView>(Resource.Id.txt_confirmation_address_2).Text = oMPayStoreLocation.City + ", " + oMPayStoreLocation.State + "  " + oMPayStoreLocation.Zip;

                // For pump 3, the line reads the pump label, "3", " at ", the store number label,
                // then the store code.
                FindViewById<TextView>(Resource.Id.txt_confirmation_pump_id).Text = Resources.GetText(Resource.String.activation_confirmation_pump) + Convert.ToString(ServiceConfiguration.PumpID) +
                    " at " + Resources.GetText(Resource.String.activation_confirmation_store_number) + oMPayStoreLocation.StoreCode;
            }
            
        }


    }
}
