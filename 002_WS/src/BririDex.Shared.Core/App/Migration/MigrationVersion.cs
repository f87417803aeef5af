/*
 * Pairs a version string with an optional step that returns true on success; BaseMigrator matches
 * Version exactly or as a dotted prefix of the saved version, and skips entries whose Migrate is
 * null.
 */
using System;
namespace BririDex.Shared.Core.App.Migration
{
    public class MigrationVersion
    {
        #region "Constructors"

        public MigrationVersion(string sVersion, Func<bool> oMigrate)
        {
            Version = sVersion;
            Migrate = oMigrate;
        }
        #endregion

        #region "Attributes"

        public string Version { get; protected set; }

        public Func<bool> Migrate { get; protected set; }

        #endregion

        #region "Object Overrides"

        public override string ToString()
        {
            return string.Format("[MigrationVersion: Version={0}]", Version);
        }
        #endregion
    }
}
