/*
 * Login screen. It pre-fills the stored email, drops any saved PIN and starts collecting a
 * location fix. On the Go key or the login button, with repeated taps limited, it stops GPS
 * updates and can toast the fix status. It then builds a LoginModel from the typed credentials,
 * the last position and several preferences. The model either skips the service call or fetches an
 * auth token. A token result sets the static ServiceConfiguration token and session and leads to
 * TokenActivity or LocationActivity. Otherwise the form returns with an error alert. State is
 * shared through m_oPreferences, the GeolocationManager singleton and ServiceConfiguration.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using Xamarin.Geolocation;

using VALVALIX.MobilePayment.Android.UI;
using VALVALIX.MobilePayment.Core.Geolocation;
using VALVALIX.MobilePayment.Core.Models.Login;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Core.WebServices;

namespace VALVALIX.MobilePayment.Android.UI
{
    /// <summary>
    /// Portrait only, and AdjustPan pans the window so the focused field stays visible above the
    /// soft keyboard. Not a launcher entry.
    /// </summary>
    [Activity(Label="LoginActivity", MainLauncher=false, WindowSoftInputMode=SoftInput.AdjustPan, ScreenOrientation=ScreenOrientation.Portrait)]
    public class LoginActivity : BaseActivity
	{
		//
		// Lifecycle
		//
        protected override void OnCreate(Bundle bundle)
	    {
            base.OnCreate(bundle);

			Logger.Trace ("[LoginActivity:OnCreate]");

			// Set our view from the "login" layout resource
            this.SupportActionBar.SetTitle(Resource.String.message_em_app_name);
            // The layout must be set before InitializeForm, since every FindViewById there
            // resolves against it.
            SetContentView (Resource.Layout.Login);

            InitializeForm ();
		}

        protected override void InitializeForm()
        {
            Logger.Trace("[LoginActivity:InitializeForm]");

            // The loading panel and main view go to the base class before any ShowContentView or
            // ShowActivityView call in this activity.
            SetActivityViews(FindViewById<View>(Resource.Id.loadingPanel), FindViewById<View>(Resource.Id.main_view));

            ShowContentView ();

            // Register event for the 'Go' keyboard button -- activate login action
            EditText oEditTextPassword = FindViewById<EditText>(Resource.Id.txtPassword);
            oEditTextPassword.EditorAction += HandleEditorAction;


			// Register button click event
			Button buttonLogin = FindViewById<Button>(Resource.Id.login_button);
			// The button goes through KeyboardGo, the same path as the keyboard action, so it gets
			// the same tap limiting.
			buttonLogin.Click += (sender, e) =>
			{
	            Logger.Trace("[LoginActivity:InitializeForm] login_button clicked");
				this.KeyboardGo(buttonLogin);		
			};
        }
				
		/// <summary>
		/// Preference keys are taken from string resources, so this code and ExecuteService read
		/// and write the same entries. The email defaults to empty.
		/// </summary>
		protected override void PopulateForm()
        {
            Logger.Trace("[LoginActivity:PopulateForm]");

            FindViewById<EditText>(Resource.Id.txtEmail).Text    = m_oPreferences.GetString(this.Resources.GetString(Resource.String.pref_auth_email), "");
            // The PIN is not kept in the preferences: remove one saved there before, the person types it
            m_oPreferences.Edit().Remove(this.Resources.GetString(Resource.String.pref_auth_password)).Commit();

            // The fix gathered from here on is what KeyboardGo and ExecuteService later read
            // through GeolocationManager.Instance.LastPosition.
            this.StartGeolocation();
        }

        protected override void KeyboardGo(View oView)
        {
            Logger.Trace("[LoginActivity:KeyboardGo]");

			// When the limiter reports the event as too soon, the whole login attempt is skipped
			// silently.
			if(!m_oEventLimiter.EventTooSoon(oView))
			{
				Logger.Trace("[LoginActivity:KeyboardGo] Execute");

				// Listening and its timer are stopped first, so later fixes no longer overwrite
				// LastPosition while the login proceeds.
				GeolocationManager.Instance.StopListening();

                Position oPosition = GeolocationManager.Instance.LastPosition;

                // The status toast is off unless the preference is set; its default is false.
                bool bStatusPopupEnabled = m_oPreferences.GetBoolean(this.Resources.GetString(Resource.String.pref_login_gps_popup), false);

                Logger.Trace("[LoginActivity:KeyboardGo] bStatusPopupEnabled=" + bStatusPopupEnabled);

                if(bStatusPopupEnabled)
                {
                    // This default stays when the stored text is not a number. Convert.ToInt32
                    // throws FormatException for text such as "abc" and OverflowException for
                    // values beyond int range, and the catch only logs.
                    int iGPSTimeout = 3;

                    try
                    {
                        iGPSTimeout = System.Convert.ToInt32(m_oPreferences.GetString (this.Resources.GetString(Resource.String.pref_login_gps_timeout), "3" ));
                    }
                    catch (Exception oException)
                    {
                        Logger.Trace("[LoginActivity:KeyboardGo] NO TIMEOUT EXCEPTION E=" + oException);
                    }

                    // StatusMessage takes the timeout in minutes: with 3, a fix older than 180
                    // seconds is shown as EXPIRED.
                    string sMessage = GeolocationManager.StatusMessage(oPosition, iGPSTimeout);

                    Toast.MakeText(this.ApplicationContext, sMessage, ToastLength.Long).Show ();
                }

                if (oPosition != null)
                {
                    Logger.Trace("[LoginActivity:KeyboardGo] oPosition=" + oPosition);
                }



				// The bool returned by ExecuteService is not used here.
				ExecuteService ();
			}
        }

        /// <summary>
        /// bRunning is never set to true, so this returns false. The login outcome arrives later
        /// through the callbacks passed to the model.
        /// </summary>
        protected override bool ExecuteService()
        {
			bool bRunning = false;

            Logger.Trace("[LoginActivity:ExecuteService]");

            EditText editEmailAddress = FindViewById<EditText>(Resource.Id.txtEmail);
            EditText editPassword     = FindViewById<EditText>(Resource.Id.txtPassword);

            // With either field empty nothing happens: no message, no loading view, no service
            // call.
            if (editEmailAddress.Text.Length > 0 && editPassword.Text.Length > 0)
            {
                Position oPosition = GeolocationManager.Instance.LastPosition;

                // When true, a successful Inside login reaches TokenActivity only if a geolocated
                // store code is set.
                bool bRequireStoreNumberForInsideTransaction = m_oPreferences.GetBoolean(this.Resources.GetString(Resource.String.pref_gps_store_location), false);

                int iGPSTimeout = 3;

                try
                {
                    iGPSTimeout = System.Convert.ToInt32(m_oPreferences.GetString (this.Resources.GetString(Resource.String.pref_login_gps_timeout), "3" ));
                }
                catch (Exception oException)
                {
                    Logger.Trace("[LoginActivity:ExecuteService] NO TIMEOUT EXCEPTION E=" + oException);
                }

                string sDODC = m_oPreferences.GetString(this.Resources.GetString(Resource.String.pref_auth_dodc), "");
                int    iDODCInDays = 0;
                // TryParse sets iDODCInDays to 0 when the preference is empty or not an integer,
                // for example "" or "7d".
                Int32.TryParse(sDODC, out iDODCInDays);

                //
                // Create the model
                //
                LoginModel oLoginModel = new LoginModel
                (
                    ServiceConfiguration.TransactionType,
                    editEmailAddress.Text,
                    editPassword.Text,
                    oPosition != null ? (float)oPosition.Latitude  : 0,
                    oPosition != null ? (float)oPosition.Longitude : 0,
                    oPosition != null ? oPosition.Timestamp.DateTime : DateTime.MinValue,
                    iGPSTimeout * 60,
                    bRequireStoreNumberForInsideTransaction,
                    iDODCInDays
                );

                // Without a fix the model gets latitude and longitude 0 and DateTime.MinValue. The
                // timeout is passed in seconds, so the default 3 becomes 180. IsLoginNecessary
                // then decides whether the service call can be skipped.
                if (!oLoginModel.IsLoginNecessary())
                {
                    Logger.Trace("[LoginActivity:ExecuteService] SKIP Login!");
                    // The skip path navigates straight on without showing the loading view or
                    // touching the token.
                    NavigateDown (typeof(LocationActivity));
                }
                else
                {
                    Logger.Trace("[LoginActivity:ExecuteService] Initiate Login");
					// The loading view stays up until a success navigation or the failure branch
					// restores the form.
					ShowActivityView();

                    // The first callback handles a changed merchant ID; the second receives the
                    // auth response. All view work in the second callback is posted with
                    // RunOnUiThread.
                    oLoginModel.ExecuteService<GetAuthTokenResponse>
                    (
                        (sMerchantID) => 
                        {
                            Logger.Trace("[LoginActivity:ExecuteService] MerchantID has changed");

                            // A null or empty merchant ID is not saved, so the stored value stays
                            // as it was.
                            if(sMerchantID != null && sMerchantID.Length > 0)
                            {
                                m_oPreferences.Edit().PutString(this.GetString(Resource.String.pref_auth_merchantid), sMerchantID).Commit();

                                Logger.Trace("[LoginActivity:ExecuteService] MerchantID saved");
                            }
                        },
                        (oGetAuthTokenResponse) =>
                        {
                            Logger.Trace("[LoginActivity:ExecuteService] GET AUTH TOKEN Complete");

                            bool bSuccess  = false;
                            Error oError   = null;

                            if (oGetAuthTokenResponse != null)
                            {
                                // Token and session are stored whenever a response arrives, before
                                // its error is checked, so a failed response still replaces them.
                                ServiceConfiguration.Token = oGetAuthTokenResponse.Token;
                                ServiceConfiguration.SessionID = oGetAuthTokenResponse.SessionID;

                                oError = oGetAuthTokenResponse.Error;

                                // Only a present Error whose ValidatedID is Success counts as
                                // success. A response with a null Error fails and ends in the
                                // generic alert below.
                                if (oError != null && oError.ValidatedID == Error.ErrorIDEnum.Success)
                                {
                                    bSuccess = true;
                                }
                            }

                            if (bSuccess)
                            {
                                RunOnUiThread(() =>
                                {
                                    // The typed email is stored only when no email is saved yet,
                                    // so a different address typed later does not replace it.
                                    string sEmailAddress = m_oPreferences.GetString(this.Resources.GetString(Resource.String.pref_auth_email), "");

                                    if(sEmailAddress != null && sEmailAddress.Length == 0)
                                    {
                                        m_oPreferences.Edit().PutString(this.Resources.GetString(Resource.String.pref_auth_email), editEmailAddress.Text).Commit();
                                    }

                                    Logger.Trace("[LoginActivity:ExecuteService] ServiceConfiguration.TransactionType=" + ServiceConfiguration.TransactionType);
                                    Logger.Trace("[LoginActivity:ExecuteService] ServiceConfiguration.StoreCodeGeolocated=" + ServiceConfiguration.StoreCodeGeolocated);

                                    // Only Inside transactions can go to Token. Example: Inside,
                                    // the store flag true and StoreCodeGeolocated empty leads to
                                    // Location, while the same case with the flag false leads to
                                    // Token. Any other transaction type always goes to Location.
                                    if (ServiceConfiguration.TransactionType == ServiceConfiguration.TransactionTypeEnum.Inside && (ServiceConfiguration.StoreCodeGeolocated.Length > 0 || !bRequireStoreNumberForInsideTransaction))
                                    {
                                        Logger.Trace("[LoginActivity:ExecuteService] Go direct to Token");

                                        NavigateDown (typeof(TokenActivity));
                                    }
                                    else
                                    {
                                        Logger.Trace("[LoginActivity:ExecuteService] Go direct to Location");

                                        NavigateDown (typeof(LocationActivity));
                                    }
                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    // The form comes back so the person can correct the fields and
                                    // retry.
                                    ShowContentView();

                                    if(oError != null)
                                    {
                                        this.ShowErrorAlert(oError);
                                    }
                                    else
                                    {
                                        // With no Error object, a resource message is shown with
                                        // the Unknown error ID as its code.
                                        this.ShowErrorAlert (Resources.GetString(Resource.String.custom_login_unsuccessful), ((int)Error.ErrorIDEnum.Unknown).ToString());
                                    }
                                });
                            }
                        }
                    );
                }
            }

			return bRunning;
        }
    }
}
