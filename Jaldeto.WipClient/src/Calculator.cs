/*
 * Holds the calculation window (start date, interval and reporting step) and runs the report
 * calculation for every oven line of the current document. Results are stored in the document's
 * ReportResults, keyed by line key. CalculateWithBackgroundWorker guards against re-entry and
 * compares a record-value stamp from PlantDocumentSystem to skip unneeded work. It then shows
 * BackgroundCalculationForm modally, traces failed plausibility checks and raises
 * CalcResultsChanged on the app. Progress from ReportCalculator2012 is forwarded through the
 * Progress event, and cancellation flows back through the same event arguments. The calculator and
 * document system are created lazily; Reset and RecreateCalculator drop the cached calculator so
 * it is rebuilt against the current document.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Reports;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient
{
    internal class Calculator
    {
        private ReportCalculator2012 m_ReportCalc;
        /// <summary>
        /// The initializer value is replaced by the constructor argument.
        /// </summary>
        private WipClient m_App = WipClient.Current;
        private DateTime m_FirstDate;
        private ReportingStep m_ReportingSteps;
        private CalcInterval m_CalcInterval;
       
        private bool m_InBackGroundCalculation;
        private PlantDocumentSystem m_PDS;
        
        /// <summary>
        /// Starts as null, so the first non-forced run with a non-null stamp always recalculates.
        /// </summary>
        private string m_LastRecValueStamp;
        
        public event ProgressEventHandler Progress;
        
        public  Calculator(WipClient app)
        {
            m_App = app;
            // New record values trigger a forced recalculation, but only in PastEightHours mode
            // (see m_App_RecValuesChanged).
            m_App.RecValuesChanged += new EventHandler(m_App_RecValuesChanged);
            Reset();
        }

        public void Reset()
        {
            RecreateCalculator();
            m_ReportingSteps = ReportingStep._4Hour;
            m_CalcInterval = CalcInterval.PastEightHours;
            // The interval must be set first because AddOrSubstractCalcInterval reads it; with
            // PastEightHours it subtracts 8 hours from now.
            m_FirstDate = AddOrSubstractCalcInterval(DateTime.Now, false);
            m_PDS = null;
        }

        public void RecreateCalculator()
        {
            // The ReportCalc getter builds a new calculator on the next access, bound to whatever
            // document is current then.
            m_ReportCalc = null;
        }
        
        public CalcInterval CalcInterval
        {
            get { return m_CalcInterval; }
            set { m_CalcInterval = value; }
        }

        public ReportingStep ReportingSteps
        {
            get { return m_ReportingSteps; }
            set { m_ReportingSteps = value; }
        }

        public List<Period> ReportStepPeriods
        {
            get {
                return ReportCalc.ReportStepPeriods;
            }
        } 

        public DateTime FirstDate
        {
            get { return m_FirstDate; }
            set { m_FirstDate = value; }
        }

        public Period CalcPeriod
        {
            get {
                // Example: Day interval with FirstDate at 14:37 gives a period from 14:00 to 14:00
                // the next day. Eight-hour intervals give an 8-hour span from the truncated hour.
                DateTime firstDateX = AdjustToCalcInterval(m_FirstDate);
                DateTime lastDate = AddOrSubstractCalcInterval(firstDateX, true);
                return new Period(firstDateX, lastDate);
            }
        }

        public bool InBackGroundCalculation
        {
            get { return m_InBackGroundCalculation; }
        }

        public void CalculateNext()
        {
            // Permission is not checked here; CanCalculateNext runs that test on the same shifted
            // date.
            m_FirstDate = AddOrSubstractCalcInterval(m_FirstDate, true);
            CalculateWithBackgroundWorker(true);
        }

        public void CalculatePrev()
        {
            m_FirstDate = AddOrSubstractCalcInterval(m_FirstDate, false);
            CalculateWithBackgroundWorker(true);
        }

        public bool CanCalculateNext()
        {
            return m_App.Perms.IsCalculationAllowed(AddOrSubstractCalcInterval(m_FirstDate, true));
        }
                
        public bool CanCalculatePrev()
        {
            return m_App.Perms.IsCalculationAllowed(AddOrSubstractCalcInterval(m_FirstDate, false));
        }

        public void CalculateWithBackgroundWorker(bool forceRecalc)
        {
            // The flag stays set while the modal dialog runs, so a RecValuesChanged event arriving
            // meanwhile returns here instead of nesting a second calculation.
            if (m_InBackGroundCalculation)
                return;

            if(m_App.Document == null)
                return;

            try
            {
                m_InBackGroundCalculation = true;

                string newRecValueStamp = PDS.GetLastRecValueStamp(m_App.Document.Key);

                // If not forced and the stamp is unchanged, nothing runs and no results-changed
                // event fires.
                if(forceRecalc
                    || !String.Equals(m_LastRecValueStamp, newRecValueStamp,
                            StringComparison.InvariantCulture))
                {
                    // The stamp is stored before the dialog, so it counts as processed even if the
                    // calculation fails or is cancelled.
                    m_LastRecValueStamp = newRecValueStamp;
                    using (BackgroundCalculationForm f = new BackgroundCalculationForm())
                    {
                        f.ShowDialog(m_App.MainForm);
                    }

                    TracePlausibliltyCheckErrors();

                    m_App.FireCalcResultsChanged();

                }

            }
            finally
            {
                // Runs even when fetching the stamp or showing the dialog throws, so later calls
                // are not locked out.
                m_InBackGroundCalculation = false;
            }
        }

        /// <summary>
        /// output plausibility checks errors to trace listeners
        /// </summary>
        private void TracePlausibliltyCheckErrors()
        {
            if(m_App.Document == null)
                return;

            // The level comes from application settings; below Error, nothing is written.
            TraceSwitch calcSwitch = new TraceSwitch("Calculation", "Calculation Messages") { Level = Properties.Settings.Default.CalcTraceLevel };
            if (!calcSwitch.TraceError)
                return;

            PlantDocument doc = m_App.Document;

            foreach (OvenLine ol in new OvenLines(doc))
            {
                // Lines without results are skipped, for example when a calculation was cancelled
                // before reaching them.
                if (!doc.ReportResults.ContainsKey(ol.Key))
                    continue;

                foreach ( ReportLineData.PlausibilityCheckRow row
                    in doc.ReportResults[ol.Key].PlausibilityCheck.Select("Passed=0"))
                {
                    // Writes "name: date, message" with trailing CR/LF removed; a null message
                    // gives an empty text after the comma.
                    Trace.WriteLine(String.Format("{0}: {1}, {2}",
                            ol.Name, row.Date, (row.IsMessageNull() ? String.Empty : row.Message.TrimEnd('\r','\n'))));
                }
            }


        }

        public void Calculate()
        {
            if (m_App.Document == null)
                return;

            PlantDocument doc = m_App.Document;

            // Results are cleared first, so after a cancel only the lines finished before it
            // remain.
            doc.ReportResults.Clear();
                        
            OvenLines lines = new OvenLines(doc); 
            
            try
            {
                // The handler is detached in finally. Removing a new delegate instance works
                // because delegates compare equal by target and method.
                ReportCalc.Progress += new ProgressEventHandler(ReportCalc_Progress);
                // execute the underlying report for all lines
                foreach (OvenLine ol in lines)
                {
                    // A listener setting Cancel stops the loop; the finally block still detaches
                    // the handler.
                    if (!FireProgress(String.Format("Calculating oven line {0}", ol.Name),0))
                        return;

                    doc.ReportResults.Add(ol.Key, ReportCalc.Calculate(m_ReportingSteps, ol, CalcPeriod,false) );
                }
            }
            finally
            {
                ReportCalc.Progress -= new ProgressEventHandler(ReportCalc_Progress);
            }
                       
        }
       
        /// <summary>
        /// Year truncates to the first of the month, Month and Week to midnight, and Day and
        /// EightHours to the full hour. PastEightHours ignores the argument and uses now minus 8
        /// hours truncated to the hour. Any other interval returns the date unchanged.
        /// </summary>
        private DateTime AdjustToCalcInterval(DateTime dt)
        {
            DateTime adjustToDate = dt;

            if(m_CalcInterval == CalcInterval.Year)
            {
                adjustToDate = new DateTime(adjustToDate.Year, dt.Month, 1);
            }
            else if (m_CalcInterval == CalcInterval.Month)
            {
                adjustToDate = new DateTime(adjustToDate.Year, adjustToDate.Month, adjustToDate.Day);
            }
            else if (m_CalcInterval == CalcInterval.Week)
            {
                adjustToDate = new DateTime(adjustToDate.Year, adjustToDate.Month, adjustToDate.Day);
            }
            else if (m_CalcInterval == CalcInterval.Day)
            {
                adjustToDate = new DateTime(adjustToDate.Year, adjustToDate.Month, 
                                    adjustToDate.Day, adjustToDate.Hour, 0, 0);
            }
            else if (m_CalcInterval == CalcInterval.EightHours)
            {
                adjustToDate = new DateTime(adjustToDate.Year, adjustToDate.Month, 
                            adjustToDate.Day, adjustToDate.Hour, 0, 0);
            }
            else if (m_CalcInterval == CalcInterval.PastEightHours)
            {
                DateTime dtNow = DateTime.Now.AddHours(-8);
                adjustToDate = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day
                                            , dtNow.Hour, 0, 0);
            }

            return adjustToDate;
 
        }

        /// <summary>
        /// Constructed with the document current at first access; later document changes need
        /// RecreateCalculator.
        /// </summary>
        private ReportCalculator2012 ReportCalc
        {
            get
           {
               if(m_ReportCalc == null)
               {
                   m_ReportCalc = new ReportCalculator2012(m_App.Document, null, Properties.Settings.Default.UseCompiler, false);
               }

               return m_ReportCalc;
           }
        }

        private PlantDocumentSystem PDS
        {
            get {
                if(m_PDS == null)
                {
                    m_PDS = new PlantDocumentSystem();
                }
                return m_PDS;
            }
        }

        /// <summary>
        /// Year moves 12 months, Month 1 month, Week 7 days and Day 1 day. Every other interval,
        /// including both eight-hour modes, moves 8 hours. AddMonths clamps to month end, so the
        /// 31st plus one month in a 30-day month gives the 30th.
        /// </summary>
        private DateTime AddOrSubstractCalcInterval(DateTime dt, bool add)
        {
            int factor = add ? 1 : -1;
            
            DateTime adjustedDate;
            if (m_CalcInterval == CalcInterval.Year)
            {
                adjustedDate = dt.AddMonths(factor * 12);
            }
            else if (m_CalcInterval == CalcInterval.Month)
            {
                adjustedDate = dt.AddMonths(factor * 1);
            }
            else if (m_CalcInterval == CalcInterval.Week)
            {
                adjustedDate = dt.AddDays(factor * 7);
            }
            else if (m_CalcInterval == CalcInterval.Day)
            {
                adjustedDate = dt.AddDays(factor * 1);
            }
            else
            {
                adjustedDate = dt.AddHours(factor * 8);
            }

            return adjustedDate;
        }

        private void ReportCalc_Progress(object sender, ProgressEventArgs args)
        {
            if(!FireProgress(args.Message, args.Progress))
            {
                // Passes a listener's cancel request back to ReportCalculator2012.
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Progress is clamped to 0..1, so 1.3 becomes 1 and -0.2 becomes 0. Without subscribers it
        /// returns true, so the calculation continues.
        /// </summary>
        private bool FireProgress(string msg, float progress)
        {
            if (Progress != null)
            {
                if (progress > 1f)
                    progress = 1f;
                else if (progress < 0f)
                    progress = 0f;

                ProgressEventArgs args = new ProgressEventArgs(msg, progress);
                Progress(this, args);

                return !args.Cancel;

            }
            return true;

        }

        private void m_App_RecValuesChanged(object sender, EventArgs e)
        {
            if (CalcInterval == CalcInterval.PastEightHours)
            {
                CalculateWithBackgroundWorker(true);
            }
        }
    }
 
   }
