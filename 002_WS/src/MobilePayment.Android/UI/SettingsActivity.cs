/*
 * Shows app settings from the settings XML resource and keeps each preference's summary in step
 * with its value. On creation it applies the XML defaults and fills every summary, descending into
 * categories. While the screen is resumed it listens for changes and refreshes the changed
 * preference's summary. List preferences show the chosen entry and text preferences show their
 * value, masked when the input type is a password.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Preferences;

namespace VALVALIX.MobilePayment.Android.UI
{
    [Activity(Label = "PreferenceActivity", 
            Theme = "@android:style/Theme.Holo.Light"
    )]
    public class SettingsActivity : PreferenceActivity, ISharedPreferencesOnSharedPreferenceChangeListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Set Tool Bar
            ActionBar.SetTitle(Resource.String.Settings);

            // Add Preference from our Resource XML file. 
            AddPreferencesFromResource(Resource.Xml.settings);

            // With readAgain false, defaults are written only if they have not been applied
            // before, so values the user already set are kept.
            global::Android.Preferences.PreferenceManager.SetDefaultValues(this.ApplicationContext, Resource.Xml.settings, false);

            for (int i = 0; i < PreferenceScreen.PreferenceCount; i++)
            {
                initSummary(PreferenceScreen.GetPreference(i));
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Registered here and removed in OnPause, so change callbacks arrive only while the
            // screen is in the foreground.
            PreferenceScreen.SharedPreferences.RegisterOnSharedPreferenceChangeListener(this);
        }

        protected override void OnPause()
        {
            base.OnPause();

            PreferenceScreen.SharedPreferences.UnregisterOnSharedPreferenceChangeListener(this);
        }

        public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
        {
            // A key with no matching preference gives null, which matches neither type check in
            // updatePrefSummary, so nothing changes.
            updatePrefSummary(FindPreference(key));
        }

        /// <summary>
        /// Categories hold no value of their own, so recursion reaches their children at any depth.
        /// </summary>
        private void initSummary(Preference p)
        {
            if (p is PreferenceCategory)
            {
                PreferenceCategory pCat = (PreferenceCategory)p;
                for (int i = 0; i < pCat.PreferenceCount; i++)
                {
                    initSummary(pCat.GetPreference(i));
                }
            }
            else
            {
                updatePrefSummary(p);
            }
        }

        private void updatePrefSummary(Preference p)
        {
            if (p is ListPreference)
            {
                ListPreference listPref = (ListPreference)p;
                p.Summary = listPref.Entry;
            }

            if (p is EditTextPreference)
            {
                EditTextPreference editPref = (EditTextPreference)p;

                String value = editPref.Text;
                // The number-class check is needed because NumberVariationPassword shares its bit
                // value with TextVariationUri, so URI text fields stay readable. Matching password
                // values are replaced by asterisks of the same length, so "abcd" shows as "****".
                global::Android.Text.InputTypes variation 
                    = editPref.EditText.InputType & global::Android.Text.InputTypes.MaskVariation;
                if (   (variation == global::Android.Text.InputTypes.NumberVariationPassword
                        && (editPref.EditText.InputType & global::Android.Text.InputTypes.MaskClass) == global::Android.Text.InputTypes.ClassNumber)
                    || variation == global::Android.Text.InputTypes.TextVariationPassword
                    || variation == global::Android.Text.InputTypes.TextVariationWebPassword)
                {
                    if (value != null)
                    {
                        value = new string('*', value.Length);
                    }
                }

                p.Summary = value;
            }
        }
    }
}
