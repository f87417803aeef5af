/*
 * Stores typed settings as JSON text in the ConfigurationItem table, one row per key. Set
 * serializes a value and a default with Json.NET, then updates the first row with that key or
 * inserts a new one. Get reads that row back and deserializes its Value into the requested type.
 * CreateTables and DropTables tie the table's creation and removal into the base data model.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Database.Configuration
{
    public class BaseConfigurationDataModel : BaseDataModel
    {
        public BaseConfigurationDataModel()
        {
            Logger.Trace("[BaseConfigurationDataModel:BaseConfigurationDataModel]");
        }


        #region "DataModel Overrides"

        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[BaseConfigurationDataModel:CreateTables]");
            // CreateFlags.None builds the table from the ConfigurationItem attributes alone: an
            // auto-increment id and a non-unique index on Key.
            return await oConn.CreateTablesAsync(CreateFlags.None, typeof(ConfigurationItem));
        }

        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[BaseConfigurationDataModel:DropTables]");
            return await oConn.DropTableAsync<ConfigurationItem>();
        }

        #endregion


        /// <summary>
        /// Stores default(T) as the default, which Json.NET writes as "null" for reference types
        /// and "0" for numbers.
        /// </summary>
        public virtual async Task<bool> Set<T>(string sKey, T oValue)
        {
            return await this.Set<T>(sKey, oValue, default(T));
        }

        public virtual async Task<bool> Set<T>(string sKey, T oValue, T oDefault)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace("[BaseConfigurationDataModel:Set]");
            SQLiteAsyncConnection oConn = GetConnection();
            // When initialization fails nothing is written and the result is false.
            if (await this.Initialize(oConn))
            {
                Logger.Trace("[BaseConfigurationDataModel:Set] Initialized");

                // Set updates an existing row for the key instead of inserting, so it does not add
                // a second row for that key.
                Expression<Func<ConfigurationItem, bool>> oFind = (s => s.Key.Equals(sKey));
                ConfigurationItem oItem = await this.QueryFirst<ConfigurationItem>(oFind, oConn);
                if (oItem != null)
                {
                    Logger.Trace("[BaseConfigurationDataModel:Set] UPDATE");
                    oItem.Value = JsonConvert.SerializeObject(oValue);
                    oItem.Default = JsonConvert.SerializeObject(oDefault);
                    iResult = await oConn.UpdateAsync(oItem);
                }
                else
                {
                    Logger.Trace("[BaseConfigurationDataModel:Set] INSERT");
                    ConfigurationItem oNewItem = new ConfigurationItem()
                    {
                        Key = sKey,
                        Value = JsonConvert.SerializeObject(oValue),
                        Default = JsonConvert.SerializeObject(oDefault)
                    };
                    iResult = await oConn.InsertAsync(oNewItem);
                }
                // Update and insert both report affected rows, so anything other than exactly one
                // counts as failure.
                bSuccess = iResult == 1;
            }

            Logger.Trace("[BaseConfigurationDataModel:Set] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Returns default(T) when no row has the key; the Default column is not read here.
        /// Example: after Set("count", 5) stores "5", Get&lt;int&gt;("count") parses it back to 5.
        /// </summary>
        public virtual async Task<T> Get<T>(string sKey)
        {
            T oResult = default(T);
            bool bSuccess = false;
            Logger.Trace("[BaseConfigurationDataModel:Get]");

            Expression<Func<ConfigurationItem, bool>> oFind = (s => s.Key.Equals(sKey));
            ConfigurationItem oItem = await this.QueryFirst<ConfigurationItem>(oFind);
            if (oItem != null)
            {
                Logger.Trace("[BaseConfigurationDataModel:Get] FOUND");
                oResult = JsonConvert.DeserializeObject<T>(oItem.Value);
                bSuccess = true;
            }

            Logger.Trace("[BaseConfigurationDataModel:Get] oResult=" + oResult.ForceString());
            Logger.Trace("[BaseConfigurationDataModel:Get] bSuccess=" + bSuccess);
            return oResult;
        }
    }
}
