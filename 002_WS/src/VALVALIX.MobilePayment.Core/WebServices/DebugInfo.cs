/*
 * Diagnostic block attached to several requests. It joins platform and application details into
 * slash-separated strings and stamps the UTC construction time. Neither constructor sets Message,
 * so it stays null unless assigned.
 */
using System;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class DebugInfo : BaseJsonObject
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        private const string SEPARATOR = "/";

        //--------------------------------------------------------------------------------------------------------------------------------
        public string System { get; set; }
        public string App { get; set; }
        public string User { get; set; }
        public string Time { get; set; }
        public string Message { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public DebugInfo() : this(new BririDex.Shared.Core.Environment.SystemInfo(null), new BririDex.Shared.Core.Environment.ApplicationInfo(null))
        {
            // The chained constructor runs before this body, so its trace line is logged first.
            // Both info objects are created with a null argument before being passed on.
            Logger.Trace("[DebugInfo:DebugInfo:2]");
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public DebugInfo(IPlatformSystemInfo oSystemInfo, IPlatformApplicationInfo oApplicationInfo)
        {
            Logger.Trace("[DebugInfo:DebugInfo]");

            // A null info object leaves System null, not empty. Otherwise the parts are joined in
            // order, so Name "OS", Version "1.0", make "Make" and model "Model" give
            // "OS/1.0/Make/Model".
            if (oSystemInfo != null)
            {
                this.System = oSystemInfo.Name + SEPARATOR + oSystemInfo.Version + SEPARATOR + oSystemInfo.HardwareMake + SEPARATOR + oSystemInfo.HardwareModel;
            }

            if (oApplicationInfo != null)
            {
                this.App = oApplicationInfo.Name + SEPARATOR + oApplicationInfo.Version;
            }

            this.User = "";
            // The pattern gives millisecond precision and a literal T, with no zone suffix even
            // though the value is UTC.
            this.Time = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fff");
        }
    }
}
