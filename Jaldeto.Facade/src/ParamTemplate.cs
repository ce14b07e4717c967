/*
 * Reads parameter definitions once from the "Parameters" sheet of an Excel template next to the
 * executing assembly. They go into a ParamDataTable, and group keys are mapped to group names; the
 * result is shared through a lazily created instance. Documents are filled by copying template
 * rows: Scope 'A' rows go to the plant component and Scope 'O' rows to oven line components.
 * Updates either add rows a document lacks or overwrite one column from the template row with the
 * same ParamKey.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Reflection;

using Jaldeto.Common;
using Obrotro.Framework;

using Excel;

namespace Jaldeto.Facade
{
	/// <summary>
	/// Zusammenfassung für PlantConfiguration.
	/// </summary>
	public class ParamTemplate
	{
		private const string ParametersSheetName = "Parameters";
		
		#region Members
		/// <summary>
		/// Set on the first read of Current. If the constructor throws, it stays null and the next
		/// access tries again.
		/// </summary>
		private static ParamTemplate current;

        private Jaldeto.Common.PlantData.ParamDataTable m_data;
		private Dictionary<string, string> paramGroups;
		#endregion

		#region Construction

		private ParamTemplate()
		{
			m_data			= new Jaldeto.Common.PlantData.ParamDataTable();
			paramGroups		= new Dictionary<string, string>();

			LoadFromTemplate();
		}

		private void LoadFromTemplate()
		{
			// aktuelle Ausführungsdatei ermitteln
			string location		= Assembly.GetExecutingAssembly().Location;

			// Pfad der Parametervorlage bilden
			location			= Path.Combine(Path.GetDirectoryName(location), @"Templates\Parameter.xls");

			// A missing template makes the constructor, and so Current, throw.
			if (!File.Exists(location))
				throw new ApplicationException(string.Format("Die Parametervorlage '{0}' konnte nicht geladen werden!", location));

			QueryParameters(location);
		}

		private void QueryParameters(string filePath)
		{
			using(var stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
			{
				// Reading from a binary Excel file ('97-2003 format; *.xls)
				IExcelDataReader excelReader = (Path.GetExtension(filePath).ToUpper() == ".XLSX") ?
				                               ExcelReaderFactory.CreateOpenXmlReader(stream) :
				                               ExcelReaderFactory.CreateBinaryReader(stream);


				// continue inside do-while jumps to NextResult, so an empty sheet or a sheet with
				// another name moves on to the next one. If no "Parameters" sheet exists, nothing
				// is loaded and no error is raised.
				do
				{
					// find parameters sheet
					if (!excelReader.Read()) continue;

					if (excelReader.Name != ParametersSheetName) continue;

					// The reader is already on the sheet's first row, which the row counter below
					// treats as the header.
					QueryParameters(excelReader);
					return;
				} while (excelReader.NextResult());
			}
		}

		private void QueryParameters(IExcelDataReader reader)
		{
			// On the first pass row becomes 1, which is below 2, so the header row is skipped and
			// Read moves to row 2.
			int rows = 2;
			int row = 0;
            Jaldeto.Common.PlantData.ParamRow parameter;
			string paramGroupKey = "?";
			int position = 1;
			do
			{
				row++;

				// skip header row
				if (row < rows) continue;
			
				// stop at first empty line
				object val1 = reader.GetValue(1);
				// An empty cell in column 1 (the parameter key) ends the sheet.
				if(val1 == null || val1 == DBNull.Value || val1.ToString().Length==0) break;

				object val0 = reader.GetValue(0);
				if (val0 is string)
				{
					// A category cell such as "T,Temps, misc" splits into at most two parts,
					// giving key "T" and name "Temps, misc". Later rows without such a cell keep
					// the last group key, and a repeated key keeps its first name.
					string[] cat = ((string)val0).Split(new char[]{','}, 2);
					if (cat.Length == 2)
					{
						paramGroupKey = cat[0];
						if (!paramGroups.ContainsKey(paramGroupKey))
							paramGroups.Add(paramGroupKey, cat[1]);
					}
				}

				// Rows before the first category cell still carry "?"; they are traced and skipped
				// unless a category defines "?".
				if(!paramGroups.ContainsKey(paramGroupKey))
				{
					FWTrace.TraceError("Der Parameter '{0}' ist keiner Gruppe (Kategorie) zugeordnet!", reader.GetString(1));
					continue;
				}

                parameter							= m_data.NewParamRow();
				parameter.ParamKey					= reader.GetString(1).Trim();

				// A whitespace-only key passes the empty-line check above but is skipped here
				// without ending the sheet. Position only advances for rows that are added.
				if (parameter.ParamKey.Length > 0)
				{
					// AddParameters and AddNewParameters replace this 0 with the target
					// component's id.
					parameter.ComponentId				= 0;			// 0 = plant parameter
					parameter.ParamGroupKey				= paramGroupKey;

					parameter.Position					= position++;
					parameter.Name						= reader.GetString(2);

                    string description = reader.GetString(3);
                    if (!string.IsNullOrEmpty(description)) parameter.Description = description;

					parameter.ParamUnit					= reader.GetString(4);

					double value;
					// A blank or non-numeric cell gives NaN, which leaves the column unset.
					if (!double.IsNaN(value = ToDouble(reader.GetValue(5))))
						parameter.MinValue = value;

					if (!double.IsNaN(value = ToDouble(reader.GetValue(6))))
						parameter.MaxValue = value;

					val0 = reader.GetString(7);
                    // Scope is only taken when it is exactly one character; otherwise it becomes
                    // "?". UpdateInterval, DataSource and AccessGroup keep just their first
                    // character, or "?" when empty.
                    parameter.Scope = (((string)val0).Length==1)?(string)val0:"?";

					val0 = reader.GetString(8);
					parameter.UpdateInterval = (((string)val0).Length < 1) ? "?" : ((string)val0).Substring(0, 1);

					val0 = reader.GetString(9);
					parameter.IsOptional = ((string)val0 == "Y");

					val0 = reader.GetString(10);
					parameter.DataSource = (((string)val0).Length < 1) ? "?" : ((string)val0).Substring(0, 1);

					// A longer data-source cell is also stored without its parentheses: "M(AB)"
					// gives DataSource "M" and DataSources "MAB".
					if (((string)val0).Length > 1)
					{
						val0 = ((string)val0).Replace("(", "").Replace(")", "");
						parameter.DataSources = (string)val0;
					}

					val0 = reader.GetString(11);
					parameter.UseDefValue = ((string)val0 == "Y");


					if (!double.IsNaN(value = ToDouble(reader.GetValue(12))))
						parameter.DefValue = value;

					if (!double.IsNaN(value = ToDouble(reader.GetValue(13))))
						parameter.DefUncert = value;

					val0 = reader.GetString(14);
					parameter.AccessGroup = (((string)val0).Length < 1) ? "?" : ((string)val0).Substring(0, 1);


					if (!double.IsNaN(value = ToDouble(reader.GetValue(15))))
						parameter.DefUncertPercent = value;

					if (!double.IsNaN(value = ToDouble(reader.GetValue(16))))
						parameter.SysUncertPercent = value;

					if (!double.IsNaN(value = ToDouble(reader.GetValue(17))))
						parameter.UncertFactor = value;


					m_data.AddParamRow(parameter);
				}
			}
			while (reader.Read());
		}

		/// <summary>
		/// NaN marks "no value": null, DBNull, empty text and failed conversions all return it.
		/// </summary>
		private double ToDouble(object obj)
		{
			if (obj != null && obj != DBNull.Value && obj.ToString().Length > 0)
			{
				try
				{
					return Convert.ToDouble(obj);
				}
				catch {}
			}

			return double.NaN;
		}
		#endregion

		#region Operations
		private void AddParameters(PlantDocument doc, int compId, string filter)
		{
			foreach (PlantData.ParamRow scopeRow in m_data.Select(filter))
			{
				var row = doc.Param.NewParamRow();

				#region Wert für Autoinkrement-Wert (AutoId) übernehmen
				// NewParamRow gives the row its own AutoId, and copying ItemArray would overwrite
				// it with the template's, so the value is saved and restored.
				int autoId = row.AutoId;
				row.ItemArray = (object[])scopeRow.ItemArray.Clone();
				row.AutoId = autoId;
				#endregion

				// Replaces the template's ComponentId 0 with the target component.
				row.ComponentId = compId;
				doc.Param.AddParamRow(row);
			}
		}

		private void AddNewParameters(PlantDocument doc)
		{
			foreach (PlantData.ComponentRow compRow in doc.Component.Select())
			{
				// Component id 1 receives Scope 'A' parameters; every other component receives
				// Scope 'O'.
				if (compRow.ComponentId == 1)
					AddNewParameters(doc, compRow, "Scope='A'");
				else
					AddNewParameters(doc, compRow, "Scope='O'");
			}
		}

        private void AddNewParameters(PlantDocument doc, PlantData.ComponentRow compRow, string filter)
		{
			foreach (PlantData.ParamRow paramRow in m_data.Select(filter))
			{
				// Only template parameters missing for this component are copied, so existing rows
				// stay as they are and repeated runs add nothing twice.
				if (doc.Param.FindByPrimaryKeys(paramRow.ParamKey, compRow.ComponentId) == null)
				{
					var row = doc.Param.NewParamRow();

					#region Wert für Autoinkrement-Wert (AutoId) übernehmen
					int autoId = row.AutoId;
					row.ItemArray = (object[]) paramRow.ItemArray.Clone();
					row.AutoId = autoId;
					#endregion

					row.ComponentId = compRow.ComponentId;
					doc.Param.AddParamRow(row);
				}
			}
		}

		public static ParamTemplate Current
		{
			get
			{
				if (current == null)
					current = new ParamTemplate();

				return current;
			}
		}

		internal void AddParamGroups(PlantDocument doc)
		{
			foreach (string key in this.paramGroups.Keys)
			{
				// Adds one row for each key/name pair collected while reading the sheet.
				doc.ParamGroup.AddParamGroupRow(key, this.paramGroups[key], null);
			}
		}

		internal void AddPlantParameter(PlantDocument doc)
		{
			string filter = "Scope='A'";
			int compId = doc.PlantComponent.ComponentId;

			AddParameters(doc, compId, filter);
		}

		internal void AddLineParameters(PlantDocument doc, int compId)
		{
			string filter = "Scope='O'";

			AddParameters(doc, compId, filter);
		}

        public Jaldeto.Common.PlantData.ParamDataTable ParamTable
		{
            get { return m_data; }
		}


		/// <summary>
		/// Aktualisiert die Anlagenparameter mit der Konfiguration dieser Parametervorlage
		/// </summary>
		/// <param name="doc">Einzustellendes Dokument</param>
		internal void UpdateParameters(PlantDocument doc, ParamUpdateOptions options)
		{
			// With AddNewParams false, nothing changes.
			if(options.AddNewParams)
				AddNewParameters(doc);
		}

		/// <summary>
		/// Aktualisiert die Parameter mit der Konfiguration dieser Parametervorlage
		/// </summary>
		/// <param name="doc">Einzustellendes Dokument</param>
		internal void UpdateParameter(PlantDocument doc, string colName)
		{
            foreach (PlantData.ParamRow param in doc.Param)
			{
				// Single quotes are doubled for DataTable filter syntax, so key O'X becomes
				// 'O''X'. Only the first match is used, and a null template value leaves the
				// document value unchanged.
				string filter = "ParamKey='" + param.ParamKey.Replace("'", "''") + "'";
				System.Data.DataRow[] scopes = m_data.Select(filter);

				if (scopes.Length < 1 || scopes[0].IsNull(colName)) continue;
				
				param[colName] = scopes[0][colName];
			}
		}

		#endregion
	}
}
