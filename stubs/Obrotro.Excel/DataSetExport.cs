// Stand-in for DataSetExport of Obrotro.Excel (the maker's Excel library, not available): writes a
// DataSet as an Excel 2003 XML (SpreadsheetML) workbook, one worksheet per table, with the column
// names as the first row.
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace Obrotro.Excel
{
	public static class DataSetExport
	{
		private const string Ns = "urn:schemas-microsoft-com:office:spreadsheet";

		public static void ExportToExcel(DataSet ds, string fileName)
		{
			using (XmlWriter w = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
			{
				w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
				w.WriteStartElement("", "Workbook", Ns);
				w.WriteAttributeString("xmlns", "ss", null, Ns);
				w.WriteStartElement("", "Styles", Ns);
				w.WriteStartElement("", "Style", Ns);
				w.WriteAttributeString("ss", "ID", Ns, "Date");
				w.WriteStartElement("", "NumberFormat", Ns);
				w.WriteAttributeString("ss", "Format", Ns, "General Date");
				w.WriteEndElement(); w.WriteEndElement(); w.WriteEndElement();
				foreach (DataTable table in ds.Tables)
				{
					// Excel allows at most 31 characters and none of []:*?/\ in a sheet name.
					string name = Regex.Replace(table.TableName, @"[\[\]:*?/\\]", "_");
					w.WriteStartElement("", "Worksheet", Ns);
					w.WriteAttributeString("ss", "Name", Ns, name.Length > 31 ? name.Substring(0, 31) : name);
					w.WriteStartElement("", "Table", Ns);
					w.WriteStartElement("", "Row", Ns);
					foreach (DataColumn col in table.Columns)
						WriteCell(w, col.ColumnName);
					w.WriteEndElement();
					foreach (DataRow row in table.Rows)
					{
						if (row.RowState == DataRowState.Deleted)
							continue;
						w.WriteStartElement("", "Row", Ns);
						foreach (DataColumn col in table.Columns)
							WriteCell(w, row[col]);
						w.WriteEndElement();
					}
					w.WriteEndElement(); w.WriteEndElement();
				}
				w.WriteEndElement();
			}
		}

		private static void WriteCell(XmlWriter w, object value)
		{
			w.WriteStartElement("", "Cell", Ns);
			if (value != null && value != DBNull.Value)
			{
				string type = "String", text;
				if (value is DateTime)
				{
					w.WriteAttributeString("ss", "StyleID", Ns, "Date");
					type = "DateTime";
					text = ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
				}
				else if (value is bool)
				{
					type = "Boolean";
					text = (bool)value ? "1" : "0";
				}
				else
				{
					text = Convert.ToString(value, CultureInfo.InvariantCulture);
					// NaN and infinities are not Excel numbers and stay text.
					if (value is IConvertible && !(value is string) && !(value is char) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)
						&& !double.IsNaN(d) && !double.IsInfinity(d))
						type = "Number";
				}
				w.WriteStartElement("", "Data", Ns);
				w.WriteAttributeString("ss", "Type", Ns, type);
				w.WriteString(text);
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}
	}
}
