/*
 * Plots calculation results in a Nevron chart as line series, one for each pair of charted oven
 * line and selected parameter row. The first series loaded by the designer is kept hidden as a
 * template. UpdateChartLayout removes every series after it, clones one per pair, sets both Y
 * scales and then fills values through RefreshChartSeriesData, which walks the same pairs in the
 * same order so each series index matches its pair. The layout is rebuilt on document,
 * plant-config and relevant chart-config changes, while a calculation-results change only refills
 * values. Each point comes from the document's report results for one report step period; steps
 * with no data are padded with failed rows and drawn as gaps.
 */
using System;


using System.Drawing;


using System.ComponentModel;

using System.Windows.Forms;


using System.Collections.Generic;

using System.Data;




using Nevron.Utility;

using Nevron.NChart;

using Nevron.Standard;

using Nevron.Chart.Windows;



using Jaldeto.Common;

using Jaldeto.Facade;

using Jaldeto.Facade.Calculation;

using Obrotro.Framework;



namespace Jaldeto.WipClient

{
  public class ChartView : System.Windows.Forms.UserControl

  {
    /// <summary>
    /// Points whose rounded absolute value is above this limit are logged and drawn as gaps.
    /// </summary>
    private const double MaxChartValue = 1000000000;
    private const int    DecimalsForChartValue = 2;

    private WipClient m_App = WipClient.Current;

    /// <summary>
    /// The active chart of the chart control, whose Axes[0] and Axes[1] are the Y axes chosen by a
    /// row's YAxis of 0 or 1.
    /// </summary>
    private Nevron.NChart.NChart  m_ActiveChart;

    private Nevron.NChart.NAxis   m_XAxis;

    /// <summary>
    /// Stays at Series[0] and is only cloned; clones are appended after it, so data series start at
    /// index 1.
    /// </summary>
    private Nevron.NChart.NLineSeries m_TemplateSeries;

    /// <summary>
    /// The current document's chart configuration, kept so its table handlers can be detached when
    /// the document changes.
    /// </summary>
    private ChartConfigData       m_ChartConfig;



		private ChartControl chartControl;

    private System.ComponentModel.IContainer components;



    /// <summary>
    /// InitControls already builds the chart from the current document before SubscribeEvents
    /// attaches the change handlers.
    /// </summary>
    public ChartView()

    {

      InitializeComponent();



	    InitControls();

	    
      SubscribeEvents();

    }

    private void InitControls()
    {
      m_ActiveChart = chartControl.Charts[chartControl.Charts.ActiveChart];

			m_XAxis = (NAxis)m_ActiveChart.Axes[2];

      m_TemplateSeries = (NLineSeries)m_ActiveChart.Series[0];

      // The template's design-time values are cleared and it is hidden, so only the clones, which
      // are set visible, show data.
      m_TemplateSeries.Values.Clear();

      m_TemplateSeries.Visible = false;
			
			
      CurrentDocumentChanged(this, EventArgs.Empty);

    }

    private void SubscribeEvents()
    {
      m_App.DocumentChanged   += new System.EventHandler(CurrentDocumentChanged);

      m_App.PlantConfigChanged+= new EventHandler(PlantConfigChanged);

			m_App.CalcResultsChanged+=new EventHandler(CalcResultsChanged);
    }

		private void PlantConfigChanged(object sender, EventArgs e)
		{
			UpdateChartLayout();
		}

    private void CurrentDocumentChanged(object sender, System.EventArgs e)
    {
      // Handlers on the previous document's tables are removed before attaching to the new ones,
      // so old tables no longer trigger redraws.
      if(m_ChartConfig != null)
      {
        m_ChartConfig.ParamConfig.RowChanged -= new System.Data.DataRowChangeEventHandler(ParamConfig_RowChanged);

        m_ChartConfig.SelectedLines.RowChanged -= new System.Data.DataRowChangeEventHandler(SelectedLines_RowChanged);

        // Deletions go to the same handler, which rebuilds the layout for both Add and Delete
        // actions.
        m_ChartConfig.SelectedLines.RowDeleted -= new System.Data.DataRowChangeEventHandler(SelectedLines_RowChanged);
      }

      if(m_App.Document == null)
      {
        m_ChartConfig = null;
      }
      else
      {
        m_ChartConfig = m_App.Document.ChartConfigData;

        m_ChartConfig.ParamConfig.RowChanged    += new System.Data.DataRowChangeEventHandler(ParamConfig_RowChanged);

        m_ChartConfig.SelectedLines.RowChanged  += new System.Data.DataRowChangeEventHandler(SelectedLines_RowChanged);

        m_ChartConfig.SelectedLines.RowDeleted  += new System.Data.DataRowChangeEventHandler(SelectedLines_RowChanged);
      }


      UpdateChartLayout();
    }

		private void CalcResultsChanged(object sender, EventArgs e)
		{
			RefreshChartSeriesData();
		}

    private void SelectedLines_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
    {
      // Only adding or removing a row changes which lines are charted; other actions are ignored.
      if(e.Action == System.Data.DataRowAction.Add || e.Action == System.Data.DataRowAction.Delete)
      {
        UpdateChartLayout();
      }
    }

    private void ParamConfig_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
    {
      // Any edit to an existing parameter row, such as its marker, axis or range, rebuilds the
      // layout, while added rows are ignored here.
      if(e.Action == System.Data.DataRowAction.Change)
      {
        UpdateChartLayout();
      }
    }


    private List<OvenLine> GetSelectedOvenLines()
    {
      List<OvenLine> lines = new List<OvenLine>();

      if(m_App.Document == null)
      {
        return lines;
      }

      // SelectedLines holds the lines unchecked in the status view, so the chart shows the others.
      foreach(OvenLine line in m_App.Document.PlantOvenLines)
      {
        // Lines are returned in PlantOvenLines order, which both UpdateChartLayout and
        // RefreshChartSeriesData depend on to line up series indexes.
        if(m_App.Document.ChartConfigData.SelectedLines.FindByLineKey(line.Key) == null)
        {
          lines.Add(line);
        }
      }

      return lines;
    }


    private CalcResult[] GetCalcResults(OvenLine line)
    {
      if(m_App.Document.CalcResults.ContainsKey(line.Key))
      {
        return m_App.Document.CalcResults[line.Key];
      }

      return null;
    }

    

    private void UpdateChartLayout()
    {
      // Every series except the template at index 0 is removed, so repeated rebuilds never pile up
      // old clones.
      while(m_ActiveChart.Series.Count > 1)
      {
        m_ActiveChart.Series.RemoveAt(m_ActiveChart.Series.Count - 1);
      }

      if(m_App.Document == null)
      {
        return;
      }

      foreach(OvenLine line in this.GetSelectedOvenLines())
      {

        foreach(ChartConfigData.ParamConfigRow row in m_ChartConfig.ParamConfig.GetSelectedRows())
        {
          NLineSeries lineSeries = (NLineSeries)this.m_TemplateSeries.Clone();

                 
          lineSeries.Name                             = FormatLineName(line, row);
          
          lineSeries.LineBorder.Color                 = line.ChartColor;

          lineSeries.Markers.Border.Color             = line.ChartColor;

          lineSeries.Markers.FillEffect.Color         = line.ChartColor;



          // Marker holds the int stored by the grid's value list; a value that is not a defined
          // PointStyle falls back to PointStyle 0.
          lineSeries.Markers.Style                    = (PointStyle)(Enum.IsDefined(typeof(PointStyle), row.Marker) ? row.Marker : 0);

          lineSeries.Visible                          = true;

          
          m_ActiveChart.Series.Add(lineSeries);
        }
      }

      // Scales are set before the data is filled, and the same call order runs on every rebuild.
      this.SetYScale();


      this.RefreshChartSeriesData();
    }

    private void RefreshChartSeriesData()
    {
      // Without a document or configuration the chart is only repainted, so its remaining state is
      // drawn as it is.
      if(m_App.Document == null || m_ChartConfig == null)
      {
        chartControl.Refresh();
        return;
      }
      m_XAxis.Labels.Clear();


      // X labels are taken only from the first series that has results; every series uses the same
      // ReportStepPeriods, so one set of labels fits them all.
      bool firstLine = true;
	    DataRow result;
	    DataRow[] results;
      // Starts at 1 to skip the template; it relies on the nested loops below yielding the same
      // pairs in the same order as in UpdateChartLayout.
      int iSeries = 1;

      foreach(OvenLine line in this.GetSelectedOvenLines())
      {
        foreach(ChartConfigData.ParamConfigRow row in m_ChartConfig.ParamConfig.GetSelectedRows())
        {
          NLineSeries lineSeries = (NLineSeries)this.m_ActiveChart.Series[iSeries++];

          lineSeries.Values.Clear();

          // The series is shown on exactly one Y axis: left when YAxis is 0, right when it is 1.
          lineSeries.DisplayOnAxis(0, row.YAxis == 0);

          lineSeries.DisplayOnAxis(1, row.YAxis == 1);

          
          results = this.GetCalcResults(line, row.ParamKey, row.Reconciled);

          if(results != null)
          {
            for(int i = 0; i < results.Length; i++)
            {
              result = results[i];

              if(firstLine)
              {
                m_XAxis.Labels.Add(this.GetDateLabel(result));
              }


			        	double value;
			          // A parameter found in Constants is drawn as a flat line at its constant
			          // value at every step, whatever the row's Passed flag says.
			          if(Constants.Current.ContainsKey(row.ParamKey))
                {
                	value = Constants.Current[row.ParamKey].Value;
                }
				        else
				        {
                  // Otherwise a point is plotted only when the step passed and its column holds a
                  // double, so padded "no data" rows, whose Passed is false, become gaps.
                  value = (bool)result["Passed"] && (result[row.ParamKey] is double)
                    ? (double)result[row.ParamKey] : double.NaN;
				        }

                // Rounds to two decimals, for example 12.3456 becomes 12.35; NaN stays NaN and
                // also fails the limit check below.
                value = Math.Round(value, DecimalsForChartValue);

                // For example, 2,000,000,000 exceeds the limit of 1,000,000,000, so it is logged
                // and plotted as a gap.
                if(Math.Abs(value) > MaxChartValue)
                {
                  FWTrace.TraceError(string.Format("The value {0} exceeds the limit and can't be displayed in in the chart view.", value));
                  value = double.NaN;
                }
                

                if(!double.IsNaN(value))
                {
                  lineSeries.Values.Add(value);
                }
                else
                {
                  // DBNull adds an empty point, keeping later values aligned with their X labels.
                  lineSeries.Values.Add(DBNull.Value);
                }
              }
              
              firstLine = false;
            }
          }
        }
      
      chartControl.Refresh();
   
    }

    /// <summary>
    /// For Month, Week and Year, one second is subtracted before formatting, so a date on a
    /// midnight boundary is labelled with the preceding day, the last day of the period it closes;
    /// other intervals show date and time.
    /// </summary>
    private object GetDateLabel(DataRow result)
    {
      DateTime date = (DateTime)result["Date"];

      
      CalcInterval interval               = m_App.Calculator.CalcInterval;
		

      if(interval == CalcInterval.EightHours || interval == CalcInterval.PastEightHours)
      {
        return date.ToString("g");
      }
      else if(interval == CalcInterval.Day)
      {
        return date.ToString("g");
      }
      else if(interval == CalcInterval.Month)
      {
        return date.AddSeconds(-1).ToString("d");
      }
      else if(interval == CalcInterval.Week)
      {
        return date.AddSeconds(-1).ToString("d");
      }
      else if(interval == CalcInterval.Year)
      {
        return date.AddSeconds(-1).ToString("y");
      }

      return date.ToString("g");
    }


    
    /// <summary>
    /// Returns one row per report step period, taken from CalcResultNldr when useBalancedValues is
    /// true and from CalcResult otherwise. If the line has no report data, or its table lacks
    /// paramKey, an empty ReportLineData is used so that every step is padded. Padded rows come
    /// from NewRow, stay detached from their table and carry Date, Passed false and the message "no
    /// data".
    /// </summary>
    private DataRow[] GetCalcResults(OvenLine line, string paramKey, bool useBalancedValues)
    {
      // Without step periods there is nothing to plot, and the caller leaves the series empty.
      if(m_App.Calculator.ReportStepPeriods == null)
      {
        return null;
      }

  	  ReportLineData result	= null;
		
      if( m_App.Document.ReportResults != null &&
        m_App.Document.ReportResults.ContainsKey(line.Key))
      {
        
        ReportLineData temp = m_App.Document.ReportResults[line.Key];

	      DataTable table;

        if(!useBalancedValues)
        {
          table = temp.CalcResult;
        }
        else
        {
          table = temp.CalcResultNldr;
        }

        if (ReportLineData.ContainsColumn(table, paramKey))
        {
          result = m_App.Document.ReportResults[line.Key];
        }
      }

      if(result == null)
      {
        result = new ReportLineData();
      }


      List<DataRow> rows = new List<DataRow>();


      foreach(Period step in m_App.Calculator.ReportStepPeriods)
      {  
        DataRow row = null;

        if(useBalancedValues)
        {
          row = result.CalcResultNldr.FindByDate(step.LastDate);
        }
        else
        {
          row = result.CalcResult.FindByDate(step.LastDate);
        }
        

        if(row == null)
        {
          row = useBalancedValues ? result.CalcResultNldr.NewRow() : result.CalcResult.NewRow();

          row["Date"] = step.LastDate;

          row["Passed"] = false;

          row["Message"] = "no data";
        }

        rows.Add(row);
      }
      
      return rows.ToArray();
    }

    private void SetYScale()
    {
      SetYScale(0);

      SetYScale(1);
    }


    /// <summary>
    /// Collects the widest Min/Max among the selected rows on this axis and titles the axis with
    /// their unit. A row whose unit differs from the first one is logged and skipped. If a
    /// parameter found in Constants is reached, the axis switches to automatic percent scaling and
    /// the method returns at once, ignoring any remaining rows.
    /// </summary>
    private void SetYScale(int axesIndex)
    {
      if(m_ChartConfig == null)
      {
        return;
      }


      NAxis yAxis   = (NAxis)m_ActiveChart.Axes[axesIndex];

      yAxis.Title   = string.Empty;

      // The bounds start inverted, so the first row sets both, and an axis with no rows keeps
      // these values and falls back to automatic scaling.
      double max    = double.MinValue;

      double min    = double.MaxValue;



      foreach(ChartConfigData.ParamConfigRow row in m_ChartConfig.ParamConfig.GetSelectedRows())
      {
        if(row.YAxis != axesIndex)
        {
          continue;
        }

        string title = this.FormatYAxisTitle(row);

        if(yAxis.Title.Length == 0)
        {
          yAxis.Title = title;
        }
        else if(yAxis.Title != title)
        {
          FWTrace.TraceError("Can't scale '{0}' on yAxis {1} because unit '{2}' doesn't match!", row.ParamKey, axesIndex, row.Unit);

          continue;
        }


        if(Constants.Current.ContainsKey(row.ParamKey))
        {
          yAxis.NumericScale.AutoMax = true;

          yAxis.NumericScale.AutoMin = true;

          yAxis.ValueFormat.Format = ValueFormat.Percent;
          
          return;
        }
        

        max = Math.Max(max, row.Max);

        min = Math.Min(min, row.Min);
      }

      // The "Auto" values make the scale automatic: rows with Max 50 and 80 give a fixed maximum
      // of 80, but one row with Max double.MaxValue keeps max at double.MaxValue and sets AutoMax.
      if(max > double.MinValue && max < double.MaxValue)
      {
        yAxis.NumericScale.AutoMax    = false;

        yAxis.NumericScale.Max = max;
      }
      else
      {
        yAxis.NumericScale.AutoMax = true;
      }

      if(min < double.MaxValue && min > double.MinValue)
      {
        yAxis.NumericScale.AutoMin    = false;

        yAxis.NumericScale.Min = min;
      }
      else
      {
        yAxis.NumericScale.AutoMin = true;
      }

      // A fixed range of exactly 0 to 1 is shown as percent.
      if(min == 0 && max == 1)
      {
        yAxis.ValueFormat.Format = ValueFormat.Percent;  
      }
      else
      {
        yAxis.ValueFormat.Format = ValueFormat.General;    
      }
    }


    private string FormatLineName(OvenLine line, ChartConfigData.ParamConfigRow paramRow)
    {
      string paramName = paramRow.Name + (paramRow.Reconciled ? " (R)" : " (I)");

      return string.Format("{0} - {1} [{2}]", line.Name, paramName, paramRow.Unit.Trim());
    }

    private string FormatYAxisTitle(ChartConfigData.ParamConfigRow paramRow)
    {
      // Compared with the axis title in SetYScale, so surrounding spaces in Unit do not cause a
      // mismatch.
      return string.Format("[{0}]", paramRow.Unit.Trim());
    }


#region Component Designer generated code


    protected override void Dispose( bool disposing )

    {

      if( disposing )

      {

	      if(components != null)

	      {

		      components.Dispose();

	      }

      }

      base.Dispose( disposing );

    }


    private void InitializeComponent()

    {
      ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartView));
      this.chartControl = new ChartControl();
      this.SuspendLayout();
      // 
      // chartControl
      // 
      this.chartControl.BackColor = System.Drawing.SystemColors.Control;
      this.chartControl.Background = ((Nevron.Standard.NBackground)(resources.GetObject("chartControl.Background")));
      this.chartControl.Charts = ((Nevron.NChart.NChartCollection)(resources.GetObject("chartControl.Charts")));
      this.chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chartControl.InteractivityOperations = ((Nevron.NChart.NInteractivityOperationsCollection)(resources.GetObject("chartControl.InteractivityOperations")));
      this.chartControl.Labels = ((Nevron.Standard.NLabelCollection)(resources.GetObject("chartControl.Labels")));
      this.chartControl.Legends = ((Nevron.NChart.NLegendCollection)(resources.GetObject("chartControl.Legends")));
      this.chartControl.Location = new System.Drawing.Point(0, 0);
      this.chartControl.Name = "chartControl";
      this.chartControl.Settings = ((Nevron.NChart.NSettings)(resources.GetObject("chartControl.Settings")));
      this.chartControl.Size = new System.Drawing.Size(687, 544);
      this.chartControl.TabIndex = 0;
      this.chartControl.Text = "chartControl1";
      this.chartControl.Watermarks = ((Nevron.Standard.NWatermarkCollection)(resources.GetObject("chartControl.Watermarks")));
      // 
      // ChartView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.chartControl);
      this.Name = "ChartView";
      this.Size = new System.Drawing.Size(687, 544);
      this.ResumeLayout(false);

    }

#endregion

  }
}
