/*
 * Builds the variable set for one oven line and period, keyed by parameter key. InitVars loads
 * recorded values into a CalcDataTable, drops skipped intervals and checks the record count. It
 * then applies defaults or manual input, turns each data column into one measured Variable, adds
 * result variables from the result template, and adds totals over a separate period. InitCheckVars
 * runs the same chain without skipping or totals. Each step writes its problems into a message
 * list, and the first failure returns that list without running later steps. The Period and Line
 * set here are used by later calls such as UpdateTotalsFromManualInputs.
 */
using System;
using Obrotro.Math;
using Jaldeto.Common;
using static Jaldeto.Common.PlantData;
using System.Data;
using System.Collections.Generic;
using Obrotro.Framework;

namespace Jaldeto.Facade.Calculation
{
    public class Variables : Dictionary<string, Variable>
    {
        private Period m_Period;
        private OvenLine m_Line;
        private Jaldeto.Facade.PlantDocument m_Doc;
        private CalcMessages m_Messages;
        private bool m_UseCachedRecValues;
        private PlantDocumentSystem m_PlantDocSystem;

        public Variables(Jaldeto.Facade.PlantDocument doc, bool useCachedRecValues)
        {
            m_Doc = doc;
            m_UseCachedRecValues = useCachedRecValues;
        }

        public OvenLine Line 
        {
            get { return m_Line; }
        }

        public Period Period
        {
            get { return m_Period; }
        }
        
        /// <summary>
        /// Resets the messages, period and line. Running it twice on one instance would add
        /// existing keys again, and Dictionary.Add throws on those, so initialise each instance
        /// only once.
        /// </summary>
        public CalcMessages InitCheckVars(Period period, OvenLine line, ManualInput manualInputs)
        {
            m_Messages = new CalcMessages();
            m_Period = period;
            m_Line = line;

            CalcDataTable dt = new CalcDataTable(m_Doc, m_Messages, m_Line, m_UseCachedRecValues);

            // The first record is one interval after FirstDate, and the count is the whole number
            // of intervals. For example, a 70-minute period with a 15-minute interval loads 4
            // records starting at FirstDate + 15.
            dt.Load(m_Period.FirstDate.AddMinutes(JaldetoConfig.System.RecordingInterval),
                JaldetoConfig.System.RecordingInterval, 
                (int)m_Period.Minutes / JaldetoConfig.System.RecordingInterval);

            // The record count is checked before defaults or manual input are applied.
            if (!CheckRecordCount(dt))
            {
                return m_Messages;
            }

            // Either defaults or manual input is applied, never both.
            if (manualInputs == null)
            {
                if (!dt.ApplyDefaultValues())
                {
                    return m_Messages;
                }
            }
            else
            {
                if (!dt.ApplyManualInputs(manualInputs))
                {
                    return m_Messages;
                }
            }

            if (!AddVars(dt))
            {
                return m_Messages;
            }

            // Unlike in InitVars, the result of AddResultVars is not checked here.
            AddResultVars();

            return m_Messages;
        }

        public CalcMessages InitVars(Period period, OvenLine line, ManualInput manualInputs, 
                                     List<DateTime> skipedDates, Period totalPeriod)
        {
            m_Messages = new CalcMessages();
            m_Period = period;
            m_Line = line;

            CalcDataTable dt = new CalcDataTable(m_Doc, m_Messages, m_Line, m_UseCachedRecValues);

            dt.Load(m_Period.FirstDate.AddMinutes(JaldetoConfig.System.RecordingInterval),
                JaldetoConfig.System.RecordingInterval,
                (int)m_Period.Minutes / JaldetoConfig.System.RecordingInterval);

            // Each skipped date inside the period removes the record that ends at it, that is,
            // rows with RecDate in (date − interval, date]. Dates outside the period are ignored.
            // Because this runs before the count check, skipping can leave too few records.
            if (skipedDates != null)
            {
                foreach(DateTime dateTime in skipedDates)
                {
                    if (dateTime < m_Period.FirstDate || dateTime > m_Period.LastDate)
                    {
                        continue;
                    }
                    string filter = string.Format("RecDate > {0} AND RecDate <= {1}",
                        StringUtil.AdoDateTimeExpression(dateTime.AddMinutes(-JaldetoConfig.System.RecordingInterval)), 
                        StringUtil.AdoDateTimeExpression(dateTime));
                    DataRow[] rows = dt.Select(filter);
                    foreach (DataRow row in rows)
                    {
                        dt.Rows.Remove(row);
                    }
                }
            }

            if (!CheckRecordCount(dt))
            {
                return m_Messages;
            }

            if (manualInputs == null)
            {
                if (!dt.ApplyDefaultValues())
                {
                    return m_Messages;
                }
            }
            else
            {
                if (!dt.ApplyManualInputs(manualInputs))
                {
                    return m_Messages;
                }
            }

            if (!AddVars(dt))
            {
                return m_Messages;
            }

            if (!AddResultVars())
            {
                return m_Messages;
            }

            // Totals cover totalPeriod, which may differ from the averaging period.
            AddTotals(totalPeriod);

            return m_Messages;
        }

        /// <summary>
        /// Overwrites the total ('T') parameters of the current line with the user's manual values.
        /// Each key must already exist, as added by AddTotals, or the indexer throws. The day count
        /// is the absolute whole-day difference minus one, at least 1, so the 1st to the 8th gives
        /// 6. A missing uncertainty is derived as the average times the relative uncertainty for
        /// that day count.
        /// </summary>
        public bool UpdateTotalsFromManualInputs(ManualInput mi)
        {
            int daysInPeriod;
            TimeSpan t = mi.Period.LastDate.Subtract(mi.Period.FirstDate);
            daysInPeriod = Math.Abs(t.Days) - 1;
            daysInPeriod = Math.Max(daysInPeriod, 1);

            string filter = "DataSource = 'T' AND ComponentId=" + m_Line.ComponentId;
            foreach (ParamRow paramRow in m_Doc.Param.Select(filter))
            {
                Variable var = this[paramRow.ParamKey];
                AvgValue avgValue = mi.GetUserInput(m_Line.ComponentId, paramRow.ParamKey);
                if (avgValue.IsUncertNull)
                {
                    avgValue.Uncert = avgValue.Avg * CalculatorBase.GetUncertInPercent(paramRow, daysInPeriod);
                }
                this[paramRow.ParamKey].Value = avgValue;
            }

            return true;
        }

        /// <summary>
        /// Throws ArgumentException if the key already exists.
        /// </summary>
        public void Add(string key, string name, string unit, AvgValue val, bool isResult)
        {
            Variable var = new Variable(key, name, unit, val, isResult);
            Add(var.Key, var);
        }

        /// <summary>
        /// The key must exist. The current AvgValue is changed in place rather than replaced.
        /// </summary>
        public void UpdateVar(string key, double avg, double uncert, bool isResult) 
        {
            Variable var = this[key];
            var.Value.Avg   = avg;
            var.Value.Uncert= uncert;
            var.IsResult    = isResult;
        }

        /// <summary>
        /// Adds the parameters of data.
        /// </summary>
        private bool AddVars(CalcDataTable data)
        {
            // Vfg must be present because it supplies the weights for cO2fg and cCO2fg.
            if (!data.Columns.Contains("Vfg"))
            {
                AddError("Vfg", "Parameter 'Vfg': No data found. 'Vfg' values are expexted to aggregate 'c02fg' and 'cC02fg'!");
                return false;
            }

            ParamRow pRow;
            AvgValue av;
            double a;
            double u;
            double weight;
            double W;

            TimeSpan t = m_Period.LastDate.Subtract(m_Period.FirstDate);

            // Anzahl Tage zwischen den beiden Daten
            int dayDiff = Math.Abs(t.Days);
            // Whole days between the dates, at least 1, feed the uncertainty formula. Unlike
            // UpdateTotalsFromManualInputs, no day is subtracted here.
            dayDiff = Math.Max(dayDiff, 1);

            foreach (DataColumn col in data.Columns)
            {
                // RecDate col is ignored
                if (col != data.RecDateColumn)
                {
                    W = 0;

                    // Parameters are looked up for the line's component first, with the plant
                    // component as a fallback.
                    pRow = m_Doc.Param.FindByPrimaryKeys(col.ColumnName, m_Line.ComponentId);
                    if (pRow == null)
                    {
                        pRow = m_Doc.Param.FindByPrimaryKeys(col.ColumnName, m_Doc.PlantComponent.ComponentId);
                    }
                    bool isMassOrVolumeParam = PlantDocument.IsMassOrVolumeParam(pRow.ParamKey);

                    a = 0;
                    u = 0;

                    // Sums the weighted averages over all rows. Example: cO2fg values 10 and 20
                    // with Vfg 1 and 3 give (10 + 60) / 4 = 17.5.
                    foreach (DataRow dr in data.Rows)
                    {
                        //The average value is weighted by its vfg element.
                        weight = GetWeight(pRow, dr);
                        av = (AvgValue)dr[col];
                        a += av.Avg * weight;
                        W += weight;
                    }
                    // Mass or volume parameters keep the plain sum over the period instead of the
                    // mean, so values 5 and 7 give 12.
                    if (!isMassOrVolumeParam)
                    {
                        a = a / W;
                    }

                    // The uncertainty scales with the aggregated value, so a relative value of
                    // 0.02 with a = 17.5 gives 0.35.
                    u = CalculatorBase.GetUncertInPercent(pRow, dayDiff) * a;

                    // Measured variables enter as non-results, so they are known, or exactly known
                    // when u is 0.
                    this.Add(pRow.ParamKey, new Variable(pRow, new AvgValue(a, u), false));
                }
            }

            return true;
        }

        /// <summary>
        /// Only cO2fg and cCO2fg, compared case-sensitively, are weighted by the row's Vfg average;
        /// every other parameter weighs 1 per record.
        /// </summary>
        private double GetWeight(ParamRow paramRow, DataRow row)
        {
            if (paramRow.ParamKey == "cO2fg" || paramRow.ParamKey == "cCO2fg")
            {
                return ((AvgValue)row["Vfg"]).Avg;
            }
            return 1;
        }

        /// <summary>
        /// Queries each total ('T') parameter of the line over the given period. The query starts
        /// one interval after the first date, matching how records are loaded.
        /// </summary>
        private bool AddTotals(Period period)
        {
            DateTime firstDate = period.FirstDate.AddMinutes(JaldetoConfig.System.RecordingInterval);
            DateTime lastDate = period.LastDate;

            string filter = "DataSource = 'T' AND ComponentId=" + m_Line.ComponentId;
            foreach (ParamRow paramRow in m_Doc.Param.Select(filter))
            {
                AvgValue val = PlantDocSystem.QueryDefaultTotalValue(
                    m_Doc, firstDate, lastDate, paramRow, m_Line.ComponentId, m_UseCachedRecValues);

                this.Add(paramRow.ParamKey, new Variable(paramRow, val, false));
            }

            return true;
        }

        /// <summary>
        /// Adds every parameter of the result template as an unknown. Each is preset to its default
        /// value and uncertainty, or to NaN where none is set.
        /// </summary>
        private bool AddResultVars()
        {
            double val;
            double uncert;
            Variable v;

            foreach (ParamRow paramRow in ResultTemplate.Current.ParamTable)
            {
                val = paramRow.IsDefValueNull() ? double.NaN : paramRow.DefValue;
                uncert = paramRow.IsDefUncertNull() ? double.NaN : paramRow.DefUncert;

                v = new Variable(paramRow, new AvgValue(val, uncert), true);
                this.Add(paramRow.ParamKey, v);
            }

            return true;
        }

        /// <summary>
        /// Created on first use with the current permissions and kept for later total queries.
        /// </summary>
        private PlantDocumentSystem PlantDocSystem
        {
            get
            {
                if (m_PlantDocSystem == null)
                {
                    m_PlantDocSystem = new Jaldeto.Facade.PlantDocumentSystem(Jaldeto.Facade.Permissions.Current);
                }
                return m_PlantDocSystem;
            }
        }

        /// <summary>
        /// Checks whether enough records are available for the calculation.
        /// </summary>
        private bool CheckRecordCount(CalcDataTable data)
        {
            // Uses integer division: a 1440-minute observation period with 15-minute records needs
            // 96 records.
            int minRecords = JaldetoConfig.System.CalcObservPeriod / JaldetoConfig.System.RecordingInterval;
            if (data.Rows.Count < minRecords)
            {
                AddError(string.Format("Only {0} records are available. At least {1} records are required!",
                    data.Rows.Count, minRecords));
                return false;
            }
            return true;
        }
        /// <summary>
        /// General error that targets no parameter.
        /// </summary>
        private void AddError(string msg)
        {
            m_Messages.AddErrorMessage(
                CalcMessageTargetType.Common, null, msg);
        }
        /// <summary>
        /// Parameter-specific messages carry the parameter key as their target.
        /// </summary>
        private void AddError(string paramKey, string msg)
        {
            m_Messages.AddErrorMessage(
                CalcMessageTargetType.Param, paramKey, msg);
        }
        private void AddWarning(string paramKey, string msg)
        {
            m_Messages.AddWarningMessage(
                CalcMessageTargetType.Param, paramKey, msg);
        }
        private void AddInfo(string paramKey, string msg)
        {
            m_Messages.AddInfoMessage(
                CalcMessageTargetType.Param, paramKey, msg);
        }

        /// <summary>
        /// Writes one trace line per variable: the key with a colon, padded to 16 characters, then
        /// the value formatted with fmt and right-aligned in 20, then the unit in brackets.
        /// </summary>
        public void TraceVars(string fmt)
        {
            foreach (Variable var in Values)
            {
                System.Diagnostics.Trace.WriteLine(string.Format(
                    "{0} {1} [{2}]",
                    (var.Key+":").PadRight(16),
                    var.Value.ToString(fmt).PadLeft(20),
                    var.Unit));
            }
        }

        public void TraceVars()
        {
            TraceVars(null);
        }
    }
}
