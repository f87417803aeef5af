/*
 * Tests StringUtilities, checking that its static and extension forms give the same results, and
 * tests BaseMigrator. TestMigrator registers four version steps that record themselves and can be
 * made to fail. Run writes a stored version into the shared settings, calls UpdateApplication, and
 * returns the stored version followed by the steps that ran.
 */
using System.Collections.Generic;
using System.Linq;
using BririDex.Shared.Core.App.Migration;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Utilities;
using Xunit;

namespace MobilePayment.Tests.Core
{
    [Collection("Core")]
    public class StringUtilitiesAndMigratorTests
    {
        public class Limits
        {
            /// <summary>
            /// GetProperties on the type lists only these static fields, and the null Unit prints
            /// as NULL; the instance property shows up only when an instance is passed.
            /// </summary>
            public static int Max = 40;
            public static string Unit = null;
            public int Gallons { get; set; } = 12;
        }

        [Fact]
        public void StringUtilitiesStaticAndExtensionFormsAgree()
        {
            object oNull = null;
            Assert.Equal("", StringUtilities.ForceString(oNull));
            Assert.Equal("", oNull.ForceString());
            // The fallback text is used only for null; 42 ignores "x".
            Assert.Equal("NULL!!", oNull.ForceString("NULL!!"));
            Assert.Equal("42", 42.ForceString("x"));
            Assert.Equal("NULL!!", StringUtilities.GetProperties(oNull));
            Assert.Contains("\"Gallons\": 12", StringUtilities.GetProperties(new Limits()));
            // Replace turns Windows line endings into \n, so the comparison holds on every
            // platform.
            Assert.Equal("Max: 40\nUnit: NULL\n", StringUtilities.GetProperties(typeof(Limits)).Replace("\r\n", "\n"));
            // Chunks of 3 leave a shorter last piece, and null gives no chunks.
            Assert.Equal(new[] { "abc", "def", "g" }, StringUtilities.ChunksUpTo("abcdefg", 3));
            Assert.Empty(StringUtilities.ChunksUpTo(null, 3));
        }

        private class AppInfo : IPlatformApplicationInfo
        {
            public string Name => "Mobile Payment";
            public string Version { get; set; }
            public string HostSystem => "";
        }

        private class TestMigrator : BaseMigrator
        {
            public readonly List<string> Ran = new List<string>();

            public TestMigrator(string sFailing = null)
            {
                // "1.10" is placed after "1.1" because versions compare by number, not as text: a
                // stored 1.10.2 runs only the 2.0 step.
                foreach (string sVersion in new[] { "1.0", "1.1", "1.10", "2.0" })
                {
                    // Each iteration captures its own sVersion, and a step fails only when its
                    // version equals sFailing.
                    AppVersions.Add(new MigrationVersion(sVersion, () => { Ran.Add(sVersion); return sVersion != sFailing; }));
                }
            }
        }

        private static string Run(string sStoredVersion, string sAppVersion, TestMigrator oMigrator, bool bSuccess = true)
        {
            // The stored version is written straight into the shared settings before the migration
            // runs.
            CoreFixture.Settings.Values[BaseMigrator.PREF_APP_VERSION] = sStoredVersion;
            Assert.Equal(bSuccess, oMigrator.UpdateApplication(new AppInfo { Version = sAppVersion }));
            return CoreFixture.Settings.GetString(BaseMigrator.PREF_APP_VERSION) + " ran " + string.Join(",", oMigrator.Ran);
        }

        [Fact]
        public void MigratorRunsEachLaterVersionOnceAndStoresTheThreePartVersion()
        {
            // With no stored version, no step runs and only the first three parts, 2.0.1, are
            // stored.
            Assert.Equal("2.0.1 ran ", Run("", "2.0.1.77", new TestMigrator()));
            // Only steps above the stored version run: 1.0 is not above 1.0.5, but 1.1, 1.10 and
            // 2.0 are.
            Assert.Equal("2.0.1 ran 1.1,1.10,2.0", Run("1.0.5", "2.0.1.77", new TestMigrator()));
            Assert.Equal("2.0.1 ran 2.0", Run("1.10.2", "2.0.1", new TestMigrator()));
            Assert.Equal("2.0.1 ran ", Run("2.0.1", "2.0.1.80", new TestMigrator()));
            Assert.Equal("2.0.1 ran 1.0,1.1,1.10,2.0", Run("0.9.0", "2.0.1", new TestMigrator()));
            // The 2.0 step does not run because 2.0 is not above the stored 2.0.0.
            Assert.Equal("2.0.1 ran ", Run("2.0.0", "2.0.1", new TestMigrator()));
            // When 1.1 fails, UpdateApplication returns false and the stored version stays 1.0.5,
            // yet the later steps 1.10 and 2.0 still run.
            Assert.Equal("1.0.5 ran 1.1,1.10,2.0", Run("1.0.5", "2.0.1", new TestMigrator("1.1"), false));
        }
    }
}
