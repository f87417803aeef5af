/*
 * Keeps app settings in Android's default shared preferences. The constructor first applies XML
 * defaults when given a non-zero preference resource id, then, on the first run only, lets
 * LoadHiddenDefaults write internal defaults and records that with a flag key. Getters return "",
 * 0 or false when a key is missing or reading throws, and setters write in the background and
 * swallow errors.
 */
using System;
using BririDex.Shared.Core.Settings;
using BririDex.Shared.Core.Diagnostics;
using Android.Content;
using Android.Preferences;

namespace BririDex.Shared.Droid.Settings
{
    public class AndroidSettings : IPlatformSettings
    {
        #region CONSTANTS

        /// <summary>
        /// Any non-empty stored value under this key marks that hidden defaults were written;
        /// IsHiddenInitialized tests its presence, not its content.
        /// </summary>
        protected const string PREFERENCE_HIDDEN_DEFAULTS_INITIALIZED = "_ZalmevoHiddenDefaultsInitialized_";

		#endregion

        #region PROPERTIES

		/// <summary>
		/// Assigned in LoadDefaults; every getter, setter and Dump relies on it being set there
		/// first.
		/// </summary>
		protected ISharedPreferences m_oPreferences;

		#endregion

        public AndroidSettings(Context oApplicationContext, int iSettingsResource)
        {
			LoadDefaults(oApplicationContext, iSettingsResource);
        }

		protected bool LoadDefaults(Context oApplicationContext, int iSettingsResource)
        {
            bool bSuccess = false;

			Logger.Trace("[AndroidSettings:LoadDefaults]");

			// Id 0 means there is no preferences XML. With readAgain false, Android applies the
			// XML defaults only once, so later launches keep values the user changed.
			if(iSettingsResource != 0)
            {
				PreferenceManager.SetDefaultValues(oApplicationContext, iSettingsResource, false);
            }

			// Must be assigned before IsHiddenInitialized, which reads the flag from it.
			m_oPreferences = PreferenceManager.GetDefaultSharedPreferences(oApplicationContext);

			// If initialization fails the flag is never written, so the next construction tries
			// again.
			if(IsHiddenInitialized() == false)
			{		
				// Set "hidden" (or internal) defaults
				bSuccess = InitializeHiddenSettings(oApplicationContext);
			}
			else
			{
				bSuccess = true;
			}

			return bSuccess;
		}

		protected virtual bool IsHiddenInitialized()
		{
			bool bIsHiddenInitialized = false;

            try
            {
				string sHiddenDefaultsInitialized;

				sHiddenDefaultsInitialized = m_oPreferences.GetString(PREFERENCE_HIDDEN_DEFAULTS_INITIALIZED, "");
				// The empty string is the fallback for a missing key, so only a stored non-empty
				// value counts as initialized.
				if((sHiddenDefaultsInitialized != null) && (sHiddenDefaultsInitialized.Length > 0))
                {
                    Logger.Trace("[AndroidSettings:IsHiddenInitialized] sInitialized=" + sHiddenDefaultsInitialized);
					bIsHiddenInitialized = true;
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[AndroidSettings:IsHiddenInitialized] EXCEPTION E=" + e.ToString());
            }

			Logger.Trace("[AndroidSettings:IsHiddenInitialized] bInitialized=" + bIsHiddenInitialized.ToString());

			return bIsHiddenInitialized;
		}

		protected virtual bool InitializeHiddenSettings(Context oContext)
		{
            bool bSuccess = false;

			Logger.Trace("[AndroidSettings:InitializeHiddenSettings]");

			try
            {
				if(m_oPreferences != null)
				{
					ISharedPreferencesEditor oEditor = m_oPreferences.Edit();
					if(oEditor != null)
                    {
                        // Hidden defaults and the flag share one editor, so they are saved in the
                        // same commit.
                        LoadHiddenDefaults(oEditor);
						oEditor.PutString(PREFERENCE_HIDDEN_DEFAULTS_INITIALIZED, "1");
                        // Commit writes synchronously, so the flag is on disk before the
                        // constructor returns.
                        oEditor.Commit();
                        bSuccess = true;
                    }
				}
            }
            catch (Exception e)
            {
                Logger.Trace("[AndroidSettings:InitializeHiddenSettings] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[AndroidSettings:InitializeHiddenSettings] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

		/// <summary>
		/// Override point: anything put into oEditor here is committed together with the flag in
		/// InitializeHiddenSettings.
		/// </summary>
		protected virtual void LoadHiddenDefaults(ISharedPreferencesEditor oEditor)
        {
			Logger.Trace("[AndroidSettings:LoadHiddenDefaults]");
        }

        public void Refresh()
        {
			Logger.Trace("[AndroidSettings:Refresh]");
        }

        public string GetString(string sKey)
        {
            string sValue = "";

            try
            {
				// A missing key, or one stored with another type, yields "".
				sValue = m_oPreferences.GetString(sKey, "");
            }
            catch(Exception)
            {
            }

            return sValue;
        }

        public int GetInt(string sKey)
        {
            int iValue = 0;

            try
            {
                // A key stored with another type makes GetInt throw; e.g. Set("k", "5") then
                // GetInt("k") returns 0, not 5.
                iValue = m_oPreferences.GetInt(sKey, 0);
            }
            catch (Exception)
            {
            }

            return iValue;
        }

        public bool GetBool(string sKey)
        {
            bool bValue = false;

            try
            {
                bValue = m_oPreferences.GetBoolean(sKey, false);
            }
            catch (Exception)
            {
            }

            return bValue;
        }

        public void Set(string sKey, string sValue)
        {
            try
            {
                ISharedPreferencesEditor oEditor = m_oPreferences.Edit();
                oEditor.PutString(sKey, sValue);
                // Apply updates the in-memory values at once and writes to disk in the background,
                // so a following Get sees the new value.
                oEditor.Apply();
            }
            catch (Exception)
            {
            }
        }

        public void Set(string sKey, int iValue)
        {
            try
            {
                ISharedPreferencesEditor oEditor = m_oPreferences.Edit();
                oEditor.PutInt(sKey, iValue);
                oEditor.Apply();
            }
            catch (Exception)
            {
            }
        }

        public void Set(string sKey, bool bValue)
        {
            try
            {
                ISharedPreferencesEditor oEditor = m_oPreferences.Edit();
                oEditor.PutBoolean(sKey, bValue);
                oEditor.Apply();
            }
            catch (Exception)
            {
            }
        }

		public void Dump()
		{
			Logger.Trace("[AndroidSettings:Dump]");

            // All returns every stored key, including the hidden-defaults flag.
            foreach(var oEntry in m_oPreferences.All)
            {
                Logger.Trace("[AndroidSettings:Dump] " + oEntry.Key + "=" + oEntry.Value);
            }

			Logger.Trace("[AndroidSettings:Dump] Complete");
		}


    }
}
