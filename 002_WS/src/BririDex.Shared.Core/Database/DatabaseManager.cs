/*
 * Owns one async SQLite connection for a named database. The constructor derives the file name
 * from the database name and creates the connection at once. Close drops the connection and clears
 * the connection pool. Reset runs Close and then reconnects with a freshly derived file name.
 */
using System;
using SQLite;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Database
{
    /// <summary>
    /// This class provides an instance of Database
    /// to be used by the application
    /// </summary>
    public class DatabaseManager
    {
        #region "Constructors"

        public DatabaseManager()
            : this(null)
        {
        }

        public DatabaseManager(string sDatabaseName)
        {
            Logger.Trace("[DatabaseManager:DatabaseManager] sDatabaseName=" + (sDatabaseName ?? "NULL!!"));
            DatabaseName = sDatabaseName;
            FileName = "";
            Connection = null;
            CreateAndConnect();
        }

        #endregion


        #region "Attributes"

        public string DatabaseName { get; protected set; }

        public string FileName { get; protected set; }

        public SQLiteAsyncConnection Connection { get; protected set; }

        #endregion


        /// <summary>
        /// Always returns true.
        /// </summary>
        protected bool CreateAndConnect()
        {
            Logger.Trace("[DatabaseManager:CreateAndConnect]");
            SQLiteUtils util = new SQLiteUtils();
            FileName = util.GenerateDatabaseFilename(DatabaseName);
            // DateTime values on this connection are written as tick counts rather than text.
            Connection = new SQLiteAsyncConnection(FileName, storeDateTimeAsTicks: true);
            return true;
        }

        public bool Reset()
        {
            Logger.Trace("[DatabaseManager:Reset]");
            Close();
            CreateAndConnect();
            return true;
        }

        public bool Close()
        {
            Logger.Trace("[DatabaseManager:Close]");
            // ResetPool is static and acts on the shared pool rather than on this manager's
            // connection alone; Connection stays null until Reset reconnects.
            SQLiteAsyncConnection.ResetPool();
            Connection = null;
            return true;
        }

        #region "Object Overrides"


        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
        #endregion
    }
}
