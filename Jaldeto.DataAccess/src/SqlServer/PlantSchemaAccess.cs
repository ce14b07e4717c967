/*
 * Moves a plant document, the PlantData tables for one plant, between the dataset and SQL Server
 * through stored procedures. LoadDocument fills the tables in one call. UpdateDocument writes them
 * back inside a transaction the caller supplies: it builds one adapter per table and binds every
 * command to that transaction and plant. It then either replaces the whole document or sends only
 * deleted, modified and added rows, and finally accepts the changes in the dataset. Every helper
 * finds its table through the adapter's single table mapping, so each mapping name must equal a
 * PlantData table name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Jaldeto.Common;
using Jaldeto.DataAccess.SqlServer.Logging;
using Obrotro.Framework;

namespace Jaldeto.DataAccess.SqlServer {
	internal sealed class PlantSchemaAccess {
		/// <summary>
		/// Reads ten document tables for plantGuid into data with the stored procedure
		/// SpGetPlantDocument; the Protocol table is not in this list and is loaded by
		/// ProtocolAccess instead.
		/// </summary>
		internal static void LoadDocument(string connectionString, PlantData data, Guid plantGuid) {

			// Alle PlantData-Tabellen aus der Datenbank abfragen
			string[] tableNames = new string[] {
				data.Plant.TableName,
				data.Component.TableName,
				data.Property.TableName,
				data.ParamGroup.TableName,
				data.Param.TableName,
				data.ImportDefinition.TableName,
				data.ImportRef.TableName,
				data.ExportDefinition.TableName,
				data.Report.TableName,
				data.Chart.TableName
			};

			SqlHelper.FillDataset(connectionString, "SpGetPlantDocument",
								  data, tableNames, plantGuid);
		}

		/// <summary>
		/// Writes the pending changes of data for its single plant row using cnn and trans; the
		/// caller owns both and decides whether to commit. With overwrite set, the plant's stored
		/// document is deleted and every current row is rewritten; otherwise only rows whose state
		/// shows a change are sent. Progress is reported through provider at 0, 0.333, 0.666 and
		/// 0.9.
		/// </summary>
		internal static void UpdateDocument(SqlDataAccess provider, PlantData data,
			SqlConnection cnn, SqlTransaction trans, bool overwrite) {

			// Prüfen ob nicht genau ein Datensatz vorhanden ist
			if (data.Plant.Rows.Count != 1) {
				// With zero rows there is no plant key, and with two or more the key taken below
				// would not be unique. In either case only a warning is traced and nothing is
				// written.
				FWTrace.TraceWarning("Das Dokument muss genau einen [PlantRow] Datensatz haben!");
				return;
			}

			// Every insert, update and delete command of every adapter gets this key as its
			// @PlantGuid value.
			Guid plantGuid = data.Plant[0].PlantGuid;

			// für alle Änderungen die Logging-Datensätze hinzufügen
			SqlLogger logger = new SqlLogger(data, trans, plantGuid);
			// The log entries are added before any adapter runs and before AcceptChanges clears
			// the row states.
			logger.AddLogEntries();

			// erstellt alle benötigten DataAdapter in der geforderten Reihenfolge
			List<SqlDataAdapter> adapters = CreateDataAdapters(cnn);
			// Each command must join trans: while a local transaction is pending on cnn, ADO.NET
			// refuses to run a command on that connection without it.
			ApplyAdapterSettings(adapters, trans, plantGuid);

			// Komplette Aktualisierung, vorhandene Dokumentdatensätze werden gelöscht
			if (overwrite) {
				// SpDeletePlantDocument takes only the plant key and runs before any row is
				// written.
				SqlHelper.ExecuteNonQuery(trans, "SpDeletePlantDocument", plantGuid);
				// Sends every current row, whatever its row state; deleted rows are left out.
				InsertAllCurrentRows(data, adapters);
			} else {
				// Inkrementelle Aktualisierung, es werden nur die Zeilen mit geänderten 
				// Einträgen aktualisiert
				SqlHelper.ExecuteNonQuery(trans, "SpDisableForeignKeys", true);

				// Deletes come first, then updates, then inserts, so a row removed and another
				// added under the same key reach the database in that order.
				provider.FireProgress("Gelöschte Dokumentdatensätze aktualisieren...", 0);
				DeleteRows(data, adapters);
				provider.FireProgress("Geänderte Dokumentatensätze aktualisieren...", 0.333f);
				UpdateRows(data, adapters);
				provider.FireProgress("Neue Dokumentatensätze einfügen...", 0.666f);
				InsertRows(data, adapters);

				// Foreign keys stay off across all three passes, each of which handles one table
				// at a time, and are switched back on only here.
				SqlHelper.ExecuteNonQuery(trans, "SpDisableForeignKeys", false);
			}

			// Whichever branch ran, the dataset rows are marked accepted only after all writes
			// have been sent.
			provider.FireProgress("Dokumentänderungen werden bestätigt...", (float)(90.0 / 100.0));
			AcceptChanges(data, adapters);
		}

		/// <summary>
		/// Lets each adapter choose a command from the row state of every row in its mapped table,
		/// going through the adapters in list order.
		/// </summary>
		private static void UpdateAllRows(PlantData data, List<SqlDataAdapter> adapters) {
			foreach (SqlDataAdapter adapter in adapters) {
				adapter.Update(data);
			}
		}

		/// <summary>
		/// Walks the adapters from last to first, so Plant, first in the list, has its deleted rows
		/// sent last. Select with DataViewRowState.Deleted returns only rows marked deleted, and
		/// Update sends each through DeleteCommand; with no such rows the call writes nothing.
		/// </summary>
		private static void DeleteRows(PlantData data, List<SqlDataAdapter> adapters) {
			int i = adapters.Count-1;
			while (i >= 0) {
				SqlDataAdapter adapter = adapters[i];
				string tableName = adapter.TableMappings[0].DataSetTable;
				adapter.Update(data.Tables[tableName].Select(null, null,
							   DataViewRowState.Deleted));
				i--;
			}
		}

		/// <summary>
		/// Select with ModifiedCurrent yields rows edited since the last AcceptChanges; added rows
		/// are not among them. Update sends these rows through UpdateCommand, table by table in
		/// adapter order.
		/// </summary>
		private static void UpdateRows(PlantData data, List<SqlDataAdapter> adapters) {
			foreach (SqlDataAdapter adapter in adapters) {
				string tableName = adapter.TableMappings[0].DataSetTable;
				adapter.Update(data.Tables[tableName].Select(null, null,
							   DataViewRowState.ModifiedCurrent));
			}
		}

		/// <summary>
		/// Only rows in state Added go through InsertCommand, table by table in adapter order,
		/// starting with Plant.
		/// </summary>
		private static void InsertRows(PlantData data, List<SqlDataAdapter> adapters) {
			foreach (SqlDataAdapter adapter in adapters) {
				string tableName = adapter.TableMappings[0].DataSetTable;
				adapter.Update(data.Tables[tableName].Select(null, null,
							   DataViewRowState.Added));
			}
		}

		/// <summary>
		/// Runs the commands directly instead of calling adapter.Update. All current rows are
		/// written, unchanged ones as well; deleted rows are left out.
		/// </summary>
		private static void InsertAllCurrentRows(PlantData data, List<SqlDataAdapter> adapters) {
			SqlCommand cmd;
			foreach (SqlDataAdapter adapter in adapters) {
				string tableName = adapter.TableMappings[0].DataSetTable;
				// Plant rows go through SpPlantUpdate, which also takes the Stamp column; every
				// other table goes through its insert procedure.
				if (tableName == "Plant") {
					cmd = adapter.UpdateCommand;
				} else {
					cmd = adapter.InsertCommand;
				}
				// CurrentRows covers unchanged, added and modified rows, so a freshly loaded
				// document is rewritten in full. Each row becomes one procedure call on the
				// command's connection and transaction.
				foreach (DataRow row in data.Tables[tableName].Select(null, null, DataViewRowState.CurrentRows)) {
					foreach (SqlParameter param in cmd.Parameters) {
						// A parameter without a source column keeps the value already set on it. A
						// parameter bound to a column takes that row's value, DBNull included.
						if (!string.IsNullOrEmpty(param.SourceColumn)) {
							param.Value = row[param.SourceColumn];
						}
					}
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Marks every row of each mapped table as unchanged and drops rows marked deleted, so a
		/// later save does not send them again. Run before the writes, it would leave the row-state
		/// selections above with nothing to find.
		/// </summary>
		private static void AcceptChanges(PlantData data, List<SqlDataAdapter> adapters) {
			foreach (SqlDataAdapter adapter in adapters) {
				string tableName = adapter.TableMappings[0].DataSetTable;
				data.Tables[tableName].AcceptChanges();
			}
		}

		private static void ApplyAdapterSettings(List<SqlDataAdapter> adapters, 
			SqlTransaction trans, Guid plantGuid) {

			foreach (SqlDataAdapter adapter in adapters) {
				adapter.InsertCommand.Transaction = trans;
				adapter.UpdateCommand.Transaction = trans;
				adapter.DeleteCommand.Transaction = trans;

				SqlHelper.SetParameterValue(
					adapter.InsertCommand.Parameters["@PlantGuid"],
					plantGuid
				);

				SqlHelper.SetParameterValue(
					adapter.UpdateCommand.Parameters["@PlantGuid"],
					plantGuid
				);

				SqlHelper.SetParameterValue(
					adapter.DeleteCommand.Parameters["@PlantGuid"],
					plantGuid
				);
			}
		}

		/// <summary>
		/// The adapter order sets the write order: inserts and updates run from Plant down to
		/// ExportDefinition, deletes run the other way. This order differs from the one in
		/// LoadDocument, where ExportDefinition comes before Report and Chart.
		/// </summary>
		private static List<SqlDataAdapter> CreateDataAdapters(SqlConnection cnn) {
			return new List<SqlDataAdapter> { 
				GetPlantAdapter(cnn),
				GetComponentAdapter(cnn),
				GetPropertyAdapter(cnn),
				GetParamGroupAdapter(cnn),
				GetParamAdapter(cnn),
				GetImportDefinitionAdapter(cnn),
				GetImportRefAdapter(cnn),
				GetReportAdapter(cnn),
				GetChartAdapter(cnn),
				GetExportDefinitionAdapter(cnn)
			};
		}

		#region Adapter Initialisierung

		/// <summary>
		/// Each Get...Adapter maps the default source table "Table" to one PlantData table and
		/// builds three procedure commands from column lists. Insert takes the plant key, the row
		/// key and the data columns; update sends the same columns plus Stamp; delete sends the key
		/// columns plus Stamp. For Plant the key is PlantGuid alone.
		/// </summary>
		private static SqlDataAdapter GetPlantAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "Plant");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpPlantInsert", new string[] {
				"PlantGuid",
				"Settings",
				"History"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpPlantUpdate", new string[] {
				"PlantGuid",
				"Settings",
				"History",
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpPlantDelete", new string[] {
				"PlantGuid",
				"Stamp"
			});

			return da;
		}

		/// <summary>
		/// A component row carries only its id, so insert and update send nothing beyond the keys,
		/// plus Stamp on update.
		/// </summary>
		private static SqlDataAdapter GetComponentAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "Component");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpComponentInsert", new string[] {
				"PlantGuid",
				"ComponentId"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpComponentUpdate", new string[] {
				"PlantGuid",
				"ComponentId",
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpComponentDelete", new string[] {
				"PlantGuid",
				"ComponentId",
				"Stamp"
			});

			return da;
		}

		/// <summary>
		/// The update list repeats all eighteen insert columns and adds Stamp. The delete key is
		/// PropertyId alone, although PropertyKey and ComponentId are also sent on insert and
		/// update.
		/// </summary>
		private static SqlDataAdapter GetPropertyAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "Property");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpPropertyInsert", new string[] {
				"PlantGuid",
				"PropertyId",
				"PropertyKey",
				"ComponentId",
				"PropPlantGuid",
				"IsSystem",
				"IsReadOnly",
				"IsHidden",
				"Name",
				"PropValue",
				"PropType",
				"PropUnit",
				"IsMandatory",
				"IsSelection",
				"SelectionList",
				"MinValue",
				"MaxValue", 
				"Description"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpPropertyUpdate", new string[] {
				"PlantGuid",
				"PropertyId",
				"PropertyKey",
				"ComponentId",
				"PropPlantGuid",
				"IsSystem",
				"IsReadOnly",
				"IsHidden",
				"Name",
				"PropValue",
				"PropType",
				"PropUnit",
				"IsMandatory",
				"IsSelection",
				"SelectionList",
				"MinValue",
				"MaxValue", 
                "Description",
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpPropertyDelete", new string[] {
				"PlantGuid",
				"PropertyId",
				"Stamp"
			});

			return da;
		}

		private static SqlDataAdapter GetParamGroupAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "ParamGroup");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpParamGroupInsert", new string[] {
				"PlantGuid",
				"ParamGroupKey",
				"Name"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpParamGroupUpdate", new string[] {
				"PlantGuid",
				"ParamGroupKey",
				"Name",
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpParamGroupDelete", new string[] {
				"PlantGuid",
				"ParamGroupKey",
				"Stamp"
			});

			return da;
		}

		/// <summary>
		/// The delete key pairs ParamKey with ComponentId, while ParamGroupKey and Position are
		/// sent only on insert and update.
		/// </summary>
		private static SqlDataAdapter GetParamAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "Param");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpParamInsert", new string[] {
				"PlantGuid",
				"ParamKey",
				"ComponentId",
				"ParamGroupKey",
				"Position",
				"Name",
				"IsOptional",
				"UseDefValue",
				"AccessGroup",
				"Scope",
				"UpdateInterval",
				"DataSource",
				"DataSources",
				"ParamUnit",
				"MinValue",
				"MaxValue",
				"DefValue",
				"DefUncert",
				"DefUncertPercent",
				"SysUncertPercent",
				"UncertFactor",
				"Description"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpParamUpdate", new string[] {
				"PlantGuid",
				"ParamKey",
				"ComponentId",
				"ParamGroupKey",
				"Position",
				"Name",
				"IsOptional",
				"UseDefValue",
				"AccessGroup",
				"Scope",
				"UpdateInterval",
				"DataSource",
				"DataSources",
				"ParamUnit",
				"MinValue",
				"MaxValue",
				"DefValue",
				"DefUncert",
				"DefUncertPercent",
				"SysUncertPercent",
				"UncertFactor",
				"Description",
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpParamDelete", new string[] {
				"PlantGuid",
				"ParamKey",
				"ComponentId",
				"Stamp"
			});

			return da;
		}

		private static SqlDataAdapter GetImportDefinitionAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "ImportDefinition");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpImportDefinitionInsert", new string[] {
				"PlantGuid",
				"ImportDefId",
				"ImportDefType",
				"Name",
				"Description",
				"MruPath",
				"Config"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpImportDefinitionUpdate", new string[] {
				"PlantGuid",
				"ImportDefId",
				"ImportDefType",
				"Name",
				"Description",
				"MruPath",
				"Config",
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpImportDefinitionDelete", new string[] {
				"PlantGuid",
				"ImportDefId",
				"Stamp"
			});

			return da;
		}

		/// <summary>
		/// ImportRef has no id column of its own: its delete key is ComponentId, ImportDefId and
		/// ParamKey together, and Path is its only data column.
		/// </summary>
		private static SqlDataAdapter GetImportRefAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "ImportRef");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpImportRefInsert", new string[] {
				"PlantGuid",
				"ComponentId",
				"ImportDefId",
				"ParamKey",
				"Path"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpImportRefUpdate", new string[] {
				"PlantGuid",
				"ComponentId",
				"ImportDefId",
				"ParamKey",
				"Path",
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpImportRefDelete", new string[] {
				"PlantGuid",
				"ComponentId",
				"ImportDefId",
				"ParamKey",
				"Stamp"
			});

			return da;
		}

		private static SqlDataAdapter GetReportAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "Report");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpReportInsert", new string[] {
				"PlantGuid",
				"ReportKey",
				"Name",
				"IsSystem",
				"Category",
				"ReportClass",
				"TemplateFile",
				"Settings",
				"Description",
				"LastExecution"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpReportUpdate", new string[] {
				"PlantGuid",
				"ReportKey",
				"Name",
				"IsSystem",
				"Category",
				"ReportClass",
				"TemplateFile",
				"Settings",
				"Description",
				"LastExecution",
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpReportDelete", new string[] {
				"PlantGuid",
				"ReportKey",
				"Stamp"
			});

			return da;
		}

		/// <summary>
		/// Chart rows are deleted by ChartId; ChartKey is sent only on insert and update.
		/// </summary>
		private static SqlDataAdapter GetChartAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "Chart");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpChartInsert", new string[] {
				"PlantGuid",
				"ChartId",
				"ChartKey",
				"Name",
				"IsSystem",
				"Position",
				"Category1",
				"Category2",
				"Category3",
				"Settings",
				"Description",
				"Bindings"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpChartUpdate", new string[] {
				"PlantGuid",
				"ChartId",
				"ChartKey",
				"Name",
				"IsSystem",
				"Position",
				"Category1",
				"Category2",
				"Category3",
				"Settings",
				"Description",
				"Bindings", 
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpChartDelete", new string[] {
				"PlantGuid",
				"ChartId",
				"Stamp"
			});

			return da;
		}

		private static SqlDataAdapter GetExportDefinitionAdapter(SqlConnection cnn) {
			SqlDataAdapter da = new SqlDataAdapter();
			da.TableMappings.Add("Table", "ExportDefinition");

			da.InsertCommand = SqlHelper.CreateCommand(cnn, "SpExportDefinitionInsert", new string[] {
				"PlantGuid",
				"ExportDefId",
				"ExportDefType",
				"Name",
				"Description",
				"MruPath",
				"Config"
			});

			da.UpdateCommand = SqlHelper.CreateCommand(cnn, "SpExportDefinitionUpdate", new string[] {
				"PlantGuid",
				"ExportDefId",
				"ExportDefType",
				"Name",
				"Description",
				"MruPath",
				"Config",
				"Stamp"
			});

			da.DeleteCommand = SqlHelper.CreateCommand(cnn, "SpExportDefinitionDelete", new string[] {
				"PlantGuid",
				"ExportDefId",
				"Stamp"
			});

			return da;
		}

		#endregion
	}
}
