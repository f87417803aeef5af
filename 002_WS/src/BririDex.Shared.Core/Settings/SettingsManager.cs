/*
 * Wraps an IPlatformSettings resolved from TinyIoC with guarded typed getters and setters. The
 * platform instance lives in a static field, so the first SettingsManager constructed resolves it
 * and every later instance shares it. A null or empty key, or a missing platform instance, makes
 * getters return "", 0 or false and setters do nothing. Dates are written as round-trip "O"
 * strings and parsed back with RoundtripKind so their Kind survives.
 */
using System;
using System.Globalization;
using TinyIoC;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Settings
{
    public class SettingsManager : IPlatformSettings
    {
        /// <summary>
        /// Shared by all instances; the constructor resolves it only while it is still null.
        /// </summary>
        protected static IPlatformSettings c_oPlatformSettings;

        public SettingsManager()
        {
            if (c_oPlatformSettings == null)
            {
                c_oPlatformSettings = TinyIoCContainer.Current.Resolve<IPlatformSettings>();
            }
        }

        public void Refresh()
        {
            if (c_oPlatformSettings != null)
            {
                c_oPlatformSettings.Refresh();
            }
        }

        public string Get(string sKey)
        {
            return GetString(sKey);
        }

        /// <summary>
        /// Getters return their default rather than calling the platform with a null or empty key.
        /// </summary>
        public string GetString(string sKey)
        {
            string sValue = "";
            if (c_oPlatformSettings != null)
            {
                if ((sKey != null) && (sKey.Length > 0))
                {
                    sValue = c_oPlatformSettings.GetString(sKey);
                }
            }
            Logger.Trace("[SettingsManager:GetString] " + StringUtilities.ForceString(sKey) + "=" + StringUtilities.ForceString(sValue));
            return sValue;
        }

        /// <summary>
        /// A missing platform instance or empty key gives 0, the same value as a stored 0.
        /// </summary>
        public int GetInt(string sKey)
        {
            int iValue = 0;
            if (c_oPlatformSettings != null)
            {
                if ((sKey != null) && (sKey.Length > 0))
                {
                    iValue = c_oPlatformSettings.GetInt(sKey);
                }
            }
            Logger.Trace("[SettingsManager:GetInt] " + StringUtilities.ForceString(sKey) + "=" + iValue);
            return iValue;
        }

        public bool GetBool(string sKey)
        {
            bool bValue = false;
            if (c_oPlatformSettings != null)
            {
                if ((sKey != null) && (sKey.Length > 0))
                {
                    bValue = c_oPlatformSettings.GetBool(sKey);
                }
            }
            Logger.Trace("[SettingsManager:GetBool] " + StringUtilities.ForceString(sKey) + "=" + bValue);
            return bValue;
        }

        /// <summary>
        /// Reads the key as a string through Get and parses it; an empty value or a parse failure
        /// gives DateTime.MinValue. RoundtripKind keeps the Kind written by Set(string, DateTime):
        /// a value ending in Z comes back as Utc, and one with an offset comes back as Local.
        /// </summary>
        public DateTime GetDate(string sKey)
        {
            DateTime dValue = DateTime.MinValue;
            try
            {
                string sValue = Get(sKey);
                if (StringUtilities.ForceString(sValue).Length > 0)
                {
                    dValue = DateTime.Parse(sValue, null, DateTimeStyles.RoundtripKind);
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[SettingsManager:GetDate] EXCEPTION E=" + oException.ToString());
            }
            Logger.Trace("[SettingsManager:GetDate] " + StringUtilities.ForceString(sKey) + "=" + dValue.ToString("O"));
            return dValue;
        }

        /// <summary>
        /// A null value is ignored and any stored value stays as it was; an empty string is passed
        /// through.
        /// </summary>
        public void Set(string sKey, string sValue)
        {
            if (c_oPlatformSettings != null)
            {
                if ((sKey != null) && (sKey.Length > 0) && (sValue != null))
                {
                    c_oPlatformSettings.Set(sKey, sValue);
                }
            }
        }

        public void Set(string sKey, int iValue)
        {
            if (c_oPlatformSettings != null)
            {
                if ((sKey != null) && (sKey.Length > 0))
                {
                    c_oPlatformSettings.Set(sKey, iValue);
                }
            }
        }

        public void Set(string sKey, bool bValue)
        {
            if (c_oPlatformSettings != null)
            {
                if ((sKey != null) && (sKey.Length > 0))
                {
                    c_oPlatformSettings.Set(sKey, bValue);
                }
            }
        }

        /// <summary>
        /// Goes through the string overload, so its key checks apply; "O" keeps fractional seconds
        /// and the Kind that GetDate restores.
        /// </summary>
        public void Set(string sKey, DateTime dValue)
        {
            Set(sKey, dValue.ToString("O"));
        }

        //
        //  DEBUG
        //
        public void Dump()
        {
            // Passes straight to the platform instance's own Dump.
            c_oPlatformSettings.Dump();
        }
    }
}
