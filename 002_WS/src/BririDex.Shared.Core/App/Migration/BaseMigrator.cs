/*
 * Brings stored app data up to date when the installed app version changes. UpdateApplication
 * compares the version saved under PREF_APP_VERSION with the running version cut to three
 * dot-separated parts. On a change, it runs the MigrationVersion entries in AppVersions that come
 * after the entry matching the saved version, in list order. A subclass fills AppVersions before
 * UpdateApplication is called, and list position, not any numeric comparison, decides which steps
 * count as newer. The saved version moves forward only when every step reports success.
 */
using System;
using System.Collections.Generic;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Settings;

namespace BririDex.Shared.Core.App.Migration
{
    public class BaseMigrator
    {
        /// <summary>
        /// Settings key holding the trimmed version the stored data was last brought up to; an
        /// empty value marks a clean install.
        /// </summary>
        public const string PREF_APP_VERSION = "pref_app_version";
        public const char BUILD_DELIMITER = '.';
        public const int BUILD_DELIMITER_OCCURRENCE = 3;
        #region "Constructors"

        public BaseMigrator()
        {
            AppVersions = new List<MigrationVersion>();
        }
        #endregion

        #region "Attributes"

        /// <summary>
        /// Migrate runs the entries that follow the one matching the saved version, so an earlier
        /// position means an older version.
        /// </summary>
        protected List<MigrationVersion> AppVersions { get; set; }

        #endregion

        protected int GetNthIndex(string s, char t, int n)
        {
            int count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == t)
                {
                    count++;
                    if (count == n)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        protected virtual string FormattedVersionNumber(string sVersionNumber)
        {
            string sFormatted = sVersionNumber.ForceString("");
            int iIndex = this.GetNthIndex(sVersionNumber, BUILD_DELIMITER, BUILD_DELIMITER_OCCURRENCE);
            if (iIndex > 0)
            {
                sFormatted = sFormatted.Substring(0, iIndex);
            }
            Logger.Trace("[BaseMigrator:FormattedVersionNumber] sFormatted=" + sFormatted.ForceString());
            return sFormatted;
        }

        /// <summary>
        /// Determines if this install is new (as opposed to an app update)
        /// </summary>
        /// <returns>True if the stored PREF_APP_VERSION is empty, false otherwise</returns>
        protected virtual bool IsCleanInstall()
        {
            bool bClean = true;
            SettingsManager oSettings = new SettingsManager();
            string sValue = oSettings.GetString(PREF_APP_VERSION);
            bClean = sValue.ForceString("").Length == 0;

            Logger.Trace("[BaseMigrator:IsCleanInstall] bCleanInstall=" + bClean);
            return bClean;
        }

        /// <summary>
        /// Finds the first entry equal to sDataVersion or forming a dotted prefix of it, so a saved
        /// "2.3.1" matches an entry "2.3" through StartsWith("2.3."), while "2.30" does not.
        /// Returns -1 for a null or empty version, a null list or no match.
        /// </summary>
        protected int IndexOfMatchingDataVersion(string sDataVersion)
        {
            int iIndex = -1;

            Logger.Trace("[BaseMigrator:IndexOfMatchingDataVersion] sDataVersion=" + sDataVersion.ForceString());
            if (sDataVersion != null && sDataVersion.Length > 0 && AppVersions != null)
            {
                iIndex = AppVersions.FindIndex(oAppVersion => { return sDataVersion.Equals(oAppVersion.Version) || sDataVersion.StartsWith(oAppVersion.Version + BUILD_DELIMITER); });
            }

            Logger.Trace("[BaseMigrator:IndexOfMatchingDataVersion] iIndex=" + iIndex);
            return iIndex;
        }

        /// <summary>
        /// An unmatched saved version gives -1, which the increment turns into 0, so the whole list
        /// runs; a match on the last entry gives Count and nothing runs. Entries with a null
        /// delegate only mark a version. A failing step does not stop later steps; it only makes
        /// the result false.
        /// </summary>
        protected bool Migrate(string sDataVersion)
        {
            bool bSuccess = true;
            int iDataVersion = IndexOfMatchingDataVersion(sDataVersion);
            iDataVersion += 1;
            Logger.Trace("[BaseMigrator:Migrate] First Migration iDataVersion=" + iDataVersion);

            if (iDataVersion >= 0 && iDataVersion < AppVersions.Count)
            {
                for (int i = iDataVersion; i < AppVersions.Count; i++)
                {
                    MigrationVersion oAppVersion = AppVersions[i];
                    Logger.Trace("[BaseMigrator:Migrate] Migrating to " + oAppVersion);
                    if (oAppVersion.Migrate != null)
                    {
                        Logger.Trace("[BaseMigrator:Migrate] INVOKE!");
                        bool bMigrated = oAppVersion.Migrate.Invoke();
                        Logger.Trace("[BaseMigrator:Migrate] bMigrated=" + bMigrated);
                        if (!bMigrated)
                        {
                            bSuccess = false;
                        }
                    }
                }
            }
            else
            {
                Logger.Trace("[BaseMigrator:Migrate] No Migration Necessary");
            }

            Logger.Trace("[BaseMigrator:Migrate] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Updates schema using the appropriate platform
        /// </summary>
        /// <returns><c>true</c>, if application was updated, <c>false</c> otherwise.</returns>
        public bool UpdateApplication(IPlatformApplicationInfo oAppInfo)
        {
            bool bSuccess = false;
            Logger.Trace("[BaseMigrator:UpdateApplication]");
            // Read before oAppInfo is checked; a null oAppInfo leaves the settings untouched and
            // the method returns false.
            bool bCleanInstall = IsCleanInstall();
            Logger.Trace("[BaseMigrator:UpdateApplication] bCleanInstall=" + bCleanInstall);
            SettingsManager oSettings = new SettingsManager();

            if (oAppInfo != null)
            {
                string sFormattedVersionNumber = FormattedVersionNumber(oAppInfo.Version);
                Logger.Trace("[BaseMigrator:UpdateApplication] oAppInfo=" + oAppInfo);
                Logger.Trace("[BaseMigrator:UpdateApplication] sFormattedVersionNumber=" + sFormattedVersionNumber);

                // A clean install has no older data to convert, so the current version is simply
                // recorded.
                if (bCleanInstall)
                {
                    Logger.Trace("[BaseMigrator:UpdateApplication] Clean install. No Upgrade Necessary.");
                    oSettings.Set(PREF_APP_VERSION, sFormattedVersionNumber);
                    bSuccess = true;
                }
                else
                {
                    string sDataVersion = oSettings.GetString(PREF_APP_VERSION).ForceString("");
                    Logger.Trace("[BaseMigrator:UpdateApplication] sDataVersion=" + sDataVersion);
                    if (!sDataVersion.Equals(sFormattedVersionNumber))
                    {
                        Logger.Trace("[BaseMigrator:UpdateApplication] VERSION CHANGED. UPGRADE REQUIRED.");
                        bSuccess = Migrate(sDataVersion);
                        // Because the saved version is left as it was after any failure, the next
                        // call starts from the same version and reruns the whole chain, including
                        // steps that already succeeded.
                        if (bSuccess)
                        {
                            oSettings.Set(PREF_APP_VERSION, sFormattedVersionNumber);
                        }
                    }
                    else
                    {
                        Logger.Trace("[BaseMigrator:UpdateApplication] Version Unchanged. No Upgrade Necessary.");
                        bSuccess = true;
                    }
                }
            }

            Logger.Trace("[BaseMigrator:UpdateApplication] bSuccess=" + bSuccess);
            return bSuccess;
        }
    }
}
