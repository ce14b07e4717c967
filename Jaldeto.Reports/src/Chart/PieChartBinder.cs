/*
 * Fills pie slices and their labels from macro-expanded binding expressions. RefreshChartData
 * builds one MacroText with the default line key and reuses it for every pie series before the
 * base refresh. Each expression expands to a '|'-separated list that is written into the series'
 * existing slots in order.
 */
namespace Jaldeto.Reports.Chart
{
	using System;
	using System.Globalization;
	using Nevron.NChart;
	using Jaldeto.Facade;
	using Jaldeto.Common.Data;


	internal class PieChartBinder : ChartBinderBase
	{
		internal PieChartBinder(NChart chart,ChartBindingData bindings, string defLineKey):	base(chart,bindings,defLineKey) 
		{
		}

		public override void RefreshChartData(PlantDocument doc, ReportData data)
		{
			MacroText mt = new MacroText(doc,data);
			mt.DefaultOvenLineKey = m_DefLineKey;
			RefreshSeriesData(mt);
			base.RefreshChartData(doc,data);
		}

		#region Private Methods
		// Refresh the values of the series
		private void RefreshSeriesData(MacroText mt)
		{	
			foreach(ChartBindingData.SeriesItem item in m_Bindings.Series)
			{
				NSeries series= GetChartSeries(item.SeriesIndex);
				if(series!=null && series is NPieSeries)
				{
					BindSeries((NPieSeries)series,item,mt);
				}

			}
		}

		private void BindSeries(NPieSeries series,ChartBindingData.SeriesItem item,MacroText mt)
		{
			series.Name = GetSeriesName(item,series.Name);

			// An empty expression leaves the current slice values untouched.
			if(item.ExpValue!=null && item.ExpValue.Length>0)
			{
				// Values expand with the invariant culture so AsDoubleValue sees locale-neutral
				// numbers; labels switch to the current culture below.
				mt.Culture = CultureInfo.InvariantCulture;
				string[] vals = mt.Substitute(item.ExpValue).Split('|');
				NDataSeries values = series.Values;
				// The slot count is fixed by the series: with 4 slots, 'a|b' fills slots 0 and 1
				// and sets 2 and 3 to DBNull, and extra pieces are ignored.
				int numVals = Math.Min(vals.Length,values.Count);
				for(int i=0;i<numVals;++i)
				{
					values[i]=AsDoubleValue(vals[i]);
				}

				for(int i=numVals;i<values.Count;++i)
				{
					values[i]=DBNull.Value;
				}
			}

			if(item.ExpLabel!=null && item.ExpLabel.Length>0)
			{
				mt.Culture = CultureInfo.CurrentCulture;
				string[] labels = mt.Substitute(item.ExpLabel).Split('|');
				NDataSeries lbls = series.Labels;
				int numLbl = Math.Min(labels.Length,lbls.Count);
				for(int i=0;i<numLbl;++i)
				{
					lbls[i]=labels[i];
				}
				for(int i=numLbl;i<lbls.Count;++i)
				{
					lbls[i]=DBNull.Value;
				}
			}
		}
		#endregion
	}
}
