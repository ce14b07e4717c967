using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Jaldeto.Common;
using Jaldeto.DataAccess.Properties;
using Obrotro.Framework;

namespace Jaldeto.DataAccess.SqlServer
{
    /// <summary>
    /// SQL Server provider. Reads use a connection of their own (the helpers leave their readers
    /// open); writes run in one transaction that is committed at the end.
    /// </summary>
    internal class SqlDataAccess : DataAccessBase
    {
        // Child tables first, so no foreign key blocks a delete.
        private static readonly string[] PlantTables = { "RecValue", "ChangeLog", "Protocol", "ImportRef", "Chart", "Report",
            "ExportDefinition", "ImportDefinition", "Param", "ParamGroup", "Property", "Component", "Plant" };

        /// <summary>
        /// Each name is both a column of the RecValue row and the parameter "@" + name in
        /// ImportRecValues, so it must match both.
        /// </summary>
        private static readonly string[] RecValueColumns = { "ParamKey", "ComponentId", "RecDate", "ImportBatchId", "OrgValue", "NumValue", "NumUncert", "Period" };

        public SqlDataAccess(String connectionString)
            : base()
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Disposing the transaction without a commit rolls it back.
        /// </summary>
        private void Write(Action<SqlConnection, SqlTransaction> write)
        {
            // BeginTransaction needs an open connection, so the connection from GetConnection must
            // already be open. The transaction is disposed before the connection.
            using (SqlConnection cnn = SqlHelper.GetConnection(ConnectionString))
            using (SqlTransaction trans = cnn.BeginTransaction())
            {
                try
                {
                    write(cnn, trans);
                    // Commit is inside the try, so a failed commit is wrapped as well. The write
                    // action must not commit or roll back itself.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Every write failure, including sys vars, deletes and scripts, is reported
                    // with the save message, and the first error is kept as the inner exception.
                    throw new ApplicationException(Resources.ExSavePlantDocument, ex);
                }
            }
        }

        private void Execute(string sql, Guid plantGuid, DateTime firstDay, DateTime lastDay)
        {
            Write((cnn, trans) =>
            {
                SqlCommand cmd = new SqlCommand(sql, cnn, trans);
                cmd.Parameters.AddWithValue("@PlantGuid", plantGuid);
                // Both dates are always bound, even where the statement uses neither; unused
                // parameters do not stop the statement.
                cmd.Parameters.AddWithValue("@FirstDay", FWUtil.SqlAdjustDate(firstDay));
                cmd.Parameters.AddWithValue("@LastDay", FWUtil.SqlAdjustDate(lastDay));
                cmd.ExecuteNonQuery();
            });
        }

        public override DbVersionInfo QueryDbVesion()
        {
            using (SqlConnection cnn = SqlHelper.GetConnection(ConnectionString))
            {
                return DbUtil.QueryDbVessionInfo(cnn, null);
            }
        }

        public override string GetSysVar(string name)
        {
            using (SqlConnection cnn = SqlHelper.GetConnection(ConnectionString))
            {
                return DbUtil.GetSysVar(name, cnn, null);
            }
        }

        public override void SetSysVar(string name, string sValue)
        {
            Write((cnn, trans) => DbUtil.SetSysVar(name, sValue, cnn, trans));
        }

        public override void LoadDocument(PlantData data, Guid plantGuid)
        {
            PlantSchemaAccess.LoadDocument(ConnectionString, data, plantGuid);
        }

        public override void SaveDocument(PlantData data)
        {
            Write((cnn, trans) => PlantSchemaAccess.UpdateDocument(this, data, cnn, trans, OverwriteChanges));
        }

        public override void LoadRecordedValues(PlantData data, DateTime firstDay, DateTime lastDay, ValueBase vBase)
        {
            // Replaces the rows of an earlier load, as the file provider does.
            data.RecValue.Clear();
            // Plant must hold at least one row, or Plant[0] throws; the same holds for every
            // overload that takes PlantData.
            RecordedValuesAccess.LoadRecordedValues(ConnectionString, data, data.Plant[0].PlantGuid, firstDay, lastDay, vBase);
        }

        public override PlantData.RecValueDataTable LoadRecordedValues(Guid plantGuid, DateTime firstDay, DateTime lastDay, ValueBase vBase)
        {
            PlantData ds = new PlantData();
            RecordedValuesAccess.LoadRecordedValues(ConnectionString, ds, plantGuid, firstDay, lastDay, vBase);
            return ds.RecValue;
        }

        public override PlantData.RecValueDataTable LoadRecordedValuesByParamKey(Guid plantGuid, DateTime firstDay, DateTime lastDay, ValueBase vBase, int componentId, string paramKey)
        {
            PlantData ds = new PlantData();
            RecordedValuesAccess.LoadRecordedValuesByParamKey(ConnectionString, ds, plantGuid, firstDay, lastDay, vBase, componentId, paramKey);
            return ds.RecValue;
        }

        public override void SaveRecordedValues(PlantData data)
        {
            SaveRecordedValues(data.Plant[0].PlantGuid, data.RecValue);
        }

        public override void SaveRecordedValues(Guid plantGuid, PlantData.RecValueDataTable table)
        {
            Write((cnn, trans) => RecordedValuesAccess.UpdateRecordedValues(this, plantGuid, table, cnn, trans, OverwriteChanges));
        }

        public override void DeleteRecValues(Guid plantGuid)
        {
            // DateTime.MinValue and MaxValue are passed only to fill the date parameters; this
            // statement has no date bound.
            Execute("DELETE FROM RecValue WHERE PlantGuid = @PlantGuid", plantGuid, DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Both bounds are inclusive, as in the file provider.
        /// </summary>
        public override void DeleteRecValues(Guid plantGuid, DateTime firstDay, DateTime lastDay)
        {
            Execute("DELETE FROM RecValue WHERE PlantGuid = @PlantGuid AND RecDate >= @FirstDay AND RecDate <= @LastDay", plantGuid, firstDay, lastDay);
        }

        public override byte[] GetLastRecValueStamp(Guid plantGuid)
        {
            using (SqlConnection cnn = SqlHelper.GetConnection(ConnectionString))
            {
                return DbUtil.GetLastStamp(plantGuid, "RecValue", cnn, null);
            }
        }

        public override void LoadChangeLog(PlantData data, DateTime firstDay, DateTime lastDay)
        {
            ChangeLogAccess.LoadChangeLog(ConnectionString, data, data.Plant[0].PlantGuid, firstDay, lastDay);
        }

        public override void SaveChangeLog(PlantData data)
        {
            SaveChangeLog(data.Plant[0].PlantGuid, data.ChangeLog);
        }

        public override void SaveChangeLog(Guid plantGuid, PlantData.ChangeLogDataTable table)
        {
            Write((cnn, trans) => ChangeLogAccess.UpdateChangeLog(this, plantGuid, table, cnn, trans));
        }

        public override void DeleteChangeLog(Guid plantGuid)
        {
            Execute("DELETE FROM ChangeLog WHERE PlantGuid = @PlantGuid", plantGuid, DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Deletes the entries logged on or after firstDay.
        /// </summary>
        public override void DeleteChangeLog(Guid plantGuid, DateTime firstDay)
        {
            // The upper bound is unbounded here, so every entry from firstDay onward is removed.
            Execute("DELETE FROM ChangeLog WHERE PlantGuid = @PlantGuid AND LogDate >= @FirstDay", plantGuid, firstDay, DateTime.MaxValue);
        }

        /// <summary>
        /// Inserts new keys and updates existing ones (imports repeat keys).
        /// </summary>
        public override void ImportRecValues(PlantData.RecValueDataTable dtRecValues, Guid plantGuid)
        {
            Write((cnn, trans) =>
            {
                // UPDATE and INSERT run as one batch, and @@ROWCOUNT is the count of the UPDATE,
                // so a row is inserted only when no row has that PlantGuid, ParamKey, ComponentId
                // and RecDate.
                SqlCommand cmd = new SqlCommand("UPDATE RecValue SET ImportBatchId = @ImportBatchId, OrgValue = @OrgValue, NumValue = @NumValue, " +
                    "NumUncert = @NumUncert, Period = @Period WHERE PlantGuid = @PlantGuid AND ParamKey = @ParamKey AND ComponentId = @ComponentId AND RecDate = @RecDate\r\n" +
                    "IF @@ROWCOUNT = 0 INSERT INTO RecValue (PlantGuid, ParamKey, ComponentId, RecDate, ImportBatchId, OrgValue, NumValue, NumUncert, Period) " +
                    "VALUES (@PlantGuid, @ParamKey, @ComponentId, @RecDate, @ImportBatchId, @OrgValue, @NumValue, @NumUncert, @Period)", cnn, trans);
                // Select() with no filter skips deleted rows. If two rows share a key, the second
                // one updates the row the first one inserted, so the last one wins.
                foreach (PlantData.RecValueRow row in dtRecValues.Select())
                {
                    // Parameters are rebuilt for each row, so each AddWithValue takes its type
                    // from that row's value.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@PlantGuid", plantGuid);
                    foreach (string column in RecValueColumns)
                    {
                        cmd.Parameters.AddWithValue("@" + column, row[column]);
                    }
                    cmd.ExecuteNonQuery();
                }
            });
        }

        public override void LoadProtocols(PlantData data)
        {
            ProtocolAccess.LoadProtocols(ConnectionString, data, data.Plant[0].PlantGuid);
        }

        public override void SaveProtocols(PlantData data)
        {
            // This does not go through Write, so its failures are not wrapped in the save message.
            ProtocolAccess.UpdateProtocols(ConnectionString, data, data.Plant[0].PlantGuid);
        }

        public override PlantListDictionary GetPlantList()
        {
            PlantListDictionary list = new PlantListDictionary();
            using (SqlConnection cnn = SqlHelper.GetConnection(ConnectionString))
            {
                PlantListLoader.Load(list, cnn, null);
            }
            return list;
        }

        public override void DeletePlant(Guid plantGuid)
        {
            // Builds one batch of 13 DELETE statements, one per line in PlantTables order, e.g.
            // "DELETE FROM RecValue WHERE PlantGuid = @PlantGuid". Every listed table needs a
            // PlantGuid column.
            Execute(String.Join("\r\n", Array.ConvertAll(PlantTables, t => "DELETE FROM " + t + " WHERE PlantGuid = @PlantGuid")),
                plantGuid, DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Runs the batches between "GO" lines in one transaction.
        /// </summary>
        public override void RunDatabaseScript(String script)
        {
            Write((cnn, trans) =>
            {
                // Multiline lets ^ and $ match at each line, and \s* takes the \r of CRLF line
                // ends. Only a line holding just GO, in any case, splits the script; "GO 5" does
                // not.
                foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    // Empty pieces, such as the one after a trailing GO, are skipped. If a batch
                    // fails, none of the batches before it is committed.
                    if (batch.Trim().Length > 0)
                    {
                        new SqlCommand(batch, cnn, trans).ExecuteNonQuery();
                    }
                }
            });
        }
    }
}
