/*
 * Supplies the shared base for the app's screens. OnCreate wires the view manager, event limiter
 * and preferences. Every OnResume copies stored preferences into the static ServiceConfiguration
 * and then asks the subclass to PopulateForm. Subclasses provide InitializeForm and PopulateForm
 * and may override the menu, keyboard and service hooks. They use the helpers here to swap between
 * a content view and a progress view, move between activities, show error alerts and start
 * geolocation.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using VALVALIX.MobilePayment.Android.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using ViewGroup = VALVALIX.MobilePayment.Core.UI.ViewManagement.ViewGroup;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Core.WebServices;
using Pub.Zentemex.Easypermissions;
using System;
using System.Collections.Generic;
using System.Text;
using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.Authorize;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.UI.EventLimiter;

namespace VALVALIX.MobilePayment.Android.UI
{
    [Activity(Label = "BaseActivity")]
    public abstract class BaseActivity : AppCompatActivity
    {
        #region fields
        /// <summary>
        /// Intent extra key that NavigateUp writes and OnCreate reads; when it is true, the newly
        /// created activity finishes itself.
        /// </summary>
        protected const string IntentFlagExitApplication = "ExitApp";
        /// <summary>
        /// Chooses what NavigateUp does: Normal only finishes this activity, Start also returns to
        /// TransactionTypeActivity, and Exit does that with the exit extra set to true.
        /// </summary>
        protected enum NavigateUpTypeEnum { Normal = 0, Start = 1, Exit = 2 };
        /// <summary>
        /// A menu id of zero means OnCreateOptionsMenu inflates no menu resource.
        /// </summary>
        protected const int MENU_NONE = 0;

        protected ViewManager m_oViewManager = new ViewManager();
        protected EventLimiter m_oEventLimiter = new EventLimiter();
        /// <summary>
        /// Key object for the back button in the event limiter; the same instance is used on every
        /// check so that presses are compared with each other.
        /// </summary>
        protected object m_oBackHardwareButton = new object();

        /// <summary>
        /// Static, so every activity in the process shares it; once it is set, later
        /// InitializeApplication calls skip the first-run preference write.
        /// </summary>
        protected static bool c_bApplicationInitialized;
        #endregion

        /// <summary>
        /// OnCreate resets this to Normal; a subclass may change it after base.OnCreate to alter
        /// what the back button does.
        /// </summary>
        protected NavigateUpTypeEnum NavigateUpType { get; set; }

        /// <summary>
        /// InitializeApplication sets this during OnCreate; the resume and form code reads it, so
        /// it is only valid after base.OnCreate has run.
        /// </summary>
        protected ISharedPreferences m_oPreferences;

        /// <summary>
        /// When false, OnBackPressed only logs the press and ignores it.
        /// </summary>
        public bool BackButtonEnabled { get; set; }

        #region life cycle

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Finish does not return from OnCreate, so the rest of this setup still runs for an
            // activity that is closing.
            if (Intent.GetBooleanExtra(IntentFlagExitApplication, false))
            {
                this.Finish();
            }

            NavigateUpType = NavigateUpTypeEnum.Normal;

            BackButtonEnabled = true;

            // The return value is ignored; the call is made only for its effect on the limiter's
            // record for the back-button key, which OnBackPressed checks with the same object.
            m_oEventLimiter.EventTooSoon(m_oBackHardwareButton);

            m_oViewManager.PlatformNavigation = new AndroidNavigation()
                                                {
                                                    Activity = this
                                                };

            InitializeApplication();

            Logger.Trace("[BaseActivity:OnCreate] Complete");
        }


        protected override void OnResume()
        {
            base.OnResume();

            Logger.Trace("[BaseActivity:OnResume] Initialize web services");
            // Runs on every resume, so changes made in the settings screen reach
            // ServiceConfiguration when the user comes back; PopulateForm runs afterwards so forms
            // see the updated values.
            InitializeWebServices();

            PopulateForm();
        }

        protected override void OnStop()
        {
            base.OnStop();

            Logger.Trace("[BaseActivity:OnStop]");
            // Puts the content group back in front, so an activity left while its progress view
            // was showing comes back with its form.
            ShowContentView();
        }

        public override void OnBackPressed()
        {
            // A press is acted on only when the limiter does not report it as too soon; ignored
            // presses are only logged.
            if (!m_oEventLimiter.EventTooSoon(m_oBackHardwareButton))
            {
                if (BackButtonEnabled)
                {
                    Logger.Trace("[BaseActivity:OnBackPressed] NavigateUpType=" + NavigateUpType);
                    NavigateUp(NavigateUpType);
                }
                else
                {
                    Logger.Trace("[BaseActivity:OnBackPressed] DISABLED");
                }
            }
            else
            {
                Logger.Trace("[BaseActivity:OnBackPressed] Event too soon");
            }
        }


        #endregion life cycle

        #region action bar menu

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Subclasses return a menu resource id from ShowActionBarMenu; MENU_NONE leaves the
            // menu empty, but the base call still runs.
            int iMenuId = ShowActionBarMenu();
            if (iMenuId != MENU_NONE)
            {
                MenuInflater.Inflate(iMenuId, menu);
            }

            return base.OnCreateOptionsMenu(menu);
        }


        protected virtual int ShowActionBarMenu()
        {
            return MENU_NONE;
        }


        protected virtual bool HandleActionBarMenu(int iItemId)
        {
            return false;
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            bool bCaseHandled = false;

            switch (item.ItemId)
            {
                // Settings is the only item handled here, and it opens SettingsActivity for every
                // subclass.
                case (Resource.Id.action_settings):
                    {
                        NavigateDown(typeof(SettingsActivity));
                        bCaseHandled = true;
                    }
                    break;
                case (Resource.Id.action_exit):
                case (Resource.Id.action_cancel):
                case (Resource.Id.action_home):
                // Every other id, including exit, cancel and home, goes to HandleActionBarMenu; if
                // that returns false, the base class handles the item.
                default:
                    {   // Action are implemented by overrides
                        bCaseHandled = HandleActionBarMenu(item.ItemId);
                    }
                    break;
            }

            if (!bCaseHandled)
            {
                return base.OnOptionsItemSelected(item);
            }
            return bCaseHandled;
        }

        #endregion  action bar menu

        #region initialization

        /// <summary>
        /// Loads the preference defaults and caches the shared preferences. On the first call in
        /// the process, it writes the service username and password unless the stored flag shows
        /// this was done before. It returns the static flag, which is true after any call.
        /// </summary>
        protected virtual bool InitializeApplication()
        {
            // With readAgain false, Android applies the XML defaults only if they were not applied
            // before, so values the user changed are kept.
            PreferenceManager.SetDefaultValues(ApplicationContext, Resource.Xml.prd_preferences, false);

            m_oPreferences = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);

            if (!c_bApplicationInitialized)
            {   // application has not been initialized

                // The flag lives in the stored preferences, so the credential write happens once
                // for the stored app data, not once per process.
                if (!m_oPreferences.GetBoolean(Resources.GetString(Resource.String.Flag_DefaultSharedPreferences), false))
                {
                    ISharedPreferencesEditor oEditor = m_oPreferences.Edit();

                    oEditor.PutString(Resources.GetString(Resource.String.Username), GetAuthUsername());
                    oEditor.PutString(Resources.GetString(Resource.String.Password), GetAuthPassword());


                    oEditor.PutBoolean(Resources.GetString(Resource.String.Flag_DefaultSharedPreferences), true);

                    // Commit writes synchronously, so InitializeWebServices in the following
                    // OnResume reads the stored values.
                    oEditor.Commit();
                }

                c_bApplicationInitialized = true;
            }

            Logger.Trace("[BaseActivity:Initialize] Complete");
            return c_bApplicationInitialized;
        }

        private string GetAuthUsername()
        {
            // Encodes the literal as UTF-8 and decodes it straight back, so the result holds the
            // same characters as the literal.
            byte[] abBase = Encoding.UTF8.GetBytes("SERVICE_USERNAME");
            return new string(Encoding.UTF8.GetString(abBase).ToCharArray());
        }

        private string GetAuthPassword()
        {
            // Same UTF-8 round trip as GetAuthUsername, applied to its own literal.
            byte[] abBase = Encoding.UTF8.GetBytes("SERVICE_PASSWORD");
            return new string(Encoding.UTF8.GetString(abBase).ToCharArray());
        }

        /// <summary>
        /// Copies the stored settings into the static ServiceConfiguration that the web service
        /// calls use; a missing string setting becomes an empty string.
        /// </summary>
        protected virtual void InitializeWebServices()
        {
            Logger.Trace("[BaseActivity:InitializeWebServices]");

            ServiceConfiguration.AuthenticationType = ServiceConfiguration.AuthenticationTypeEnum.Basic;
            ServiceConfiguration.Username = m_oPreferences.GetString(Resources.GetString(Resource.String.Username), "");
            ServiceConfiguration.Password = m_oPreferences.GetString(Resources.GetString(Resource.String.Password), "");

            // UseV2 defaults to true, so the stored HostURL is used only when that setting has
            // been turned off.
            if (m_oPreferences.GetBoolean(Resources.GetString(Resource.String.UseV2), true))
            {
                ServiceConfiguration.SetDefaultRootUrl(ServiceConfiguration.ServiceVersion.Version2);
            }
            else
            {
                ServiceConfiguration.RootUrl = m_oPreferences.GetString(Resources.GetString(Resource.String.HostURL), "");
            }

            ServiceConfiguration.MerchantID = m_oPreferences.GetString(Resources.GetString(Resource.String.MerchantID), "");

            string sDisplayCardRequest = m_oPreferences.GetString(Resources.GetString(Resource.String.DisplayCardRequest), "");
            int iDisplayCardRequest = 0;
            // A blank or non-numeric setting leaves the value at 0; for example, "2" becomes
            // DisplayCardType 2 and "" becomes 0.
            int.TryParse(sDisplayCardRequest, out iDisplayCardRequest);
            ServiceConfiguration.DisplayCardRequest = (ServiceConfiguration.DisplayCardType)iDisplayCardRequest;

            Logger.Trace("[BaseActivity:InitializeWebServices] ServiceConfiguration=" + ServiceConfiguration.ToString());
        }

        /// <summary>
        /// Subclasses override this to start their request; the base returns false to mean that
        /// nothing ran.
        /// </summary>
        protected virtual bool ExecuteService()
        {
            return false;
        }

        #endregion initialization

        #region view management

        /// <summary>
        /// Registers two view groups. Content lists the content view first and the progress view
        /// second, and Activity lists them the other way round, so ShowGroup picks which of the two
        /// is in front. Content is created with the final flag true and Activity with false.
        /// </summary>
        protected void SetActivityViews(View oActivity, View oContent)
        {
            AndroidView oContentView = new AndroidView() { View = oContent };
            AndroidView oActivityView = new AndroidView() { View = oActivity };

            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Content, new List<IPlatformView>() { oContentView }, new List<IPlatformView>() { oActivityView }, true));
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Activity, new List<IPlatformView>() { oActivityView }, new List<IPlatformView>() { oContentView }, false));
        }


        public void ShowActivityView()
        {
            m_oViewManager.ShowGroup(PlatformViewIdType.Activity);
        }


        public void ShowContentView()
        {
            m_oViewManager.ShowGroup(PlatformViewIdType.Content);
        }

        #endregion view management

        #region user interface

        protected abstract void InitializeForm();


        protected abstract void PopulateForm();


        /// <summary>
        /// Subclasses attach this to EditText.EditorAction; only the Go action hides the soft
        /// keyboard and calls KeyboardGo with the field.
        /// </summary>
        protected void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            Logger.Trace("[BaseActivity:HandleEditorAction] e.ActionId=" + e.ActionId);
            // Handled stays false, so the editor's own handling of the action also runs.
            e.Handled = false;
            if (e.ActionId == ImeAction.Go)
            {
                Logger.Trace("[BaseActivity:HandleEditorAction] Send!");

                EditText editText = sender as EditText;

                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(editText.WindowToken, HideSoftInputFlags.None);

                KeyboardGo(editText);
            }
        }


        /// <summary>
        /// Hook for subclasses; the base version only logs.
        /// </summary>
        protected virtual void KeyboardGo(View oView)
        {
            Logger.Trace("[BaseActivity:KeyboardGo]");
        }


        #endregion  user interface


        #region navigation

        protected void NavigateDown(Type oActivityType)
        {
            NavigateDown(oActivityType, null);
        }


        /// <summary>
        /// The optional parameter travels under the "parameter" extra key, and every child activity
        /// is started with request code 0.
        /// </summary>
        private void NavigateDown(Type oActivityType, IParcelable oParameter)
        {
            Intent oIntent = new Intent(this, oActivityType);
            if (oParameter != null)
            {
                oIntent.PutExtra("parameter", oParameter);
            }
            StartActivityForResult(oIntent, 0);
        }


        protected void NavigateDown(Java.Lang.Class oActivityClass)
        {
        }


        protected void NavigateUp()
        {
            NavigateUp(NavigateUpTypeEnum.Normal);
        }


        /// <summary>
        /// Finishes this activity in every mode. For Start and Exit it first starts
        /// TransactionTypeActivity with ClearTop, so activities above an existing instance of it
        /// are closed. The exit extra is true only for Exit; if that activity derives from
        /// BaseActivity, its OnCreate then finishes it.
        /// </summary>
        protected void NavigateUp(NavigateUpTypeEnum eNavigateUpType)
        {
            Logger.Trace("[BaseActivity:NavigateUp] eNavigateUpType=" + eNavigateUpType);

            if ((eNavigateUpType == NavigateUpTypeEnum.Start) ||
                (eNavigateUpType == NavigateUpTypeEnum.Exit))
            {
                Intent intent = new Intent(ApplicationContext, typeof(TransactionTypeActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.PutExtra(IntentFlagExitApplication, (eNavigateUpType == NavigateUpTypeEnum.Exit));
                StartActivity(intent);
            }

            Finish();
        }
        #endregion  navigation

        #region alert
        /// <summary>
        /// A null error shows "Unknown" for both message and code; otherwise the numeric ID is
        /// converted to the code text.
        /// </summary>
        protected void ShowErrorAlert(Error oError)
        {
            string sErrorMessage = null;
            string sErrorCode = null;

            if (oError != null)
            {
                sErrorMessage = oError.Message;
                sErrorCode = Convert.ToString(oError.ID);
            }

            ShowErrorAlert(sErrorMessage, sErrorCode);
        }


        /// <summary>
        /// Builds the body as error text, blank line, code text, blank line, support text. For a
        /// null message and code "0", the body reads the error label, "Unknown", then the code
        /// label followed by "0", then the support text.
        /// </summary>
        protected void ShowErrorAlert(string sErrorMessage, string sErrorCode)
        {
            string sTitle = Resources.GetString(Resource.String.txt_error_title) + " - " + Resources.GetString(Resource.String.txt_transaction_not_completed);
            StringBuilder oMessage = new StringBuilder(Resources.GetString(Resource.String.txt_error_message));
            if (sErrorMessage != null)
            {
                oMessage.Append(sErrorMessage);
            }
            else
            {
                oMessage.Append("Unknown");
            }
            oMessage.Append("\n\n");

            oMessage.Append(Resources.GetString(Resource.String.txt_error_code));
            if (sErrorCode != null)
            {
                oMessage.Append(sErrorCode);
            }
            else
            {
                oMessage.Append("Unknown");
            }
            oMessage.Append("\n\n");

            oMessage.Append(Resources.GetString(Resource.String.txt_contact_support));

            ShowAlert(sTitle, oMessage.ToString());
        }

        protected void ShowAlert(string sTitle, string sMessage)
        {
            // The fully qualified name selects the support-library dialog builder.
            global::Android.Support.V7.App.AlertDialog.Builder oAlertDialog = new global::Android.Support.V7.App.AlertDialog.Builder(this);

            // Not cancelable, so the dialog closes only through the OK button, whose handler does
            // nothing beyond the default dismiss.
            oAlertDialog.SetTitle(sTitle)
                .SetMessage(sMessage)
                .SetCancelable(false)
                .SetPositiveButton(Resource.String.btn_alert_ok,
                    delegate
                    {
                        // Do nothing
                    }
                );

            oAlertDialog.Create().Show();
        }

        #endregion alert

        #region geolocation


        /// <summary>
        /// Starts location updates only if fine location permission is already granted; it does not
        /// ask for it. Returns what GeolocationManager.StartListening reports, or false without
        /// permission.
        /// </summary>
        protected bool StartGeolocation()
        {
            bool bGeolocationStarted = false;

            Logger.Trace("[BaseActivity:StartGeolocation]");
            string[] permissions = new string[]{global::Android.Manifest.Permission.AccessFineLocation};
            if(EasyPermissions.HasPermissions(this, permissions))
            {
                Logger.Trace("[BaseActivity:StartGeolocation] Permission Granted");
                int iGPSScreenTimeout = 60;
                try
                {
                    // The setting is stored as a string, and a missing key gives "60". Text that
                    // is not a whole number throws here and leaves the timeout at 60, so "abc"
                    // yields 60 and "90" yields 90.
                    iGPSScreenTimeout = Convert.ToInt32(m_oPreferences.GetString(Resources.GetString(Resource.String.GPSTimeout), "60"));
                }
                catch (Exception oException)
                {
                    Logger.Trace("[BaseActivity:StartGeolocation] NO GPS SCREEN TIMEOUT EXCEPTION E=" + oException.ToString());
                }
                Logger.Trace(String.Format("[BaseActivity:StartGeolocation] iGPSScreenTimeout={0}", iGPSScreenTimeout));
                bGeolocationStarted = Core.Geolocation.GeolocationManager.Instance.StartListening(iGPSScreenTimeout);
            }
            else
            {
                Logger.Trace("[BaseActivity:StartGeolocation] Permission DENIED");
            }

            Logger.Trace(String.Format("[BaseActivity:StartGeolocation] started={0}", bGeolocationStarted));
            return bGeolocationStarted;
        }

        #endregion geolocation

    }
}
