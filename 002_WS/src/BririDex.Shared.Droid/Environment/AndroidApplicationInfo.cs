/*
 * Supplies the application's display label and version name from the Android package manager, with
 * HostSystem always an empty string.
 */
using System;
using Android.Content;
using Android.Content.PM;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Environment;

namespace BririDex.Shared.Droid.Environment
{
    public class AndroidApplicationInfo : IPlatformApplicationInfo
    {
        #region PROPERTIES

        public string Name
        {
            get;
            protected set;
        }

		public string Version
		{
			get;
			protected set;
		}

		public string HostSystem
		{
			get;
			protected set;
		}
        #endregion

        public AndroidApplicationInfo(Context oContext)
        {
            // With a null context, Name and Version stay null.
            SetNameAndVersion(oContext);
			HostSystem = "";
        }

        protected void SetNameAndVersion(Context oContext)
        {
            if (oContext != null)
            {
                // Flags 0 request only the basic package info, which already holds the version
                // name and application info.
                PackageInfo oPackageInfo = oContext.PackageManager.GetPackageInfo(oContext.PackageName, 0);

                this.Name = oContext.PackageManager.GetApplicationLabel(oPackageInfo.ApplicationInfo);
                this.Version = oPackageInfo.VersionName;
            }
        }

        public override string ToString()
        {
            return (StringUtilities.GetProperties(this));
        }
    }
}
