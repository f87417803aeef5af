/*
 * Gives derived data models a generic async data-access layer over a sqlite-net connection. Each
 * public operation uses a given connection or the shared one, then calls Initialize, which runs
 * the derived CreateTables once per instance and sets DataModelInitialized. Destroy runs
 * DropTables and clears that flag, so the next operation creates the tables again. The Query,
 * QueryFirst and QueryCount families build one table query, joining the filters with AND and
 * applying sorters in order. Insert, Update, Delete and BulkInsert write inside
 * RunInTransactionAsync. Initialize and the private Core methods log and swallow exceptions,
 * reporting failure as null, default, zero or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using TinyIoC;
using SQLite;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database
{
    /// <summary>
    /// Derived models override CreateTables and DropTables to name their tables and inherit the
    /// helpers below. By default those helpers use the connection held by the DatabaseManager in
    /// the TinyIoC container.
    /// </summary>
    public abstract class BaseDataModel
    {
        /// <summary>
        /// Becomes true once CreateTables returns a non-null result for this instance, and Destroy
        /// sets it back to false. While it is true, Initialize skips table creation, so tables are
        /// created at most once between destroys.
        /// </summary>
        protected bool DataModelInitialized { get; private set; }

        public BaseDataModel() 
        {
            this.DataModelInitialized = false;
        } // constructor

        /// <summary>
        /// Resolves DatabaseManager from the current TinyIoC container on every call and returns
        /// its Connection. Throws a plain Exception when the manager or its connection is null. The
        /// Core methods and QueryCountCore fetch the connection inside their try block and turn
        /// that into a failure result, whereas Initialize(), Destroy() and BulkInsert let it reach
        /// the caller.
        /// </summary>
        protected SQLiteAsyncConnection GetConnection()
        {
            SQLiteAsyncConnection oResult = null;

            Logger.Trace("[BaseDataModel:GetConnection]");

            DatabaseManager oManager = TinyIoCContainer.Current.Resolve<DatabaseManager>();
            if (oManager != null)
            {
                oResult = oManager.Connection;
            }

            if (oResult == null)
            {
                throw new Exception("[BaseDataModel:GetConnection] NULL CONNECTION");
            }

            return oResult;
        } // GetConnection()

        /// <summary>
        /// The default creates nothing but returns an empty, non-null result, so a model that does
        /// not override it still marks itself initialized.
        /// </summary>
        protected virtual async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            return new CreateTablesResult();
        }

        /// <summary>
        /// The default drops nothing, so Destroy on a model that does not override it sees a
        /// difference of 0 tables and returns false.
        /// </summary>
        protected virtual async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            return 0;
        }

        /// <summary>
        /// Fetches the shared connection outside any try, so a missing manager or connection throws
        /// to the caller.
        /// </summary>
        protected virtual async Task<bool> Initialize()
        {
            return await this.Initialize(this.GetConnection());
        }

        /// <summary>
        /// Creates tables only while the flag is false and a connection is given. A null
        /// CreateTables result or an exception leaves the flag false, so the next call tries again.
        /// Because the return value is the flag itself, an initialized model returns true without
        /// touching the database, and a null connection just returns the current flag.
        /// </summary>
        protected virtual async Task<bool> Initialize(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[BaseDataModel:Initialize]");

            try
            {
                if ((false == this.DataModelInitialized) && (oConn != null))
                {
                    CreateTablesResult oTableResult = await this.CreateTables(oConn);
                    if (oTableResult != null)
                    {
                        // These pairs are only logged; the per-table create results play no part
                        // in success.
                        foreach (KeyValuePair<Type, CreateTableResult> oPair in oTableResult.Results)
                        {
                            Logger.Trace("[BaseDataModel:Initialize] Result oPair.Key=" + oPair.Key);
                            Logger.Trace("[BaseDataModel:Initialize] Result oPair.Value=" + oPair.Value);
                        }

                        this.DataModelInitialized = true;
                    }
                }
            } // try
            catch (Exception e)
            {
                Logger.Trace("[BaseDataModel:Initialize] EXCEPTION E=" + e);
            }

            Logger.Trace("[BaseDataModel:Initialize] DataModelInitialized=" + this.DataModelInitialized);

            return this.DataModelInitialized;
        } // Initialize()

        /// <summary>
        /// Uses the shared connection; GetConnection can throw here because no try surrounds it.
        /// </summary>
        public virtual async Task<bool> Destroy()
        {
            return await this.Destroy(this.GetConnection());
        }

        /// <summary>
        /// Counts tables in sqlite_master before and after DropTables, and success means exactly
        /// one table disappeared. Example: 6 tables before and 5 after gives 1 and true, while a
        /// DropTables that removes two tables gives 2 and false even though the drop worked. A null
        /// connection returns false and leaves the flag unchanged.
        /// </summary>
        public virtual async Task<bool> Destroy(SQLiteAsyncConnection oConn)
        {
            bool bSuccess = false;

            Logger.Trace("[BaseDataModel:Destroy]");

            if (oConn != null)
            {
                // sqlite-net answers a drop with the connection's last change count: count the tables that are gone instead
                string sCountTables = "SELECT count(*) FROM sqlite_master WHERE type = 'table'";
                int iResult = await oConn.ExecuteScalarAsync<int>(sCountTables);
                await this.DropTables(oConn);
                iResult -= await oConn.ExecuteScalarAsync<int>(sCountTables);
                Logger.Trace("[BaseDataModel:Destroy] iResult=" + iResult);

                bSuccess = (1 == iResult);

                // Cleared whatever the count showed, so the next Initialize runs CreateTables
                // again.
                this.DataModelInitialized = false;
            }

            Logger.Trace("[BaseDataModel:Destroy] bSuccess=" + bSuccess);

            return bSuccess;
        }

        /// <summary>
        /// Both short overloads use the shared connection and destroy the tables first, so the
        /// insert replaces all existing content.
        /// </summary>
        public async Task<int> BulkInsert<T>(List<T> oItems)
        {
            return await this.BulkInsert<T>(oItems, null, null, true);
        }

        public async Task<int> BulkInsert<T>(List<T> oItems, Func<T, BaseTable> oItemConverter)
        {
            return await this.BulkInsert<T>(oItems, oItemConverter, null, true);
        }

        /// <summary>
        /// Optionally drops the tables, then reinitializes, which recreates them, then inserts each
        /// converted item in one transaction. Returns how many inserts reported one row. The
        /// destroy result is only logged, so inserting goes ahead even when Destroy returns false.
        /// No try block surrounds this code, so exceptions from GetConnection, Destroy or the
        /// transaction reach the caller. A null item list or a failed Initialize returns 0.
        /// </summary>
        public async Task<int> BulkInsert<T>(List<T> oItems, Func<T, BaseTable> oItemConverter, SQLiteAsyncConnection oConn, bool bDestroyBeforeInsert)
        {
            int iInsertResult = 0;
            int iInsertCount = 0;

            if (null == oConn)
            {
                oConn = this.GetConnection();
            }

            if (bDestroyBeforeInsert)
            {
                Logger.Trace("[BaseDataModel:BulkInsert] Destroy");
                bool bDestroySuccess = await this.Destroy(oConn);

                Logger.Trace("[BaseDataModel:BulkInsert] bDestroySuccess=" + bDestroySuccess);
            }

            // After a destroy the flag is false, so this call runs CreateTables again before any
            // insert.
            if (await this.Initialize(oConn))
            {
                Logger.Trace("[BaseDataModel:BulkInsert] Initialized");

                if (oItems != null)
                {
                    if (oItemConverter == null)
                    {
                        Logger.Trace("[BaseDataModel:BulkInsert] Use Default Converter");
                        // The default converter is a type cast, so any item that is not a
                        // BaseTable becomes null before it reaches Insert.
                        oItemConverter = (T raw) => raw as BaseTable;
                    }

                    // The counters are captured by the lambda and are read only after the awaited
                    // transaction has finished.
                    await oConn.RunInTransactionAsync((tran) =>
                    {
                        Logger.Trace("[BaseDataModel:BulkInsert] Transaction Start");

                        DateTime dtStart = DateTime.Now;

                        foreach (T oItem in oItems)
                        {
                            // Only inserts that report exactly one row are counted, so the result
                            // can fall below the list size without any exception.
                            iInsertResult = tran.Insert(oItemConverter(oItem));
                            if (1 == iInsertResult)
                            {
                                iInsertCount++;
                            }
                        }

                        DateTime dtEnd = DateTime.Now;
                        Logger.Trace("[BaseDataModel:BulkInsert] Transaction Complete. Elapsed=" + new TimeSpan(dtEnd.Ticks - dtStart.Ticks).TotalMilliseconds + "ms");
                    });
                }
            }

            Logger.Trace("[BaseDataModel:BulkInsert] iInsertCount=" + iInsertCount);

            return iInsertCount;
        }

        /// <summary>
        /// Single-filter overloads wrap their arguments in one-element lists. With no sort, U is
        /// object and the sort list holds a single null, which QueryCore skips.
        /// </summary>
        public async Task<List<T>> Query<T>(Expression<Func<T, bool>> oFilterExpression) where T : new()
        {
            return await this.Query<T, object>(oFilterExpression, null, true);
        }

        public async Task<List<T>> Query<T>(Expression<Func<T, bool>> oFilterExpression, SQLiteAsyncConnection oConn) where T : new()
        {
            return await this.Query<T, object>(oFilterExpression, null, true, oConn);
        }

        public async Task<List<T>> Query<T, U>(Expression<Func<T, bool>> oFilterExpression, Expression<Func<T, U>> oSortExpression, bool bSortAscending = true) where T : new()
        {
            return await this.Query<T, U>(oFilterExpression, oSortExpression, bSortAscending, null);
        }

        public async Task<List<T>> Query<T, U>(Expression<Func<T, bool>> oFilterExpression, Expression<Func<T, U>> oSortExpression, bool bSortAscending, SQLiteAsyncConnection oConn) where T : new()
        {
            List<Expression<Func<T, bool>>> oFilterExpressionList = new List<Expression<Func<T, bool>>>();
            oFilterExpressionList.Add(oFilterExpression);

            List<Expression<Func<T, U>>> oSortExpressionList = new List<Expression<Func<T, U>>>();
            oSortExpressionList.Add(oSortExpression);

            List<bool> oSortAscendingList = new List<bool>();
            oSortAscendingList.Add(bSortAscending);

            return await this.Query<T, U>(oFilterExpressionList, oSortExpressionList, oSortAscendingList, oConn);
        }

        /// <summary>
        /// The public entry for the list form; passing bList true makes QueryCore return every
        /// matching row.
        /// </summary>
        public async Task<List<T>> Query<T, U>(List<Expression<Func<T, bool>>> oFilterExpressionList, List<Expression<Func<T, U>>> oSortExpressionList, List<bool> oSortAscendingList, SQLiteAsyncConnection oConn) where T : new()
        {
            return await this.QueryCore<T,U>(oFilterExpressionList, oSortExpressionList, oSortAscendingList, oConn, true);
        }

        /// <summary>
        /// Returns null when the connection cannot be obtained, Initialize fails or the query
        /// throws, and callers must tell that apart from an empty list. Every non-null filter is
        /// added with Where, so filters combine as AND, and null filters are ignored. With bList
        /// false only the first row is fetched.
        /// </summary>
        private async Task<List<T>> QueryCore<T, U>(List<Expression<Func<T, bool>>> oFilterExpressionList, List<Expression<Func<T, U>>> oSortExpressionList, List<bool> oSortAscendingList, SQLiteAsyncConnection oConn, bool bList) where T : new()
        {
            List<T> oResult = null;

            bool bSuccess = false;

            Logger.Trace("[BaseDataModel:QueryCore]");

            try
            {
                Logger.Trace("[BaseDataModel:QueryCore] Get Connection");
                if (oConn == null)
                {
                    oConn = this.GetConnection();
                }

                if (await this.Initialize(oConn))
                {
                    Logger.Trace("[BaseDataModel:QueryCore] Query...");
                    // This only builds the query; no rows are read until ToListAsync or
                    // FirstOrDefaultAsync.
                    AsyncTableQuery<T> oQuery = oConn.Table<T>();

                    if (oFilterExpressionList != null)
                    {
                        foreach (Expression<Func<T, bool>> oFilter in oFilterExpressionList)
                        {
                            if (oFilter != null)
                            {
                                oQuery = oQuery.Where(oFilter);
                            }
                        }
                    }

                    if (oSortExpressionList != null)
                    {
                        for (int iIndex = 0; iIndex < oSortExpressionList.Count; iIndex++)
                        {
                            Expression<Func<T, U>> oSorter = oSortExpressionList[iIndex];
                            if (oSorter != null)
                            {
                                // Defaults to ascending when the flag list is null or shorter than
                                // the sorter list, because the resulting exception is swallowed.
                                // Example: three sorters with flags [false] sort the first
                                // descending and the other two ascending.
                                bool bSortAscending = true;
                                try
                                {
                                    bSortAscending = oSortAscendingList[iIndex];
                                }
                                catch (Exception) { }

                                // Each sorter is applied to the same query in list order.
                                if (bSortAscending)
                                {
                                    oQuery = oQuery.OrderBy(oSorter);
                                }
                                else
                                {
                                    oQuery = oQuery.OrderByDescending(oSorter);
                                }
                            }
                        }
                    }

                    if (bList)
                    {
                        oResult = await oQuery.ToListAsync();
                    }
                    else 
                    {
                        // When nothing matches, FirstOrDefaultAsync yields default(T), which is
                        // null for reference types. It is still wrapped, so the list has Count 1
                        // even with no match.
                        T oRecord = await oQuery.FirstOrDefaultAsync();
                        oResult = new List<T>();
                        oResult.Add(oRecord);
                    }

                    Logger.Trace("[BaseDataModel:QueryCore] ...Queried");

                    bSuccess = true;
                }
            } // try
            catch (Exception e)
            {
                // Swallowed; the caller receives null.
                Logger.Trace("[BaseDataModel:QueryCore] EXCEPTION E=" + e);
            }

            Logger.Trace("[BaseDataModel:QueryCore] bSuccess=" + bSuccess);

            return oResult;
        }

        /// <summary>
        /// These overloads mirror the Query overloads, building one-element lists and ending in
        /// QueryCore with bList false.
        /// </summary>
        public async Task<T> QueryFirst<T>(Expression<Func<T, bool>> oFilterExpression) where T : new()
        {
            return await this.QueryFirst<T, object>(oFilterExpression, null, true);
        }

        public async Task<T> QueryFirst<T>(Expression<Func<T, bool>> oFilterExpression, SQLiteAsyncConnection oConn) where T : new()
        {
            return await this.QueryFirst<T, object>(oFilterExpression, null, true, oConn);
        }

        public async Task<T> QueryFirst<T, U>(Expression<Func<T, bool>> oFilterExpression, Expression<Func<T, U>> oSortExpression, bool bSortAscending = true) where T : new()
        {
            return await this.QueryFirst<T, U>(oFilterExpression, oSortExpression, bSortAscending, null);
        }

        public async Task<T> QueryFirst<T, U>(Expression<Func<T, bool>> oFilterExpression, Expression<Func<T, U>> oSortExpression, bool bSortAscending, SQLiteAsyncConnection oConn) where T : new()
        {
            List<Expression<Func<T, bool>>> oFilterExpressionList = new List<Expression<Func<T, bool>>>();
            oFilterExpressionList.Add(oFilterExpression);

            List<Expression<Func<T, U>>> oSortExpressionList = new List<Expression<Func<T, U>>>();
            oSortExpressionList.Add(oSortExpression);

            List<bool> oSortAscendingList = new List<bool>();
            oSortAscendingList.Add(bSortAscending);

            return await this.QueryFirst<T, U>(oFilterExpressionList, oSortExpressionList, oSortAscendingList, oConn);
        }

        public async Task<T> QueryFirst<T, U>(List<Expression<Func<T, bool>>> oFilterExpressionList, List<Expression<Func<T, U>>> oSortExpressionList, List<bool> oSortAscendingList) where T : new()
        {
            return await this.QueryFirst<T, U>(oFilterExpressionList, oSortExpressionList, oSortAscendingList, null);
        }

        /// <summary>
        /// Unwraps QueryCore's one-row list. The result is default(T) both when no row matches and
        /// when the query failed and QueryCore returned null.
        /// </summary>
        public async Task<T> QueryFirst<T, U>(List<Expression<Func<T, bool>>> oFilterExpressionList, List<Expression<Func<T, U>>> oSortExpressionList, List<bool> oSortAscendingList, SQLiteAsyncConnection oConn) where T : new()
        {
            T oResult = default(T);

            Logger.Trace("[BaseDataModel:QueryFirst]");

            List<T> oQueryResult = await this.QueryCore<T, U>(oFilterExpressionList, oSortExpressionList, oSortAscendingList, oConn, false);
            if(null != oQueryResult)
            {
                if (oQueryResult.Count > 0)
                {
                    oResult = oQueryResult[0];
                }
            }

            Logger.Trace("[BaseDataModel:QueryFirst] Complete");

            return oResult;
        }

        /// <summary>
        /// QueryCount
        /// </summary>
        /// <typeparam name="T">Table type - T must inherit from BaseTable</typeparam>
        /// <param name="oFilterExpression">Filter criteria</param>
        public async Task<int> QueryCount<T>(Expression<Func<T, bool>> oFilterExpression) where T : BaseTable, new()
        {
            // A null filter is wrapped as it is and then skipped in QueryCountCore, so the call
            // counts every row.
            List<Expression<Func<T, bool>>> oFilterExpressionList = new List<Expression<Func<T, bool>>>();
            oFilterExpressionList.Add(oFilterExpression);

            return await this.QueryCountCore<T>(oFilterExpressionList);
        }

        /// <summary>
        /// Passes a null list, so every row of T is counted.
        /// </summary>
        public async Task<int> QueryCount<T>() where T : BaseTable, new()
        {
            return await this.QueryCountCore<T>(null);
        }

        public async Task<int> QueryCount<T>(List<Expression<Func<T, bool>>> oFilterExpressionList) where T : BaseTable, new()
        {
            return await this.QueryCountCore<T>(oFilterExpressionList);
        }

        /// <summary>
        /// QueryCountCore
        /// </summary>
        /// <typeparam name="T">Table type - T must inherit from BaseTable</typeparam>
        /// <param name="oFilterExpressionList">Filter criteria</param>
        private async Task<int> QueryCountCore<T>(List<Expression<Func<T, bool>>> oFilterExpressionList, SQLiteAsyncConnection oConn = null) where T : BaseTable, new()
        {
            // Returns 0 both for no matching rows and for any failure (no connection, failed
            // Initialize, exception), so the count alone cannot tell these apart. None of the
            // public overloads pass a connection, so the shared one is used.
            int iResult = 0;

            Logger.Trace("[BaseDataModel:QueryCountCore]");

            try
            {
                if (null == oConn)
                {
                    oConn = this.GetConnection();
                }

                if (await this.Initialize(oConn))
                {
                    Logger.Trace("[BaseDataModel:QueryCountCore] Initialized");

                    AsyncTableQuery<T> oQuery = oConn.Table<T>();

                    if (oFilterExpressionList != null)
                    {
                        foreach (Expression<Func<T, bool>> oFilterExpression in oFilterExpressionList)
                        {
                            if (oFilterExpression != null)
                            {
                                // Successive Where calls combine the filters as AND, as in
                                // QueryCore.
                                oQuery = oQuery.Where(oFilterExpression);
                            }
                        }
                    }

                    iResult = await oQuery.CountAsync();
                }
            } // try
            catch (Exception e)
            {
                Logger.Trace("[BaseDataModel:QueryCountCore] EXCEPTION E=" + e);
            }

            Logger.Trace("[BaseDataModel:QueryCountCore] iResult=" + iResult);

            return iResult;
        }

        /// <summary>
        /// With a null item the list holds one null, which InsertCore skips but still expects, so
        /// the call returns false.
        /// </summary>
        public async Task<bool> Insert<T>(T oInsert) where T : new()
        {
            return await this.InsertCore<T>(new List<T>() { oInsert }, null, null);
        }

        /// <summary>
        /// The delete expression runs first in the same transaction, which gives a replace:
        /// matching rows are removed and then the item is inserted.
        /// </summary>
        public async Task<bool> Insert<T>(T oInsert, Expression<Func<T, bool>> oDeleteExpression) where T : new()
        {
            return await this.InsertCore<T>(new List<T>() { oInsert }, new List<Expression<Func<T, bool>>>() { oDeleteExpression }, null);
        }

        public async Task<bool> Insert<T>(List<T> oInsertList, Expression<Func<T, bool>> oDeleteExpression) where T : new()
        {
            return await this.InsertCore<T>(oInsertList, new List<Expression<Func<T, bool>>>() { oDeleteExpression }, null);
        }

        /// <summary>
        /// Deletes matching rows and inserts the list in one transaction, so an exception from
        /// either step rolls both back and is caught here as false. Success needs the model
        /// initialized and every listed item to report one inserted row. Null items count toward
        /// the expected total but are skipped: a list of three with one null expects 3, inserts 2
        /// and returns false. A null or empty list expects 0 and returns true once initialized,
        /// which allows a delete-only call.
        /// </summary>
        private async Task<bool> InsertCore<T>(List<T> oInsertList, List<Expression<Func<T, bool>>> oDeleteExpressionList, SQLiteAsyncConnection oConn) where T : new()
        {
            bool bSuccess = false;
            int iResult = 0;
            int iDeleteActualCount = 0;
            int iInsertExpectedCount = 0;
            int iInsertActualCount = 0;

            Logger.Trace("[BaseDataModel:InsertCore]");

            try
            {
                if (oConn == null)
                {
                    oConn = this.GetConnection();
                }

                if (await this.Initialize(oConn))
                {
                    Logger.Trace("[BaseDataModel:InsertCore] Initialized");

                    await oConn.RunInTransactionAsync((oTran) =>
                    {
                        Logger.Trace("[BaseDataModel:InsertCore] Transaction Start");

                        DateTime dtStart = DateTime.Now;

                        // Deletes run before the inserts, so rows inserted in this call are never
                        // removed by the delete expressions.
                        iDeleteActualCount = this.DeleteWithinTransaction(oTran, oDeleteExpressionList);
                        Logger.Trace("[BaseDataModel:InsertCore] Deletes complete. iDeleteActualCount=" + iDeleteActualCount);

                        if ((oInsertList != null) && (oInsertList.Count > 0))
                        {
                            iInsertExpectedCount = oInsertList.Count;

                            Logger.Trace("[BaseDataModel:InsertCore] Prepare to insert. iInsertExpectedCount=" + iInsertExpectedCount);

                            foreach (T oInsert in oInsertList)
                            {
                                if (oInsert != null)
                                {
                                    Logger.Trace("[BaseDataModel:InsertCore] Insert record");

                                    iResult = oTran.Insert(oInsert);
                                    if (iResult == 1)
                                    {
                                        iInsertActualCount++;
                                    }
                                }
                            } // foreach records to insert
                        } // if insert expression exists

                        DateTime dtEnd = DateTime.Now;
                        Logger.Trace("[BaseDataModel:InsertCore] Transaction Complete. Elapsed=" + new TimeSpan(dtEnd.Ticks - dtStart.Ticks).TotalMilliseconds + "ms");
                    });
                }

                // Reads the flag rather than the Initialize result; they agree here because
                // Initialize returns the flag.
                bSuccess = this.DataModelInitialized && (iInsertActualCount == iInsertExpectedCount);
            } // try
            catch (Exception e)
            {
                Logger.Trace("[BaseDataModel:InsertCore] EXCEPTION E=" + e);
            }

            Logger.Trace("[BaseDataModel:InsertCore] iDeleteActualCount=" + iDeleteActualCount);
            Logger.Trace("[BaseDataModel:InsertCore] iInsertActualAcount=" + iInsertActualCount);
            Logger.Trace("[BaseDataModel:InsertCore] iInsertExpectedCount=" + iInsertExpectedCount);
            Logger.Trace("[BaseDataModel:InsertCore] bSuccess=" + bSuccess);

            return bSuccess;
        }

        public async Task<bool> Update<T>(Expression<Func<T, bool>> oMatchExpression, Action<T> oUpdateAction) where T : new()
        {
            return await this.UpdateCore(oMatchExpression, oUpdateAction, null);
        }

        /// <summary>
        /// Updates at most one row: the first row Get returns for the match expression goes to the
        /// action and is then written back with Update. Success needs both arguments non-null and
        /// exactly one row updated. A null argument leaves the expected count at 0 and yields
        /// false, as does a missing match.
        /// </summary>
        private async Task<bool> UpdateCore<T>(Expression<Func<T, bool>> oMatchExpression, Action<T> oUpdateAction, SQLiteAsyncConnection oConn) where T : new()
        {
            bool bSuccess = false;
            int iResult = 0;
            int iUpdateExpectedCount = 0;
            int iUpdateActualCount = 0;

            Logger.Trace("[BaseDataModel:UpdateCore]");

            try
            {
                if (oConn == null)
                {
                    oConn = this.GetConnection();
                }

                if (await this.Initialize(oConn))
                {
                    Logger.Trace("[BaseDataModel:UpdateCore] Initialized");

                    if ((oMatchExpression != null) && (oUpdateAction != null))
                    {
                        // Fixed at 1 because only the single fetched record is ever updated.
                        iUpdateExpectedCount = 1;

                        await oConn.RunInTransactionAsync((oTran) =>
                        {
                            Logger.Trace("[BaseDataModel:UpdateCore] Transaction Start");

                            DateTime dtStart = DateTime.Now;

                            T oUpdate = default(T);
                            try 
                            {
                                oUpdate = oTran.Get<T>(oMatchExpression);
                            }
                            catch (InvalidOperationException)
                            {
                                // Sequence contains no matching element (because it doesn't)
                                // NOTE - other options include getting everything or using FirstOrDefault (or even try the
                                // Where(...).FirstOrDefault), but those are not allowed in the transaction - arrg!

                                oUpdate = default(T);
                            }

                            if (oUpdate != null)
                            {
                                // The action changes the fetched object in place before it is
                                // saved.
                                oUpdateAction(oUpdate);

                                iResult = oTran.Update(oUpdate);
                                if (iResult == 1)
                                {
                                    iUpdateActualCount++;
                                }
                            }
                            else
                            {
                                Logger.Trace("[BaseDataModel:UpdateCore] WARNING - No match found");
                            }

                            DateTime dtEnd = DateTime.Now;
                            Logger.Trace("[BaseDataModel:UpdateCore] Transaction Complete. Elapsed=" + new TimeSpan(dtEnd.Ticks - dtStart.Ticks).TotalMilliseconds + "ms");
                        });
                    }
                }

                // Example: one matching row updated gives 1 == 1 and true. No match leaves the
                // actual count at 0 and gives false.
                bSuccess = (iUpdateExpectedCount > 0) && (iUpdateActualCount == iUpdateExpectedCount);
            } // try
            catch (Exception e)
            {
                Logger.Trace("[BaseDataModel:UpdateCore] EXCEPTION E=" + e);
            }

            Logger.Trace("[BaseDataModel:UpdateCore] iUpdateActualCount=" + iUpdateActualCount);
            Logger.Trace("[BaseDataModel:UpdateCore] iUpdateExpectedCount=" + iUpdateExpectedCount);
            Logger.Trace("[BaseDataModel:UpdateCore] bSuccess=" + bSuccess);

            return bSuccess;
        }

        /// <summary>
        /// Wraps one expression in a list; rows matching any expression in the list are deleted.
        /// </summary>
        public async Task<bool> Delete<T>(Expression<Func<T, bool>> oDeleteExpression) where T : new()
        {
            return await this.Delete(new List<Expression<Func<T, bool>>>() { oDeleteExpression });
        }

        public async Task<bool> Delete<T>(List<Expression<Func<T, bool>>> oDeleteExpressionList) where T : new()
        {
            return await this.DeleteCore(oDeleteExpressionList, null);
        }

        /// <summary>
        /// Runs the deletes in one transaction and reports success only when at least one row was
        /// removed. Deleting when nothing matches therefore returns false, as does any failure.
        /// </summary>
        private async Task<bool> DeleteCore<T>(List<Expression<Func<T, bool>>> oDeleteExpressionList, SQLiteAsyncConnection oConn) where T : new()
        {
            bool bSuccess = false;
            int iDeleteActualCount = 0;

            Logger.Trace("[BaseDataModel:DeleteCore]");

            try
            {
                if (oConn == null)
                {
                    oConn = this.GetConnection();
                }

                if (await this.Initialize(oConn))
                {
                    Logger.Trace("[BaseDataModel:DeleteCore] Initialized");

                    await oConn.RunInTransactionAsync((oTran) =>
                    {
                        Logger.Trace("[BaseDataModel:DeleteCore] Transaction Start");

                        DateTime dtStart = DateTime.Now;

                        // An exception here is rethrown by DeleteWithinTransaction, rolls the
                        // transaction back and is caught below. The count stays at 0 and the
                        // result is false.
                        iDeleteActualCount = this.DeleteWithinTransaction(oTran, oDeleteExpressionList);
                        Logger.Trace("[BaseDataModel:DeleteCore] Deletes complete. iDeleteActualCount=" + iDeleteActualCount);

                        DateTime dtEnd = DateTime.Now;
                        Logger.Trace("[BaseDataModel:DeleteCore] Transaction Complete. Elapsed=" + new TimeSpan(dtEnd.Ticks - dtStart.Ticks).TotalMilliseconds + "ms");
                    });
                }

                bSuccess = (iDeleteActualCount > 0);
            } // try
            catch (Exception e)
            {
                Logger.Trace("[BaseDataModel:DeleteCore] EXCEPTION E=" + e);
            }

            Logger.Trace("[BaseDataModel:DeleteCore] iDeleteActualCount=" + iDeleteActualCount);
            Logger.Trace("[BaseDataModel:DeleteCore] bSuccess=" + bSuccess);

            return bSuccess;
        }

        /// <summary>
        /// Must run inside RunInTransactionAsync, since it takes the transaction's SQLiteConnection
        /// and rethrows so the surrounding transaction is undone. Each non-null expression is
        /// queried separately and every row it returns is deleted. The returned count sums, across
        /// all expressions, the rows that reported one deletion. A null or empty list deletes
        /// nothing and returns 0.
        /// </summary>
        private int DeleteWithinTransaction<T>(SQLiteConnection oTran, List<Expression<Func<T, bool>>> oDeleteExpressionList) where T : new()
        {
            int iDeleteExpectedCount = 0;
            int iDeleteActualCount = 0;

            Logger.Trace("[BaseDataModel:DeleteWithinTransaction]");

            try
            {
                // delete records that match any of expressions
                if ((oDeleteExpressionList != null) && (oDeleteExpressionList.Count > 0))
                {
                    foreach (Expression<Func<T, bool>> oDeleteExpression in oDeleteExpressionList)
                    {
                        if (oDeleteExpression != null)
                        {
                            TableQuery<T> oToDelete = oTran.Table<T>().Where(oDeleteExpression);
                            if (oToDelete != null)
                            {
                                foreach (T oDelete in oToDelete)
                                {
                                    // Used only for the log; the return value is the actual count.
                                    iDeleteExpectedCount++;

                                    if (oDelete != null)
                                    {
                                        Logger.Trace("[BaseDataModel:DeleteWithinTransaction] Delete record");

                                        int iResult = oTran.Delete(oDelete);
                                        if (iResult == 1)
                                        {
                                            iDeleteActualCount++;
                                        }
                                    }
                                } // foreach delete expression results
                            } // if query exists
                        }
                    } // foreach delete expression
                } // if delete expression exists
            } // try
            catch (Exception e)
            {
                Logger.Trace("[BaseDataModel:DeleteWithinTransaction] EXCEPTION E=" + e);
                throw; // roll the transaction back
            }

            Logger.Trace("[BaseDataModel:DeleteWithinTransaction] iDeleteExpectedCount=" + iDeleteExpectedCount);
            Logger.Trace("[BaseDataModel:DeleteWithinTransaction] iDeleteActualCount=" + iDeleteActualCount);

            return iDeleteActualCount;
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }

    } // BaseDataModel
}
