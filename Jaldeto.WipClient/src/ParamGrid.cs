/*
 * Shows the parameter rows of the current plant document for one component in a grid. Setting
 * ComponentId fetches the current document and permissions, then rebinds a DataView that is
 * filtered to that component and sorted by Position. Users who may not edit system parameters see
 * only access group 'B' and lose the uncertainty columns; whether they see the min/max columns
 * depends on a separate permission. While rows are formatted, each parameter row shows its group
 * name and a tooltip.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Jaldeto.Common;
using Jaldeto.Facade;

using Janus.Windows.GridEX;

namespace Jaldeto.WipClient
{
	public class ParamGrid : System.Windows.Forms.UserControl
	{
		Janus.Windows.GridEX.GridEX grid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private Jaldeto.Facade.PlantDocument doc;
		private Jaldeto.Facade.Permissions perms;
		private int componentId;
		/// <summary>
		/// Created once in the constructor and rebound on each ComponentId change.
		/// </summary>
		private DataView paramView;

		public ParamGrid()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			paramView = new DataView();
		}

		private void BindToParamView()
		{
			// For component 7 and a restricted user the filter reads ComponentId=7 AND
			// AccessGroup='B'.
			string exp = "ComponentId=" + componentId.ToString();

			if (!perms.EditSystemParams)
			{
				exp += " AND AccessGroup='B'";
				grid.RootTable.Columns["SysUncertPercent"].Visible = false;
				grid.RootTable.Columns["UncertFactor"].Visible = false;
				grid.RootTable.Columns["MinValue"].Visible = perms.EditMinMaxOfParams;
				grid.RootTable.Columns["MaxValue"].Visible = perms.EditMinMaxOfParams;

			}

			paramView.Table = doc.Param;
			paramView.RowFilter = exp;
			paramView.Sort = "Position";
			// CurrentRows keeps deleted rows out of the grid but still shows added and modified
			// ones.
			paramView.RowStateFilter = DataViewRowState.CurrentRows;
			grid.SetDataBinding(paramView, null);
		}

		public int ComponentId
		{
			set
			{
				// doc and perms are set only here, so BindToParamView relies on ComponentId being
				// set before it runs.
				this.doc = WipClient.Current.Document;
				this.perms = Permissions.Current;
				this.componentId = value;
				this.BindToParamView();
			}
		}

		/// <summary>
		/// Returns the typed parameter row behind a record or header row, or null for any other row
		/// kind or data source.
		/// </summary>
		private Jaldeto.Common.PlantData.ParamRow GetParamRow(GridEXRow gridRow)
		{
			if (gridRow != null)
			{
				if (gridRow.RowType == RowType.Record || gridRow.RowType == RowType.TableHeader)
				{
					if (gridRow.DataRow is DataRowView)
					{
						DataRowView dataRowView = (DataRowView)gridRow.DataRow;
						if (dataRowView.Row is Jaldeto.Common.PlantData.ParamRow)
						{
							return (Jaldeto.Common.PlantData.ParamRow)dataRowView.Row;
						}
					}
				}
			}

			return null;
		}

		private void grid_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
		{
			Jaldeto.Common.PlantData.ParamRow paramRow = GetParamRow(e.Row);

			if (paramRow != null)
			{
				if (paramRow.ParamGroupRow != null)
				{
					// The key column displays the group name instead of the raw key. The Name
					// tooltip is the description, or the name when the description is null or
					// empty.
					e.Row.Cells["ParamGroupKey"].Text = paramRow.ParamGroupRow.Name;

					if (!paramRow.IsDescriptionNull() && paramRow.Description.Length > 0)
					{
						e.Row.Cells["Name"].ToolTipText = paramRow.Description;
					}
					else
					{
						e.Row.Cells["Name"].ToolTipText = paramRow.Name;
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamGrid));
			this.grid = new Janus.Windows.GridEX.GridEX();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.ColumnAutoResize = true;
			grid_DesignTimeLayout.LayoutString = resources.GetString("grid_DesignTimeLayout.LayoutString");
			this.grid.DesignTimeLayout = grid_DesignTimeLayout;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.grid.HideColumnsWhenGrouped = Janus.Windows.GridEX.InheritableBoolean.True;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(752, 563);
			this.grid.TabIndex = 1;
			this.grid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.grid_FormattingRow);
			// 
			// ParamGrid
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Name = "ParamGrid";
			this.Size = new System.Drawing.Size(752, 563);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
