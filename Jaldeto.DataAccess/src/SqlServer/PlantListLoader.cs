/*
 * Fills a plant list from SQL Server in one query: each row holds a plant's guid together with its
 * Name and Description property values, ordered by Stamp with the newest first. Each reader row
 * becomes a PlantListItem, which is added to the list keyed by its guid. The query runs on the
 * caller's connection and optional transaction, and an ended transaction is rejected the same way
 * as in DbUtil.
 */
using System;
using Jaldeto.Common;

using System.Data.SqlClient;
using Jaldeto.DataAccess.Properties;

namespace Jaldeto.DataAccess.SqlServer
{
    internal sealed class PlantListLoader
    {
        internal static void Load(PlantListDictionary list, SqlConnection connection, SqlTransaction transaction)
        {


            // The while loop is the body of both using statements, so the reader and the command
            // are disposed after the last row is read.
            using (SqlCommand cmd = GetCommand(connection, transaction))
            using (SqlDataReader rd = cmd.ExecuteReader())

            while (rd.Read())
            {
                object o;
                PlantListItem item = new PlantListItem();
                item.PlantGuid = (Guid)rd["PlantGuid"];
                o = rd["Name"];
                // A plant without a Name property row yields DBNull from the subquery, so it falls
                // back to Resources.NoPlantName; a missing Description becomes the empty string.
                item.Name = o is String ? (String)o : Resources.NoPlantName;
                o = rd["Description"];
                item.Description = o is String ? (String)o : String.Empty;
                list.Add(item.PlantGuid, item);
            }
        }

        private static SqlCommand GetCommand(SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand res = new SqlCommand();
            res.Connection = connection;
            // Each subquery must return at most one value; if a plant has two property rows with
            // the same key, SQL Server raises an error for the whole query.
            res.CommandText = "SELECT PlantGuid,\r\n" +
"(SELECT PropValue FROM dbo.Property WHERE (PropertyKey = 'Name') AND (PropPlantGuid = dbo.Plant.PlantGuid)) AS Name,\r\n" +
"(SELECT PropValue FROM dbo.Property AS Property_1 WHERE (PropertyKey = 'Description') AND (PropPlantGuid = dbo.Plant.PlantGuid)) AS Description\r\n" +
"FROM dbo.Plant\r\n" +
"ORDER BY Stamp DESC";


            if (transaction != null)
            {
                if (transaction.Connection == null)
                {
                    throw new ArgumentException(Resources.ExTransNotActive, "transaction");
                }
                res.Transaction = transaction;
            }
            res.CommandType = System.Data.CommandType.Text;
            return res;
        }
    }
}
