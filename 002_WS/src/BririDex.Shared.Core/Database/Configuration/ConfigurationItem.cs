/*
 * One settings row: an auto-increment id, a lookup key that is indexed but not unique, and the
 * JSON text of the value and of its default.
 */
using SQLite;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database.Configuration
{
    public class ConfigurationItem : BaseTable
    {
        #region "Constructors"

        public ConfigurationItem()
        {
        }
        #endregion

        [PrimaryKey, AutoIncrement]
        public int ConfigurationItemId { get; set; }

        [Indexed]
        public string Key { get; set; }

        public string Value { get; set; }

        public string Default { get; set; }
    }
}
