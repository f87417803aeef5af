/*
 * Checks AndroidSystemInfo and AndroidApplicationInfo against values the test works out on its
 * own. The OS name and version come from Build, and the IP address from the machine's own
 * interfaces. The app name and version come from a manifest that the test writes to a temp folder
 * and installs on the device.
 */
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Android.App;
using Android.OS;
using BririDex.Shared.Droid.Environment;
using Xunit;

namespace MobilePayment.Tests.DeviceServices
{
    // JOBS.md 30: system info from the device's Build values and the machine's interfaces, application info from the manifest.
    [Collection("Device")]
    public class EnvironmentTests : DeviceTest
    {
        [Fact]
        public void SystemInfoComesFromTheDevice()
        {
            var oSystemInfo = new AndroidSystemInfo(m_oApplication);
            string[] aAddresses = NetworkInterface.GetAllNetworkInterfaces().SelectMany(i => i.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address).Where(a => a.AddressFamily == AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a))
                .Select(a => a.ToString()).DefaultIfEmpty("0.0.0.0").ToArray();

            Assert.Equal("Android " + Build.VERSION.Release + " " + Build.Manufacturer + " " + Build.Model,
                oSystemInfo.Name + " " + oSystemInfo.Version + " " + oSystemInfo.HardwareMake + " " + oSystemInfo.HardwareModel);
            Assert.Contains(oSystemInfo.GetIPAddress("0.0.0.0"), aAddresses);
        }

        [Fact]
        public void ApplicationInfoComesFromTheInstalledManifest()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "EnvironmentTests");
            // The manifest's label is a @string reference, so the name resolves through
            // Resources/values/Strings.xml beside the Properties folder. Both folders are created
            // first, and CreateDirectory does nothing when one already exists.
            Directory.CreateDirectory(Path.Combine(sFolder, "Properties"));
            Directory.CreateDirectory(Path.Combine(sFolder, "Resources", "values"));
            string sManifest = Path.Combine(sFolder, "Properties", "AndroidManifest.xml");
            File.WriteAllText(sManifest, "<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"com.example.pay\" android:versionName=\"2.1.0\">"
                + "<application android:label=\"@string/app_name\" /></manifest>");
            File.WriteAllText(Path.Combine(sFolder, "Resources", "values", "Strings.xml"), "<resources><string name=\"app_name\">Mobile Payment</string></resources>");
            // The device installs this manifest and reports its path before AndroidApplicationInfo
            // is built from the Application.
            Device.Install(sManifest);
            Device.ManifestPath = sManifest;

            var oApplicationInfo = new AndroidApplicationInfo(m_oApplication);

            Assert.Equal("Mobile Payment 2.1.0", oApplicationInfo.Name + " " + oApplicationInfo.Version);
            // A manifest with no host setting gives an empty HostSystem, not null.
            Assert.Equal("", oApplicationInfo.HostSystem);
        }
    }
}
