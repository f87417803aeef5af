/*
 * Lists the app versions this app migrates through, each paired with an upgrade step, for
 * BaseMigrator to use. It also decides through IsCleanInstall when migration should be skipped.
 * The 1.5.2 step writes a fixed merchant ID setting.
 */
using System;
using System.Collections.Generic;
using BririDex.Shared.Core.App.Migration;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Settings;

using VALVALIX.MobilePayment.Core.Utilities;

namespace VALVALIX.MobilePayment.Core.App.Migration
{
    public class MEMigrator : BaseMigrator
    {
		//
		// Constructor
		//
		public MEMigrator() 
		{
			// Versions are listed in ascending order, each with a step that returns its success
			// flag.
			AppVersions = new List<MigrationVersion> ()
			{
				new MigrationVersion ("1.5.1", Upgrade_FromUnknown_To151),
				new MigrationVersion ("1.5.2", Upgrade_From151_To152)
			};
		}



		//
		// Migration Upgrade Methods - ONLY each migration version should reside here
		//
		protected bool Upgrade_FromUnknown_To151()
		{
			// The 1.5.1 step does no work and always reports success.
			bool bSuccess = true;

			Logger.Trace ("[MEMigrator:Upgrade_FromUnknown_To151]");



			Logger.Trace ("[MEMigrator:Upgrade_FromUnknown_To151] bSuccess="+bSuccess.ToString());

			return bSuccess;
		}

		protected bool Upgrade_From151_To152()
		{
			bool bSuccess = true;

			Logger.Trace ("[MEMigrator:Upgrade_From151_To152]");

            var oSettingsManager = new SettingsManager();
            // Overwrites any stored value for this key with the fixed "PUME".
            oSettingsManager.Set("pref_auth_merchantid", "PUME");



			Logger.Trace ("[MEMigrator:Upgrade_From151_To152] bSuccess="+bSuccess.ToString());

			return bSuccess;
		}



		//
		// Is this a clean install?  If so, migration should not run
		//
		protected override bool IsCleanInstall()
		{
            bool bCleanInstall = false;

            SettingsManager oSettingsManager = new SettingsManager();

            // Any stored app version means not clean. With no version, a merchant ID of "TEST" in
            // any letter case (for example "test") still counts as an upgrade, so migration runs;
            // any other value counts as a clean install.
            if (StringUtilities.ForceString(oSettingsManager.GetString(PREF_APP_VERSION)).Length == 0)
            {
                if (StringUtilities.ForceString(oSettingsManager.GetString("pref_auth_merchantid")).ToUpper().Equals("TEST"))
                {
                    Logger.Trace("[MEMigrator:IsCleanInstall] Special Upgrade");

                    bCleanInstall = false;
                }
                else
                {
                    Logger.Trace("[MEMigrator:IsCleanInstall] Blank Version");

                    bCleanInstall = true;
                }
            }

            Logger.Trace("[MEUpdater:IsCleanInstall] bCleanInstall=" + bCleanInstall);

            return bCleanInstall;
		}
    }
}
