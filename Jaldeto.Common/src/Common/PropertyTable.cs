using System;
using System.Globalization;

namespace Jaldeto.Common
{
    /// <summary>
    /// Base of PlantData.PropertyDataTable with the lookups of plant and component properties.
    /// A property belongs to the plant (PropPlantGuid set, ComponentId null) or to a component.
    /// </summary>
    public abstract class PropertyTable : TypedTable<PlantData.PropertyRow>
    {
        protected PropertyTable(string tableName, params object[] columns) : base(tableName, columns)
        {
        }

        /// <summary>
        /// The plant property with this key (compared exactly), or null.
        /// </summary>
        public PlantData.PropertyRow GetByPlantKey(Guid plantGuid, string key)
        {
            return this.FindFirst(row => row.PropertyKey == key && plantGuid.Equals(row["PropPlantGuid"]));
        }

        /// <summary>
        /// The property of the component with this key (compared exactly), or null.
        /// </summary>
        public PlantData.PropertyRow GetByComponentKey(int componentId, string key)
        {
            return this.FindFirst(row => row.PropertyKey == key && componentId.Equals(row["ComponentId"]));
        }

        /// <summary>
        /// Adds a plant property and returns it. minValue and maxValue are limits in the property
        /// type, lengths for string properties.
        /// </summary>
        public PlantData.PropertyRow AddPlantProperty(string propertyKey, Guid plantGuid, bool isSystem, bool isReadOnly,
            bool isHidden, string name, object value, string propType, string propUnit, bool isMandatory, bool isSelection,
            string selectionList, int minValue, int maxValue, string description)
        {
            PlantData.PropertyRow row = (PlantData.PropertyRow)this.NewRow();
            row.PropertyKey = propertyKey;
            row.PropPlantGuid = plantGuid;
            row.IsSystem = isSystem;
            row.IsReadOnly = isReadOnly;
            row.IsHidden = isHidden;
            row.Name = name;
            row.PropType = propType;
            row.SetTypedValue(value);
            row.PropUnit = propUnit;
            row.IsMandatory = isMandatory;
            row.IsSelection = isSelection;
            row.SelectionList = selectionList;
            row["MinValue"] = minValue.ToString(CultureInfo.InvariantCulture);
            row["MaxValue"] = maxValue.ToString(CultureInfo.InvariantCulture);
            row.Description = description;
            this.Rows.Add(row);
            return row;
        }
    }
}
