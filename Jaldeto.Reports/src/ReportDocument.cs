/*
 * Wraps a plant document and its report data to answer value queries for report text and charts,
 * and derives plant-wide results from per-line results. Read methods look up an oven line in
 * ReportData.Lines by key. When the line is absent they trace an error and return NaN, null or an
 * empty AvgValue. Expression queries such as "Line.NLDR(lineKey, var)" are split by GetMethodArgs
 * and sent to the per-line queries. AddPlantResults writes an observed period, numbered step
 * periods and summed or share-weighted common results into the plant tables, which
 * QueryReportSteps and GetCommonResult(key) later read back.
 */
using System; 
using System.Collections.Generic; 
using System.Data; 
using Jaldeto.Facade; 
using Jaldeto.Common; 
using Jaldeto.Reports.Chart;
using Jaldeto.Facade.Calculation;
using Obrotro.Framework; 

namespace Jaldeto.Reports
{ 
    /// <summary>
    /// Provides functionality and data for creating a report: 
    /// Plant data, oven line data.
    /// </summary> 
    internal class ReportDocument
    {
        /// <summary>
        /// Both references are kept as given. The queries read the report data, and AddPlantResults
        /// also writes to it.
        /// </summary>
        PlantDocument m_PlantDoc;
        ReportData m_RepData; 

        public ReportDocument(PlantDocument doc, ReportData repData)
        {
            m_PlantDoc = doc;
            m_RepData = repData;
        }

        public PlantDocument PlantDocument
        {
            get { return m_PlantDoc; }
        } 

        public ReportData ReportData
        {
            get { return m_RepData; }
        }

        #region Data Access API

        /// <summary>
        /// The three single-value getters share one pattern: NaN when the line key has no entry in
        /// Lines, otherwise one value read from the line's NLDR result, calculation result or named
        /// table.
        /// </summary>
        public double GetNldrResult(string compKey, string varKey, int iRow)
        { 
            if (!m_RepData.Lines.ContainsKey(compKey))
            {
                FWTrace.TraceError("There are no calculated values for oven line '{0}'!", compKey);
                return double.NaN;
            }

            return m_RepData.Lines[compKey].CalcResultNldr.GetValue(varKey, iRow);
        }

        public double GetCalcResult(string compKey, string varKey, int iRow)
        { 
            if (!m_RepData.Lines.ContainsKey(compKey))
            {
                FWTrace.TraceError("There are no calculated values for oven line '{0}'!", compKey);
                return double.NaN;
            }

            return m_RepData.Lines[compKey].CalcResult.GetValue(varKey, iRow);
        }

        public double GetTableResult(string table, string compKey, string varKey, int iCol)
        {
            if (!m_RepData.Lines.ContainsKey(compKey))
            {
                FWTrace.TraceError("There are no calculated values for oven line '{0}'!", compKey);
                return double.NaN;
            }

            return ReportLineData.GetTableValue(m_RepData.Lines[compKey].Tables[table], varKey, iCol);
        }

        /// <summary>
        /// Returns an empty AvgValue rather than NaN when the line is missing, so callers get the
        /// same kind of result as for a missing variable.
        /// </summary>
        public AvgValue GetCommonResult(string compKey, string varKey)
        { 
            if (!m_RepData.Lines.ContainsKey(compKey))
            {
                FWTrace.TraceError("There are no calculated values for oven line '{0}'!", compKey);
                return new AvgValue();
            }

            return GetCommonResult(m_RepData.Lines[compKey], varKey);
        }

        /// <summary>
        /// Reads the line's common NLDR row for the key. A missing row, or a null AVG or SD cell,
        /// leaves that part of the AvgValue at its default. The share and sum calculations below
        /// rely on this per-line lookup.
        /// </summary>
        private AvgValue GetCommonResult(ReportLineData lineData, string varKey)
        {
            AvgValue avgValue = new AvgValue();
            ReportLineData.CommonNLDRRow row = lineData.CommonNLDR.FindByKey(varKey);
            if (row != null)
            {
                if (!row.IsAVGNull())
                    avgValue.Avg = row.AVG;
                if (!row.IsSDNull())
                    avgValue.Uncert = row.SD;
            }

            return avgValue;
        }

        /// <summary>
        /// Returns every row's value of the variable as one array, or null when the line is
        /// missing. QueryAvgValues pairs it with the matching "_u" column.
        /// </summary>
        internal double[] QueryNldrValues(string lineKey, string varKey)
        {
            if (!m_RepData.Lines.ContainsKey(lineKey))
            {
                FWTrace.TraceError("There are no calculated values for oven line '{0}'!", lineKey);
                return null;
            }

            return m_RepData.Lines[lineKey].CalcResultNldr.GetAllValues(varKey);
        }

        internal double[] QueryCalcValues(string lineKey, string varKey)
        {
            if (!m_RepData.Lines.ContainsKey(lineKey))
            {
                FWTrace.TraceError("There are no calculated values for oven line '{0}'!", lineKey);
                return null;
            }

            return m_RepData.Lines[lineKey].CalcResult.GetAllValues(varKey);
        }

        internal double[] QueryChechekValues(string lineKey, string varKey, string filter)
        {
            if (!m_RepData.Lines.ContainsKey(lineKey))
            {
                FWTrace.TraceError("There are no checked values for oven line '{0}'!", lineKey);
                return null;
            }

            List<double> lstVar = new List<double>();
            // The filter is a DataTable.Select expression such as "Passed=1". Rows whose variable
            // cell is null are skipped, so the result can be shorter than the number of matched
            // rows, and each cell must hold a double for the cast.
            foreach (ReportLineData.CheckedRecordRow row in m_RepData.Lines[lineKey].CheckedRecord.Select(filter))
            {
                if (!row.IsNull(varKey))
                    lstVar.Add((double)row[varKey]);
            }

            return lstVar.ToArray();
        }

        internal PointXY[] QueryChechekPointValues(string lineKey, string varKeyX, string varKeyY, string filter)
        {
            if (!m_RepData.Lines.ContainsKey(lineKey))
            {
                FWTrace.TraceError("There are no checked values for oven line '{0}'!", lineKey);
                return null;
            }

            List<PointXY> lstPoints = new List<PointXY>();
            ReportLineData lineData = m_RepData.Lines[lineKey];
            // If either column is absent the result is an empty array, not null; null is returned
            // only for a missing line.
            if (lineData.CheckedRecord.Columns.Contains(varKeyX) && lineData.CheckedRecord.Columns.Contains(varKeyY))
            {
                foreach (ReportLineData.CheckedRecordRow row in lineData.CheckedRecord.Select(filter))
                {
                    if (!row.IsNull(varKeyX) && !row.IsNull(varKeyY))
                        lstPoints.Add(new PointXY((double)row[varKeyX], (double)row[varKeyY]));
                }
            }

            return lstPoints.ToArray();
        }

        internal PointXY[] QueryNLDRPointValues(string lineKey, string varKeyX, string varKeyY, string filter)
        {
            if (!m_RepData.Lines.ContainsKey(lineKey))
            {
                FWTrace.TraceError("There are no checked values for oven line '{0}'!", lineKey);
                return null;
            }

            List<PointXY> lstPoints = new List<PointXY>();
            foreach (ReportLineData.CalcResultNldrRow row in m_RepData.Lines[lineKey].CalcResultNldr.Select(filter))
            {
                // A point is added only when both coordinates are present.
                if (!row.IsNull(varKeyX) && !row.IsNull(varKeyY))
                    lstPoints.Add(new PointXY((double)row[varKeyX], (double)row[varKeyY]));
            }

            return lstPoints.ToArray();
        }

        /// <summary>
        /// Parses an expression like "Line.Calc(OL1, Mwaste)" into method name, line key and
        /// variable. It then reads the variable and its "_u" uncertainty column from the same
        /// table, and turns each row into one AvgValue built from value and uncertainty, in row
        /// order.
        /// </summary>
        internal AvgValue[] QueryAvgValues(string expression)
        {
            string[] args = GetMethodArgs(expression);
            if (args.Length < 3)
                return null;

            double[] tableValues = null;
            double[] tableValuesU = null;
            // Method names compare case-insensitively. Any other name leaves both arrays null, so
            // the method returns null.
            if (string.Compare(args[0], "Line.NLDR", true) == 0)
            {
                tableValues = QueryNldrValues(args[1], args[2]);
                tableValuesU = QueryNldrValues(args[1], args[2] + "_u");
            }
            else if (string.Compare(args[0], "Line.Calc", true) == 0)
            {
                tableValues = QueryCalcValues(args[1], args[2]);
                tableValuesU = QueryCalcValues(args[1], args[2] + "_u");
            }

            // Null is also returned when the two arrays differ in length, so values and
            // uncertainties are only ever paired row by row.
            if (tableValues == null || tableValuesU == null || tableValues.Length != tableValuesU.Length)
                return null;

            List<AvgValue> lstValues = new List<AvgValue>();
            for (int i = 0; i < tableValues.Length; i++)
                lstValues.Add(new AvgValue(tableValues[i], tableValuesU[i]));

            return lstValues.ToArray();
        }

        /// <summary>
        /// Expects method, line key, x variable and y variable, plus an optional fifth filter
        /// argument.
        /// </summary>
        internal PointXY[] QueryPointValues(string expression)
        {
            string[] args = GetMethodArgs(expression);
            if (args.Length < 4)
                return null;

            // Only "passed" and "failed", in any case, become Select filters. Any other value,
            // including the default "none", becomes null, which DataTable.Select treats as no
            // filter and so returns all rows.
            string filter = args.Length > 4 ? args[4] : "none";
            if (string.Equals(filter, "passed", StringComparison.InvariantCultureIgnoreCase))
                filter = "Passed=1";
            else if (string.Equals(filter, "failed", StringComparison.InvariantCultureIgnoreCase))
                filter = "Passed=0";
            else
                filter = null;

            if (string.Compare(args[0], "Line.Checked", true) == 0)
                return QueryChechekPointValues(args[1], args[2], args[3], filter);
            else if (string.Compare(args[0], "Line.NLDR", true) == 0)
                return QueryNLDRPointValues(args[1], args[2], args[3], filter);

            return null;
        }

        /// <summary>
        /// Reads plant-wide results from the Common table. These rows exist only after
        /// AddPlantResults has run, and a cell stored as null leaves that part at its default.
        /// </summary>
        public AvgValue GetCommonResult(string key)
        {
            AvgValue avgValue = new AvgValue();
            ReportPlantData.CommonRow row = m_RepData.Plant.Common.FindByKey(key);
            if (row != null)
            {
                if (!row.IsAVGNull())
                    avgValue.Avg = row.AVG;
                if (!row.IsSDNull())
                    avgValue.Uncert = row.SD;
            }

            return avgValue;
        } 

        /// <summary>
        /// Queries the report steps (as defined by the user).
        /// </summary>
        /// <returns>The array of all step periods. An empty array if not defined.</returns>
        internal Jaldeto.Facade.Calculation.Period[] QueryReportSteps()
        { 
            List<Jaldeto.Facade.Calculation.Period> lstSteps = new List<Jaldeto.Facade.Calculation.Period>(); 
            // Only rows whose key starts with "Step" are returned, which excludes the "Observed"
            // row written by AddPlantPeriods. The order follows the table's row order.
            foreach (ReportPlantData.PeriodRow row in ReportData.Plant.Period.Rows)
            {
                if (row.Key.StartsWith("Step", StringComparison.InvariantCultureIgnoreCase))
                    lstSteps.Add(new Jaldeto.Facade.Calculation.Period(row.FirstDay, row.LastDay));
            }
            return lstSteps.ToArray();
        } 

        /// <summary>
        /// Each call appends rows to the Period and Common tables instead of replacing them, and it
        /// reads the per-line common results, which must already be present.
        /// </summary>
        internal void AddPlantResults(Jaldeto.Facade.Calculation.Period observedPeriod, List<Jaldeto.Facade.Calculation.Period> reportStepPeriods)
        {
            AddPlantPeriods(observedPeriod, reportStepPeriods);
            CalculateCommonResults();
        } 

        private void AddPlantPeriods(Jaldeto.Facade.Calculation.Period observedPeriod, List<Jaldeto.Facade.Calculation.Period> reportStepPeriods)
        { 
            ReportData.Plant.Period.AddPeriodRow("Observed", observedPeriod.FirstDate, observedPeriod.LastDate); 

            // Steps are numbered from 1 in list order, giving keys "Step1", "Step2" and so on,
            // which QueryReportSteps selects by prefix.
            int iStepNum = 1; 
            foreach (Jaldeto.Facade.Calculation.Period period in reportStepPeriods)
            { 
                ReportData.Plant.Period.AddPeriodRow("Step" + iStepNum, period.FirstDate, period.LastDate);
                iStepNum++; 
            } 
        }

        /// <summary>
        /// Every plant-wide result is derived from the per-line common NLDR rows, not from rows
        /// written earlier in this method, so the order of the calls here only sets the order of
        /// rows in the Common table.
        /// </summary>
        private void CalculateCommonResults()
        {
            AddCommonSum("Mwastetot");
            AddCommonSum("Mwaste"); 
            AvgValue avgWasteTot = CalculateCommonSum("Mwastetot");
            AvgValue avgWaste = CalculateCommonSum("Mwaste"); 
            // Mwasterel is the ratio of the two plant sums, for example 30 / 120 = 0.25. Its
            // uncertainty is NaN, which is stored as null.
            AddCommonResult("Mwasterel", avgWaste.Avg / avgWasteTot.Avg, double.NaN);
            AddCommonShare("mItot", "Mwastetot");
            AddCommonShare("mBtot", "Mwastetot");
            AddCommonShare("mFtot", "Mwastetot"); 
            AddCommonSum("Eitot"); 
            AddCommonSum("Ebiotot");
            AddCommonSum("Efostot"); 
            AddCommonSum("Eaddtot"); 
            AddCommonSum("Eslutot"); 
            AddCommonSum("Etot");
            AddCommonShare("Ebiototrel", "Etot");
            AddCommonShare("Efostotrel", "Etot"); 
            AddCommonShare("Eaddtotrel", "Etot"); 
            AddCommonShare("Eslutotrel", "Etot"); 
            AddCommonSum("CO2bio");
            AddCommonSum("CO2fos"); 
            AddCommonSum("CO2ioC");
            AddCommonSum("CO2add"); 
            AddCommonSum("CO2slu"); 
            AddCommonSum("CO2tot");
            AddCommonShare("CO2biorel", "CO2tot");
            AddCommonShare("CO2fosrel", "CO2tot");
            AddCommonShare("CO2ioCrel", "CO2tot");
            AddCommonShare("CO2addrel", "CO2tot");
            AddCommonShare("CO2slurel", "CO2tot");
            AddCommonSum("E_BIO");
            AddCommonSum("E_FOS");
            AddCommonSum("CO2_BIO");
            AddCommonSum("CO2_FOS");
            AddCommonShare("E_BIOrel", "Etot");
            AddCommonShare("E_FOSrel", "Etot");
            AddCommonShare("CO2_BIOrel", "CO2tot");
            AddCommonShare("CO2_FOSrel", "CO2tot");
        }

        private void AddCommonShare(string varKey, string keyTotal)
        {
            AddCommonResult(varKey, CalculateCommonShare(varKey, keyTotal));
        }

        private void AddCommonSum(string varKey)
        {
            AddCommonResult(varKey, CalculateCommonSum(varKey));
        }

        /// <summary>
        /// Weights each line's share by that line's total: avg = Σ(share·total) / Σtotal and unc =
        /// √Σ(total²·u²) / Σtotal, ignoring the uncertainty of the total itself. Example: shares
        /// 0.2 and 0.4 with totals 100 and 300 give (20 + 120) / 400 = 0.35. With u = 0.01 for
        /// each, unc = √(1 + 9) / 400 ≈ 0.0079.
        /// </summary>
        private AvgValue CalculateCommonShare(string varKey, string keyTotal)
        {
            double avg = 0d;
            double unc = 0d;
            double total = 0d;
            int count = 0;
            foreach (ReportLineData lineData in m_RepData.Lines.Values)
            {
                AvgValue val = GetCommonResult(lineData, varKey);
                AvgValue valTotal = GetCommonResult(lineData, keyTotal);
                avg += val.Avg * valTotal.Avg;
                total += valTotal.Avg;
                unc += valTotal.Avg * valTotal.Avg * val.Uncert * val.Uncert;
                count++;
            }

            // With no lines the default AvgValue is returned instead of dividing by the total.
            if (count < 1)
                return new AvgValue();

            avg /= total;
            unc = 1d / total * Math.Sqrt(unc);

            return new AvgValue(avg, unc);
        }

        /// <summary>
        /// Adds the line averages and combines their uncertainties in quadrature; for example, 10 ±
        /// 3 and 20 ± 4 give 30 ± 5.
        /// </summary>
        private AvgValue CalculateCommonSum(string varKey)
        {
            double avg = 0d;
            double unc = 0d;
            int count = 0;
            foreach (ReportLineData lineData in m_RepData.Lines.Values)
            {
                AvgValue val = GetCommonResult(lineData, varKey);
                avg += val.Avg;
                unc += val.Uncert * val.Uncert;
                count++;
            }

            if (count < 1)
                return new AvgValue();

            unc = Math.Sqrt(unc);

            return new AvgValue(avg, unc);
        }

        /// <summary>
        /// Adds one manual-input value per line; with no lines the sum is 0.
        /// </summary>
        private double CalculateManualInputSum(string key)
        {
            double dSum = 0d; 
            foreach (ReportLineData line in this.ReportData.Lines.Values)
            {
                dSum += line.ManualInput.GetValue(key); 
            } 
            return dSum; 
        }

        private void AddCommonResult(string key, AvgValue avgValue)
        {
            AddCommonResult(key, avgValue.Avg, avgValue.Uncert);
        }

        private void AddCommonResult(string key, double avg, double uncert)
        {
            ReportData.Plant.Common.Rows.Add(key, AsDbValue(avg), AsDbValue(uncert));
        }

        /// <summary>
        /// Sums the variable over every NLDR row of every line and combines the matching "_u"
        /// uncertainties in quadrature. Both results are NaN when no line has any rows.
        /// </summary>
        private AvgValue CalculateSumNLDR(string key)
        {
            double dSum = 0d;
            double dSUM = 0d;
            double du;
            int iCount = 0;
            foreach (ReportLineData line in this.ReportData.Lines.Values)
            {
                for (int i = 0; i < line.CalcResultNldr.Rows.Count; i++)
                {
                    dSum += line.CalcResultNldr.GetValue(key, i);
                    du = line.CalcResultNldr.GetValue(key + "_u", i);
                    dSUM += du * du;

                    iCount++;
                }
            }

            if (iCount > 0)
            {
                dSUM = Math.Sqrt(dSUM); 
            } 
            else
            { 
                dSum = double.NaN; 
                dSUM = double.NaN; 
            } 
            return new AvgValue(dSum, dSUM);
        }

        private AvgValue CalculateAvgNLDR(string key)
        {
            double dAvg = 0d;
            double dUnc = 0d;
            int iCount = 0;
            foreach (ReportLineData line in this.ReportData.Lines.Values)
            {
                for (int i = 0; i < line.CalcResultNldr.Rows.Count; i++)
                {
                    dAvg += line.CalcResultNldr.GetValue(key, i);
                    dUnc += line.CalcResultNldr.GetValue(key + "_u", i) / dAvg;

                    iCount++;
                }
            }

            if (iCount < 1)
                return new AvgValue();
            else
                return new AvgValue(dAvg / iCount, dUnc / iCount);
        }

        /// <summary>
        /// NaN becomes DBNull, so the table stores a null cell, which the IsAVGNull and IsSDNull
        /// checks read back as a missing value.
        /// </summary>
        private object AsDbValue(double d)
        {
            if (double.IsNaN(d))
                return DBNull.Value;
            else
                return d;
        }

        /// <summary>
        /// Splits "Name(a, b)" into the trimmed name followed by the trimmed arguments from
        /// StringUtil.SplitArguments. If there is no "(" after the first character, or no ")" after
        /// it, the whole trimmed expression is the only element. The query methods then see too few
        /// arguments and return null.
        /// </summary>
        private string[] GetMethodArgs(string expression)
        {
            List<string> lstArgs = new List<string>();
            int iParOpen = expression.IndexOf('(');
            int iParClose = expression.LastIndexOf(')');
            if (iParOpen > 0 && iParClose > iParOpen)
            {
                lstArgs.Add(expression.Substring(0, iParOpen).Trim());
                foreach (string arg in StringUtil.SplitArguments(expression.Substring(iParOpen + 1, iParClose - iParOpen - 1)))
                {
                    lstArgs.Add(arg.Trim());
                }
            }
            else
            {
                lstArgs.Add(expression.Trim());
            }

            return lstArgs.ToArray();
        }

        #endregion Data Access API
    }
}
