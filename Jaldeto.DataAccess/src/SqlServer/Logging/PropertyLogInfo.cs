/*
 * Describes one modified Property row for the change log; only its PropValue column is compared.
 * BuildUpdateInfo checks the Original value against the Current one. When they differ, it fills a
 * plant or line template with the property's name, the line label from the logger's OvenLineInfo
 * and the shortened old and new values, while Entity gives the matching colon-separated key.
 * SqlLogger creates one instance per modified row.
 */
using System;
using Jaldeto.Common;
using System.Data;
using Obrotro.Framework;

namespace Jaldeto.DataAccess.SqlServer.Logging
{
    internal class PropertyLogInfo : LogInfoBase
    {
        #region Member variables

        private PlantData.PropertyRow _row;
        /// <summary>
        /// Cache for ComponentId; null until first read, after which the row's ComponentId is not
        /// consulted again.
        /// </summary>
        private int? _componentId;

        #endregion //Member variables.

        //-------------------------------------------------------------------------
        // Constructor
        //-------------------------------------------------------------------------

        #region Constructor.

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">The current SqlLogger instance.</param>
        /// <param name="row">The property row.</param>
        internal PropertyLogInfo(SqlLogger logger, PlantData.PropertyRow row)
            : base(logger)
        {
            _row = row;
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
                // Example: a row with no ComponentId, PropertyId 42 and PropertyKey "Name" gives
                // "property:1:42:Name".
                return String.Join(
                    ":", new string[] { EntityBase, ComponentId.ToString(), PropertyId.ToString(), Field });
            }
        }

        #endregion //internal properties

        //-------------------------------------------------------------------------
        // Public methods
        //-------------------------------------------------------------------------

        #region internal methods

        internal string BuildUpdateInfo()
        {
            object currentValue = _row[this.Table.PropValueColumn, DataRowVersion.Current];
            object originalValue = _row[this.Table.PropValueColumn, DataRowVersion.Original];

            // The static Object.Equals also compares null references without throwing. A row whose
            // PropValue did not change yields null and so no log entry, even if other columns of
            // that row changed.
            if (!Object.Equals(currentValue, originalValue))
            {
                // Rows counted as component 1, including those without a ComponentId, use the
                // plant template; all others use the line template, both with four arguments.
                string template = (IsPlantComponent) ? StringResources.PlantPropertyTemplate : StringResources.LinePropertyTemplate;
                string oldValue = originalValue.ToString().LimitLength(MsgMaxValueLength, "...");
                string newValue = currentValue.ToString().LimitLength(MsgMaxValueLength, "...");
                return String.Format(
                    template, FieldName, _logger.OvenLineInfo.GetInfoString(ComponentId), oldValue, newValue);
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
                return "property";
            }
        }

        private int ComponentId
        {
            get
            {
                if (!_componentId.HasValue)
                {
                    // A missing ComponentId is treated as component 1, so such properties are
                    // logged with the plant template and an entity id of 1.
                    _componentId = (_row.IsComponentIdNull())? 1 : _row.ComponentId;
                }
                return _componentId.Value;
            }
        }

        private bool IsPlantComponent
        {
            get
            {
                return (ComponentId == 1);
            }
        }

        private int PropertyId
        {
            get
            {
                return _row.PropertyId;
            }
        }

        private PlantData.PropertyDataTable Table
        {
            get
            {
                return _logger.Data.Property;
            }
        }

        private string Field
        {
            get
            {
                return _row.PropertyKey;
            }
        }

        /// <summary>
        /// The display name comes straight from the row, whereas ParamLogInfo looks its column
        /// names up in Strings.
        /// </summary>
        private string FieldName
        {
            get
            {
                return _row.Name;
            }
        }

        #endregion //Private properties.
    }
}
