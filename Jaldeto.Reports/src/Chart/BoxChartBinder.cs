/*
 * Fills line/stock series pairs with per-step averages and min/max ranges from report data, and
 * labels the x axis with the start dates of the report steps. Each refresh builds a new
 * ReportDocument and matches every binding item to a line series and the stock series right after
 * it. It fills each pair from the values its expression returns, then writes the axis labels from
 * the same ReportDocument's step periods.
 */
using System;
using System.Globalization;
using Nevron.NChart;
using Jaldeto.Facade;
using Jaldeto.Common.Data;
using Obrotro.Framework; 

namespace Jaldeto.Reports.Chart
{ 
    /// <summary>
    /// Provides data for a combined line/stock chart of miniumum and maximum values.
    /// </summary>
    internal class BoxChartBinder : ChartBinderBase
    {
        /// <summary>
        /// Set by each RefreshChartData call. The binding and labelling methods read it, so they
        /// depend on that call running first.
        /// </summary>
        private ReportDocument m_ReportDoc;

        private MacroText m_MacroText; 

        /// <summary>
        /// Initializes a new instance of the BoxChartBinder class.
        /// </summary>
        internal BoxChartBinder(NChart chart, ChartBindingData bindings, string defLineKey) : base(chart, bindings, defLineKey)
        {
        }

        public override void RefreshChartData(PlantDocument doc, ReportData data)
        {
            m_MacroText = new MacroText(doc, data); 
            m_MacroText.Culture = CultureInfo.InvariantCulture; 
            m_MacroText.DefaultOvenLineKey = m_DefLineKey; 
            m_ReportDoc = new ReportDocument(doc, data); 
            RefreshSeriesData(); 
            base.RefreshChartData(doc, data);
        }

        private void RefreshSeriesData()
        {
            string strLabelFormat = null; 
            foreach (ChartBindingData.SeriesItem item in m_Bindings.Series)
            { 
                 // stock series must follow the line series
                NSeries lineSeries = GetChartSeries(item.SeriesIndex); 
                // A binding is skipped unless its index holds an NLineSeries and the next index
                // holds an NStockSeries.
                NSeries stockSeries = GetChartSeries(item.SeriesIndex + 1); 
                if (lineSeries != null && stockSeries != null &&
                    lineSeries is NLineSeries && stockSeries is NStockSeries)
                { 
                    // The first non-null label format among the bound items wins; later items
                    // cannot replace it.
                    if (strLabelFormat == null)
                        strLabelFormat = item.LabelFormat; 

                    lineSeries.Name = GetSeriesName(item, lineSeries.Name);
                    stockSeries.Name = lineSeries.Name; 
                    BindChartSeries((NLineSeries)lineSeries, (NStockSeries)stockSeries, item);
                } 
            }
            UpdateXAxisLabel(strLabelFormat);
        }

        private void BindChartSeries(NLineSeries lineSeries, NStockSeries stockSeries, ChartBindingData.SeriesItem item)
        { 
            // Clearing first means an expression with no values leaves the pair empty instead of
            // showing data from an earlier refresh.
            ClearSeriesData(lineSeries);
            ClearSeriesData(stockSeries);

            // replace line specific macros
            string strExpr = LineReplacer.Replace(item.ExpValue, m_DefLineKey);

            // calculations using the report file as a data source
            AvgValue[] values = m_ReportDoc.QueryAvgValues(strExpr);
            if(values == null)
            {
                FWTrace.TraceWarning("The expression '{0}' returns no values!", item.ExpValue);
                return; 
            }

            // line series contains the avgValue, stock series min and max value
            foreach (AvgValue avgValue in values) 
            { 
                 lineSeries.Values.Add(avgValue.Avg);
                 // Open and low take the minimum and close and high take the maximum, so each
                 // stock bar spans the value's range around the line's average point.
                 stockSeries.OpenValues.Add(avgValue.Min);
                 stockSeries.LowValues.Add(avgValue.Min); 
                 stockSeries.CloseValues.Add(avgValue.Max);
                 stockSeries.HighValues.Add(avgValue.Max);
            }
        }

        private void UpdateXAxisLabel(string labelFormat)
        {
            // The third axis in the chart's collection is used as the x axis. One label per report
            // step is added, in step order.
            NAxis xAxis = (NAxis)m_Chart.Axes[2]; 
            xAxis.Labels.Clear(); 

            // create labels corresponding to the report steps
            if (string.IsNullOrEmpty(labelFormat))
                labelFormat = StandardXAxisDateFormat;

            foreach (Jaldeto.Facade.Calculation.Period period in m_ReportDoc.QueryReportSteps())
            {
                xAxis.Labels.Add(period.FirstDate.ToString(labelFormat)); 
            }
        }
    }
}
