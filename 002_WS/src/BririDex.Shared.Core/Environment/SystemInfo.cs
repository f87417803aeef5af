/*
 * Passes the system name, version, hardware make and model, and IP address lookups through to a
 * platform implementation, resolving the TinyIoC-registered one when the constructor gets null. If
 * resolving fails, the exception is traced and the field stays null. The properties then return
 * null, and GetIPAddress returns the caller's default.
 */
using System;
using TinyIoC;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Environment
{
    /// <summary>
    /// System info of the given platform info, or of the registered one when none is given
    /// </summary>
    public class SystemInfo : IPlatformSystemInfo
    {
        protected IPlatformSystemInfo m_oPlatformSystemInfo;

        public SystemInfo(IPlatformSystemInfo oPlatformSystemInfo)
        {
            m_oPlatformSystemInfo = oPlatformSystemInfo;
            if (m_oPlatformSystemInfo == null)
            {
                try
                {
                    m_oPlatformSystemInfo = TinyIoCContainer.Current.Resolve<IPlatformSystemInfo>();
                }
                catch (Exception e)
                {
                    Logger.Trace("[SystemInfo:SystemInfo] EXCEPTION E=" + e.Message);
                }
            }
        }

        public string Name { get { return m_oPlatformSystemInfo?.Name; } }

        public string Version { get { return m_oPlatformSystemInfo?.Version; } }

        public string HardwareMake { get { return m_oPlatformSystemInfo?.HardwareMake; } }

        public string HardwareModel { get { return m_oPlatformSystemInfo?.HardwareModel; } }

        public string GetIPAddress(string sDefault)
        {
            return (m_oPlatformSystemInfo != null) ? m_oPlatformSystemInfo.GetIPAddress(sDefault) : sDefault;
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
