/*
 * Collects a store code, and for outside transactions a pump number, then calls the matching web
 * service and moves on. Inside transactions request an auth token and go to TokenActivity. Outside
 * transactions fetch the store address, keep it in ServiceConfiguration for ConfirmationActivity,
 * and go there. The progress view shows while a request runs, and a failure brings the form back
 * with an error alert.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;
using System;
using System.Text;

namespace VALVALIX.MobilePayment.Android.UI
{
    
    [Activity(Label = "LocationActivity", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class LocationActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Logger.Trace("[LocationActivity:OnCreate]");
            SupportActionBar.SetTitle(Resource.String.txt_mpay_title); 

            SetContentView(Resource.Layout.activity_location);

            //Instead of doing a full initialize of app here, it is handled in 
            //InitializeWebServices, which is always called when the Activitiy's
            //OnResume method executes, which is after OnCreate is executed.



            InitializeForm();

            
        }

        

        /// <summary>
        /// Registers the progress and content views with the base view manager and shows the form;
        /// which fields appear depends on ServiceConfiguration.TransactionType at creation time.
        /// </summary>
        protected override void InitializeForm()
        {
            Logger.Trace("[LocationActivity:InitializeForm]");

            View oActivity = FindViewById(Resource.Id.progress_view);
            View oContent = FindViewById(Resource.Id.content_view);

            SetActivityViews(oActivity, oContent);
            ShowContentView();

            EditText editTextStoreCode = FindViewById<EditText>(Resource.Id.editText_store);
            EditText editTextPumpID = FindViewById<EditText>(Resource.Id.editText_pump);

            TextView textViewStoreAndPump = FindViewById<TextView>(Resource.Id.textView_store_and_pump);

            if (ServiceConfiguration.TransactionType == ServiceConfiguration.TransactionTypeEnum.Inside)
            {
                textViewStoreAndPump.Text = "Store";
                // For inside transactions the store field is the only input, so it gets the Go key
                // and the editor handler.
                editTextStoreCode.ImeOptions = ImeAction.Go;
                editTextStoreCode.EditorAction += HandleEditorAction;
                editTextPumpID.Visibility = ViewStates.Gone;
                // The hidden pump field is filled with the UNINITIALIZED value rather than left
                // empty.
                editTextPumpID.Text = ServiceConfiguration.UNINITIALIZED.ToString();
            }
            else
            {
                textViewStoreAndPump.Text = "Store and Pump";
                editTextPumpID.Visibility = ViewStates.Visible;
                // For outside transactions, the Go action on the pump field starts the request;
                // the store field gets no handler.
                editTextPumpID.EditorAction += HandleEditorAction;
            }

            Button buttonLocation = FindViewById<Button>(Resource.Id.btn_location_enter);
            buttonLocation.Click += delegate
            {
                Logger.Trace("[LocationActivity:InitializeForm:anonymous] location_button clicked");

                // The button itself is the limiter key, so button taps and the keyboard Go action
                // on a field are limited separately.
                KeyboardGo(buttonLocation);
            };
        }


        /// <summary>
        /// Shows the saved preference, replaced by the geolocated code if there is one, replaced in
        /// turn by the code already in ServiceConfiguration. For example, saved "A", geolocated "B"
        /// and current "" shows "B".
        /// </summary>
        protected override void PopulateForm()
        {
            Logger.Trace("[LocationActivity:PopulateForm]");

            string sStoreCode = m_oPreferences.GetString(Resources.GetString(Resource.String.StoreCode), "");
            string sGeolocatedStoreCode = ServiceConfiguration.StoreCodeGeolocated;
            if (sGeolocatedStoreCode.Length > 0)
            {
                sStoreCode = sGeolocatedStoreCode;
            }
            if (ServiceConfiguration.StoreCode.Length > 0)
            {
                sStoreCode = ServiceConfiguration.StoreCode;
            }
            FindViewById<EditText>(Resource.Id.editText_store).Text = sStoreCode;

            if (ServiceConfiguration.TransactionType == ServiceConfiguration.TransactionTypeEnum.Outside)
            {
                string sPumpID = m_oPreferences.GetString(Resources.GetString(Resource.String.PumpID), "");
                // A PumpID of 0 means none has been set, so the saved preference is shown.
                if (ServiceConfiguration.PumpID > 0)
                {
                    sPumpID = Convert.ToString(ServiceConfiguration.PumpID);
                }
                FindViewById<EditText>(Resource.Id.editText_pump).Text = sPumpID;
            }
        }

        protected override void KeyboardGo (View oView)
        {
            Logger.Trace("[LocationActivity:KeyboardGo]");

            // Go actions from the same view that the limiter reports as too soon are ignored, so a
            // burst of taps starts one request.
            if (!m_oEventLimiter.EventTooSoon(oView))
            {
                Logger.Trace("[LocationActivity:KeyboardGo] Execute");
                ExecuteService();

            }
        }

        /// <summary>
        /// Returns true when a request was started, not when it succeeded; the callbacks handle the
        /// outcome.
        /// </summary>
        protected override bool ExecuteService()
        {
            bool bServiceExecuted = false;

            if (ServiceConfiguration.TransactionType == ServiceConfiguration.TransactionTypeEnum.Inside)
            {
                bServiceExecuted = ExecuteAuthTokenService();
            }
            else
            {
                bServiceExecuted = ExecuteAddressService();
            }

            return bServiceExecuted;
        }

        /// <summary>
        /// Does nothing and returns false when the store field is empty.
        /// </summary>
        protected bool ExecuteAuthTokenService()
        {
            bool bServiceExecuted = false;

            Logger.Trace("[LocationActivity:ExecuteAuthTokenService]");

             EditText oEditTextStoreCode = FindViewById<EditText>(Resource.Id.editText_store);

            if (oEditTextStoreCode.Text.Length > 0)
            {
                ShowActivityView();
                ServiceConfiguration.StoreCode = oEditTextStoreCode.Text;
                Logger.Trace("[LocationActivity:ExecuteAuthTokenService] ServiceConfiguration.StoreCode=" + ServiceConfiguration.StoreCode);

                LocationModel oLocationModel = new LocationModel();

                // Every screen change in this callback goes through RunOnUiThread, so it works
                // from whatever thread the model calls back on.
                oLocationModel.ExecuteService<GetAuthTokenResponse>(delegate(GetAuthTokenResponse oGetAuthTokenResponse)
                {
                    Logger.Trace("[LocationActivity:ExecuteService] GET AUTH TOKEN Complete");

                    bool bServiceSuccessful = false;

                    Error oError = null;
                    if (oGetAuthTokenResponse != null)
                    {
                        // The token and session id are stored from any non-null response, before
                        // its error is checked.
                        ServiceConfiguration.Token = oGetAuthTokenResponse.Token;
                        ServiceConfiguration.SessionID = oGetAuthTokenResponse.SessionID;

                        oError = oGetAuthTokenResponse.Error;
                        // A response with no Error object counts as a failure, as does any ID
                        // other than Success.
                        if ((oError != null) && (oError.ValidatedID == Error.ErrorIDEnum.Success))
                        {
                            bServiceSuccessful = true;
                        }
                    }

                    if (bServiceSuccessful)
                    {

                        RunOnUiThread(delegate
                        {
                            // Next activity.
                            NavigateDown(typeof(TokenActivity));
                        });
                    }
                    else
                    {
                        RunOnUiThread(delegate
                        {
                            // Brings the form back in front of the progress view before the alert
                            // appears.
                            ShowContentView();

                            if (oError != null)
                            {
                                ShowErrorAlert(oError);
                            }
                            else
                            {
                                // With no response at all, the alert shows the no-response text
                                // with code "0".
                                ShowErrorAlert(Resources.GetString(Resource.String.txt_no_service_response), "0");
                            }
                        });
                    }
                });

                bServiceExecuted = true;
            }

            return bServiceExecuted;
        }

        /// <summary>
        /// Requires both fields to be non-empty; otherwise nothing runs and it returns false.
        /// </summary>
        protected bool ExecuteAddressService ()
        {
            bool bExecuted = false;

            Logger.Trace("[LocationActivity:ExecuteAddressService]");

            EditText editTextStoreCode = FindViewById<EditText>(Resource.Id.editText_store);
            EditText editTextPumpID = FindViewById<EditText>(Resource.Id.editText_pump);

            if ((editTextStoreCode.Text.Length > 0) && (editTextPumpID.Text.Length > 0))
            {
                ShowActivityView();

                ServiceConfiguration.StoreCode = editTextStoreCode.Text;
                // Convert.ToUInt32 throws for text that is not a whole number within the UInt32
                // range.
                ServiceConfiguration.PumpID = Convert.ToUInt32(editTextPumpID.Text);

                LocationModel oLocationModel = new LocationModel();

                oLocationModel.ExecuteService<GetStoreAddressResponse>(delegate(GetStoreAddressResponse oGetStoreAddressResponse)
                    {
                        Logger.Trace("[LocationActivity:ExecuteAddressService:anonymous] GET STORE ADDRESS Complete");

                        bool bServiceSuccessful = false;

                        Error oError = null;
                        if (oGetStoreAddressResponse != null)
                        {
                            oError = oGetStoreAddressResponse.Error;

                            if ((oError != null) && (oError.ValidatedID == Error.ErrorIDEnum.Success))
                            {
                                // The store is kept only on success; ConfirmationActivity reads it
                                // to fill its text and mark the map.
                                ServiceConfiguration.MPayStoreLocation = oGetStoreAddressResponse.Store;
                                bServiceSuccessful = true;
                            }
                        }

                        if (bServiceSuccessful)
                        {
                            RunOnUiThread(delegate
                                {
                                    // Checks the transaction type when the callback runs: Inside
                                    // goes to TokenActivity, and any other type goes to
                                    // ConfirmationActivity.
                                    if (ServiceConfiguration.TransactionType == ServiceConfiguration.TransactionTypeEnum.Inside)
                                    {
                                        // Next activity.
                                        NavigateDown(typeof(TokenActivity));
                                    }
                                    else
                                    {
                                        NavigateDown(typeof(ConfirmationActivity));
                                    }
                                });
                        }
                        else
                        {
                            RunOnUiThread(delegate
                                {
                                    ShowContentView();

                                    if (oError != null)
                                    {
                                        ShowErrorAlert(oError);
                                    }
                                    else
                                    {
                                        // Same fallback as the token call: with no response, the
                                        // alert shows the no-response text with code "0".
                                        ShowErrorAlert(Resources.GetString(Resource.String.txt_no_service_response), "0");
                                    }
                                });
                        }
                    });

                bExecuted = true;
            }

            return bExecuted;
        }


    }
}
