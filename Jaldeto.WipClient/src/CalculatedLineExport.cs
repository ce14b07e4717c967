/*
 * Exports one line's calculated report results to an Excel file, optionally opening it afterwards.
 * The export is a DataSet with two tables: "Results" holds the reconciled values and "Inputs"
 * holds the input values. Each table has Step/From/To columns and one double column per visible
 * parameter from the document's ParamConfig, chosen by its Reconciled flag. Each table gets one
 * row per reporting step period from the app's Calculator, then a "Total" row over the
 * calculator's CalcPeriod. Values come from results already stored in the document's ReportResults
 * under the line key, so a calculation must have run first.
 */
using System;
using System.Data;
using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Obrotro.Excel;

namespace Jaldeto.WipClient
{
    internal class CalculatedLineExport
    {
        /// <summary>
        /// Document and Calculator are read through this instance at call time, not captured, so
        /// the export uses whatever they hold when DoExport runs.
        /// </summary>
        private WipClient m_App = WipClient.Current;
           
        public CalculatedLineExport()
        {
                        
        }

        /// <summary>
        /// Tables must be created before rows are added, because row filling only writes the double
        /// columns that table creation added. An unknown lineKey or missing data still writes a
        /// workbook, with headers only.
        /// </summary>
        public void DoExport(string fileName, string lineKey, bool openFile)
        {
            DataSet ds = InitDatSet();
            AddResultRows(ds, lineKey);    
            DataSetExport.ExportToExcel(ds, fileName);
            if(openFile)
            {
                OpenExportedFile(fileName);
            }
        }
        
        private DataSet InitDatSet()
        {
            DataSet ds = new DataSet()
                        {
                            Tables = { CreateResultTable("Results", true),
                                       CreateResultTable("Inputs", false) }
                        };
            
            return ds;
        }

        /// <summary>
        /// For example, visible parameters B (Order 1) and A (Order 2) flagged Reconciled=1 give
        /// "Results" the columns Step, From, To, B, A. Without a document or chart config, only the
        /// first three columns exist.
        /// </summary>
        private DataTable CreateResultTable(string tableName, bool  reconciled)
        {
            DataTable dt = new DataTable(tableName);
            dt.Columns.Add("Step", typeof(string));
            dt.Columns.Add("From", typeof(DateTime));
            dt.Columns.Add("To", typeof(DateTime));

            if (m_App.Document == null || m_App.Document.ChartConfigData == null)
                return dt;

            // DataTable.Select filter expression; the flags are compared as 1/0, and rows come
            // back sorted by the Order column.
            string filter = "IsVisible=1 AND Reconciled=" + (reconciled ? 1 : 0);

            foreach (ChartConfigData.ParamConfigRow pr
                in m_App.Document.ChartConfigData.ParamConfig.Select(filter, "Order"))
            {
                dt.Columns.Add(pr.ParamKey, typeof(double));
            }
            return dt;
        }

        private void AddResultRows(DataSet ds, string lineKey)
        {
            // ReportStepPeriods goes through Calculator.ReportCalc, which creates a
            // ReportCalculator2012 if none is cached, so this check can construct one.
            if (m_App.Document == null
                || m_App.Document.ChartConfigData == null
                || m_App.Document.ReportResults == null
                || m_App.Calculator.ReportStepPeriods == null)
            {
                return;
            }
                
            if(!m_App.Document.ReportResults.ContainsKey(lineKey))
                return;
                
            ReportLineData lineData = m_App.Document.ReportResults[lineKey];
            
            //reconciled results
            AddStepResults(ds.Tables["Results"], lineData, true);
            AddTotalResults(ds.Tables["Results"], lineData, true);
            
            //inputs, no reconciled values
            AddStepResults(ds.Tables["Inputs"], lineData, false);
            AddTotalResults(ds.Tables["Inputs"], lineData, false);
        }

        private void AddStepResults(DataTable dt, ReportLineData lineData, bool reconciled)
        {
            // Steps are numbered from 1 in period order.
            int step = 0;

            // per step
            foreach (Period period in m_App.Calculator.ReportStepPeriods)
            {
                DataRow dr = dt.NewRow();
                dr["Step"] = (++step).ToString();
                dr["From"] = period.FirstDate;
                dr["To"] = period.LastDate;
                
                foreach (DataColumn dc in dt.Columns)
                {
                    // The type test skips Step, From and To, so only parameter columns are filled.
                    if (dc.DataType == typeof(double))
                    {
                        if(reconciled)
                        {
                            // Each step value is looked up by the step period's LastDate.
                            dr[dc] = GetReconciledValue(lineData, period, dc.ColumnName, false);
                        }
                        else
                        {
                            dr[dc] = GetInputValue(lineData, period, dc.ColumnName, false);
                        }
                    }
                }
                
                dt.Rows.Add(dr);
             }
        }

        private void AddTotalResults(DataTable dt, ReportLineData lineData, bool reconciled)
        {
            // CalcPeriod is recomputed from FirstDate and CalcInterval on each access; in
            // PastEightHours mode it depends on the current clock.
            Period period = m_App.Calculator.CalcPeriod;
            // total period
            DataRow dr = dt.NewRow();
            dr["Step"] = "Total";
            dr["From"] = period.FirstDate;
            dr["To"] = period.LastDate;

            foreach (DataColumn dc in dt.Columns)
            {
                if (dc.DataType == typeof(double))
                {
                    if(reconciled)
                    {
                        dr[dc] = GetReconciledValue(lineData, period, dc.ColumnName, true);
                    }
                    else
                    {
                        dr[dc] = GetInputValue(lineData, period, dc.ColumnName, true);
                    }
                }
            }

            dt.Rows.Add(dr);
        }
        
        /// <summary>
        /// For the total row, the value is the AVG of the parameter's CommonNLDR row. For a step,
        /// it is the parameter column of the CalcResultNldr row whose date equals the period's
        /// LastDate.
        /// </summary>
        private object GetReconciledValue(ReportLineData lineData,
                    Period period, string paramKey, bool isTotalPeriod)
        {
            object value = DBNull.Value;

            if (period == Period.Empty)
                return value;

            if (isTotalPeriod)
            {
                ReportLineData.CommonNLDRRow row = lineData.CommonNLDR.FindByKey(paramKey);
                if (row != null)
                    value = row.AVG;
            }
            else
            {
                // Without this check, indexing the row by a missing column name would throw
                // instead of yielding an empty cell.
                if(!ReportLineData.ContainsColumn(lineData.CalcResultNldr, paramKey))
                    return DBNull.Value;
                
                ReportLineData.CalcResultNldrRow row = lineData.CalcResultNldr.FindByDate(period.LastDate);
                if(row != null)
                    value = row[paramKey];
                    
            }

            // A missing row, a DBNull or any non-double value all become DBNull, so the Excel cell
            // stays empty.
            return value is double ? value : DBNull.Value ;

        }

        /// <summary>
        /// Same lookup as GetReconciledValue, but against the input tables Common and CalcResult.
        /// </summary>
        private object GetInputValue(ReportLineData lineData, Period period, string paramKey,
                        bool isTotalPeriod)
        {
            object value = DBNull.Value;

            if (period == Period.Empty)
                return value;

            if (isTotalPeriod)
            {
                ReportLineData.CommonRow row = lineData.Common.FindByKey(paramKey);
                if (row != null)
                    value = row.AVG;
            }
            else
            {
                if(!ReportLineData.ContainsColumn(lineData.CalcResult, paramKey))
                    return DBNull.Value;

                ReportLineData.CalcResultRow row = lineData.CalcResult.FindByDate(period.LastDate);
                if (row != null)
                    value = row[paramKey];

            }

            return value is double ? value : DBNull.Value;
        }
                
        /// <summary>
        /// Process.Start with a file name opens it in the application associated with its
        /// extension. Failures are shown to the user and not rethrown, so the export itself still
        /// counts as done.
        /// </summary>
        private void OpenExportedFile(string fileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    System.Diagnostics.Process.Start(fileName);
                }
            }
            catch (Exception e)
            {
                WipClient.ShowException("Error opening exported file!", e);
            }
        }
    }
}
