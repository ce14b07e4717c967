/*
 * Writes the calculated values of one oven line to a single CSV file, with one row per reporting
 * step and a final Total row for the whole reporting period. ExportData builds the file name
 * without a sheet, creates its folder, then writes the header and the rows. The columns are the
 * configured mappings that are visible and selected, in their Order. Each cell is a reconciled or
 * an input value, as the mapping chooses, and is formatted and quoted by the base helpers. Write
 * errors are caught and reported in the result, and the writer is disposed in every case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using Jaldeto.Common;
using Jaldeto.Common.DataSetCSV;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Facade.ImportExport;
using Jaldeto.Reports;

namespace Jaldeto.DataExchange.CalcExport
{
    /// <summary>
    /// This class implements the interface 'ICalcExport',
    /// and the abstract class 'Export'.
    /// 
    /// It exports the calculated values computed by
    /// 'Report Calculation 2012' to a CSV file.
    /// </summary>
    class SimpleExport : Export
    {
        private const string ExportProcessorName = "Simple CSV export";
        private const string ExportProcessorDescription = "Implements the export of calculated values for one oven line to a CSV file.";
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

        /// <summary>
        /// Without the simple export right, an error message and the Error code are set and false
        /// is returned; a result that is already in Error also gives false.
        /// </summary>
        internal override bool CheckPermissions(CalcExportResult res)
        {
            if (!Permissions.Current.ExportSimple)
            {
                res.AddMessage(MessageLevel.Error, 
                                "Insufficient rights performing task '{0}'",
                                Permissions.Current.GetTaskDescription("ExportSimple"));
                res.ResultCode = ResultCode.Error;
            }
            return (res.ResultCode != ResultCode.Error);
        }

        /// <summary>
        /// Exports the selected values of each reporting step and of the
        /// total period to a single CSV file.
        /// </summary>
        /// <param name="res">Result object.</param>
        /// <param name="repData">The reportData object passed to the export</param>
        /// <param name="calc">The calculator object</param>
        /// <returns>The result object. If the export failed,
        /// 'CalcExportResult.Messages' provides more information.</returns>
        internal override CalcExportResult ExportData(CalcExportResult res, ReportLineData repData, ReportCalculator2012 calc)
        {
            StreamWriter sw = null;
            try
            {
                string fileName = BuildFileName();
                string directory = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                sw = File.CreateText(fileName);
                // Only mappings with IsVisible and IsSelected set become columns, sorted by Order;
                // the same array drives the header and every row, so the columns line up.
                CalcExportConfig.MappingsRow[] mappings = m_Config.Mappings.Select("IsVisible=1 AND IsSelected=1", "Order") as CalcExportConfig.MappingsRow[];
                AddHeaderRow(sw, mappings);
                AddReportingSteps(sw, mappings, repData, calc.ReportStepPeriods);
                AddStep(sw, mappings, repData, calc.ReportingPeriod, -1, true);
                // Counts one record per reporting step plus the Total row.
                res.RecordsExported = calc.ReportStepPeriods.Count + 1;
                res.FirstDayExported = calc.ReportingPeriod.FirstDate;
                res.LastDayExported = calc.ReportingPeriod.LastDate;
                
            }
            catch (Exception ex)
            {
                res.ResultCode = ResultCode.Error;
                res.AddMessage(MessageLevel.Error, "Error exporting data!" + Environment.NewLine + ex.Message);
            }
            finally
            {
                // Disposing flushes and closes the file, even when writing stopped part way.
                if (sw != null)
                    sw.Dispose();
            }
            return res;
        }

        private void AddHeaderRow(StreamWriter sw, CalcExportConfig.MappingsRow[] mappings)
        {
            string seperator = m_Config.ColumnSeperator;
            for (int i = 0; i < mappings.Length; i++)
            {
                CalcExportConfig.MappingsRow mapping = mappings[i];
                // The three fixed captions come first, joined by the separator through the {0}
                // placeholders. With ';' and captions A and B, the header reads Step;From;To;A;B.
                // With no mappings, only an empty line is written.
                if (i == 0)
                    sw.Write("Step{0}From{0}To", seperator);
                sw.Write(seperator);
                sw.Write(mapping.Caption);
            }
            sw.WriteLine();
        }

        private void AddReportingSteps(StreamWriter sw, CalcExportConfig.MappingsRow[] mappings, ReportLineData repData, List<Period> steps)
        {
            int step = 0;
            foreach (Period step_period in steps)
            {
                // The pre-increment numbers the steps from 1.
                AddStep(sw, mappings, repData, step_period, ++step, false);
            }
        }

        /// <summary>
        /// Writes one row: the step number or Total, the period's first and last dates, then one
        /// value per mapping. Each value is followed by the separator, so the row ends with one.
        /// </summary>
        private void AddStep(StreamWriter sw, CalcExportConfig.MappingsRow[] mappings, ReportLineData repData, Period period, int step, bool iTotalPeriod)
        {
            string seperator = m_Config.ColumnSeperator;
            // step is ignored for the total row, where the caller passes -1.
            sw.Write(iTotalPeriod ? "Total" : step.ToString());
            sw.Write(seperator);
            sw.Write(QuoteIfContains(Format(period.FirstDate), seperator));
            sw.Write(seperator);
            sw.Write(QuoteIfContains(Format(period.LastDate), seperator));
            sw.Write(seperator);
            foreach (CalcExportConfig.MappingsRow mapping in mappings)
            {
                double value;
                // Reconciled mappings read the NLDR tables and the others read the input tables; a
                // missing value comes back as NaN and so becomes an empty field.
                if (mapping.Reconciled)
                    value = GetReconciledValue(repData, period, mapping.ParamKey, iTotalPeriod);
                else
                    value = GetInputValue(repData, period, mapping.ParamKey, iTotalPeriod);
                sw.Write(QuoteIfContains(Format(value), seperator));
                sw.Write(seperator);
            }
            sw.WriteLine();
        }

    } //class
}//namespace
