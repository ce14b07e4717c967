/*
 * Computes report data for the oven lines of a plant document over a reporting period. For each
 * line, Calculate runs a fixed sequence. Manual-input totals are copied into the result. A
 * plausibility check runs over sliding observation windows, and failed windows not covered by a
 * later successful window become skipped dates. The reporting period is then cut into steps,
 * variables are built per step and calculated twice (with and without adjustment), and totals are
 * computed for the whole period. Stages hand data on through instance fields and line-keyed
 * dictionaries, so they must run in this order, one line at a time, and a Progress handler can
 * cancel and leave partial results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using System.Diagnostics;
using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Obrotro.Framework;

namespace Jaldeto.Reports
{
	/// <summary>
	/// Class calculating report data for a specified period.
	/// </summary>
	public class ReportCalculator2012
	{
		
		private const string extKeyU=" STAB";

        private PlantDocument m_Doc;
        /// <summary>
        /// Plausibility-check results per line key, one entry per observation window, in ascending
        /// window order as produced by GetCheckPeriods.
        /// </summary>
        private Dictionary<string, CalcResult[]> m_CheckResults;
        /// <summary>
        /// Calculation results per line key; it holds only the most recent pass, because Calculate
        /// clears it before the adjusted pass.
        /// </summary>
        private Dictionary<string, CalcResult[]> m_CalcResults;
        private CalculatorBase m_Calculator;
        private ManualInput m_ManualInput;
        private bool m_UseCachedRecValues;
        /// <summary>
        /// Variables for each reporting step of the line being calculated; they are consumed and
        /// changed by a calculation pass, so they are rebuilt before each pass.
        /// </summary>
        private List<Variables> m_ReportStepVars;
        /// <summary>
        /// Step periods from GetReportStepPeriods; after CalculateReport has looped over several
        /// lines, this holds the last line's steps.
        /// </summary>
        private List<Period> m_ReportStepPeriods;
        /// <summary>
        /// End times of check windows that failed and are not covered by a later successful window,
        /// per line key; a date listed here breaks the runs counted when trimming step periods.
        /// </summary>
        private Dictionary<string, List<DateTime>> m_SkipedDates;
        private Period m_ReportingPeriod;
        /// <summary>
        /// The reporting period, extended backwards by one observation period when the step value
        /// is smaller than CalcObservPeriod, so that the first windows also have full history.
        /// </summary>
        private Period m_ObservedPeriod;
        private string m_ProgressPrefix;

        /// <summary>
		/// Occurs when the calculation proceeds.
		/// </summary>
		public event ProgressEventHandler Progress;

        /// <summary>
        /// Picks the calculator. A runtime-compiled one is used only when useCompiler is set and
        /// the document has calculation source; otherwise, or when Compiler returns null, a
        /// CompiledCalculator is used, so m_Calculator is never null after construction.
        /// </summary>
        public ReportCalculator2012(PlantDocument doc, ManualInput manualInput, bool useCompiler, bool useCachedRecValues)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            m_Doc = doc;
            m_ManualInput = manualInput;
            m_UseCachedRecValues = useCachedRecValues;

            if (useCompiler)
            {
                if (string.IsNullOrEmpty(m_Doc.CalcSourceCode))
                {
                    FWTrace.TraceError("There is no calculation source code in the current document, the compiled calculator will be used!");
                }
                else
                {
                    m_Calculator = Compiler.GetCalculator(m_Doc, m_UseCachedRecValues);
                }

            }
            if (m_Calculator == null)
            {
                m_Calculator = new CompiledCalculator(m_Doc, m_UseCachedRecValues);
            }
        }

        /// <summary>
        /// Calculate report
        /// </summary>
        /// <param name="reportingSteps">The time step interval for aggregation of the report results.</param>
        /// <param name="line">The plant line to calculate.</param>
        /// <param name="reportingPeriod">The period to calculate.</param>
        /// <returns>ReportLineData</returns>
        public ReportLineData Calculate(ReportingStep reportingSteps, OvenLine line, Period reportingPeriod, bool debugMode)
        {
            // With manual inputs, the reporting period must lie inside the manual-input period;
            // without manual inputs there is no such bound.
            if (m_ManualInput != null && !m_ManualInput.Period.Includes(reportingPeriod))
            {//Report period muss leicht kleiner oder gleich oder an den Werten des ManualInput sein.
                throw new ArgumentException("The reporting period must be a complete part of the period for manual inputs!", "reportingPeriod");
            }
            // The progress prefix is the first 20 characters of the line name plus ": ", e.g. a
            // 30-character name is cut to 20; an empty or null name gives no prefix.
            m_ProgressPrefix = (string.IsNullOrEmpty(line.Name)) ? "" : line.Name.Substring(0, Math.Min(20, line.Name.Length))+": ";
            ReportLineData results = new ReportLineData();
            m_ReportingPeriod = new Period(reportingPeriod);
            m_ObservedPeriod = new Period(reportingPeriod);
            // The enum value is compared as an integer against CalcObservPeriod minutes. For
            // example, with a 60-minute observation period and a reporting period 08:00–10:00, the
            // observed period becomes 07:00–10:00 when the step value is below 60.
            if((int)reportingSteps<JaldetoConfig.System.CalcObservPeriod)
            {//Alle inneren Perioden muessen um mind. eine Beobachtungsperiode vergroeissert werden um die ganze Report-Period komplett abzudecken.
                m_ObservedPeriod.FirstDate = reportingPeriod.FirstDate.AddMinutes(-JaldetoConfig.System.CalcObservPeriod);
            }



            // The dictionaries are filled with Dictionary.Add keyed by line, so clearing them
            // first keeps repeated calls for the same line from throwing on a duplicate key.
            CheckResults.Clear();
            SkipedDates.Clear();
            CalcResults.Clear();

            if (m_ManualInput != null)
            {
                // Each stage first reports progress; if a handler cancels, the results built so
                // far are returned as they stand.
                if (!FireProgress("Manual inputs...", 0.0f)) return results;
                ApplyManualInput(results, line);
            }

            if (!FireProgress("Plausibility check...", 0.1f)) return results;
            // CheckData must run before ApplyPlausibilityCheck and before the variable creation
            // below, because both read CheckResults and SkipedDates for this line.
            CheckData(line);
            ApplyPlausibilityCheck(results, line);

            if (!FireProgress("Aggregating report steps...", 0.6f)) return results;
            // Step periods are needed by CreateReportiongStepVars for every step mode other than
            // hourly, and by ApplyCalcResult in every mode.
            m_ReportStepPeriods = GetReportStepPeriods(reportingSteps);
            m_ReportStepVars = CreateReportiongStepVars(line, reportingSteps);

            if (!FireProgress("Calculating...", 0.7f)) return results;
            // First pass without adjustment; its results go into the CalcResult table.
            Calculate(line, false);
            ApplyCalcResult(results.CalcResult, line, (reportingSteps == ReportingStep.OneHourOverlaping));

            //Create Vars again (they are changed during calculation)
            m_ReportStepVars = CreateReportiongStepVars(line, reportingSteps);

            if (!FireProgress("NLDR calculation...", 0.8f)) return results;
            // Cleared again because the second pass adds the same line key to CalcResults.
            CalcResults.Clear();
            // Second pass with adjustment set; its results go into CalcResultNldr, and the check
            // records are written in the same stage.
            Calculate(line, true);
            ApplyCheckedRecord(results.CheckedRecord, line, true);
            ApplyCalcResult(results.CalcResultNldr, line, (reportingSteps == ReportingStep.OneHourOverlaping));

            if (!FireProgress("Calculating report totals...", 0.9f)) return results;
            // Totals are computed over the unextended reporting period, not the observed period.
            CalculateReportTotals(results, line, reportingPeriod);

            FireProgress("Calculation completed!", 1.0f);
            return results;
        }

        /// <summary>
        /// Calculate report
        /// </summary>
        /// <returns>ReportData</returns>
        public ReportData CalculateReport(ReportingStep reportingSteps, Period reportingPeriod, bool debugMode)
        {
            return this.CalculateReport(m_Doc.PlantOvenLines, reportingSteps, reportingPeriod, debugMode);
        }

        /// <summary>
        /// Each line is calculated on its own and stored under its key. The shared fields are
        /// overwritten per line, so the ReportDocument plant results use the step periods of the
        /// last line. The timer covers all lines plus building the ReportDocument.
        /// </summary>
        private ReportData CalculateReport(IEnumerable<OvenLine> ovenLines, ReportingStep reportingSteps, Period reportingPeriod, bool debugMode)
        {
            ReportData results = new ReportData();
            Stopwatch timer = new Stopwatch();
            timer.Start();
            foreach (OvenLine line in ovenLines)
            {
                ReportLineData lineData = Calculate(reportingSteps, line, reportingPeriod, debugMode);
                results.Lines.Add(line.Key, lineData);
            }
            ReportDocument reportDoc = new ReportDocument(m_Doc, results);
            // Plant results are added only when manual inputs exist and at least one line got as
            // far as computing step periods.
            if (m_ManualInput != null && m_ReportStepPeriods != null)
            {
                reportDoc.AddPlantResults(reportingPeriod, m_ReportStepPeriods);
            }
            timer.Stop();

            results.JaldetoVersion = CoreAssembly.Version.ToString();
            results.CalcVersion = m_Calculator.Version;
            results.PeriodFirst = reportingPeriod.FirstDate;
            results.PeriodLast = reportingPeriod.LastDate;
            results.ReportingSteps = reportingSteps.ToString();
            results.DebugMode = debugMode;
            results.CalcTime = timer.ElapsedMilliseconds;
            return results;
        }
        #region Properties

        public Period ObservedPeriod
        {
            get { return m_ObservedPeriod; }
        }

        public Period ReportingPeriod
        {
            get { return m_ReportingPeriod; }
        }

        /// <summary>
        /// Created on first access, so Calculate can clear it without a null check.
        /// </summary>
        public Dictionary<string, CalcResult[]> CheckResults
        {
            get
            {
                if (m_CheckResults == null)
                {
                    m_CheckResults = new Dictionary<string, CalcResult[]>();
                }
                return m_CheckResults;
            }
        }

        public Dictionary<string, CalcResult[]> CalcResults
        {
            get
            {
                if (m_CalcResults == null)
                {
                    m_CalcResults = new Dictionary<string, CalcResult[]>();
                }
                return m_CalcResults;
            }
        }

        public List<Period> ReportStepPeriods
        {
            get { return m_ReportStepPeriods; }
        }
        public Dictionary<string, List<DateTime>> SkipedDates
        {
            get
            {
                if (m_SkipedDates == null)
                {
                    m_SkipedDates = new Dictionary<string, List<DateTime>>();
                }
                return m_SkipedDates;
            }
        }
        #endregion

        #region Calculation and check of the variables

        /// <summary>
        /// Runs the calculator's plausibility check once per window from GetCheckPeriods, spreading
        /// the progress from 0.1 towards 0.8. With no windows the step is a float division by zero,
        /// which gives infinity without throwing, and the loop does not run. On cancel the loop
        /// stops, and the partial list is still stored, together with the skipped dates derived
        /// from it.
        /// </summary>
        private void CheckData(OvenLine line)
        {
            List<CalcResult> res = new List<CalcResult>();
            List<Period> checkPeriods = GetCheckPeriods();
            float progress = 0.1f;
            float progressStep = 0.7f / checkPeriods.Count;

            foreach (Period period in checkPeriods)
            {
                progress += progressStep;
                if (!FireProgress("Plausibility check " + period.LastDate.ToShortDateString() + " " + period.LastDate.ToShortTimeString() + " ...", progress)) break;
                CalcResult r = m_Calculator.Check(period, line, m_ManualInput);
                res.Add(r);
            }
            CheckResults.Add(line.Key, res.ToArray());
            SkipedDates.Add(line.Key, CalculateSkipedDates(res));
        }

        /// <summary>
        /// Builds windows of CalcObservPeriod minutes that advance by RecordingInterval. Example
        /// with observation 60, interval 10 and a 180-minute observed period 07:00–10:00: start is
        /// 07:00 - 60 + 10 = 06:10 and end is 09:10. This gives 18 windows, from 06:10–07:10 up to
        /// 09:00–10:00, so the last window ends exactly at the observed end.
        /// </summary>
        private List<Period> GetCheckPeriods()
        {
            List<Period> periods = new List<Period>();
            Period obsPeriod = new Period(ObservedPeriod.FirstDate, ObservedPeriod.LastDate);

            DateTime start = ObservedPeriod.FirstDate.AddMinutes(-JaldetoConfig.System.CalcObservPeriod + JaldetoConfig.System.RecordingInterval);

            // Rounds the start minute down to a multiple of the interval and drops the seconds,
            // e.g. minute 17 with a 15-minute interval becomes 15. When the interval is a whole
            // number of hours, the remainder is 0 and the start snaps to the full hour.
            int minutes = JaldetoConfig.System.RecordingInterval % 60;
            if (minutes != 0)
            {
                minutes = (start.Minute / minutes) * minutes;
            }
            start = new DateTime(start.Year, start.Month, start.Day, start.Hour, minutes, 0);
            DateTime end = start.AddMinutes(obsPeriod.Minutes);

            int obsPeriodMinutes = JaldetoConfig.System.CalcObservPeriod;
            while (start < end)
            {
                periods.Add(new Period(start, start.AddMinutes(obsPeriodMinutes)));
                start = start.AddMinutes(JaldetoConfig.System.RecordingInterval);
            }

            return periods;
        }

        /// <summary>
        /// Walks the windows from latest to earliest, remembering the nearest later successful
        /// window. A failed window is skipped only when its end does not fall inside
        /// (lastGood.FirstDate, lastGood.LastDate]. Example: if 10:00–11:00 succeeded, a failed
        /// 09:50–10:50 is kept, while a failed 09:00–10:00 is skipped. Before any success, lastGood
        /// lies at DateTime.MinValue, so every failed window at the end is skipped.
        /// </summary>
        private List<DateTime> CalculateSkipedDates(List<CalcResult> results)
        {
            List<DateTime> datesToSkip = new List<DateTime>();
            Period lastGood = new Period(DateTime.MinValue, DateTime.MinValue);
            //much faster treatment of periods if treated them backwards
            for (int i = results.Count - 1; i >= 0; i--)
            {
                CalcResult result = results[i];

                if (result.Success)
                {
                    lastGood = new Period(result.Period.FirstDate, result.Period.LastDate);
                }
                else if (result.Period.LastDate > lastGood.LastDate || result.Period.LastDate <= lastGood.FirstDate)
                {
                    datesToSkip.Add(result.Period.LastDate);
                }
            }
            return datesToSkip;
        }
        #endregion

        #region Calc report steps

        /// <summary>
        /// Calculate the start and end of every reporting step.
        /// </summary>
        private List<Period> GetReportStepPeriods(ReportingStep reportingSteps)
        {
            if (reportingSteps == ReportingStep.OneHourOverlaping)
            {
                return GetReportStepHours(ReportingPeriod);
            }
            else if (reportingSteps == ReportingStep.FourHours)
            {
                return GetReportStep4Hours(ReportingPeriod);
            }
            else if (reportingSteps == ReportingStep.Days)
            {
                return GetReportStepDays(ReportingPeriod);
            }
            else if (reportingSteps == ReportingStep.Weeks)
            {
                return GetReportStepWeeks(ReportingPeriod);
            }
            else if (reportingSteps == ReportingStep.Months)
            {
                return GetReportStepMonths(ReportingPeriod);
            }
            else if (reportingSteps == ReportingStep.Years)
            {
                return GetReportStepYears(ReportingPeriod);
            }
            else
                throw new ArgumentOutOfRangeException("reportingSteps");
        }

        /// <summary>
        /// Produces windows of CalcObservPeriod minutes whose starts advance by one hour. The loop
        /// continues until a window end reaches the reporting end. Example with observation 60,
        /// interval 10 and reporting 08:00–10:00: start 07:10 gives 07:10–08:10, 08:10–09:10 and
        /// 09:10–10:10.
        /// </summary>
        private List<Period> GetReportStepHours(Period repPeriod)
        {
            List<Period> lp = new List<Period>();
            DateTime start = repPeriod.FirstDate.AddMinutes(-JaldetoConfig.System.CalcObservPeriod + JaldetoConfig.System.RecordingInterval);
            int minutes = JaldetoConfig.System.RecordingInterval % 60;
            if (minutes != 0)
            {
                minutes = (start.Minute / minutes) * minutes;
            }
            start = new DateTime(start.Year, start.Month, start.Day, start.Hour, minutes, 0);
            Period period = new Period(start, start);
            while (period.LastDate < repPeriod.LastDate)
            {
                period = new Period(start, start.AddMinutes(JaldetoConfig.System.CalcObservPeriod));
                lp.Add(period);
                start = start.AddHours(1);
            }
            return lp;
        }
        private List<Period> GetReportStep4Hours(Period repPeriod)
        {
            // Starts at midnight of the first day, so the minute rounding below acts on minute 0.
            // Four-hour steps follow back to back until one reaches the reporting end, so the last
            // step may end after it.
            DateTime start = repPeriod.FirstDate.Date;

            List<Period> lp = new List<Period>();
            int minutes = JaldetoConfig.System.RecordingInterval % 60;
            if (minutes != 0)
            {
                minutes = (start.Minute / minutes) * minutes;
            }
            start = new DateTime(start.Year, start.Month, start.Day, start.Hour, minutes, 0);
            while (start < repPeriod.LastDate)
            {
                Period period = new Period(start, start.AddHours(4));
                lp.Add(period);
                start = period.LastDate;
            }
            return lp;
        }

        /// <summary>
        /// Whole days from midnight of the first day; e.g. reporting 05.03 06:00 to 07.03 00:00
        /// gives the two days starting 05.03 and 06.03.
        /// </summary>
        private List<Period> GetReportStepDays(Period repPeriod)
        {
            DateTime start = repPeriod.FirstDate.Date;

            List<Period> lp = new List<Period>();
            while (start < repPeriod.LastDate)
            {
                Period period = new Period(start, start.AddDays(1));
                lp.Add(period);
                start = period.LastDate;
            }
            return lp;
        }

        private List<Period> GetReportStepWeeks(Period repPeriod)
        {
            // Steps back to the Monday on or before the first day, so the first week can start
            // before the reporting period; e.g. a Wednesday start moves back two days.
            DateTime start = repPeriod.FirstDate.Date;
            while (start.DayOfWeek != DayOfWeek.Monday) // Start immer am Montag.
            {
                start = start.AddDays(-1);
            }
            List<Period> lp = new List<Period>();
            while (start < repPeriod.LastDate)
            {
                Period period = new Period(start, start.AddDays(7));
                lp.Add(period);
                start = period.LastDate;
            }
            return lp;
        }
        private List<Period> GetReportStepMonths(Period repPeriod)
        {
            DateTime start = repPeriod.FirstDate.Date;
            start = new DateTime(start.Year, start.Month, 1); // Start immer am 1. des Monats
            List<Period> lp = new List<Period>();
            while (start < repPeriod.LastDate)
            {
                Period period = new Period(start, start.AddMonths(1));
                lp.Add(period);
                start = period.LastDate;
            }
            return lp;
        }
        private List<Period> GetReportStepYears(Period repPeriod)
        {
            DateTime start = repPeriod.FirstDate.Date;
            start = new DateTime(start.Year, 1, 1); // Start immer am 1. Januar.
            List<Period> lp = new List<Period>();
            while (start < repPeriod.LastDate)
            {
                Period period = new Period(start, start.AddYears(1));
                lp.Add(period);
                start = period.LastDate;
            }
            return lp;
        }
        #endregion

        #region Variables
        /// <summary>
        /// In hourly mode, one variable set is built for each successful check window, using the
        /// window as both the init and the step period, and sets whose initialization reports
        /// errors are dropped. In the other modes, one set is built per step period through
        /// CreateVarsFromCheckResult, and steps without enough checked data are left out.
        /// </summary>
        private List<Variables> CreateReportiongStepVars(OvenLine line, ReportingStep reportingSteps)
        {
            List<Variables> vars = new List<Variables>();
            Variables v;
            if (reportingSteps == ReportingStep.OneHourOverlaping)
            {
                foreach (CalcResult result in m_CheckResults[line.Key])
                {
                    if (result.Success)
                    {
                        v = new Variables(m_Doc, m_UseCachedRecValues);
                        if (!v.InitVars(result.Period, line, m_ManualInput, null, result.Period).HasErrors())
                        {
                            vars.Add(v);
                        }
                    }
                }
            }
            else
            {
                foreach (Period period in m_ReportStepPeriods)
                {
                    v = CreateVarsFromCheckResult(period, line);
                    if (v != null)
                    {
                        vars.Add(v);
                    }
                }
            }
            return vars;
        }

        /// <summary>
        /// Trims the step to its first and last full runs of checked timestamps. It returns null
        /// when the trimmed span is shorter than one observation period or when initialization has
        /// errors. After initialization the variables' period is set back to the full step, so they
        /// carry the step period, not the trimmed one.
        /// </summary>
        private Variables CreateVarsFromCheckResult(Period period, OvenLine line)
        {
            Variables v = new Variables(m_Doc, m_UseCachedRecValues);
            Period adjustPeriod = GetAdjustPeriod(period, line);
            if (adjustPeriod.Minutes < JaldetoConfig.System.CalcObservPeriod)
            {
                return null;
            }
            if (v.InitVars(adjustPeriod, line, m_ManualInput, SkipedDates[line.Key], period).HasErrors())
            {
                return null;
            }
            v.Period.FirstDate = period.FirstDate;
            v.Period.LastDate = period.LastDate;
            return v;
        }

        private Period GetAdjustPeriod(Period period, OvenLine line)
        {
            Period newPeriod = new Period();
            newPeriod.FirstDate = GetAdjustedPeriodStart(period, line);
            newPeriod.LastDate = GetAdjustedPeriodEnd(period, line);
            return newPeriod;
        }

        /// <summary>
        /// Scans forward from FirstDate + interval, counting consecutive checked timestamps; a
        /// skipped or out-of-range timestamp resets the count. When the count reaches
        /// CalcObservPeriod / RecordingInterval (e.g. 60 / 10 = 6), it returns the start of that
        /// full window. Example: 00:30 skipped, run 00:40..01:30 reaches 6 at 01:30, giving 00:30.
        /// Without such a run it returns LastDate.
        /// </summary>
        private DateTime GetAdjustedPeriodStart(Period period, OvenLine line)
        {
            int adjustedCount = 0;
            int adjustedMaxCount = JaldetoConfig.System.CalcObservPeriod / JaldetoConfig.System.RecordingInterval;
            DateTime dt = period.FirstDate.AddMinutes(JaldetoConfig.System.RecordingInterval);
            List<DateTime> skippedDates = SkipedDates[line.Key];

            while (dt <= period.LastDate)
            {
                if (IsCheckedDate(dt, line))
                {
                    if (++adjustedCount == adjustedMaxCount)
                    {
                        return dt.AddMinutes(-JaldetoConfig.System.CalcObservPeriod);
                    }
                }
                else
                {
                    adjustedCount = 0;
                }
                dt = dt.AddMinutes(JaldetoConfig.System.RecordingInterval);
            }
            return period.LastDate;
        }

        /// <summary>
        /// Mirror of the start scan, walking back from LastDate. On the sixth consecutive checked
        /// timestamp it returns dt + 60 - 10, the end of that run. Example: all checked, with the
        /// count reaching 6 at 23:10, gives 24:00. Without such a run it returns FirstDate.
        /// </summary>
        private DateTime GetAdjustedPeriodEnd(Period period, OvenLine line)
        {
            int adjustedCount = 0;
            int adjustedMaxCount = JaldetoConfig.System.CalcObservPeriod / JaldetoConfig.System.RecordingInterval;
            DateTime dt = period.LastDate;
            List<DateTime> skippedDates = SkipedDates[line.Key];

            while (dt > period.FirstDate)
            {
                if (IsCheckedDate(dt, line))
                {
                    if (++adjustedCount == adjustedMaxCount)
                    {
                        return dt.AddMinutes(JaldetoConfig.System.CalcObservPeriod - JaldetoConfig.System.RecordingInterval);
                    }
                }
                else
                {
                    adjustedCount = 0;
                }
                dt = dt.AddMinutes(-JaldetoConfig.System.RecordingInterval);
            }
            return period.FirstDate;
        }

        /// <summary>
        /// Calculates every variable set of this line in list order and stores the results under
        /// the line key with Dictionary.Add, so CalcResults must not already hold the key.
        /// </summary>
        private void Calculate(OvenLine line, bool adjustment)
        {
            List<CalcResult> res = new List<CalcResult>();
            foreach (Variables vars in m_ReportStepVars)
            {
                if (vars.Line.Key != line.Key)
                {
                    continue;
                }
                res.Add(m_Calculator.Calc(vars, adjustment));
            }
            CalcResults.Add(line.Key, res.ToArray());
        }
        #endregion

        #region Calc report totals

        /// <summary>
        /// The adjusted totals fill the CommonNLDR table and the unadjusted ones fill the Common
        /// table; the order of the two calls does not matter, since each builds its own variables.
        /// </summary>
        private void CalculateReportTotals(ReportLineData results, OvenLine line, Period observedPeriod)
        {
            //Results adjusted for Manual Input...
            CalculateReportTotals(results, line, observedPeriod, true);

            //Results unadjusted...
            CalculateReportTotals(results, line, observedPeriod, false);
        }

        /// <summary>
        /// A null variable set (too little checked data) leaves the table without rows. With manual
        /// inputs, the adjusted pass first overwrites the totals from the inputs and uses
        /// CalcReportTotals. Otherwise it calls Calc with the adjusted flag. A failed calculation
        /// is only traced, and its rows are still written with keys but no values.
        /// </summary>
        private void CalculateReportTotals(ReportLineData results, OvenLine line, Period observedPeriod, bool adjusted)
        {
            Variables vars = CreateVarsFromCheckResult(observedPeriod, line);
            if (vars == null)
            {
                return;
            }
            CalcResult reportTotalsResult;
            if (adjusted && m_ManualInput != null)
            {
                vars.UpdateTotalsFromManualInputs(m_ManualInput);
                reportTotalsResult = m_Calculator.CalcReportTotals(vars);
            }
            else
            {
                reportTotalsResult = m_Calculator.Calc(vars, adjusted);
            }
            if (!reportTotalsResult.Success)
            {
                FWTrace.TraceError("Calculation of report totals failed!");
            }
            if (adjusted)
            {
                this.ApplyReportTotals(results.CommonNLDR, reportTotalsResult);
            }
            else
            {
                this.ApplyReportTotals(results.Common, reportTotalsResult);
            }
        }

        /// <summary>
        /// Writes one row per result variable. AVG is set only when the calculation succeeded and
        /// the average exists, and SD only when the uncertainty exists as well; missing values stay
        /// DBNull.
        /// </summary>
        private void ApplyReportTotals(ReportLineData.CommonNLDRDataTable dt, CalcResult calcResult)
        {
            foreach (string key in calcResult.Vars.Keys)
            {
                Variable v = calcResult.Vars[key];
                ReportLineData.CommonNLDRRow dr = dt.NewCommonNLDRRow();
                dr.Key = key;
                if (calcResult.Success && !v.Value.IsAvgNull)
                {
                    dr.AVG = v.Value.Avg;
                    if (!v.Value.IsUncertNull)
                    {
                        dr.SD = v.Value.Uncert;
                    }
                }
                dt.AddCommonNLDRRow(dr);
            }
        }

        private void ApplyReportTotals(ReportLineData.CommonDataTable dt, CalcResult calcResult)
        {
            foreach (string key in calcResult.Vars.Keys)
            {
                Variable v = calcResult.Vars[key];
                ReportLineData.CommonRow dr = dt.NewCommonRow();
                dr.Key = key;
                if (calcResult.Success && !v.Value.IsAvgNull)
                {
                    dr.AVG = v.Value.Avg;
                    if (!v.Value.IsUncertNull)
                    {
                        dr.SD = v.Value.Uncert;
                    }
                }
                dt.AddCommonRow(dr);
            }
        }

        #endregion

        #region Apply Data to Report

        /// <summary>
        /// Writes one row per listed total for the line's component; when no user input exists the
        /// Value cell stays DBNull, so all seven names always appear.
        /// </summary>
        private void ApplyManualInput(ReportLineData ds, OvenLine line)
        {
            string[] userInputTotals = new string[] {
                "Mwastetot",
                "Moiltot",
                "Vgastot",
                "Mslutot",
                "Mslagtot",
                "Mashtot",
                "Mscraptot"
            };

            ReportLineData.ManualInputDataTable dtManualInput = ds.ManualInput;
            foreach (string name in userInputTotals)
            {
                DataRow dr = dtManualInput.NewRow();
                dr[dtManualInput.VariableColumn] = name;
                AvgValue userInput = m_ManualInput.GetUserInput(line.ComponentId, name);
                if (!userInput.IsAvgNull)
                {
                    dr[dtManualInput.ValueColumn] = userInput.Avg;
                }
                dtManualInput.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Convert Mass/Hour to Mass/ObservationPeriod or
        /// Volume/Hour to Volume/ObservationPeriod
        /// </summary>
        /// <param name="v">Variable</param>
        /// <returns>AvgValue</returns>
        private AvgValue AdjustToHourSteps(Variable v)
        {
            // Only mass and volume variables are scaled; others are copied unchanged. The value is
            // divided by the observation period in hours, e.g. with a 30-minute period hours is
            // 0.5, and an average of 12 becomes 24.
            double hours = JaldetoConfig.System.CalcObservPeriod / 60.0;
            AvgValue result = new AvgValue();

            if (!v.Value.IsAvgNull)
            {
                result.Avg = v.Value.Avg;
            }
            if (!v.Value.IsUncertNull)
            {
                result.Uncert = v.Value.Uncert;
            }

            if (!v.IsMassOrVolume)
            {
                return result;
            }
            if (!result.IsAvgNull)
            {
                result.Avg /= hours;
            }
            if (!result.IsUncertNull)
            {
                result.Uncert /= hours;
            }
            return result;
        }

        /// <summary>
        /// Writes one row per step period, dated by its end. A step without a matching result keeps
        /// Passed false and no values. Value columns are added in pairs (key and key_u) the first
        /// time a key appears, so rows added earlier hold DBNull there. The message is only filled
        /// for failed results.
        /// </summary>
        private void ApplyCalcResult(DataTable dt, OvenLine line, bool adjustToHours)
        {
            DataColumn colDate = dt.Columns["Date"];
            DataColumn colPassed = dt.Columns["Passed"];
            DataColumn colMessages = dt.Columns["Message"];

            foreach (Period period in m_ReportStepPeriods)
            {
                DataRow row = dt.NewRow();
                row[colDate] = period.LastDate;
                row[colPassed] = false;
                CalcResult calcResult = FindResultForPreiod(period, CalcResults[line.Key]);
                if (calcResult != null)
                {
                    row[colPassed] = calcResult.Success;
                    if (!calcResult.Success)
                    {
                        row[colMessages] = BuildMessage(calcResult.Messages);
                    }
                    foreach (string key in calcResult.Vars.Keys)
                    {
                        string col = key;
                        string col_u = key + "_u";
                        if (!ReportLineData.ContainsColumn(dt, col))
                        {
                            dt.Columns.Add(col, typeof(System.Double)).Caption = key;
                            dt.Columns.Add(col_u, typeof(System.Double)).Caption = key + "_u";
                        }
                        // Hour scaling is applied only in hourly step mode, as passed in by
                        // Calculate.
                        AvgValue avgValue = (adjustToHours) ? AdjustToHourSteps(calcResult.Vars[key]) : calcResult.Vars[key].Value;
                        if (!avgValue.IsAvgNull)
                        {
                            row[col] = avgValue.Avg;
                        }
                        if (!avgValue.IsUncertNull)
                        {
                            row[col_u] = avgValue.Uncert;
                        }
                    }
                }
                dt.Rows.Add(row);
            }
        }

        /// <summary>
        /// Writes one row per plausibility-check window, always with hour scaling as called from
        /// Calculate, and with columns added in the same lazy key/key_u pairs as ApplyCalcResult.
        /// </summary>
        private void ApplyCheckedRecord(DataTable dt, OvenLine line, bool adjustToHours)
        {

            DataColumn colDate = dt.Columns["Date"];
            DataColumn colPassed = dt.Columns["Passed"];
            DataColumn colMessages = dt.Columns["Message"];

            foreach (CalcResult result in CheckResults[line.Key])
            {
                DataRow row = dt.NewRow();
                row[colDate] = result.Period.LastDate;
                row[colPassed] = result.Success;
                row[colPassed] = result.Success;
                if (!result.Success)
                {
                    row[colMessages] = BuildMessage(result.Messages);
                }

                foreach (string key in result.Vars.Keys)
                {
                    string col = key;
                    string col_u = key + "_u";
                    if (!ReportLineData.ContainsColumn(dt, col))
                    {
                        dt.Columns.Add(col, typeof(System.Double)).Caption = key;
                        dt.Columns.Add(col_u, typeof(System.Double)).Caption = key + "_u";
                    }
                    AvgValue avgValue = (adjustToHours) ? AdjustToHourSteps(result.Vars[key]) : result.Vars[key].Value;
                    if (!avgValue.IsAvgNull)
                    {
                        row[col] = avgValue.Avg;
                    }
                    if (!avgValue.IsUncertNull)
                    {
                        row[col_u] = avgValue.Uncert;
                    }
                }
                dt.Rows.Add(row);
            }
        }

        /// <summary>
        /// Find a CalcResult for a given period.
        /// </summary>
        /// <param name="period">Period</param>
        /// <param name="calcResults">Array of CalcResults</param>
        /// <returns>CalcResult</returns>
        private CalcResult FindResultForPreiod(Period period, CalcResult[] calcResults)
        {
            foreach (CalcResult calcResult in calcResults)
            {
                if (calcResult.Period.Equals(period))
                {
                    return calcResult;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the five transfer columns to the table, then one row per check window. A failed
        /// window whose end is not among the skipped dates is marked as passed, and its message is
        /// prefixed with "Initial check failed: ", since a later successful window covers it.
        /// Variables missing from a result, or without an average, stay DBNull.
        /// </summary>
        private void ApplyPlausibilityCheck(ReportLineData ds, OvenLine line)
        {
            string[] variablesToTransfer = new string[] {
				"cCtotE",
				"HvtotE",
				"O2ctotE",
				"rHvO2",
				"rCO2c"
			};

            // Add columns for the transferred variables
            ReportLineData.PlausibilityCheckDataTable dt = ds.PlausibilityCheck;
            foreach (string variable in variablesToTransfer)
            {
                dt.Columns.Add(variable, typeof(System.Double)).Caption = variable;
            }
            foreach (CalcResult result in m_CheckResults[line.Key])
            {
                DataRow row = dt.NewRow();
                row[dt.DateColumn] = result.Period.LastDate;
                row[dt.PassedColumn] = result.Success;
                row[dt.MessageColumn] = BuildMessage(result.Messages);
                if (!result.Success && !SkipedDates[line.Key].Contains(result.Period.LastDate))
                {
                    row[dt.PassedColumn] = true;
                    row[dt.MessageColumn] = "Initial check failed: " + row[dt.MessageColumn];
                }

                foreach (string var in variablesToTransfer)
                {
                    if (result.Vars.ContainsKey(var))
                    {
                        AvgValue avgValue = result.Vars[var].Value;
                        if (!avgValue.IsAvgNull)
                        {
                            row[var] = avgValue.Avg;
                        }
                    }
                }
                dt.Rows.Add(row);
            }
        }

        /// <summary>
        /// Build messages from CalcMessages list.
        /// </summary>
        /// <param name="calcMessages">The calculation messages</param>
        /// <returns>Formatted messages text</returns>
        private object BuildMessage(CalcMessages calcMessages)
        {
            if (calcMessages.Count < 1)
            {
                return null;
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (var msg in calcMessages)
            {
                if (msg.Level == CalcMessageLevel.Error)
                {
                    sb.Append("[E] ");
                }
                else if (msg.Level == CalcMessageLevel.Warning)
                {
                    sb.Append("[W] ");
                }
                else
                {
                    continue;
                }
                sb.AppendLine(msg.Message);
            }
            return sb.ToString();
        }
        #endregion

        #region Helper functions
        /// <summary>
        /// Fire the progress event.
        /// </summary>
        /// <param name="msg">The message to fire</param>
        /// <param name="progress">The progress</param>
        /// <returns>True if successfully, else false</returns>
        private bool FireProgress(string msg, float progress)
        {
            if (Progress == null)
            {
                return true;
            }
            ProgressEventArgs args = new ProgressEventArgs(m_ProgressPrefix+msg, progress);
            Progress(this, args);
            return !args.Cancel;
        }

        /// <summary>
        /// Both ends are inclusive.
        /// </summary>
        private bool IsInObservationPeriod(DateTime dt)
        {
            return dt >= m_ObservedPeriod.FirstDate && dt <= m_ObservedPeriod.LastDate;
        }

        /// <summary>
        /// A timestamp counts as checked only inside the observed period, when the line already has
        /// a skipped-dates entry, and when it is not among the skipped dates; otherwise the run
        /// counters in the adjustment scans reset.
        /// </summary>
        private bool IsCheckedDate(DateTime dt, OvenLine line)
        {
            return IsInObservationPeriod(dt)
                    &&
                    SkipedDates.ContainsKey(line.Key) &&
                    !SkipedDates[line.Key].Contains(dt);
        }
        #endregion
        #region Tracing

        /// <summary>
        /// With the Conditional attribute, calls to this method are removed from builds where DEBUG
        /// is not defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void TracePeriod(Period period, string name)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0}: {1} - {2}", name,
                period.FirstDate.ToString("g"), period.LastDate.ToString("g")));
        }

        [Conditional("DEBUG")]
        private void TraceReportStepPeriods()
        {
            foreach (Period period in m_ReportStepPeriods) TracePeriod(period, "ReportStepPeriode");
        }

        /// <summary>
        /// Does nothing for null variables; unlike the two methods above, it has no Conditional
        /// attribute and also runs in non-DEBUG builds.
        /// </summary>
        private void TraceVars(Variables vars)
        {
            if (vars == null)
                return;
            System.Diagnostics.Trace.WriteLine(string.Format("### Line: {0}, Period: {1} ###", vars.Line.Key, vars.Period));
            vars.TraceVars();
        }

        #endregion Tracing
    }
}
