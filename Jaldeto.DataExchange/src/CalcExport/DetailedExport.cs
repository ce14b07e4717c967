using System;
using System.Data;
using System.IO;

using Jaldeto.Facade;
using Jaldeto.Facade.ImportExport;

namespace Jaldeto.DataExchange.CalcExport
{
    /// <summary>
    /// This class implements the interface 'ICalcExport',
    /// and the abstract class 'Export'.
    /// 
    /// It exports the raw measured values and calculated results computed by
    /// 'Report Calculation 2012' to a CSV file(s).
    /// </summary>
    class DetailedExport : Export
    {
        private const string ExportProcessorName        = "Detailed CSV export";
        private const string ExportProcessorDescription = "Implements the detailed export of calculated values for one oven line to a CSV file.";
        internal override string SupportedFileExtensions
        {
            get { return "csv"; }
        }

        internal override bool HasConfigString
        {
            get { return false; }
        }

        internal override string Name
        {
            get { return ExportProcessorName; }
        }

        internal override string Description
        {
            get { return ExportProcessorDescription; }
        }

        internal override bool CheckPermissions(CalcExportResult res)
        {
            if (!Permissions.Current.ExportDetailed)
            {
                res.AddMessage(MessageLevel.Error,
                                "Insufficient rights performing task '{0}'",
                                Permissions.Current.GetTaskDescription("ExportDetailed"));
                res.ResultCode = ResultCode.Error;
            }
            // Later checks test this code, so an Error already set on the result also blocks the
            // export even when the right is granted.
            return (res.ResultCode != ResultCode.Error);
        }

        /// <summary>
        /// Exports each DataTable of the given report data
        /// to its own CSV file.
        /// </summary>
        /// <param name="res">Result object.</param>
        /// <param name="repData">The reportData object passed to the export</param>
        /// <param name="calc">The calculator object</param>
        /// <returns>The result object. If the export failed,
        /// 'CalcExportResult.Messages' provides more information.</returns>
        internal override CalcExportResult ExportData(CalcExportResult res, Common.ReportLineData repData, Reports.ReportCalculator2012 calc)
        {
            try
            {
                // Each table gets its own file, named from the table name through the ${sheet}
                // token or a " (name)" suffix; two tables with the same name write to the same
                // path, and the later one replaces the earlier.
                foreach (DataTable dataTable in repData.Tables)
                {
                    ExportTable(dataTable, BuildFileName(dataTable.TableName));
                    // The count is of data rows over all tables, header lines not included.
                    res.RecordsExported += dataTable.Rows.Count;
                }
                res.FirstDayExported = calc.ReportingPeriod.FirstDate;
                res.LastDayExported  = calc.ReportingPeriod.LastDate;
            }
            catch (Exception ex)
            {
                // Files written before the failure stay on disk, and RecordsExported keeps the
                // rows counted up to that table.
                res.ResultCode = ResultCode.Error;
                res.AddMessage(MessageLevel.Error, "Error exporting data!" + Environment.NewLine + ex.Message);
            }
            return res;
        }

        private void ExportTable(DataTable table, string fileName)
        {
            string directory = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            string seperator = m_Config.ColumnSeperator;
            // CreateText overwrites an existing file of the same name.
            using (StreamWriter sw = File.CreateText(fileName))
            {
                //add header
                for (int col = 0; col < table.Columns.Count; col++)
                {
                    // Writing the separator before every column but the first keeps the line free
                    // of a trailing separator.
                    if (col > 0)
                        sw.Write(seperator);
                    sw.Write(FormatValue(table.Columns[col].ColumnName, seperator));
                }
                sw.WriteLine();

                //add rows
                foreach (DataRow dr in table.Rows)
                {
                    for (int col = 0; col < table.Columns.Count; col++)
                    {
                        if (col > 0)
                            sw.Write(seperator);
                        sw.Write(FormatValue(dr[col], seperator));
                    }
                    sw.WriteLine();
                }
            }
        }

        private string FormatValue(object obj, string sep)
        {
            if ((obj == null) || (obj == DBNull.Value))
                return string.Empty;

            // Numbers and dates are written unquoted, unless the configured format produces the
            // separator, in which case the value is quoted.
            if (obj is Double)
                return QuoteIfContains(Format((Double)obj), sep);

            if (obj is DateTime)
                return QuoteIfContains(Format((DateTime)obj), sep);

            //else we assume string...
            string text = obj.ToString();

            // Text values are quoted, but a double quote inside the text is not doubled, so such a
            // value can break the quoting.
            text = text.Replace(sep, "~")        //avoid our seperator inside the text...
                .Replace("\r", "").Replace("\n", ""); //newlines are bad in CSV files!

            return "\"" + text + "\"";
        }
    } //class
}//namespace
