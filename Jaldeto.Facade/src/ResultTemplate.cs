/*
 * Loads result definitions from the "Results" sheet of an Excel workbook into a ParamDataTable.
 * The source is either a given file or, through the lazily created Current instance, the same
 * Parameter.xls template that ParamTemplate reads. The sheet supplies only key, name, description,
 * unit, limits and a default value. Scope, interval, data source and access group are set to "?",
 * and no group is assigned.
 */
using System;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

using Jaldeto.Common;
using Excel;

namespace Jaldeto.Facade
{
	public class ResultTemplate
	{
		private const string ResultsSheetName = "Results";
		private static ResultTemplate current;

        private Jaldeto.Common.PlantData.ParamDataTable m_data;

		/// <summary>
		/// Reads any workbook directly; the result is not cached in Current.
		/// </summary>
		public ResultTemplate(string fileName)
		{
			m_data						= new Jaldeto.Common.PlantData.ParamDataTable();
			LoadFromTemplate(fileName);
		}
		
		private ResultTemplate()
		{
			m_data						= new Jaldeto.Common.PlantData.ParamDataTable();

			// aktuelle Ausführungsdatei ermitteln
			string location		= Assembly.GetExecutingAssembly().Location;

			// Pfad der Parametervorlage bilden
			location = Path.Combine(Path.GetDirectoryName(location), @"Templates\Parameter.xls");

			LoadFromTemplate(location);
		}

		private void LoadFromTemplate(string filename)
		{
			if (!File.Exists(filename))
				throw new ApplicationException(string.Format("Parameter template file '{0}' does not exist !", filename));

			QueryResults(filename);
		}

		private void QueryResults(string filePath)
		{
			using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
			{
				// Reading from a binary Excel file ('97-2003 format; *.xls)
				IExcelDataReader excelReader = (Path.GetExtension(filePath).ToUpper() == ".XLSX") ?
							ExcelReaderFactory.CreateOpenXmlReader(stream) :
							ExcelReaderFactory.CreateBinaryReader(stream);


				// Searches the sheets the same way ParamTemplate does; without a "Results" sheet
				// the table stays empty.
				do
				{
					// find results sheet
					if (!excelReader.Read()) continue;

					if (excelReader.Name != ResultsSheetName) continue;

					QueryResults(excelReader);
					return;
				} while (excelReader.NextResult());
			}
		}

		private void QueryResults(IExcelDataReader reader)
		{
			// With rows set to 2, the first sheet row is skipped as a header, as in ParamTemplate.
			int	rows		= 2;
			int	row			= 0;
			int	position	= 1;
            Jaldeto.Common.PlantData.ParamRow	param;

			do
			{
				row++;

				// skip header row
				if (row < rows) continue;

				// Here the key is in column 0, and the first empty key ends the sheet.
				object paramKey = reader.GetValue(0);

				// stop at first empty line
                if (paramKey == null || paramKey == DBNull.Value || paramKey.ToString().Length == 0) break;

                param							= m_data.NewParamRow();
				// The trimmed key is not checked for length, so a whitespace-only key is added as
				// an empty key.
				param.ParamKey					= paramKey.ToString().Trim();
				param.ComponentId				= 0;			// 0 = plant parameter
                param.ParamGroupKey = "?";

				param.Position					= position++;
				param.Name						= reader.GetString(1);
				
				string description				= reader.GetString(2);
				if (!string.IsNullOrEmpty(description))
                    param.Description = description;

				param.ParamUnit					= reader.GetString(3);
				
				double value;
				if (!double.IsNaN(value = ToDouble(reader.GetValue(4))))
					param.MinValue				= value;

				if (!double.IsNaN(value = ToDouble(reader.GetValue(5))))
					param.MaxValue				= value;

				param.Scope						= "?";
				param.UpdateInterval			= "?";
				param.IsOptional				= false;

				param.DataSource				= "?";

				if (!double.IsNaN(value = ToDouble(reader.GetValue(6))))
					param.DefValue				= value;
                // UseDefValue is true exactly when a numeric default was read from column 6.
                param.UseDefValue               = !param.IsDefValueNull();
				param.AccessGroup				= "?";

				// The ratio is only computed when both values are set and DefValue is non-zero,
				// which avoids division by zero; DefUncert 0.5 with DefValue 10 stores 0.05.
				if (!param.IsDefValueNull() && !param.IsDefUncertNull())
					if (Math.Abs(param.DefValue) > 0)
						param.DefUncertPercent	= param.DefUncert / param.DefValue;

                m_data.AddParamRow(param);
			}
			while (reader.Read());
		}

		/// <summary>
		/// Returns NaN for missing or non-numeric cells, so callers leave the column unset.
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

		/// <summary>
		/// The first access reads the template. If the file is missing, the constructor throws and
		/// current stays null.
		/// </summary>
		public static ResultTemplate Current
		{
			get
			{
				if (current == null)
					current = new ResultTemplate();

				return current;
			}
		}

        public Jaldeto.Common.PlantData.ParamDataTable ParamTable
		{
            get { return m_data; }
		}
	}
}
