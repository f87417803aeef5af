/*
 * Reads the application name, version and host system through to a platform implementation,
 * resolving the TinyIoC-registered one when the constructor gets null. If that resolve fails, the
 * exception is only traced and the field stays null, so every property then returns null instead
 * of throwing.
 */
using System;
using TinyIoC;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Environment
{
    /// <summary>
    /// Application info of the given platform info, or of the registered one when none is given
    /// </summary>
    public class ApplicationInfo : IPlatformApplicationInfo
    {
        protected IPlatformApplicationInfo m_oPlatformApplicationInfo;

        public ApplicationInfo(IPlatformApplicationInfo oPlatformApplicationInfo)
        {
            m_oPlatformApplicationInfo = oPlatformApplicationInfo;
            if (m_oPlatformApplicationInfo == null)
            {
                try
                {
                    // Any exception from Resolve is caught and traced, so construction goes on
                    // without a registration.
                    m_oPlatformApplicationInfo = TinyIoCContainer.Current.Resolve<IPlatformApplicationInfo>();
                }
                catch (Exception e)
                {
                    Logger.Trace("[ApplicationInfo:ApplicationInfo] EXCEPTION E=" + e.Message);
                }
            }
        }

        public string Name { get { return m_oPlatformApplicationInfo?.Name; } }

        public string Version { get { return m_oPlatformApplicationInfo?.Version; } }

        public string HostSystem { get { return m_oPlatformApplicationInfo?.HostSystem; } }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
