/*
 * Contracts each platform implements for device and app details; SystemInfo and ApplicationInfo
 * wrap them and pass each call through.
 */
namespace BririDex.Shared.Core.Environment
{
    public interface IPlatformSystemInfo
    {
        string Name { get; }

        string Version { get; }

        string HardwareMake { get; }

        string HardwareModel { get; }

        string GetIPAddress(string sDefault);
    }

    public interface IPlatformApplicationInfo
    {
        string Name { get; }

        string Version { get; }

        string HostSystem { get; }
    }
}
