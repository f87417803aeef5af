using System.IO;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Database
{
    public class SQLiteUtils
    {
        public const string DEFAULT_DATABASE_NAME = "Database.db3";

        // The database file in the app's personal folder (a rooted name stands as it is)
        public string GenerateDatabaseFilename(string sDatabaseName)
        {
            string sFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string sFileName = Path.Combine(sFolder, string.IsNullOrEmpty(sDatabaseName) ? DEFAULT_DATABASE_NAME : sDatabaseName);
            Logger.Trace("[SQLiteUtils:GenerateDatabaseFilename] sFileName=" + sFileName);
            return sFileName;
        }
    }
}
