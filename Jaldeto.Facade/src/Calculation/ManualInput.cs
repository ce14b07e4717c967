/*
 * Reads manually entered values from a report pack's user input rows and derives O2 and CO2
 * correction factors from them. Rows without a record date hold single values per component and
 * parameter. Dated rows that pair a target reading with an actual reading give one scale factor
 * per date. These factors are built once, on first use, per component and gas, and Adjustment
 * interpolates them in time.
 */
using System;
using System.Data;
using System.Collections.Generic;
using static Jaldeto.Common.PlantData;
using static Jaldeto.Common.ReportPackData;

namespace Jaldeto.Facade.Calculation
{
    public class ManualInput
    {
        private PlantDocument m_Doc;
        private ReportPackRow m_ReportPack = null;
        private Period m_Period;
        /// <summary>
        /// Keys are the gas name plus the component id, for example "O2" and id 3 give "O23"; each
        /// value holds that pair's scale factors sorted by date.
        /// </summary>
        private Dictionary<string, SortedDictionary<DateTime, ScaleItem>> m_ScaleItems = null;

        public ManualInput(PlantDocument doc, ReportPackRow reportPack)
        {
            m_Doc = doc;
            m_ReportPack = reportPack;
            m_Period = new Period(reportPack.FirstDate, reportPack.LastDate);
        }

        public Period Period
        {
            get { return m_Period; }
        }

        /// <summary>
        /// Returns the first undated row that matches component and key; Uncert is set only when
        /// that row has one. With no match the AvgValue comes back as newly constructed.
        /// </summary>
        public AvgValue GetUserInput(int compId, string paramKey)
        {
            AvgValue avg = new AvgValue();

            foreach (UserInputRow row in m_ReportPack.GetUserInputRows())
            {
                if (row.IsRecDateNull() && 
                    row.ParamKey == paramKey &&
                    row.ComponentId == compId)
                {
                    avg.Avg = row.NumValue;
                    if (!row.IsNumUncertNull())
                    {
                        avg.Uncert = row.NumUncert;
                    }
                    return avg;
                }
            }

            return avg;
        }

#region Adjustment
        /// <summary>
        /// Returns 1 for parameters other than O2 and CO2, and when no scale factors exist.
        /// Otherwise the factor is interpolated linearly between the nearest dates before
        /// targetDate and at or after it, and held at the first or last factor outside that range.
        /// Example: 1.0 at 08:00 and 1.2 at 10:00 give 1.1 at 09:00, 1.0 at 07:00 and 1.2 at 11:00.
        /// </summary>
        public double Adjustment(int compId, string paramKey, DateTime targetDate)
        {
            double ret = 1;

            if (paramKey != "O2" && paramKey != "CO2")
            {
                return ret;
            }

            string key = paramKey + compId.ToString();
            if (ScaleItems[key].Count < 1)
            {
                return ret;
            }

            DateTime dt1 = DateTime.MinValue;
            DateTime dt2 = DateTime.MinValue;
            DateTime dtMin = DateTime.MaxValue;
            DateTime dtMax = DateTime.MinValue;

            // Keys come in ascending order, so dt1 ends as the last date before targetDate and the
            // loop stops at the first date at or after it. dtMin is the first key; dtMax reaches
            // the last key only when no break happens.
            foreach (DateTime dt in ScaleItems[key].Keys)
            {
                if (dt < dtMin) dtMin = dt;
                if (dt > dtMax) dtMax = dt;
                if (dt < targetDate) dt1 = dt;
                if (dt >= targetDate)
                {
                    dt2 = dt;
                    break;
                }
            }

            // When dt1 is set, an earlier date exists and the break has set dt2, so t2 > t1 and
            // the division is never by zero. If targetDate is at or before the first key, dt1
            // stays MinValue and the dtMin branch applies; if it is past every key, dt2 stays
            // MinValue and the dtMax branch applies.
            if (dt1 > DateTime.MinValue && targetDate >= dt1 && targetDate <= dt2)
            {
                double s1 = ScaleItems[key][dt1].Scale;
                double s2 = ScaleItems[key][dt2].Scale;
                double t = targetDate.Ticks;
                double t1 = dt1.Ticks;
                double t2 = dt2.Ticks;

                ret = s1 + ((s2 - s1) / (t2 - t1)) * (t - t1);
            }
            else if (targetDate <= dtMin)
            {
                ret = ScaleItems[key][dtMin].Scale;
            }
            else if(targetDate >= dtMax)
            {
                ret = ScaleItems[key][dtMax].Scale;
            }

            return ret;
        }

        //--> nur lokal

        private Dictionary<string, SortedDictionary<DateTime, ScaleItem>> ScaleItems
        {
            get
            {
                // The factors are built on first access and kept, so user input rows added later
                // are not picked up.
                if (m_ScaleItems == null)
                    m_ScaleItems = InitScaleItems();

                return m_ScaleItems;
            }
        }

        private Dictionary<string, SortedDictionary<DateTime, ScaleItem>> InitScaleItems()
        {
            Dictionary<string, SortedDictionary<DateTime, ScaleItem>> ret = 
                new Dictionary<string, SortedDictionary<DateTime, ScaleItem>>();

            foreach (ComponentRow row in m_Doc.Component.Select())
            {
                if (row.ComponentId != 1) // Luft ausnehmen
                {
                    // Component 1 is skipped and gets no entries here.
                    ret.Add("O2" + row.ComponentId.ToString(), QueryScaleItems(row.ComponentId, "O2"));
                    ret.Add("CO2" + row.ComponentId.ToString(), QueryScaleItems(row.ComponentId, "CO2"));
                }
            }

            return ret;
        }

        private SortedDictionary<DateTime, ScaleItem> QueryScaleItems(int compId, string key)
        {
            SortedDictionary<DateTime, ScaleItem> ret = new SortedDictionary<DateTime, ScaleItem>();

            // Target rows use the gas name plus "target" and their partner rows the gas name plus
            // "actual", for example "CO2target" and "CO2actual".
            string tarKey = key + "target";
            string actKey = key + "actual";

            foreach (UserInputRow row in m_ReportPack.GetUserInputRows())
            {
                if (!row.IsRecDateNull() && row.ParamKey == tarKey && row.ComponentId == compId)
                {
                    DateTime dt = row.RecDate;
                    double target = row.NumValue;
                    double actual = GetUserInputNumVale(dt, compId, actKey);

                    // A missing actual comes back as NaN, which fails the > 0 test, so unmatched
                    // and non-positive pairs are skipped. Example: target 21 and actual 20 give
                    // scale 1.05. Two target rows with the same date make Add throw.
                    if (actual > 0 && target > 0)
                    {
                        ret.Add(dt, new ScaleItem(dt, target / actual));
                    }
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Matches on exact date, key and component and returns the first hit; NaN marks no match.
        /// </summary>
        private double GetUserInputNumVale(DateTime dt, int compId, string paramKey)
        {
            foreach (UserInputRow row in m_ReportPack.GetUserInputRows())
            {
                if (!row.IsRecDateNull() && 
                    row.RecDate == dt &&
                    row.ParamKey == paramKey && 
                    row.ComponentId == compId)
                {
                    return row.NumValue;
                }
            }

            return Double.NaN;
        }

        private class ScaleItem
        {
            private DateTime m_Date;
            private double m_Scale;

            public ScaleItem(DateTime dt, double scale)
            {
                m_Date = dt;
                m_Scale = scale;
            }

            public DateTime Date
            {
                get { return m_Date; }
            }

            public double Scale
            {
                get { return m_Scale; }
            }
        }
#endregion
    }
}
