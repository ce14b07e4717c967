/*
 * Describes one column of one modified Param row for the change log. BuildUpdateInfo compares the
 * column's Original and Current versions. When they differ, it fills a plant or line template with
 * the localized column name, the parameter name, the line label from the logger's OvenLineInfo and
 * the shortened old and new values. Entity gives the colon-separated key written beside that
 * message. SqlLogger creates one instance per row and column pair.
 */
using System;
using Jaldeto.Common;
using System.Data;
using Obrotro.Framework;

namespace Jaldeto.DataAccess.SqlServer.Logging
{
    internal class ParamLogInfo : LogInfoBase
    {
        #region Member variables.

        private PlantData.ParamRow _row;
        private DataColumn _column;
        private string _fieldName;

        #endregion //Member variables.

        //-------------------------------------------------------------------------
        // Constructor
        //-------------------------------------------------------------------------

        #region Constructor.

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">The current SqlLogger instance.</param>
        /// <param name="row">The parameter row.</param>
        /// <param name="column">The column of the parameter row to log.</param>
        internal ParamLogInfo(SqlLogger logger, PlantData.ParamRow row, System.Data.DataColumn column)
            : base(logger)
        {
            _row = row;
            _column = column;
        }

        #endregion //Constructor.

        //-------------------------------------------------------------------------
        // Public properties
        //-------------------------------------------------------------------------

        #region internal properties.

        /// <summary>
        /// Gets the entity string. This is used to match INSERT/UPDATE/DELETE to the same entity.
        /// </summary>
        internal override string Entity
        {
            get
            {
                // Example: component 5, ParamKey "P1" and column "Value" give "param:5:P1:Value".
                return String.Join(
                    ":", new string[] { EntityBase, ComponentId.ToString(), ParamKey, Field });
            }
        }

        #endregion //internal properties

        //-------------------------------------------------------------------------
        // Public methods
        //-------------------------------------------------------------------------

        #region internal methods

        internal string BuildUpdateInfo()
        {
            // Reading the Original version needs a row that has one, which is why SqlLogger passes
            // only rows selected as ModifiedOriginal.
            object currentValue = _row[_column, DataRowVersion.Current];
            object originalValue = _row[_column, DataRowVersion.Original];
            // When the column is unchanged the method returns null and the caller writes no entry;
            // this is how unchanged columns of a modified row are skipped.
            if (!currentValue.Equals(originalValue))
            {
                // Component id 1 selects the plant template and any other id the line template;
                // both are formatted with the same five arguments.
                string template = (IsPlantComponent) ? StringResources.PlantParamTemplate : StringResources.LineParamTemplate;
                string oldValue = originalValue.ToString().LimitLength(MsgMaxValueLength, "...");
                string newValue = currentValue.ToString().LimitLength(MsgMaxValueLength, "...");

                // Values of the data-source column are looked up in Strings under "DataSource_"
                // plus the value, with the value itself as second argument; the lookup uses the
                // already shortened text.
                if (_column == Table.DataSourceColumn)
                {
                    oldValue = Strings.Find("DataSource_" + oldValue, oldValue);
                    newValue = Strings.Find("DataSource_" + newValue, newValue);
                }

                return String.Format(
                    template, FieldName, ParamName, _logger.OvenLineInfo.GetInfoString(ComponentId), oldValue, newValue);
            }
            return null;
        }
        #endregion //internal methods

        //-------------------------------------------------------------------------
        // Private properties
        //-------------------------------------------------------------------------

        #region Private properties.

        private string EntityBase
        {
            get
            {
                return "param";
            }
        }

        private int ComponentId
        {
            get
            {
                return _row.ComponentId;
            }
        }

        private bool IsPlantComponent
        {
            get
            {
                return ComponentId == 1;
            }
        }

        private PlantData.ParamDataTable Table
        {
            get
            {
                // The Param table of the logger's dataset; BuildUpdateInfo compares the column
                // against its DataSourceColumn by reference to recognise the data-source column.
                return _logger.Data.Param;
            }
        }

        private string ParamKey
        {
            get
            {
                return _row.ParamKey;
            }
        }

        private string Field
        {
            get
            {
                return _column.ColumnName;
            }
        }

        private string FieldName
        {
            get
            {
                // Computed on first use and then cached, since one instance serves a single
                // column.
                if (_fieldName == null)
                {
                    _fieldName = Strings.Find("ParamCol_" + this.Field, this.Field);
                }
                return _fieldName;
            }
        }

        private string ParamName
        {
            get
            {
                return _row.Name;
            }
        }

        #endregion //Private properties.
   }
}
