/*
 * Keeps a list of oven lines in step with one plant document. The constructor builds the list from
 * the document's component and property rows, and adding, deleting or updating a line writes the
 * matching component, property and parameter rows back. A line's key, name, description and chart
 * colour are stored as property rows found by component id and property key. Only components whose
 * Key property starts with "OL" become lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;

using Jaldeto.Common;

namespace Jaldeto.Facade
{
    public class OvenLines : List<OvenLine>
	{
		private PlantDocument doc;

		public OvenLines(PlantDocument doc)
		{
			this.doc = doc;
			Load();
		}

		public void AddNewLine()
		{
			OvenLine oc = new OvenLine();

			// The component row comes first because every property and parameter row added below
			// refers to its ComponentId.
			PlantDocument.ComponentRow comp = doc.Component.AddComponentRow(null);
			oc.ComponentId = comp.ComponentId;
			// Key and name are chosen before Add, so the uniqueness checks only see lines that
			// already exist.
			oc.Key = BuildNewLineKey(doc);
			oc.Name = BuildNewLineName(doc);
			UpdateLineProps(oc);

			// Copies the template rows with Scope 'O' to the new component.
			ParamTemplate.Current.AddLineParameters(doc, oc.ComponentId);
			Add(oc);
		}

        public void DeleteLine(OvenLine line)
		{
			// Child rows go before their parents: recorded values and import references before
			// their parameter, and parameters and properties before the component row.
			DeleteLineParameters(line.ComponentId);
			DeleteLineProperties(line.ComponentId);

            PlantData.ComponentRow comp = doc.Component.FindByComponentId(line.ComponentId);
			comp.Delete();

			// OvenLine does not override Equals, so Remove needs the same instance that is in the
			// list.
			Remove(line);
		}

        public void UpdateLineProps(OvenLine line)
		{
			SetLineProp(line.ComponentId, "Key", line.Key);
			SetLineProp(line.ComponentId, "Name", line.Name);
			SetLineProp(line.ComponentId, "Description", line.Description);
			SetLineProp(line.ComponentId, "ChartColor", line.ChartColor);
		}

        public bool ContainsKey(string key)
		{
            foreach (OvenLine line in this)
			{
				if (line.Key == key) return true;
			}
			
			return false;
		}

        public OvenLine FindByKey(string key)
        {
            foreach (OvenLine line in this)
            {
                if (line.Key == key) return line;
            }

            return null;
        }

        public bool ContainsName(string name)
		{
            foreach (OvenLine line in this)
			{
				if (line.Name == name) return true;
			}
			
			return false;
		}

        public bool ContainsComponentId(int id)
		{
            foreach (OvenLine line in this)
			{
				if (line.ComponentId == id) return true;
			}

			return false;
		}

		private void Load()
		{
            foreach (PlantData.ComponentRow comp in doc.Component.Select())
			{
                OvenLine line = new OvenLine();
				line.ComponentId = comp.ComponentId;
				// An empty key keeps components without a Key property starting with "OL" out of
				// the list (see the length check below).
				line.Key = string.Empty;

                string filter = "ComponentId = " + line.ComponentId;                
                foreach (PlantData.PropertyRow prop in doc.Property.Select( filter ))
				{
					// Null values are skipped, so the OvenLine defaults stay in place.
					if (prop.IsPropValueNull()) continue;

					if (prop.PropertyKey == "Key" && prop.PropValue.StartsWith("OL"))
						line.Key = prop.PropValue;
					else if (prop.PropertyKey == "Name")
						line.Name = prop.PropValue;
					else if (prop.PropertyKey == "Description")
						line.Description = prop.PropValue;
					else if (prop.PropertyKey == "ChartColor")
						line.ChartColor = (Color)prop.GetTypedValue();
				}

				if (line.Key.Length > 0)
					Add(line);
			}
		}

		private void SetLineProp(int componentId, string key, object val)
		{
            PlantData.PropertyRow prop = doc.Property.GetByComponentKey(componentId, key);
			// Works as update-or-insert: an existing row is overwritten in place, while a new row
			// joins the table only after all its fields are set.
			bool isNew = (prop == null);
			if (prop == null) 
				prop = doc.Property.NewPropertyRow();

			prop.ComponentId = componentId;
			prop.PropertyKey = key;
			prop.Name = key;
			prop.IsSystem = false;
			prop.IsReadOnly = false;
			prop.IsSelection = false;
			prop.IsHidden = false;
			// Only Key and Name are marked mandatory.
			prop.IsMandatory = (key == "Key" || key == "Name");
			if (key == "ChartColor")
				prop.PropType = "System.Drawing.Color";
			else
				prop.PropType = "System.String";

			prop.SetTypedValue(val);
			
			if (isNew) doc.Property.AddPropertyRow(prop);
		}

        private string BuildNewLineKey( PlantDocument doc )
		{
			// search for first not used name build name
			string key;
			// The first free number wins, so gaps are filled: with OL1 and OL3 present, OL1 is
			// taken, so OL2 is returned.
			int sufix = 1;
			do
			{
				key		= "OL" + sufix.ToString();
				sufix++;
			}
			while (ContainsKey(key));
			
			return key;
		}

        private string BuildNewLineName(PlantDocument doc)
		{
            string txtNewName = "New oven line";
			// search for first not used name build name
			string name;
			int sufix = 1;
			do
			{
				name = string.Format("[{0} {1}]", txtNewName, sufix++);
			}
			while (ContainsName(name));

			return name;
		}

		private void DeleteLineProperties(int componentId)
		{
			string filter = "ComponentId = " + componentId.ToString();
			foreach (DataRow dr in doc.Property.Select(filter))
			{
                dr.Delete();
			}
		}

		private void DeleteLineParameters(int componentId)
		{
			string filter = "ComponentId=" + componentId.ToString();
			// Removes each matching parameter together with its recorded values and import
			// references, so no child row is left.
			foreach (PlantData.ParamRow param in doc.Param.Select(filter))
			{
				foreach (PlantData.RecValueRow val in param.GetRecValueRows())
					val.Delete();
			
				foreach (PlantData.ImportRefRow imp in param.GetImportRefRows())
					imp.Delete();

				param.Delete();
			}
		}

        private void AddDefaultParameter(PlantDocument doc, int pos, string key, string name, string unit, double min, double max)
        {
            PlantData.ParamRow param = doc.Param.NewParamRow();
            param.ParamKey = key;
            param.ParamGroupKey = "LINE";
            param.Position = pos;
            param.Name = name;
            param.ParamUnit = unit;
            param.IsOptional = true;
            param.MinValue = min;
            param.MaxValue = max;

            doc.Param.AddParamRow(param);
        }
	}
}
