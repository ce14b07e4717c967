/*
 * Abstract base for binders that fill a Nevron chart from report data: the static Create overloads
 * read a chart type from the bindings and return one of three subclasses, or null. Each binder
 * keeps the chart, the bindings and a default line key, all set once by the constructor.
 * RefreshChartData first copies the axis titles from the bindings, then walks every data series
 * and swaps NaN or infinite doubles for DBNull. Protected helpers clear series, fetch a series by
 * index, choose series names and parse numbers for subclasses.
 */
using System;
using System.Globalization;
using Nevron.NChart;
using Jaldeto.Common.Data;

namespace Jaldeto.Reports.Chart
{ 
    /// <summary>
    ///  Binds data to nevron chart controls.
    /// </summary>
    public abstract class ChartBinderBase
    {
        #region Constants

        protected const string StandardXAxisDateFormat = "MMM.yy"; 

        #endregion Constants

        #region Fields

        protected NChart m_Chart;
        protected ChartBindingData m_Bindings; 
        /// <summary>
        /// Passed through from Create unchanged; the base class never reads it.
        /// </summary>
        protected string m_DefLineKey; 

        #endregion Fields

        #region Constructor

        protected ChartBinderBase(NChart chart, ChartBindingData bindings, string defLineKey)
        {
            m_Chart = chart; 
            m_Bindings = bindings; 
            m_DefLineKey = defLineKey; 
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The base version uses neither argument. An override that fills series must call this
        /// after filling them, since the cleanup pass is private and only cleans values already
        /// present.
        /// </summary>
        public virtual void RefreshChartData(Jaldeto.Facade.PlantDocument plantDoc, ReportData repData)
        { 
            BindProperties(); 
            ReplaceInvalidValues(); 
        }

        /// <summary>
        /// Replaces NaN and infinite values with DBNull.
        /// Nevron does ignore DBNull in the data series.
        /// </summary>
        private void ReplaceInvalidValues()
        {
            foreach (NSeriesBase seriesBase in m_Chart.Series)
            {
                ReplaceInvalidValues(seriesBase);
            }
        }

        private void ReplaceInvalidValues(NSeriesBase series)
        {
            // Each data series the mask returns is cleaned, so one series may need several passes.
            foreach (NDataSeries dataSeries in series.GetDataSeries(DataSeriesMask.Any, DataSeriesMask.NotMask, false))
            {
                ReplaceInvalidValues(dataSeries);
            }
        }

        private void ReplaceInvalidValues(NDataSeries series)
        {
            // Only boxed doubles are checked; DBNull and other types pass through unchanged.
            for (int i = 0; i < series.Count; i++)
            {
                object val = series[i];
                if (val is Double)
                {
                    double dVal = (double)val;
                    // The comparisons are negated so NaN, for which every comparison is false, is
                    // caught along with both infinities.
                    if (!(dVal >= Double.MinValue) || !(dVal <= Double.MaxValue))
                    {
                        series[i] = DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the data of every series but keeps the series objects and their settings.
        /// </summary>
        protected void ClearSeriesDaten()
        {
            foreach (NSeriesBase serBase in m_Chart.Series)
            {
                ClearSeriesData(serBase);
            }
        }

        protected void ClearSeriesData(NSeriesBase series)
        {
            foreach (NDataSeries dataSeries in series.GetDataSeries(DataSeriesMask.Any, DataSeriesMask.NotMask, false))
            {
                dataSeries.Clear();
            }
        }

        /// <summary>
        /// Gives null both for an index out of range and for a series that is not an NSeries, so
        /// callers must check the result.
        /// </summary>
        protected NSeries GetChartSeries(int index)
        {
            if (index >= 0 && index < m_Chart.Series.Count)
            {
                NSeriesBase seriesBase = m_Chart.Series[index];
                if (seriesBase is NSeries)
                    return (NSeries)seriesBase; 
            }

            return null; 
        }

        /// <summary>
        /// Precedence is Name, then the Y expression, then the default; with an empty Name and
        /// ExpYValue "Line.NLDR(OL1, Mwaste)", that expression becomes the name.
        /// </summary>
        protected string GetSeriesName(ChartBindingData.SeriesItem item, string defName)
        { 
            if (!String.IsNullOrEmpty(item.Name))
                return item.Name;

            if (!String.IsNullOrEmpty(item.ExpYValue))
                return item.ExpYValue;

            return defName; 
        }

        /// <summary>
        /// Unparsable text yields DBNull, which the chart skips, instead of throwing.
        /// </summary>
        protected object AsDoubleValue(string sText)
        {
            double d;
            // NumberStyles.Any with the invariant culture accepts thousands separators, so
            // "1,234.5" gives 1234.5, and a comma is never read as the decimal separator.
            if (Double.TryParse(sText, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                return d;
            else
                return DBNull.Value;
        }
        #endregion Methods 

        #region Chart Propterties

        private NAxis PrimXAxis
        {
            // The X axis is taken from index 2 and the Y axis from index 0; the cast throws if the
            // axis at that index is not an NAxis.
            get { return (NAxis)m_Chart.Axes[2]; }
        }

        private NAxis PrimYAxis
        {
            get { return (NAxis)m_Chart.Axes[0]; }
        }

        /// <summary>
        /// Empty titles in the bindings keep the titles already set on the chart.
        /// </summary>
        public void BindProperties()
        { 
            if (!string.IsNullOrEmpty(m_Bindings.Axes.XAxisTitle))
                PrimXAxis.Title = m_Bindings.Axes.XAxisTitle; 

            if (!string.IsNullOrEmpty(m_Bindings.Axes.YAxisTitle))
                PrimYAxis.Title = m_Bindings.Axes.YAxisTitle; 
        }

        #endregion Chart Propterties 

        #region Static members

        public static ChartBinderBase Create(NChart chart, string templatePath, string defLineKey)
        {
            // Reads the bindings from the template file, then hands over to the overload below.
            return Create(chart, ChartTemplate.CreateFromFile(templatePath).Bindings, defLineKey);
        } 

        /// <summary>
        /// The chart type is matched by case-insensitive prefix. An empty or unknown type returns
        /// null, and callers must handle that.
        /// </summary>
        public static ChartBinderBase Create(NChart chart, ChartBindingData bindings, string defLineKey)
        {
            if (String.IsNullOrEmpty(bindings.ChartType))
                return null; 

            // Since the match is by prefix, a type such as "piechart3d" also gives a pie binder.
            if (bindings.ChartType.StartsWith("PieChart", StringComparison.InvariantCultureIgnoreCase))
                return new PieChartBinder(chart, bindings, defLineKey);
            else if (bindings.ChartType.StartsWith("BoxChart", StringComparison.InvariantCultureIgnoreCase))
                return new BoxChartBinder(chart, bindings, defLineKey);
            else if (bindings.ChartType.StartsWith("MinMaxChart", StringComparison.InvariantCultureIgnoreCase))
                return new MinMaxChartBinder(chart, bindings, defLineKey); 
            
            return null; 
        }

        #endregion Static members
    }
}
