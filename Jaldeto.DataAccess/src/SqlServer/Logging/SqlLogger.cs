/*
 * Writes change-log records for the UPDATEs pending in a PlantData set, using the caller's SQL
 * transaction. AddLogEntries scans modified Property rows first, then modified Param rows column
 * by column. PropertyLogInfo and ParamLogInfo build a message for each changed value, and each
 * message is inserted through a stored procedure. Call it while the rows still hold their original
 * versions, before changes are accepted, or no updates are found.
 */
using System;
using Jaldeto.Common;
using System.Data.SqlClient;
using System.Data;
using Obrotro.Framework;

namespace Jaldeto.DataAccess.SqlServer.Logging
{
    internal class SqlLogger
    {
        //-------------------------------------------------------------------------
        // Member variables.
        //-------------------------------------------------------------------------

        #region Member variables.

        private PlantData _data;
        /// <summary>
        /// Every log insert runs on this transaction, so the entries commit or roll back together
        /// with the data changes.
        /// </summary>
        private SqlTransaction _trans;
        private Guid _plantGuid;
        private OvenLineInfo _lineInfo;

        #endregion //Member variables.

        //-------------------------------------------------------------------------
        // Constructor.
        //-------------------------------------------------------------------------

        #region Constructor.

        internal SqlLogger(PlantData data, SqlTransaction trans, Guid plantGuid)
        {
            _data = data;
            _trans = trans;
            _plantGuid = plantGuid;
        }

        #endregion //Constructor.

        //-------------------------------------------------------------------------
        // Public properties
        //-------------------------------------------------------------------------

        #region Public properties.

        internal OvenLineInfo OvenLineInfo
        {
            get
            {
                // Built on first access and then reused, so it reflects the Component and Property
                // rows as they were at that moment.
                if (_lineInfo == null)
                {
                    _lineInfo = new OvenLineInfo(_data);
                }
                return _lineInfo;
            }
        }

        internal PlantData Data
        {
            get
            {
                return _data;
            }
        }

        #endregion //Public properties.

        //-------------------------------------------------------------------------
        // Public methods.
        //-------------------------------------------------------------------------

        #region Public methods.

        internal void AddLogEntries()
        {
            // Any exception is traced and swallowed, so a logging failure does not stop the
            // caller, but no entries after the failing one are written.
            try
            {
                // Get UPDATE operations.
                AddPropertyUpdates();
                AddParamUpdates();
            }
            catch (Exception ex)
            {
                FWTrace.TraceException(ex, "Error adding change log entries!");
            }
        }

        #endregion //Public methods.

        //-------------------------------------------------------------------------
        // Private methods.
        //-------------------------------------------------------------------------

        #region Private methods.

        private void AddPropertyUpdates()
        {
            // ModifiedOriginal returns only rows in the Modified state and leaves out added and
            // deleted rows; these are the rows that have both the Original and Current versions
            // that the log info classes compare.
            PlantData.PropertyRow[] rows = (PlantData.PropertyRow[])
                _data.Property.Select(String.Empty, String.Empty, DataViewRowState.ModifiedOriginal);

            foreach (PlantData.PropertyRow row in rows)
            {
                PropertyLogInfo logInfo = new PropertyLogInfo(this, row);
                string info = logInfo.BuildUpdateInfo();
                if (info != null)
                {
                    WriteLog("UPDATE", logInfo.Entity, info);
                }
            }
        }

        private void AddParamUpdates()
        {
            PlantData.ParamRow[] rows = (PlantData.ParamRow[])
                _data.Param.Select(String.Empty, String.Empty, DataViewRowState.ModifiedOriginal);

            foreach (PlantData.ParamRow row in rows)
            {
                // Every column of the table is checked, so a row with three changed columns
                // produces three entries with distinct Entity keys.
                foreach (DataColumn column in _data.Param.Columns)
                {
                    ParamLogInfo logInfo = new ParamLogInfo(this, row, column);
                    string info = logInfo.BuildUpdateInfo();
                    if (info != null)
                    {
                        WriteLog("UPDATE", logInfo.Entity, info);
                    }
                }
            }
        }

        private void WriteLog(string changeType, string entity, string logMessage)
        {
            // The timestamp is local time from DateTime.Now; the application and user values come
            // from LogConfig.Current.
            SqlHelper.ExecuteNonQuery(
                _trans,
                "SpChangeLogInsertAutoId",
                _plantGuid, DateTime.Now, LogConfig.Current.AppID, LogConfig.Current.AppUser,
                LogConfig.Current.OsUser, changeType, entity, logMessage);
        }

        #endregion //Private methods.
        }
}
