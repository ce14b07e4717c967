/*
 * Fills point series from a report query and draws up to two reference lines from fixed cubic
 * formulas across the plotted X range. RefreshChartData builds the ReportDocument first, because
 * BindPointSeries queries it for each point series. Each point series is then cleared and filled
 * with the points that fall inside any manual axis limits, and the resulting X span is passed to
 * CalculateMinMaxLines. Series indices 0 and 1 hold the lower and upper lines, and each line's
 * formula is chosen by its item's expression name. The base refresh runs last.
 */
namespace Jaldeto.Reports.Chart
{
	using System;
	using Nevron.NChart;
	using Obrotro.Framework;
	using Jaldeto.Facade;
	using Jaldeto.Common.Data;


	internal class MinMaxChartBinder : ChartBinderBase
	{
		/// <summary>
		/// Replaced on every refresh and read by BindPointSeries; it stays null until
		/// RefreshChartData runs.
		/// </summary>
		private ReportDocument m_ReportDoc;
		/// <summary>
		/// Maps a step on the X range to a line value; each instance wraps one of the four Calc
		/// methods below.
		/// </summary>
		private delegate double MinMaxFunc(double d);

		internal MinMaxChartBinder(NChart chart,ChartBindingData bindings, string defLineKey)
			: base(chart,bindings,defLineKey) 
		{
			
		}

		public override void RefreshChartData(PlantDocument doc, ReportData data)
		{
			m_ReportDoc = new ReportDocument(doc,data);
			RefreshSeriesData();

			base.RefreshChartData(doc,data);
		}

		#region Private Methods

		// Refresh the values of the series
		private void RefreshSeriesData()
		{	
			foreach(ChartBindingData.SeriesItem item in m_Bindings.Series)
			{
				NSeries series;
				series = GetChartSeries(item.SeriesIndex);
				if(series!=null && series is NPointSeries)
				{
					BindPointSeries((NPointSeries)series,item);
				}

			}

		
		}

		private void BindPointSeries(NPointSeries series,ChartBindingData.SeriesItem item)
		{
			// The series is cleared even when the query returns nothing, so an empty result leaves
			// the series empty rather than showing stale points.
			ClearSeriesData(series);

			series.Name = GetSeriesName(item,series.Name);

			string compiledExp = LineReplacer.Replace(item.ExpValue,m_DefLineKey);
			PointXY[] values = m_ReportDoc.QueryPointValues(compiledExp);

			if ((values != null) && (values.Length > 0))
			{
				double MinX = values[0].X;
				double MaxX = MinX;
				// The MinValue/MaxValue defaults mean no limit, so points pass the filter unless
				// the axis has a manual end.
				double ValueYAxisMinX = double.MinValue;
				double ValueYAxisMaxX = double.MaxValue;
				double AxisMinX = double.MinValue;
				double AxisMaxX = double.MaxValue;

				NAxis axis = (NAxis)m_Chart.Axes[2];	// bottom

				// A fixed end on the bottom axis replaces the data's extent, so the reference
				// lines span the whole visible axis and points beyond that end are dropped.
				if (axis.ScaleMode == AxisScaleMode.ManualScale)
				{
					if (!axis.NumericScale.AutoMax)
					{
						AxisMaxX = axis.NumericScale.Max;
						MaxX = AxisMaxX;
					}

					if (!axis.NumericScale.AutoMin)
					{
						AxisMinX = axis.NumericScale.Min;
						MinX = AxisMinX;
					}
				}

				// kolla även pos i y
				axis = (NAxis)m_Chart.Axes[0];

				if (axis.ScaleMode == AxisScaleMode.ManualScale)
				{
					if (!axis.NumericScale.AutoMax)
					{
						ValueYAxisMaxX = axis.NumericScale.Max;
					}

					if (!axis.NumericScale.AutoMin)
					{
						ValueYAxisMinX = axis.NumericScale.Min;
					}

	
				}

				// MinX/MaxX can only widen here; when both bottom-axis ends are fixed they already
				// equal those ends, and the filter keeps every point inside them.
				foreach (PointXY t in values)
				{

					if ((t.X>= AxisMinX) && (t.X <= AxisMaxX) && (t.Y>= ValueYAxisMinX) && (t.Y<= ValueYAxisMaxX))
					{
						if (t.X < MinX) MinX = t.X;
						if (t.X > MaxX) MaxX = t.X;
						series.Values.Add(t.Y);
						series.XValues.Add(t.X);
					}
				}
				
				// Runs once for each bound point series, so with several point series the lines
				// follow the span of the last one.
				CalculateMinMaxLines(MinX, MaxX , ValueYAxisMinX, ValueYAxisMaxX);	
			}
			else
			{
				FWTrace.TraceWarning("The expression '{0}' returns no values!", item.ExpValue);
			}

		}

		private void CalculateMinMaxLines(double min, double max, double yAxisMin, double yAxisMax)
		{
			// Indices 0 and 1 are taken as the lower and upper lines; a missing binding or a
			// non-line series skips that line.
			ChartBindingData.SeriesItem minItem = FindSeriesItem(0);
			NSeries series = GetChartSeries(0);
			MinMaxFunc MinCtotEFunc = GetMinMaxFunc(minItem);
			NLineSeries cMinCtotE = series is NLineSeries ? (NLineSeries) series : null;

			ChartBindingData.SeriesItem maxItem = FindSeriesItem(1);
			series = GetChartSeries(1);
			MinMaxFunc MaxCtotEFunc = GetMinMaxFunc(maxItem);
			NLineSeries cMaxCtotE = series is NLineSeries ? (NLineSeries) series : null;

			if(cMinCtotE!=null && minItem!=null)
			{
				ClearSeriesData(cMinCtotE);
				cMinCtotE.Name = GetSeriesName(minItem,cMinCtotE.Name);
			}

			if(cMaxCtotE!=null && maxItem!=null)
			{
				ClearSeriesData(cMaxCtotE);
				cMaxCtotE.Name = GetSeriesName(maxItem,cMaxCtotE.Name);
			}

			// Steps by 100 from min, so min 250 and max 520 give 250, 350 and 450; max itself is
			// reached only when the span is a multiple of 100, and nothing is added if min exceeds
			// max.
			for(double i= min; i<=max; i+=100)
			{
				if( cMinCtotE!=null && minItem!=null && MinCtotEFunc != null)
				{
					double d = MinCtotEFunc(i);
				
					if ((d >= yAxisMin) && (d <= yAxisMax))
					{
						// Passes the formula result as the first argument and the step as the
						// second; results outside the Y bounds are skipped.
						cMinCtotE.AddXY(d, i);
					}
				}

				if( cMaxCtotE!=null && maxItem!=null && MaxCtotEFunc != null)
				{
					double d = MaxCtotEFunc(i);
				
					if ((d >= yAxisMin) && (d <= yAxisMax))
					{
						cMaxCtotE.AddXY(d, i);
					}
				}

			}
		}

		/// <summary>
		/// A cubic in the argument; the four Calc methods differ only in their coefficients.
		/// </summary>
		private double CalcMaxO2ctotE(double _HvtotE)
		{
			double _HvtotE2;
			double _HvtotE3;
			_HvtotE2 = Math.Pow(_HvtotE,2);
			_HvtotE3 = Math.Pow(_HvtotE,3);
			
			return (-9.37E-13 *_HvtotE3)+(3.16E-08 *_HvtotE2)+0.00226 *  _HvtotE + 4.45;
		}

		private double CalcMinO2ctotE(double _HvtotE)
		{
			double _HvtotE2;
			double _HvtotE3;
			_HvtotE2 = Math.Pow(_HvtotE,2);
			_HvtotE3 = Math.Pow(_HvtotE,3);			
			return (-1.23E-12 *_HvtotE3)+(6.45E-08 *_HvtotE2)+0.00141 *  _HvtotE + 7.22;
		}

		private double CalcMaxcCtotE(double _HvtotE)
		{
			double _HvtotE2;
			double _HvtotE3;
			_HvtotE2 = Math.Pow(_HvtotE,2);
			_HvtotE3 = Math.Pow(_HvtotE,3);
			return (2.71E-12*_HvtotE3)+(-5.01E-07*_HvtotE2)+3.32E-02 * _HvtotE + 1.88E+01;
		}

		private double CalcMincCtotE(double _HvtotE)
		{
			double _HvtotE2;
			double _HvtotE3;
			_HvtotE2 = Math.Pow(_HvtotE,2);
			_HvtotE3 = Math.Pow(_HvtotE,3);
			return (1.03E-11*_HvtotE3)+(-3.04E-07*_HvtotE2)+2.04E-02*_HvtotE + 7.44E+01;
		}

		private MinMaxFunc GetMinMaxFunc(ChartBindingData.SeriesItem item)
		{
			// Null leaves the line cleared and empty.
			if( item==null || item.ExpValue==null || item.ExpValue.Length==0)
				return null;

			// Names match case-insensitively, and any other expression also yields null.
			if( string.Equals(item.ExpValue, "maxO2ctotE", StringComparison.InvariantCultureIgnoreCase))
			{
				return new MinMaxFunc(CalcMaxO2ctotE);
			}
			else if( string.Equals(item.ExpValue, "minO2ctotE", StringComparison.InvariantCultureIgnoreCase))
			{
				return new MinMaxFunc(CalcMinO2ctotE);
			}
			else if( string.Equals(item.ExpValue, "maxcCtotE", StringComparison.InvariantCultureIgnoreCase))
			{
				return new MinMaxFunc(CalcMaxcCtotE);
			}
			else if( string.Equals(item.ExpValue, "mincCtotE", StringComparison.InvariantCultureIgnoreCase))
			{
				return new MinMaxFunc(CalcMincCtotE);
			}
			return null;
		}

		/// <summary>
		/// Returns the first binding with this index, or null if there is none.
		/// </summary>
		private ChartBindingData.SeriesItem FindSeriesItem(int seriesIndex)
		{
			foreach (ChartBindingData.SeriesItem item in m_Bindings.Series)
			{
				if(item.SeriesIndex == seriesIndex)
					return item;
			}
			return null;
		}
		#endregion
	}

}
