/*
 * Loads and appends change-log rows for a plant in SQL Server. Loading clears the ChangeLog table
 * of the dataset and refills it through the stored procedure SpGetChangeLog for a day range.
 * Writing builds an adapter whose insert command runs SpChangeLogInsert, binds it to the caller's
 * open connection and transaction, sends only newly added rows, reports progress through the
 * provider, and then accepts all changes in the table.
 */
using System;
using Jaldeto.Common;
using System.Data.SqlClient;

using System.Data;

namespace Jaldeto.DataAccess.SqlServer
{
    internal sealed class ChangeLogAccess
    {
        internal static void LoadChangeLog(String connectionString, PlantData data, Guid plantGuid, DateTime firstDay, DateTime lastDay)
        {

            string[] tables = { "ChangeLog" };
            string sp = "SpGetChangeLog";

            // Moves the end one day forward so entries logged during lastDay fall inside the
            // range; for lastDay on day D the procedure receives D+1. The guard keeps AddDays from
            // going past DateTime.MaxValue, which would throw.
            if (lastDay < DateTime.MaxValue.AddDays(-1))
            {
                lastDay = lastDay.AddDays(1);
            }
            firstDay = Obrotro.Framework.FWUtil.SqlAdjustDate(firstDay);
            lastDay = Obrotro.Framework.FWUtil.SqlAdjustDate(lastDay);

            data.ChangeLog.Clear();
            // Both bounds are cut to their date part, so any time of day passed in is dropped.
            SqlHelper.FillDataset(connectionString, sp, data, tables, plantGuid, firstDay.Date, lastDay.Date);
        }

        //-----------------------------------------------------------

        /// <summary>
        /// Applies the changed from the source file to the table 'ChangeLog'
        /// </summary>
        internal static void UpdateChangeLog(SqlDataAccess provider, Guid plantGuid, PlantData.ChangeLogDataTable table, SqlConnection cnn, SqlTransaction trans)
        {

            SqlDataAdapter da = GetChangeLogAdapter(cnn);

            ApplyAdapterSettings(da, trans, plantGuid);

            provider.FireProgress("Änderungsprotokoll wird aktualisiert...", 0.5f);
            // Only rows in the Added state go to the database; AcceptChanges afterwards also marks
            // modified and deleted rows as unchanged, so their pending changes are not kept.
            da.Update(table.Select(String.Empty, String.Empty, DataViewRowState.Added));

            provider.FireProgress("Änderungen am Änderungsprotokoll werden bestätigt...", 0.9f);
            table.AcceptChanges();
        }


        //-----------------------------------------------------------

        private static void ApplyAdapterSettings(SqlDataAdapter da, SqlTransaction trans, Guid plantGuid)
        {
            // The insert command has to join the caller's transaction, because SqlClient refuses
            // to run a command on a connection with a pending local transaction unless the command
            // carries it.
            da.InsertCommand.Transaction = trans;

            SqlHelper.SetParameterValue(da.InsertCommand.Parameters["@PlantGuid"], plantGuid);
        }

        private static SqlDataAdapter GetChangeLogAdapter(SqlConnection cnn)
        {
            SqlDataAdapter res = new SqlDataAdapter();
            // Maps the adapter's default source table name "Table" to the dataset table ChangeLog.
            res.TableMappings.Add("Table", "ChangeLog");

            // Insert
            String[] sqlColumns = new String[] 
		    {
				"PlantGuid",
				"ChangeLogId",
				"LogDate",
				"AppID",
                "AppUser",
                "OsUser",
                "ChangeType",
                "Entity",
                "LogText"
		    };


            res.InsertCommand = SqlHelper.CreateCommand(cnn, "SpChangeLogInsert", sqlColumns);


            return res;
        }

    }
}
