/*
 * Imports recorded operating values from a delimited text file into a plant document's value
 * table. Init stores the document and import definition and loads the settings from the
 * definition's serialized XML, or applies defaults when there is none. The interface's
 * QueryRecValues resets the per-run state and reads the file line by line from the configured
 * first row. It splits each line into fields and collects one row per distinct date in an
 * intermediate table with columns C1..Cn. It then maps each import reference onto one of those
 * columns and appends its values to the caller's table, deriving the result code from the
 * collected messages.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.ImportExport;
using static Jaldeto.Common.PlantData;
using Obrotro.Framework;

namespace Jaldeto.DataExchange
{
	public class CsvImport : IImport
	{
		/// <summary>
		/// Settings read throughout an import run (first row, date column, separator, language
		/// code, Mwaste offset); Init replaces them, and the config form receives this instance so
		/// it can reach them.
		/// </summary>
		internal CsvImportConfigData m_Config = new CsvImportConfigData();

		private string m_sFullFileName = string.Empty;
		internal PlantDocument m_PlantDoc;
		internal ImportDefinitionRow m_ImportDefRow;
		private bool m_bIsInitialized = false;
		private ImportResult m_Result;
		/// <summary>
		/// Intermediate table keyed by record date; stays null until a line at or after the first
		/// row is read, in which case nothing is applied to the caller's table.
		/// </summary>
		private RecordedValueTable m_RecValues;
		private CultureInfo m_Ci;
		/// <summary>
		/// One-based number of the line currently read, used as the prefix of line-related
		/// messages.
		/// </summary>
		private int m_LineNumber;
		/// <summary>
		/// Fields of the line being processed; shared by InitRecValuesTable, ImportLine and
		/// GetDateColumn, which must run after it is set.
		/// </summary>
		private string[] m_CurrentImportRow;

		const string CsvFileExtensions = "CSV";

		#region IImport Members

		public string Name
		{
			get { return "CSV file import"; }
		}

		public string Description
		{
			get { return "Implements import of operation data from CSV files"; }
		}

		/// <summary>
		/// Throws on either null argument; a null Config column on the definition row means
		/// defaults, otherwise the stored bytes are deserialized. Returns true in every path that
		/// does not throw.
		/// </summary>
		public bool Init(PlantDocument doc, ImportDefinitionRow importDefRow)
		{
			if (doc is null) throw new System.ArgumentNullException("doc", "The plant document must be passed!");
			if (importDefRow is null) throw new System.ArgumentNullException("importDefRow", "The import definition row must be passed!");

			m_PlantDoc = doc;
			m_ImportDefRow = importDefRow;
			m_sFullFileName = string.Empty;
			if (m_ImportDefRow.IsConfigNull())
			{
				m_Config.ApplyConfigDefaults();
			}
			else
			{
				DeSerializeConfig(m_ImportDefRow.Config);
			}

			m_bIsInitialized = true;
			return m_bIsInitialized;
		}

		public string DataSource
		{
			get { return m_sFullFileName; }
			set { m_sFullFileName = value; }
		}

		public bool HasConfigDialog
		{
			get { return true; }
		}

		public bool CanSelectDataSourceFile
		{
			get { return true; }
		}

		public string DataSourceExtensions
		{
			get { return CsvFileExtensions; }
		}

		/// <summary>
		/// Resets all per-run fields so the same instance can import repeatedly; the culture is
		/// built without user overrides. Any error message gives Error, otherwise any warning gives
		/// Warning, otherwise Done.
		/// </summary>
		ImportResult Jaldeto.Facade.ImportExport.IImport.QueryRecValues(RecValueDataTable data)
		{
			m_Result = new ImportResult();
			m_RecValues = null;
			m_LineNumber = 0;
			m_CurrentImportRow = null;
			m_Ci = new CultureInfo(m_Config.CommonSettings.LangCode, false);
			QueryRecValues(data);

			if (HasMessage(MessageLevel.Error))
			{
				m_Result.ResultCode = ResultCode.Error;
			}
			else if (HasMessage(MessageLevel.Warning))
			{
				m_Result.ResultCode = ResultCode.Warning;
			}
			else
			{
				m_Result.ResultCode = ResultCode.Done;
			}

			return m_Result;
		}

		bool Jaldeto.Facade.ImportExport.IImport.ShowConfigDialog(PlantDocument doc, object owner)
		{
			return ShowConfigDialog(doc, owner);
		}

		public event ProgressEventHandler Progress;
		#endregion

		#region Config Data Serialization

		/// <summary>
		/// Returns the settings as XML bytes, or null when writing fails, after tracing the
		/// exception.
		/// </summary>
		internal byte[] SerializeConfig()
		{
			byte[] config = null;

			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					m_Config.WriteXml(ms);
					config = ms.ToArray();
					ms.Close();
				}
			}
			catch (Exception e)
			{
				FWTrace.TraceException(e, "Error serializing the import configuration.");
			}

			return config;
		}

		/// <summary>
		/// Clears the settings before reading so rows from an earlier configuration do not mix with
		/// the new ones; null input or a read failure falls back to defaults.
		/// </summary>
		internal void DeSerializeConfig(byte[] config)
		{
			if (config is null)
			{
				m_Config.ApplyConfigDefaults();
				return;
			}

			try
			{
				using (MemoryStream ms = new MemoryStream(config))
				{
					m_Config.Clear();
					m_Config.ReadXml(ms);
					ms.Close();
				}
			}
			catch (Exception e)
			{
				FWTrace.TraceException(e, "Error creating import configuration from serialized data.");
				m_Config.ApplyConfigDefaults();
			}
		}

		#endregion

		#region Private Methods

		private bool ShowConfigDialog(PlantDocument doc, object owner)
		{
			// Init must have run, because the form works on the loaded settings.
			if (!m_bIsInitialized) throw new InvalidOperationException("The interface must be initialize before calling 'ShowConfigDialog()' method!");

			DialogResult drResult;
			using (CsvImportConfigForm cicForm = new CsvImportConfigForm(this))
			{
				// The owner becomes the dialog's parent only when it is a window handle holder;
				// any other object shows the dialog unowned. Only OK counts as accepted.
				if (owner is IWin32Window)
				{
					drResult = cicForm.ShowDialog((IWin32Window)owner);
				}
				else
				{
					drResult = cicForm.ShowDialog();
				}
			}

			return drResult == DialogResult.OK;
		}

		private bool HasMessage(MessageLevel level)
		{
			foreach (DataExchangeMessage dem in m_Result.Messages)
			{
				if (dem.Level == level) return true;
			}
			return false;
		}

		/// <summary>
		/// Clamps progress to the range 0..1, e.g. 1.5 becomes 1 and -0.2 becomes 0. Returns false
		/// when a handler sets Cancel, and true when nobody subscribes.
		/// </summary>
		private bool FireProgressEvent(string msg, float progress)
		{
			if (this.Progress is object)
			{
				if (progress < 0)
				{
					progress = 0;
				}
				else if (progress > 1)
				{
					progress = 1;
				}

				ProgressEventArgs e = new ProgressEventArgs(msg, progress);
				this.Progress(this, e);

				return !e.Cancel;
			}

			return true;
		}

		private void QueryRecValues(RecValueDataTable data)
		{
			this.FireProgressEvent("Reading import file...", 0);
			using (StreamReader sr = File.OpenText(this.DataSource))                 
			{
				string line = null;
				m_LineNumber = 0;

				while ((line = sr.ReadLine()) != null)
				{
					m_LineNumber++;

					if (m_LineNumber >= m_Config.CommonSettings.FirstRow)
					{
						m_CurrentImportRow = line.Split(m_Config.ColumnSeperator);

						// init import column structure
						if (m_LineNumber == m_Config.CommonSettings.FirstRow)
						{
							InitRecValuesTable();
						}

						ImportLine();
					}
				}
			}
			// Applies values only if at least one line was imported.
			if (m_RecValues is object) ApplyImportedValues(data);
		}

		private void InitRecValuesTable()
		{
			m_RecValues = new RecordedValueTable();
			// Columns are named by one-based position, e.g. three fields give C1, C2 and C3,
			// including the date column.
			for (int index = 1; index <= m_CurrentImportRow.Length; index++)
			{
				m_RecValues.AddColumn("C" + index.ToString());
			}
		}

		private void ImportLine()
		{
			// read date
			DateTime dt = GetDateColumn();
			// DateTime.MinValue is the "no date" marker from GetDateColumn; such lines are
			// dropped.
			if (dt == DateTime.MinValue) return;

			// check for duplicates
			if (m_RecValues.FindByRecDate(dt) is object)
			{
				AddMessage(MessageLevel.Warning, "Skipping duplicate record at '{0}'", dt);
				return;
			}

			double dVal;
			string org;
			string colName;

			// read data
			DataRow row = m_RecValues.NewRow();
			row["RecDate"] = dt;
			for (int index = 0; index < m_CurrentImportRow.Length; index++)
			{
				// DateColumn is one-based, so DateColumn 1 skips index 0.
				if (index == m_Config.CommonSettings.DateColumn - 1) continue;

				org = m_CurrentImportRow[index];
				// Empty or unparsable fields become NaN and are stored as DBNull.
				dVal = string.IsNullOrEmpty(org) ? double.NaN : this.ToDouble(org);
				colName = "C" + (index + 1).ToString();
				// A later line with more fields than the first imported line adds the missing
				// columns here.
				if (!m_RecValues.Columns.Contains(colName)) m_RecValues.AddColumn(colName);
				row[colName] = double.IsNaN(dVal) ? Convert.DBNull : dVal;
			}

			// add row
			m_RecValues.Rows.Add(row);
		}

		/// <summary>
		/// Returns MinValue when the date index lies beyond the fields or parsing fails, each with
		/// a warning; an empty date field returns MinValue silently.
		/// </summary>
		private DateTime GetDateColumn()
		{
			// init result
			System.DateTime dtResult = System.DateTime.MinValue;

			// get date field
			int iDateColIndex = m_Config.CommonSettings.DateColumn - 1;
			if (iDateColIndex >= m_CurrentImportRow.Length)
			{
				AddMessage(MessageLevel.Warning, m_LineNumber, "No date column with comonm index {0} found!", m_Config.CommonSettings.DateColumn);
				return dtResult;
			}
			string sDateField = m_CurrentImportRow[iDateColIndex];
			if (string.IsNullOrEmpty(sDateField)) return dtResult;

			// try to convert expression into date
			try
			{
				if (!string.IsNullOrEmpty(sDateField))
				{
					dtResult = System.DateTime.Parse(sDateField, m_Ci, System.Globalization.DateTimeStyles.None);
				}
			}
			catch (System.FormatException) { }
			
			// is it a valid date
			if (dtResult == System.DateTime.MinValue)
			{
				AddMessage(MessageLevel.Warning, m_LineNumber, "The expression '{0}' (column index {1}) is not a valid date!", sDateField, m_Config.CommonSettings.DateColumn);
			}

			// return
			return dtResult;
		}

		/// <summary>
		/// Each import reference names a source column such as C3. A path starting with "=" loses
		/// that character, and AddColumn is called with the rest when no such column exists.
		/// Unknown paths are reported and skipped, and null cells are skipped. Infinite values are
		/// reported instead of added.
		/// </summary>
		private void ApplyImportedValues(RecValueDataTable data)
		{
			string path;
			DataColumn col;
			double val;
			foreach (ImportRefRow ir in m_PlantDoc.ImportRef.Select())
			{
				// compute new column if needed
				path = ir.Path;
				if (path.StartsWith("="))
				{
					path = path.Substring(1);
					if (!m_RecValues.Columns.Contains(path))
					{
						m_RecValues.AddColumn(path);
					}
				}

				// goto next record if the column is not part of our source data
				if (!m_RecValues.Columns.Contains(path))
				{
					AddMessage(MessageLevel.Warning, "The expression '{0}' is not a valid column expression!", ir.Path);
					continue;
				}

				// import data here 
				col = m_RecValues.Columns[path];
				foreach (DataRow rvr in m_RecValues.Select())
				{
					if (rvr.IsNull(col)) continue;
					val = (double)rvr[col];
					
					if (double.IsInfinity(val))
					{
						AddMessage(MessageLevel.Warning, "Date: {0:d} {0:T}, Component: {1}, ParamKey: '{2}', infinite number will be ignored!",
							(DateTime)rvr[m_RecValues.RecDateColumn], GetComponentKey(ir.ComponentId), ir.ParamKey);
					}
					else
					{
						// The original value is written in invariant culture, so it does not
						// depend on the file's language.
						AddRecValue(data, (DateTime)rvr[m_RecValues.RecDateColumn], ir.ComponentId, ir.ParamKey, val.ToString(CultureInfo.InvariantCulture), val);
					}
				}
			}
		}

		private string GetComponentKey(int componentId)
		{
			// Uses the component's Name property for messages; empty when it has none.
			PropertyRow pr = m_PlantDoc.Property.GetByComponentKey(componentId, "Name");
			if (pr is null) return string.Empty;
			return pr.PropValue;
		}

		private void AddRecValue(RecValueDataTable data, DateTime recDate, int compId, string paramKey, string org, double dVal)
		{
			// Shifts the date by offset times recording interval minutes; offset -1 with interval
			// 15 moves it 15 minutes earlier.
			if (paramKey == "Mwaste")
			{
				// This is a very special param, it needs to be offset by the import configuration
				recDate = recDate.AddMinutes(m_Config.CommonSettings.MwasteOffset * JaldetoConfig.System.RecordingInterval);
			}

			RecValueRow rvr;
			rvr = data.NewRecValueRow();
			rvr.RecDate = recDate;
			rvr.ComponentId = compId;
			rvr.ParamKey = paramKey;
			rvr.OrgValue = org;
			// NaN leaves NumValue unset.
			if (!double.IsNaN(dVal)) rvr.NumValue = dVal;
			data.AddRecValueRow(rvr);

			// update import result
			m_Result.RecordsImported++;
			// Widens the imported date range to include this record.
			if (m_Result.FirstDayImported > recDate) m_Result.FirstDayImported = recDate;
			if (m_Result.LastDayImported < recDate) m_Result.LastDayImported = recDate;
		}

		/// <summary>
		/// A trailing percent sign is removed and the number scaled; with culture en-US, "12.5%"
		/// gives 0.125. Any parse failure gives NaN rather than an exception.
		/// </summary>
		private double ToDouble(string org)
		{
			try
			{
				if (string.IsNullOrEmpty(org)) return double.NaN;

				// percentage value ?
				bool bIsPercent = org.EndsWith("%");
				if (bIsPercent) org = org.Substring(0, org.Length - 1);

				// compute result
				double result = System.Convert.ToDouble(org, m_Ci);
				if (bIsPercent) result *= 0.01;

				// return result
				return result;
			}
			catch
			{
				return double.NaN;
			}
		}

		private void AddMessage(MessageLevel level, int lineNumber, string format, params object[] args)
		{
			DataExchangeMessage dem = new DataExchangeMessage();
			dem.Level = level;
			// Prefixes the line number, e.g. "Line:7 " before the formatted text.
			dem.Text = "Line:" + lineNumber.ToString() + " " + string.Format(format, args);
			m_Result.Messages.Add(dem);
		}

		private void AddMessage(MessageLevel level, string format, params object[] args)
		{
			DataExchangeMessage dem = new DataExchangeMessage();
			dem.Level = level;
			dem.Text = string.Format(format, args);
			m_Result.Messages.Add(dem);
		}

		#endregion
	}
}
