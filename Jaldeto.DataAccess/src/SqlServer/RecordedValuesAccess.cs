/*
 * Loads measured values into a table named RecValue through a stored procedure chosen by
 * ValueBase: raw values, or day, month or year averages, optionally narrowed to one component and
 * parameter key. For saving, UpdateRecordedValues builds a RecValue adapter, binds its three
 * commands to the caller's transaction and plant key in ApplyAdapterSettings, runs Update, and
 * only then accepts the row changes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Jaldeto.Common;

namespace Jaldeto.DataAccess.SqlServer {
	/// <summary>
	/// Reads measured values raw or as averages, and writes them within the caller's transaction.
	/// </summary>
	internal sealed class RecordedValuesAccess {
		/// <summary>
		/// The plant key and the date range are passed to the procedure after the table names, in
		/// that order.
		/// </summary>
		internal static void LoadRecordedValues(string connectionString, DataSet data, 
			Guid plantGuid, DateTime firstDay, DateTime lastDay, ValueBase vBase) {

			string[] tableNames = new string[] { 
				"RecValue"
			};

			// An unknown ValueBase throws before any database call is made.
			string procName = GetRecordedValuesProcName(vBase);

			SqlHelper.FillDataset(
				connectionString, 
				procName,
				data, 
				tableNames, 
				plantGuid, 
				firstDay, 
				lastDay
			);

		}

		/// <summary>
		/// Works like LoadRecordedValues, but the procedure also receives componentId and paramKey.
		/// </summary>
		internal static void LoadRecordedValuesByParamKey(string connectionString,
			DataSet data, Guid plantGuid, DateTime firstDay, DateTime lastDay, 
			ValueBase vBase, int componentId, string paramKey) {

			string[] tableNames = new string[] { 
				"RecValue"
			};

			string procName = GetRecordedValuesByParamKeyProcName(vBase);

			SqlHelper.FillDataset(
				connectionString,
				procName,
				data,
				tableNames,
				plantGuid,
				firstDay,
				lastDay,
				componentId,
				paramKey
			);
		}

		/// <summary>
		/// Maps each of the four known levels to a procedure name; for example, Tmonth gives
		/// SpGetRecordedValuesAvgMonth. Any other value throws an ArgumentException that names
		/// vBase.
		/// </summary>
		private static string GetRecordedValuesProcName(ValueBase vBase) {
			switch (vBase) {
				case ValueBase.Pbase: 
					return "SpGetRecordedValues";
				case ValueBase.Tday: 
					return "SpGetRecordedValuesAvgDay";
				case ValueBase.Tmonth: 
					return "SpGetRecordedValuesAvgMonth";
				case ValueBase.Tyear: 
					return "SpGetRecordedValuesAvgYear";
				default: 
					throw new ArgumentException("Unbekannte Verdichtungsstufe", "vBase");
			}
		}

		/// <summary>
		/// Uses the same mapping as GetRecordedValuesProcName, with ByParamKey added to each name.
		/// </summary>
		private static string GetRecordedValuesByParamKeyProcName(ValueBase vBase) {
			switch (vBase) {
				case ValueBase.Pbase:
					return "SpGetRecordedValuesByParamKey";
				case ValueBase.Tday:
					return "SpGetRecordedValuesByParamKeyAvgDay";
				case ValueBase.Tmonth:
					return "SpGetRecordedValuesByParamKeyAvgMonth";
				case ValueBase.Tyear:
					return "SpGetRecordedValuesByParamKeyAvgYear";
				default:
					throw new ArgumentException("Unbekannte Verdichtungsstufe", "vBase");
			}
		}

		/// <summary>
		/// The overwrite flag is not used, so only the changed rows are written.
		/// </summary>
		internal static void UpdateRecordedValues(SqlDataAccess provider, Guid plantGuid, 
			PlantData.RecValueDataTable table, SqlConnection cnn, 
			SqlTransaction trans, bool overwrite) {

			// Each call builds a new adapter on cnn. ApplyAdapterSettings must run before Update
			// so that every command carries the transaction and the plant key.
			SqlDataAdapter da = GetRecValueAdapter(cnn);
			ApplyAdapterSettings(da, trans, plantGuid);
			// Progress is a fraction, so 50.0 / 100.0 gives 0.5.
			provider.FireProgress("Betriebsdatensätze werden aktualisiert...", (float)(50.0 / 100.0));
			// Sends each added, modified or deleted row to the insert, update or delete command.
			da.Update(table);
			provider.FireProgress("Änderungen an den Betriebsdaten werden bestätigt...", (float)(90.0 / 100.0));
			// Reached only when Update succeeded, so a failed save keeps the row states.
			table.AcceptChanges();
		}

		private static void ApplyAdapterSettings(SqlDataAdapter da,
			SqlTransaction trans, Guid plantGuid) {

			da.InsertCommand.Transaction = trans;
			da.UpdateCommand.Transaction = trans;
			da.DeleteCommand.Transaction = trans;

			SqlHelper.SetParameterValue(
				da.InsertCommand.Parameters["@PlantGuid"],
				plantGuid
			);

			SqlHelper.SetParameterValue(
				da.UpdateCommand.Parameters["@PlantGuid"],
				plantGuid
			);

			SqlHelper.SetParameterValue(
				da.DeleteCommand.Parameters["@PlantGuid"],
				plantGuid
			);
		}

		#region Adapter Initialisierung

		private static SqlDataAdapter GetRecValueAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			// This is the same table name that the load methods fill, so loaded rows can be saved
			// with this adapter.
			da.TableMappings.Add("Table", "RecValue");

			// Insert sends no Stamp, while update and delete both pass it.
			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpRecValueInsert", new string[] {
				"PlantGuid",
				"ParamKey",
				"ComponentId",
				"RecDate",
				"ImportBatchId",
				"OrgValue",
				"NumValue",
				"NumUncert",
				"Period"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpRecValueUpdate", new string[] {
				"PlantGuid",
				"ParamKey",
				"ComponentId",
				"RecDate",
				"ImportBatchId",
				"OrgValue",
				"NumValue",
				"NumUncert",
				"Period",
				"Stamp"
			});

			// A measured value is identified by parameter key, component and RecDate within the
			// plant.
			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpRecValueDelete", new string[] {
				"PlantGuid",
				"ParamKey",
				"ComponentId",
				"RecDate",
				"Stamp"
			});

			return da;
		}

		#endregion

	}
}
