/*
 * Runs plain SQL text against the SysVars table and against a table's Stamp column, always on a
 * connection and optional transaction supplied by the caller. Every command is built by
 * CreateCommand, which rejects a transaction that no longer has a connection. The database version
 * is taken from the two SysVars rows DBVerMajor and DBVerMinor. System variables are read and
 * written by name, and a null name or value is treated as the empty string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Jaldeto.Common;
using Jaldeto.DataAccess.Properties;

namespace Jaldeto.DataAccess.SqlServer
{
    internal sealed class DbUtil
    {

        /// <summary>
        /// Names are trimmed and compared case-insensitively, and non-string values such as DBNull
        /// become empty. A missing row leaves its part empty: with only DBVerMajor = "1" the string
        /// handed to DbVersionInfo is "1.". If a name occurs twice, the last row read wins.
        /// </summary>
        internal static DbVersionInfo QueryDbVessionInfo(SqlConnection connection, SqlTransaction transaction)
        {
            String name, sValue;

            String minorVer = String.Empty;
            String majorVer = String.Empty;

            using (SqlCommand cmd = CreateCommand(connection, transaction))
            {
                cmd.CommandText = "Select Name, SValue FROM SysVars WHERE (Name='DBVerMajor') OR (Name='DBVerMinor')";
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        object o;
                        o = rd["Name"];
                        name = o is String ? (String)o : String.Empty;
                        o = rd["SValue"];
                        sValue = o is String ? (String)o : String.Empty;
                        name = name.Trim();
                        sValue = sValue.Trim();
                        if (String.Equals(name, "DBVerMajor", StringComparison.InvariantCultureIgnoreCase))
                        {
                            majorVer = sValue;
                        }
                        if (String.Equals(name, "DBVerMinor", StringComparison.InvariantCultureIgnoreCase))
                        {
                            minorVer = sValue;
                        }
                    }
                }
            }
            return new DbVersionInfo(majorVer + "." + minorVer);
        }

        internal static String GetSysVar(String name, SqlConnection connection, SqlTransaction transaction)
        {

            // Stays null when no row matches, so null means the variable does not exist, while a
            // DBNull value comes back as the empty string. Values are trimmed, and with several
            // matching rows the last one read is returned.
            string sValue = null;

            using (SqlCommand cmd = CreateCommand(connection, transaction))
            {
                cmd.CommandText = "Select Name, SValue FROM SysVars WHERE (Name=@Name)";
                cmd.Parameters.AddWithValue("@Name", name ?? String.Empty);
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        object o = rd["SValue"];
                        sValue = o is String ? (String)o : String.Empty;
                        sValue = sValue.Trim();
                    }
                }
            }

            return sValue;
        }

        internal static void SetSysVar(String name, String sValue, SqlConnection connection, SqlTransaction transaction)
        {

            SqlCommand cmd = CreateCommand(connection, transaction);
            cmd.CommandText = "Select COUNT(*) FROM SysVars WHERE (Name=@Name)";
            cmd.Parameters.AddWithValue("@Name", name ?? String.Empty);

            // Whether the name already exists is checked by a separate COUNT query, which decides
            // between UPDATE and INSERT; both use the same @Name and @SValue parameters.
            if (IsExistingSysVar(name, connection, transaction))
            {
                cmd.CommandText = "UPDATE SysVars SET SValue = @SValue WHERE (Name=@Name)";
            }
            else
            {
                cmd.CommandText = "INSERT INTO SysVars (Name, SValue) VALUES (@Name, @SValue)";
            }
            cmd.Parameters.AddWithValue("@SValue", sValue ?? String.Empty);

            cmd.ExecuteNonQuery();
        }


        //-----------------------------------------------------------

        internal static byte[] GetLastStamp(Guid plantGuid, string tableName, SqlConnection connection, SqlTransaction transaction)
        {

            SqlCommand cmd = CreateCommand(connection, transaction);
            cmd.CommandText = "SELECT MAX(Stamp) FROM " + tableName + " WHERE PlantGuid = '" + plantGuid.ToString() + "'";

            // MAX over no matching rows gives DBNull, which the "as" cast turns into null, so a
            // plant without rows yields null.
            return cmd.ExecuteScalar() as byte[];
        }

        //------------------ private methods -------------------


        private static bool IsExistingSysVar(String name, SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand cmd = CreateCommand(connection, transaction);
            cmd.CommandText = "Select COUNT(*) FROM SysVars WHERE (Name=@Name)";
            cmd.Parameters.AddWithValue("@Name", name ?? String.Empty);

            // COUNT(*) comes back from SQL Server as an int, which makes the cast valid; one or
            // more matching rows count as existing.
            return (int)cmd.ExecuteScalar() > 0;
        }

        private static SqlCommand CreateCommand(SqlConnection connection, SqlTransaction transaction)
        {
            // With a null transaction the command runs outside any transaction. A transaction
            // whose Connection is null has already been committed or rolled back, so it is
            // rejected with an ArgumentException.
            SqlCommand res = new SqlCommand();
            res.Connection = connection;
            if (transaction != null)
            {
                if (transaction.Connection == null)
                {
                    throw new ArgumentException(Resources.ExTransNotActive, "transaction");
                }
                res.Transaction = transaction;
            }
            res.CommandType = CommandType.Text;
            return res;
        }
    }
}
