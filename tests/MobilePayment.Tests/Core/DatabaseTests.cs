/*
 * Tests BaseDataModel operations on a Sale table in the database registered by CoreFixture.
 * SaleDataModel creates and drops the table; NoTableSaleDataModel throws while creating it, which
 * exercises the failure results. The tests cover bulk insert, replace-insert, update, delete,
 * counts, filtered and multi-key sorted queries, Destroy, and the typed key/value configuration
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Database.Configuration;
using SQLite;
using Xunit;

namespace MobilePayment.Tests.Core
{
    public class Sale : BaseTable
    {
        /// <summary>
        /// SaleId starts at 0 on new objects and is assigned by the database on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int SaleId { get; set; }
        [Indexed]
        public string Store { get; set; }
        public int Gallons { get; set; }
    }

    public class SaleDataModel : BaseDataModel
    {
        /// <summary>
        /// The base model calls this to create the tables it needs, and DropTables below to remove
        /// them.
        /// </summary>
        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            return await oConn.CreateTablesAsync(CreateFlags.None, typeof(Sale));
        }

        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            return await oConn.DropTableAsync<Sale>();
        }
    }

    // A model whose table cannot be made
    public class NoTableSaleDataModel : SaleDataModel
    {
        /// <summary>
        /// Because table creation throws, the write methods return false instead of throwing, as
        /// the last two assertions of the first test show.
        /// </summary>
        protected override Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn) => throw new InvalidOperationException("no table");
    }

    [Collection("Core")]
    public class DatabaseTests
    {
        /// <summary>
        /// Turns (store, gallons) pairs into new Sale rows with no id set.
        /// </summary>
        private static List<Sale> Sales(params (string, int)[] aSales)
        {
            return aSales.Select(s => new Sale { Store = s.Item1, Gallons = s.Item2 }).ToList();
        }

        [Fact]
        public async Task DataModelInsertsUpdatesDeletesAndCountsInTheDatabaseFile()
        {
            var oModel = new SaleDataModel();
            // BulkInsert returns the number of rows inserted, here 3.
            Assert.Equal(3, await oModel.BulkInsert(Sales(("A", 5), ("A", 7), ("B", 9))));

            Assert.True(await oModel.Insert(new Sale { Store = "C", Gallons = 1 }));
            // The predicate selects rows to replace: the A rows 5 and 7 give way to 11 and 12, as
            // the final listing shows.
            Assert.True(await oModel.Insert(Sales(("A", 11), ("A", 12)), s => s.Store == "A"));
            // The action runs on each matching row, so B changes from 9 to 10.
            Assert.True(await oModel.Update<Sale>(s => s.Store == "B", s => s.Gallons = 10));
            Assert.True(await oModel.Delete<Sale>(s => s.Store == "C"));

            // A null filter returns every row; the assertion sorts the strings itself, so only the
            // contents are checked.
            var oAll = await oModel.Query<Sale, string>(null, s => s.Store);
            Assert.Equal(new[] { "A:11", "A:12", "B:10" }, oAll.Select(s => s.Store + ":" + s.Gallons).OrderBy(s => s));
            Assert.Equal(3, await oModel.QueryCount<Sale>());
            Assert.Equal(2, await oModel.QueryCount<Sale>(s => s.Store == "A"));
            Assert.True(System.IO.File.Exists(TinyIoC.TinyIoCContainer.Current.Resolve<DatabaseManager>().FileName));

            // Without its table a model writes nothing, and says so
            Assert.False(await new NoTableSaleDataModel().Insert(new Sale { Store = "D", Gallons = 1 }));
            Assert.False(await new NoTableSaleDataModel().Update<Sale>(s => s.Store == "B", s => s.Gallons = 0));
        }

        [Fact]
        public async Task QueriesApplyEveryFilterAndSortInOrder()
        {
            var oModel = new SaleDataModel();
            await oModel.BulkInsert(Sales(("B", 3), ("A", 3), ("A", 9), ("B", 1), ("C", 5)));

            var oDescending = await oModel.Query<Sale, int>(s => s.Gallons > 1, s => s.Gallons, false);
            // The filter drops B1, and false sorts descending: 9, 5, 3, 3.
            Assert.Equal(new[] { 9, 5, 3, 3 }, oDescending.Select(s => s.Gallons));

            var oFilters = new List<Expression<Func<Sale, bool>>> { s => s.Gallons >= 3, s => s.Store != "C" };
            var oSorts = new List<Expression<Func<Sale, object>>> { s => s.Store, s => s.Gallons };
            // A row must pass every filter, which leaves B3, A3 and A9. The flags sort Store
            // descending, then Gallons ascending.
            var oTwoFilters = await oModel.Query<Sale, object>(oFilters, oSorts, new List<bool> { false, true }, null);
            Assert.Equal(new[] { "B3", "A3", "A9" }, oTwoFilters.Select(s => s.Store + s.Gallons));

            // The flags sort Store ascending and Gallons descending, so the first of A9, A3, B3,
            // B1, C5 is A9.
            var oFirst = await oModel.QueryFirst<Sale, object>(null, oSorts, new List<bool> { true, false });
            Assert.Equal("A9", oFirst.Store + oFirst.Gallons);

            Assert.Null(await oModel.QueryFirst<Sale>(s => s.Store == "Z"));
            // An update or delete that matches no row returns false.
            Assert.False(await oModel.Update<Sale>(s => s.Store == "Z", s => s.Gallons = 0));
            Assert.False(await oModel.Delete<Sale>(s => s.Store == "Z"));
        }

        [Fact]
        public async Task DestroyReportsWhetherItDroppedTheTable()
        {
            var oModel = new SaleDataModel();
            await oModel.BulkInsert(Sales(("A", 1), ("A", 2)));
            await oModel.Delete<Sale>(s => s.Store == "A");

            // The rows are gone but the table remains, so the first Destroy drops it and returns
            // true; the second finds nothing to drop.
            Assert.True(await oModel.Destroy());
            Assert.False(await oModel.Destroy());
        }

        [Fact]
        public async Task ConfigurationTableSetsUpdatesAndGetsTypedValues()
        {
            var oConfig = new BaseConfigurationDataModel();
            Assert.True(await oConfig.Set("LastStore", "1234"));
            // Setting an existing key updates its value, and the later Get sees the second value.
            Assert.True(await oConfig.Set("LastStore", "5678"));
            Assert.True(await oConfig.Set("Limits", new List<int> { 20, 40 }, new List<int>()));

            Assert.Equal("5678", await oConfig.Get<string>("LastStore"));
            Assert.Equal(new List<int> { 20, 40 }, await oConfig.Get<List<int>>("Limits"));
            // A key that was never set gives the type's default, here 0.
            Assert.Equal(0, await oConfig.Get<int>("Missing"));
        }
    }
}
