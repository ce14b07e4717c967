/*
 * Binds a Janus grid to the current document's chart parameter configuration table, where each row
 * sets how a parameter is charted: its marker, Y axis, Min/Max range and whether it is listed when
 * rows are filtered. The constructor builds the designer layout, caches the grid columns,
 * subscribes to the application's document and plant-config events, and binds the table. Both
 * events rebind through Reset, which also moves the table's ColumnChanged subscription from the
 * old table to the new one. SelectionView and the EditSystemParams permission decide which columns
 * show and whether only rows with IsVisible true are listed. Min and Max use double.MinValue and
 * double.MaxValue to mean "Auto", converted both when edits are parsed and when rows are
 * formatted.
 */
using System;

using System.Windows.Forms;

using Janus.Windows.GridEX;

using Jaldeto.Facade;

using Nevron.NChart;



namespace Jaldeto.WipClient

{

	public class ChartParamGrid : System.Windows.Forms.UserControl

	{

		private Janus.Windows.GridEX.GridEXColumn m_ColParamKey;

		private Janus.Windows.GridEX.GridEXColumn m_ColName;

		private Janus.Windows.GridEX.GridEXColumn m_ColOrder;

		private Janus.Windows.GridEX.GridEXColumn m_ColIsVisible;

		private Janus.Windows.GridEX.GridEXColumn m_ColMarker;

		private Janus.Windows.GridEX.GridEXColumn m_ColYAxis;

		private Janus.Windows.GridEX.GridEXColumn m_ColMin;

		private Janus.Windows.GridEX.GridEXColumn m_ColMax;

		private Janus.Windows.GridEX.GridEXColumn m_ColReconciled;

		/// <summary>
		/// Built once in InitControls as IsVisible == true and reused by UpdateGridView and
		/// m_ParamConfig_ColumnChanged.
		/// </summary>
		private Janus.Windows.GridEX.GridEXFilterCondition m_RowVisibleCondition;

		/// <summary>
		/// The table currently bound, or null when there is no document; Reset and Dispose use it
		/// to detach the ColumnChanged handler.
		/// </summary>
		private ChartConfigData.ParamConfigDataTable m_ParamConfig;

		/// <summary>
		/// When true, the editing columns are hidden and only rows with IsVisible true are listed.
		/// </summary>
		private bool m_SelectionView;



		private System.ComponentModel.IContainer components;

		private Janus.Windows.GridEX.GridEX grid;



		/// <summary>
		/// InitializeComponent must run first so the grid and its design-time layout exist before
		/// InitControls looks up columns by name, and Reset reads m_ColOrder, which InitControls
		/// sets.
		/// </summary>
		public ChartParamGrid()
		{
			InitializeComponent();

			InitControls();

			SubscribeEvents();

			Reset();
		}

		private void SubscribeEvents()
		{
			WipClient.Current.DocumentChanged += new EventHandler(CurrentDocumentChanged);

			WipClient.Current.PlantConfigChanged += new EventHandler(PlantConfigChanged);
		}

		private void Reset()
		{
			if(m_ParamConfig != null)
			{
				// Detaching from the old table before replacing it stops a previous document's
				// table from still calling into this control.
				m_ParamConfig.ColumnChanged -= new System.Data.DataColumnChangeEventHandler(m_ParamConfig_ColumnChanged);
			}

			// Unbinding first means the grid is left empty when there is no document.
			grid.SetDataBinding(null, null);

			if(WipClient.Current.Document == null)
			{
				m_ParamConfig = null;
				return;
			}

			m_ParamConfig = WipClient.Current.Document.ChartConfigData.ParamConfig;
			

			// The Order column's current visibility is saved, forced on while binding and then
			// restored, so the visibility chosen by UpdateGridView survives the rebind.
			bool visible = m_ColOrder.Visible;

			m_ColOrder.Visible = true;

			grid.SetDataBinding(m_ParamConfig, null);

			m_ColOrder.Visible = visible;

			m_ParamConfig.ColumnChanged += new System.Data.DataColumnChangeEventHandler(m_ParamConfig_ColumnChanged);

		}

		private void InitControls()
		{
			// Columns are looked up by name in the design-time layout, so these names must match
			// both the layout and the bound table's columns.
			m_ColParamKey = grid.RootTable.Columns["ParamKey"];

			m_ColName = grid.RootTable.Columns["Name"];

			m_ColOrder = grid.RootTable.Columns["Order"];

			m_ColIsVisible = grid.RootTable.Columns["IsVisible"];

			m_ColMarker = grid.RootTable.Columns["Marker"];

			m_ColYAxis = grid.RootTable.Columns["YAxis"];

			m_ColMin = grid.RootTable.Columns["Min"];

			m_ColMax = grid.RootTable.Columns["Max"];

			m_ColReconciled = grid.RootTable.Columns["Reconciled"];

			// Rows are always shown in ascending Order, even while the Order column is hidden.
			grid.RootTable.SortKeys.Add(m_ColOrder);

			m_RowVisibleCondition = new GridEXFilterCondition(m_ColIsVisible, ConditionOperator.Equal, true);


			PopulateMarkerValueList();

			PopulateYAxisValueList();
		}
 
		private void PopulateMarkerValueList()
		{
			Janus.Windows.GridEX.GridEXValueListItemCollection col = grid.RootTable.Columns["Marker"].ValueList;

			// Each PointStyle member becomes an item whose value is its integer and whose text is
			// its name, so the Marker cell stores an int that ChartView casts back to PointStyle.
			foreach(PointStyle p in Enum.GetValues(typeof(PointStyle)))
			{
				col.Add((int)p, p.ToString());
			}

		}

		private void PopulateYAxisValueList()
		{
			Janus.Windows.GridEX.GridEXValueListItemCollection col = grid.RootTable.Columns["YAxis"].ValueList;

			// Values 0 and 1 are the YAxis values ChartView uses as indexes of the left and right
			// Y axes.
			col.Add(0, "Left");
			col.Add(1, "Right");
		}


		public bool SelectionView
		{
			get { return m_SelectionView; }
			set 
			{ 
				m_SelectionView = value;
				// Setting the property reapplies column visibility and the row filter at once.
				UpdateGridView();
			}
		}

		private void UpdateGridView()
		{
		  // Order, IsVisible, Min and Max need both the full view and the permission, while Marker
		  // and ParamKey depend only on the view; for example, in the full view without
		  // permission, Marker and ParamKey show but the four editing columns are hidden.
		  bool canEdit = Permissions.Current.EditSystemParams;

			m_ColOrder.Visible      = !m_SelectionView && canEdit;
			m_ColIsVisible.Visible  = !m_SelectionView && canEdit;
			m_ColMin.Visible        = !m_SelectionView && canEdit;
			m_ColMax.Visible        = !m_SelectionView && canEdit;
			m_ColMarker.Visible     = !m_SelectionView;
			m_ColParamKey.Visible   = !m_SelectionView;


			// The old filter is removed first, so the full view with permission lists every row,
			// and any other case lists only rows with IsVisible true.
			grid.RootTable.RemoveFilter();

			if(m_SelectionView || !canEdit)
			{
				grid.RootTable.ApplyFilter(m_RowVisibleCondition);
			}
		}


		private ChartConfigData.ParamConfigRow GetParamConfigRow(Janus.Windows.GridEX.GridEXRow gridRow)
		{
			// Returns null for anything other than a data record, such as group or header rows,
			// and callers stop early on null.
			if(gridRow != null && gridRow.RowType == RowType.Record && gridRow.DataRow is System.Data.DataRowView)
			{
				 return (ChartConfigData.ParamConfigRow)((System.Data.DataRowView)gridRow.DataRow).Row;
			}
			
			return null;
		}

		private void grid_CellValueChanged(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			// Check boxes and drop-down lists are committed to the table as soon as they change,
			// so IsVisible, Marker and YAxis edits raise the table's change events immediately;
			// other cells commit through the grid's normal update mode.
			if(e.Column.EditType == EditType.CheckBox || e.Column.EditType == EditType.DropDownList)
			{
				grid.UpdateData();
			}
		}

		private void m_ParamConfig_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			// In selection view, a changed IsVisible value reapplies the filter, so a row that was
			// just switched off drops out of the list at once.
			if(m_SelectionView && e.Column.ColumnName == "IsVisible")
			{
				grid.RootTable.RemoveFilter();
				grid.RootTable.ApplyFilter(m_RowVisibleCondition);
			}
		}

		private void grid_ParseEditValue(object sender, Janus.Windows.GridEX.ParseEditValueEventArgs e)
		{
			// The exact text "Auto" in Max becomes double.MaxValue and in Min becomes
			// double.MinValue; other input is left to the grid's normal parsing.
			if(e.Column == m_ColMax)
			{
				if(e.Value is string && string.Compare((string)e.Value, "Auto") == 0)
				{
					e.ConvertedValue = double.MaxValue;
				}
			}
			else if(e.Column == m_ColMin)
			{
				if(e.Value is string && string.Compare((string)e.Value, "Auto") == 0)
				{
					e.ConvertedValue = double.MinValue;
				}
			}
		}

		private void grid_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
		{
			ChartConfigData.ParamConfigRow row = GetParamConfigRow(e.Row);
		
			if(row == null)
			{
				return;
			}

			// The reverse of grid_ParseEditValue: the extreme values are shown as "Auto" instead
			// of a huge number.
			if(row.Max == double.MaxValue)
			{
				e.Row.Cells[m_ColMax].Text = "Auto";
			}

			if(row.Min == double.MinValue)
			{
				e.Row.Cells[m_ColMin].Text = "Auto";
			}

			// Reconciled is shown as R or I, matching the " (R)" and " (I)" suffixes in
			// ChartView's series names.
			e.Row.Cells[m_ColReconciled].Text = row.Reconciled ? 'R'.ToString() : 'I'.ToString();
		}

		private void grid_FetchCellToolTipText(object sender, Janus.Windows.GridEX.FetchCellToolTipTextEventArgs e)
		{
			// Tooltips appear only on the ParamKey and Name columns, and the text comes from the
			// row's QueryToolTip.
			if(e.Column == m_ColParamKey || e.Column == m_ColName)
			{
				ChartConfigData.ParamConfigRow row = GetParamConfigRow(e.Row);
		
				if(row == null)
				{
					return;
				}

        e.ToolTipText = row.QueryToolTip();
			}
		}

		

	
		/// <summary>
		/// A new document means a different ParamConfig table, so the grid rebinds.
		/// </summary>
		private void CurrentDocumentChanged(object sender, System.EventArgs e)
		{
			Reset();
		}

		private void PlantConfigChanged(object sender, System.EventArgs e)
		{
			Reset();
		}

	
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The application object is shared by every view, so these handlers are removed
				// explicitly, along with the table subscription held in m_ParamConfig.
				WipClient.Current.DocumentChanged -= new EventHandler(CurrentDocumentChanged);

				WipClient.Current.PlantConfigChanged -= new EventHandler(PlantConfigChanged);

				if(m_ParamConfig != null)
				{
					m_ParamConfig.ColumnChanged -= new System.Data.DataColumnChangeEventHandler(m_ParamConfig_ColumnChanged);
				}

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		  Janus.Windows.GridEX.GridEXLayout gridEX_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
		  System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartParamGrid));
		  this.grid = new Janus.Windows.GridEX.GridEX();
		  ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
		  this.SuspendLayout();
		  // 
		  // grid
		  // 
		  this.grid.ColumnAutoResize = true;
		  gridEX_DesignTimeLayout.LayoutString = resources.GetString("grid_DesignTimeLayout.LayoutString");
		  this.grid.DesignTimeLayout = gridEX_DesignTimeLayout;
		  this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
		  this.grid.GroupByBoxVisible = false;
		  this.grid.Location = new System.Drawing.Point(0, 0);
		  this.grid.Name = "grid";
		  this.grid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
		  this.grid.Size = new System.Drawing.Size(529, 505);
		  this.grid.TabIndex = 17;
		  this.grid.UpdateMode = Janus.Windows.GridEX.UpdateMode.Default;
		  this.grid.FetchCellToolTipText += new Janus.Windows.GridEX.FetchCellToolTipTextEventHandler(this.grid_FetchCellToolTipText);
		  this.grid.ParseEditValue += new Janus.Windows.GridEX.ParseEditValueEventHandler(this.grid_ParseEditValue);
		  this.grid.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.grid_CellValueChanged);
		  this.grid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.grid_FormattingRow);
		  // 
		  // ChartParamGrid
		  // 
		  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		  this.Controls.Add(this.grid);
		  this.Name = "ChartParamGrid";
		  this.Size = new System.Drawing.Size(529, 505);
		  ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
		  this.ResumeLayout(false);
		}
		#endregion
	}
}
