/*
 * Hosts a preference screen whose title and preference XML resource ids arrive as Intent extras,
 * and keeps each preference's summary showing its current value. OnCreate loads the XML, applies
 * its defaults and walks the hierarchy with initSummary, which recurses into groups and passes
 * leaf preferences to updatePrefSummary. While the activity is resumed it listens for shared
 * preference changes and refreshes the summary of the changed key. List preferences show their
 * selected entry, and edit-text preferences show their text, masked with asterisks for password
 * input types.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Preferences;
using Android.Text;
using Android.Views;

using System;

using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.UI
{
    [Activity(Label = "BasePreferenceActivity")]
    public class BasePreferenceActivity : PreferenceActivity, ISharedPreferencesOnSharedPreferenceChangeListener
    {  
        /// <summary>
        /// Keys of the int extras callers must supply; both are read with a default of 0, meaning
        /// not given.
        /// </summary>
        public const string INTENT_PARAMETER_TITLE_RESOURCE_ID = "TitleResourceId";
        public const string INTENT_PARAMETER_PREFERENCE_RESOURCE_ID = "PreferenceResourceId";

        #region --- Override Methods ---

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Logger.Trace("[BasePreferenceActivity:OnCreate]");

            int iTitleResourceID = Intent.GetIntExtra(INTENT_PARAMETER_TITLE_RESOURCE_ID, 0);
            
            int iPreferenceResourceId = Intent.GetIntExtra(INTENT_PARAMETER_PREFERENCE_RESOURCE_ID, 0);			

            if (iTitleResourceID > 0)
            {
                // If the action bar is unavailable, the exception is caught and logged, and the
                // screen keeps its default title.
                try 
                {
					ActionBar.SetTitle(iTitleResourceID);
                }
                catch (Exception)
                {
                    Logger.Trace("[BasePreferenceActivity:OnCreate] No Action Bar");
                }
            }
            else
            {
               Logger.Trace("[BasePreferenceActivity:OnCreate] WARNING- No Title for Preference Screen");
            }

            // The preference resource is mandatory; a missing or zero id throws, so the activity
            // cannot start without it.
            if (iPreferenceResourceId > 0)
            {
                AddPreferencesFromResource(iPreferenceResourceId);
                // With readAgain false, Android skips this when defaults were already applied, and
                // it never overwrites stored values.
                PreferenceManager.SetDefaultValues(this.ApplicationContext, iPreferenceResourceId, false);

                // Only the top level is iterated here; initSummary recurses into categories and
                // nested screens.
                for (int i = 0; i < PreferenceScreen.PreferenceCount; ++i) 
                    initSummary(PreferenceScreen.GetPreference(i));                
            }
            else
            {
                throw new Exception("INTENT_PARAMETER_PREFERENCE_RESOURCE_ID is missing from the Intent. See BasePreferenceActivity for additional details.");
            }
        }

        // Called when this Activity comes in foreground

        protected override void OnResume()
        {
            base.OnResume();
            // Registering in OnResume and unregistering in OnPause keeps summary updates limited
            // to while the screen is in the foreground.
            PreferenceScreen.SharedPreferences.RegisterOnSharedPreferenceChangeListener(this);
        }


        // Called when this Activity goes background (e.g. a dialog box is displayed)

        protected override void OnPause()
        {
            base.OnPause();
            PreferenceScreen.SharedPreferences.UnregisterOnSharedPreferenceChangeListener(this);
        }

        #endregion

        #region --- Event, Summary Update Methods ---

        // Will be called by Android system when any preference is changed

        public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, String key)
        {
            // If the changed key is not on this screen, FindPreference returns null and
            // updatePrefSummary matches no type, so nothing changes.
            updatePrefSummary(FindPreference(key));
        }           


        /// <summary>
        /// Used to initialize summary of each Preferences
        /// </summary>
        /// <param name="p">Preference object</param>

        protected void initSummary(Preference p)
        {
            // Note: There are different types of Preference classes.
            // The upper levels (Category, Screen) are containers for the lower levels.
            // We should look shallow into these containers until we have something that
            // contains values.

            if (p is PreferenceGroup)
            {
                // Groups carry no value of their own, so only their children get summaries, at any
                // depth.
                PreferenceGroup pCat = (PreferenceGroup) p;
                for (int i = 0; i < pCat.PreferenceCount; ++i)
                    initSummary(pCat.GetPreference(i));                
            }
            else
            {                
                updatePrefSummary(p);
            }         
        }

        
        /// <summary>
        /// Used for updating Summary of a Preference
        /// </summary>
        /// <param name="p">Preference object</param>

        protected void updatePrefSummary(Preference p)
        {
            // Entry is the label of the selected value, so the summary shows what the user picked
            // rather than the stored value.
            if (p is ListPreference)
            {
                ListPreference listPref = (ListPreference) p;
                p.Summary = listPref.Entry;
            }

            // This check is independent of the list check above; a preference other than these two
            // types keeps its summary unchanged.
            if (p is EditTextPreference)
            {
                EditTextPreference editTextPref = (EditTextPreference) p;			
                var sValue = editTextPref.Text;

                Logger.Trace("[BasePreferenceActivity:updatePrefSummary] editTextPref=" + editTextPref);
                Logger.Trace("[BasePreferenceActivity:updatePrefSummary] sValue.Length=" + (sValue != null ? sValue.Length : 0));
                Logger.Trace("[BasePreferenceActivity:updatePrefSummary] InputType=" + editTextPref.EditText.InputType);

                // The variation bits are compared against the password variations. A number
                // password also needs the number class, because the variation bits are read
                // alongside the input class. Example: a text password "secret" becomes "******".
                var inputtype = editTextPref.EditText.InputType & InputTypes.MaskVariation;
 
                if ((inputtype == InputTypes.NumberVariationPassword && (editTextPref.EditText.InputType & InputTypes.MaskClass) == InputTypes.ClassNumber) || (inputtype == InputTypes.TextVariationPassword) || (inputtype == InputTypes.TextVariationWebPassword))
                {
                    if (sValue != null)
                    {                       
                        sValue = new string ('*', sValue.Length);
                    }
                }

			    // The summary shows either the raw text or its mask; a null text leaves the
			    // summary null.
			    p.Summary = sValue;
            }
        }

        #endregion                             
    }
}
