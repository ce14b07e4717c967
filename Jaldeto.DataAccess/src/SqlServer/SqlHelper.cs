using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Jaldeto.DataAccess.SqlServer
{
    /// <summary>
    /// Runs stored procedures with values given by position. The parameters are discovered from
    /// the procedure (without the return value) and cached per connection and procedure.
    /// </summary>
    internal sealed class SqlHelper
    {
        private static readonly Dictionary<string, SqlParameter[]> parameterCache = new Dictionary<string, SqlParameter[]>();

        /// <summary>
        /// Returns an open connection; the caller disposes it.
        /// </summary>
        internal static SqlConnection GetConnection(string connectionString)
        {
            SqlConnection cnn = new SqlConnection(connectionString);
            cnn.Open();
            return cnn;
        }

        /// <summary>
        /// A stored-procedure command on the connection; the i-th parameter reads the i-th source column.
        /// </summary>
        internal static SqlCommand CreateCommand(SqlConnection connection, string spName, params string[] sourceColumns)
        {
            SqlCommand cmd = new SqlCommand(spName, connection);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter[] parameters = GetParameters(connection, spName);
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i < sourceColumns.Length)
                {
                    parameters[i].SourceColumn = sourceColumns[i];
                }
                cmd.Parameters.Add(parameters[i]);
            }
            return cmd;
        }

        /// <summary>
        /// Sets a fixed value (null as DBNull) and detaches the parameter from its source column,
        /// so an adapter update keeps the value instead of reading it from the row.
        /// </summary>
        internal static void SetParameterValue(SqlParameter parameter, object value)
        {
            parameter.Value = value ?? DBNull.Value;
            parameter.SourceColumn = String.Empty;
        }

        /// <summary>
        /// Fills the result sets of the procedure, in order, into the tables named in tableNames.
        /// </summary>
        internal static void FillDataset(string connectionString, string spName, DataSet dataSet, string[] tableNames, params object[] parameterValues)
        {
            using (SqlConnection cnn = GetConnection(connectionString))
            using (SqlCommand cmd = CreateCommand(cnn, spName))
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                AssignValues(cmd, parameterValues);
                for (int i = 0; i < tableNames.Length; i++)
                {
                    da.TableMappings.Add(i == 0 ? "Table" : "Table" + i, tableNames[i]);
                }
                da.Fill(dataSet);
            }
        }

        internal static int ExecuteNonQuery(SqlTransaction transaction, string spName, params object[] parameterValues)
        {
            using (SqlCommand cmd = CreateCommand(transaction.Connection, spName))
            {
                cmd.Transaction = transaction;
                AssignValues(cmd, parameterValues);
                return cmd.ExecuteNonQuery();
            }
        }

        private static void AssignValues(SqlCommand cmd, object[] values)
        {
            if (values.Length != cmd.Parameters.Count)
            {
                throw new ArgumentException("Parameter count does not match Parameter Value count.");
            }
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters[i].Value = values[i] ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Discovers on a clone of the connection, so no open transaction of the caller is needed
        /// (the clone also keeps a password that an opened connection's string drops).
        /// </summary>
        private static SqlParameter[] GetParameters(SqlConnection connection, string spName)
        {
            string key = connection.ConnectionString + ":" + spName;
            SqlParameter[] cached;
            lock (parameterCache)
            {
                if (!parameterCache.TryGetValue(key, out cached))
                {
                    using (SqlConnection cnn = (SqlConnection)((ICloneable)connection).Clone())
                    using (SqlCommand cmd = new SqlCommand(spName, cnn))
                    {
                        cnn.Open();
                        cmd.CommandType = CommandType.StoredProcedure;
                        SqlCommandBuilder.DeriveParameters(cmd);
                        List<SqlParameter> list = new List<SqlParameter>();
                        foreach (SqlParameter p in cmd.Parameters)
                        {
                            if (p.Direction != ParameterDirection.ReturnValue)
                            {
                                list.Add(p);
                            }
                        }
                        cached = list.ToArray();
                        parameterCache[key] = cached;
                    }
                }
            }
            return Array.ConvertAll(cached, p => (SqlParameter)((ICloneable)p).Clone());
        }
    }
}
