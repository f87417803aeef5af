using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Settings;
using TinyIoC;
using Xunit;

namespace MobilePayment.Tests.Core
{
    [Collection("Core")]
    public class DiagnosticsSettingsEnvironmentTests
    {
        [Fact]
        public void LoggerTracesToTheRegisteredPlatformLogger()
        {
            Logger.Trace("[Test] before any logger is registered is dropped quietly");
            var oLogger = new CapturingLogger();
            TinyIoCContainer.Current.Register<IPlatformLogger>(oLogger);

            Logger.Trace("[Test] hello");

            Assert.Contains("[Test] hello", oLogger.Lines);
        }

        [Fact]
        public void SettingsManagerGetsAndSetsThroughTheRegisteredPlatformSettings()
        {
            var oSettings = new SettingsManager();
            oSettings.Set("pref_name", "Pump 4");
            oSettings.Set("pref_count", 7);
            oSettings.Set("pref_on", true);
            oSettings.Refresh();
            oSettings.Dump();

            Assert.Equal("Pump 4", CoreFixture.Settings.Values["pref_name"]);
            Assert.Equal("Pump 4", oSettings.Get("pref_name"));
            Assert.Equal(7, oSettings.GetInt("pref_count"));
            Assert.True(oSettings.GetBool("pref_on"));
            Assert.Equal(1, CoreFixture.Settings.Refreshed);
            Assert.Equal(1, CoreFixture.Settings.Dumped);
        }

        [Fact]
        public void SettingsTypedGettersKeepTheirRules()
        {
            var oSettings = new SettingsManager();
            var dWhen = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
            oSettings.Set("pref_when", dWhen);
            oSettings.Set("pref_bad_date", "not a date");
            oSettings.Set("pref_kept", "old");
            oSettings.Set("pref_kept", (string)null);
            oSettings.Set("", "empty key");

            Assert.Equal(dWhen, oSettings.GetDate("pref_when"));
            Assert.Equal(DateTimeKind.Utc, oSettings.GetDate("pref_when").Kind);
            Assert.Equal(DateTime.MinValue, oSettings.GetDate("pref_bad_date"));
            Assert.Equal(DateTime.MinValue, oSettings.GetDate("pref_missing"));
            Assert.Equal("old", oSettings.GetString("pref_kept"));
            Assert.False(CoreFixture.Settings.Values.ContainsKey(""));
            Assert.Equal("", oSettings.GetString(null));
            Assert.Equal(0, oSettings.GetInt(""));
        }

        private class DeviceInfo : IPlatformSystemInfo, IPlatformApplicationInfo
        {
            public string Name { get; set; }
            public string Version { get; set; }
            public string HardwareMake => "Acme";
            public string HardwareModel => "P1";
            public string HostSystem => "host";
            public string GetIPAddress(string sDefault) => "127.0.0.2";
        }

        [Fact]
        public void SystemAndApplicationInfoWrapTheRegisteredPlatformInfo()
        {
            TinyIoCContainer.Current.Register<IPlatformSystemInfo>((c, p) => new DeviceInfo { Name = "Android", Version = "9" });
            TinyIoCContainer.Current.Register<IPlatformApplicationInfo>((c, p) => new DeviceInfo { Name = "Mobile Payment", Version = "2.1.0" });

            var oSystem = new SystemInfo(null);
            var oApp = new ApplicationInfo(null);
            var oGiven = new ApplicationInfo(new DeviceInfo { Name = "Other", Version = "1" });

            Assert.Equal("Android/9/Acme/P1", oSystem.Name + "/" + oSystem.Version + "/" + oSystem.HardwareMake + "/" + oSystem.HardwareModel);
            Assert.Equal("127.0.0.2", oSystem.GetIPAddress("0.0.0.0"));
            Assert.Equal("Mobile Payment 2.1.0 host", oApp.Name + " " + oApp.Version + " " + oApp.HostSystem);
            Assert.Equal("Other", oGiven.Name);
        }
    }
}
