/*
 * Saves and loads the protocol rows of one plant through stored procedures, apart from the plant
 * document. UpdateProtocols opens its own connection and binds the plant key to three commands.
 * One adapter then sends each row by its state, after which the changes are accepted.
 * LoadProtocols fills the Protocol table.
 */
using System;
using Jaldeto.Common;
using System.Data.SqlClient;

namespace Jaldeto.DataAccess.SqlServer
{
	internal sealed class ProtocolAccess
	{
		internal static void UpdateProtocols(string connectionString, PlantData data, Guid plantGuid)
		{
			SqlConnection cnn;
			try {
				cnn = SqlHelper.GetConnection(connectionString);
			} catch (Exception ex) {
				// A failed connection attempt is rethrown as ApplicationException, with the
				// original exception kept as the inner one.
				throw new ApplicationException("Es konnte keine Verbindung zur Datenbank erstellt werden!", ex);
			}

			using (cnn) {

				SqlCommand insert = SqlHelper.CreateCommand(cnn, "SpProtocolInsert", new string[] {
					"PlantGuid",
					"ProtocolId",
					"ProtocolType",
					"ProtocolDate",
					"FirstDay",
					"LastDay",
					"RecordCount",
					"ProtocolText",
					"UserInfo"
				});

				SqlCommand update = SqlHelper.CreateCommand(cnn, "SpProtocolUpdate", new string[] {
					"PlantGuid",
					"ProtocolId",
					"ProtocolType",
					"ProtocolDate",
					"FirstDay",
					"LastDay",
					"RecordCount",
					"ProtocolText",
					"UserInfo"
				});

				SqlCommand delete = SqlHelper.CreateCommand(cnn, "SpProtocolDelete", new string[] {
					"PlantGuid",
					"ProtocolId"
				});

				SqlHelper.SetParameterValue(
					insert.Parameters["@PlantGuid"],
					plantGuid
				);

				SqlHelper.SetParameterValue(
					update.Parameters["@PlantGuid"],
					plantGuid
				);

				SqlHelper.SetParameterValue(
					delete.Parameters["@PlantGuid"],
					plantGuid
				);

				// No transaction is used here, so each row's procedure call stands alone. The
				// delete key is ProtocolId, and neither update nor delete carries a Stamp.
				using (SqlDataAdapter adapter = new SqlDataAdapter()) {
					adapter.InsertCommand = insert;
					adapter.UpdateCommand = update;
					adapter.DeleteCommand = delete;

					adapter.Update(data.Protocol);
					data.Protocol.AcceptChanges();
				}
			}
		}

		internal static void LoadProtocols(string connectionString, PlantData data, Guid plantGuid)
		{
			string[] tableNames = new string[] { 
				data.Protocol.TableName
			};

			SqlHelper.FillDataset(
				connectionString,
				"SpProtocolSelect",
				data,
				tableNames,
				plantGuid);
		}
	}
}
