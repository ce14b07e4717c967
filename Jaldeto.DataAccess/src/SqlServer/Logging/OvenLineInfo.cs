/*
 * Builds a lookup of oven-line components from the Component and Property tables of a PlantData
 * set, once during construction, and formats a short "key, name" label for a component id that log
 * messages embed. Load walks every component row, collects its Key and Name properties, and keeps
 * only components whose Key starts with "OL". IsLineComponent, the indexer and GetInfoString then
 * read only that dictionary, so later changes to the dataset are not seen.
 */
using System;
using System.Collections.Generic;
using Jaldeto.Common;
using System.Data;

namespace Jaldeto.DataAccess.SqlServer.Logging
{
    internal class OvenLineInfo
    {
        #region Member variables.

        private PlantData _data;
        /// <summary>
        /// Keyed by ComponentId; filled only by Load and holding only components for which a
        /// matching Key was found.
        /// </summary>
        private Dictionary<int, OvenLine> _lines;

        #endregion Member variables.

        //-------------------------------------------------------------------------
        // Constructor
        //-------------------------------------------------------------------------

        #region Constructor.

        internal OvenLineInfo(PlantData data)
        {
            _data = data;
            Load();
        }

        #endregion Constructor.


        //-------------------------------------------------------------------------
        // Private methods
        //-------------------------------------------------------------------------

        #region Private methods.

        private void Load()
        {
            _lines = new Dictionary<int, OvenLine>();

            foreach (DataRow row in _data.Component.Select())
            {
                PlantData.ComponentRow compRow = (PlantData.ComponentRow)row;

                OvenLine line = new OvenLine();
                line.ComponentId = compRow.ComponentId;
                // An empty Key marks the component as not a line until a matching Key property is
                // read; the check after the loop relies on this.
                line.Key = String.Empty;

                // Selects the property rows of this component only, using a DataTable filter
                // expression such as "ComponentId = 7".
                string filter = "ComponentId = " + line.ComponentId.ToString();
                PlantData.PropertyRow[] propertyRowArray =
                    (PlantData.PropertyRow[])_data.Property.Select(filter);
                foreach (PlantData.PropertyRow propertyRow in propertyRowArray)
                {
                    if (!propertyRow.IsPropValueNull())
                    {
                        // A Key not starting with "OL" is ignored, and if there are several
                        // matching Key rows the last one read wins; Name is taken whatever its
                        // value.
                        if (propertyRow.PropertyKey == "Key" && propertyRow.PropValue.StartsWith("OL"))
                        {
                            line.Key = propertyRow.PropValue;
                        }
                        else if (propertyRow.PropertyKey == "Name")
                        {
                            line.Name = propertyRow.PropValue;
                        }
                    }
                }

                if (!String.IsNullOrEmpty(line.Key))
                {
                    // Dictionary.Add throws if a ComponentId appears twice in the Component table.
                    _lines.Add(line.ComponentId, line);
                }
            }
        }

        #endregion //Private methods.

        //-------------------------------------------------------------------------
        // Public methods
        //-------------------------------------------------------------------------

        #region Public methods.

        internal bool IsLineComponent(int componentId)
        {
            return _lines.ContainsKey(componentId);
        }

        #endregion //Public methods.

        //-------------------------------------------------------------------------
        // Indexer
        //-------------------------------------------------------------------------

        #region Indexer.

        internal OvenLine this[int compId]
        {
            get
            {
                if (_lines.ContainsKey(compId))
                {
                    return _lines[compId];
                }
                return null;
            }
        }

        internal string GetInfoString(int componentId)
        {
            OvenLine line = this[componentId];
            if (line == null)
            {
                return "<unknown>";
            }
            // Example: Key "OL2" and Name "Line B" give "OL2, Line B". A line without a Name
            // property gives "OL2, " because String.Format writes null as empty. A non-line id
            // gives "<unknown>".
            return String.Format("{0}, {1}", line.Key, line.Name);
        }

        #endregion //Indexer.

        //-------------------------------------------------------------------------
        // Inner classes.
        //-------------------------------------------------------------------------

        #region Inner class OvenLine.

        internal class OvenLine
        {
            public int ComponentId;
            public string Key;
            public string Name;
        }

        #endregion //Inner class OvenLine.
   }
}
