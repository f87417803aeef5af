/*
 * Tests SettingsManager through the MemorySettings object that CoreFixture registered. Values and
 * calls pass straight through to it, and the typed getters follow fixed rules for dates, missing
 * values, null values and empty keys.
 */
using System;
using BririDex.Shared.Core.Settings;
using Xunit;

namespace MobilePayment.Tests.Core
{
    [Collection("Core")]
    public class DiagnosticsSettingsEnvironmentTests
    {
        [Fact]
        public void SettingsManagerGetsAndSetsThroughTheRegisteredPlatformSettings()
        {
            // Created without arguments, the manager writes to the registered
            // CoreFixture.Settings, as the first assertion shows.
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
            // The count of 1 holds only while no other test in the collection calls Refresh or
            // Dump on the shared settings.
            Assert.Equal(1, CoreFixture.Settings.Refreshed);
            Assert.Equal(1, CoreFixture.Settings.Dumped);
        }

        [Fact]
        public void SettingsTypedGettersKeepTheirRules()
        {
            var oSettings = new SettingsManager();
            var dWhen = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
            // A DateTime round-trips with its Utc kind preserved.
            oSettings.Set("pref_when", dWhen);
            oSettings.Set("pref_bad_date", "not a date");
            oSettings.Set("pref_kept", "old");
            // Setting null leaves the earlier value "old" in place.
            oSettings.Set("pref_kept", (string)null);
            // An empty key is not stored at all.
            oSettings.Set("", "empty key");

            Assert.Equal(dWhen, oSettings.GetDate("pref_when"));
            Assert.Equal(DateTimeKind.Utc, oSettings.GetDate("pref_when").Kind);
            // A stored value that cannot be parsed, like a missing key, reads back as
            // DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, oSettings.GetDate("pref_bad_date"));
            Assert.Equal(DateTime.MinValue, oSettings.GetDate("pref_missing"));
            Assert.Equal("old", oSettings.GetString("pref_kept"));
            Assert.False(CoreFixture.Settings.Values.ContainsKey(""));
            // A null or empty key reads back as "" or 0 rather than throwing.
            Assert.Equal("", oSettings.GetString(null));
            Assert.Equal(0, oSettings.GetInt(""));
        }
    }
}
