using System;

namespace VALVALIX.MobilePayment.Core.Utilities
{
    /// <summary>
    /// The app's name for the framework's StringUtilities: each form hands on to it
    /// </summary>
    public static class StringUtilities
    {
        public static string ForceString(this object oObject)
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.ForceString(oObject);
        }

        public static string ForceString(this object oObject, string sNullValue)
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.ForceString(oObject, sNullValue);
        }

        public static string GetProperties(this object o)
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.GetProperties(o);
        }

        public static string GetProperties(Type t)
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.GetProperties(t);
        }

        // The OTA (ISO 8601) date and time that the host service takes
        public static string ToOTADate(this DateTime oDateTime)
        {
            return oDateTime.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
