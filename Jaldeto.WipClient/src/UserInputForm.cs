/*
 * Lets the user view and edit operation data for one plant component over a date period, in an
 * unbound grid with one row per record date and one column per parameter. On opening, the
 * component list is filled, the period is set to recent days and the data is queried. ReBindGrid
 * loads a UserInputTable and copies its a_/u_ column pairs into AvgValue cells. Edits are parsed
 * into AvgValue, new rows are checked for a valid, unique date, and the first change sets
 * HasChanges. ApplyChanges writes the cells back into the table, saves it and reloads the grid.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Jaldeto.Common;
using Jaldeto.Facade;

using Janus.Windows.GridEX;

using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient
{
	internal class UserInputForm : PlantDocumentFormBase
	{
		/// <summary>
		/// Table from the last load; it is replaced on every rebind, and ApplyChanges writes the
		/// grid values into it before saving.
		/// </summary>
		UserInputTable m_Table;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private Janus.Windows.GridEX.GridEX grid;
		private Janus.Windows.EditControls.UIComboBox cboComponent;
		private System.Windows.Forms.Label lblComponent;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dtpStartDate;
		private Janus.Windows.EditControls.UIButton btnReQuery;
		private System.Windows.Forms.DateTimePicker dtpEndDate;
		private System.Windows.Forms.Label label2;
		private Janus.Windows.EditControls.UIButton btnExport;
	
		public UserInputForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
            FormUtil.SetVisualStyles(this);
			
			Document = WipClient.Current.Document;

            InitControls();
        }

        private void InitControls()
        {
            PopulateComponentCombo();

            // Setting the start date fires dtpStartDate_ValueChanged, which moves the end date two
            // days later. With today as D, the period therefore runs from D-3 to D-1.
            dtpStartDate.Value = System.DateTime.Now.Date.AddDays(-3);

            ReQuery();
        }

		private void PopulateComponentCombo()
		{
			cboComponent.Items.Clear();

            // Components are listed by ComponentId. The plant entry gets the Plant label; each
            // other entry gets its Name property, or the Component label followed by its id.
            foreach (Jaldeto.Common.PlantData.ComponentRow compRow in Document.Component.Select("", 
                Document.Component.ComponentIdColumn.ColumnName))
            {
                string txt;
                if (compRow == Document.PlantComponent)
                {
                    txt = Jaldeto.WipClient.Properties.StringResources.Plant;
                }
                else
                {
                    Jaldeto.Common.PlantData.PropertyRow propRow = compRow.FindProperty("Name");
                    if (propRow != null)
                    {
                        txt = propRow.PropValue;
                    }
                    else
                    {
                        txt = Jaldeto.WipClient.Properties.StringResources.Component + " " + 
                            compRow.ComponentId.ToString();
                    }
                }

                cboComponent.Items.Add(txt, compRow.ComponentId);
            }

			// Selecting the first entry gives ReBindGrid a component to load on start.
			if (cboComponent.Items.Count > 0)
			{
				cboComponent.SelectedIndex = 0;
			}
		}

		private void ReBindGrid()
		{
			int compId = cboComponent.SelectedValue is int ? (int)cboComponent.SelectedValue : -1;
			m_Table = new UserInputTable(Document, (int)cboComponent.SelectedValue);
			// Adding 23:59:59 to the end date makes the last day count in full, so an end date of
			// the 12th loads records up to 23:59:59 that day.
			m_Table.Load(dtpStartDate.Value, dtpEndDate.Value.Add(
				new TimeSpan(23, 59, 59)));			

			// The grid is reset completely, because its columns depend on the chosen component's
			// parameters.
			grid.BoundMode = BoundMode.Unbound;
			grid.RootTable.SortKeys.Clear();
			grid.ClearItems();

			GridEXColumnCollection cols = grid.RootTable.Columns;
			cols.Clear();

			GridEXColumn dtCol = cols.Add("RecDate", 
				ColumnType.Text, EditType.CalendarCombo);
			dtCol.Caption = StringResources.RecDateHeader;
			dtCol.AllowSize = false;
			dtCol.Width = 130;
			dtCol.AllowDrag = false;
			dtCol.SelectableCells = SelectableCells.Row;

			// create grid columns for param values
			foreach (DataColumn col in m_Table.Columns)
			{
				// Table columns come in pairs: a_<key> holds the average and u_<key> its
				// uncertainty. Each a_ column whose parameter exists for this component becomes a
				// grid column keyed by the bare key.
				if (col.ColumnName.StartsWith("a_"))
				{
					string paramKey = col.ColumnName.Substring("a_".Length);
					PlantData.ParamRow paramRow = Document.Param.FindByPrimaryKeys(paramKey, compId);
					if (paramRow != null)
					{
						GridEXColumn gridCol = cols.Add(paramRow.ParamKey);
						gridCol.HeaderAlignment = TextAlignment.Center;
						gridCol.HeaderToolTip = GetColHeaderTooltip(paramRow);
						gridCol.Caption = GetColCaption(paramRow);
						gridCol.Width = 120;
						gridCol.AutoSizeMode = Janus.Windows.GridEX.ColumnAutoSizeMode.Fill;
						gridCol.TextAlignment = TextAlignment.Far;
						gridCol.WordWrap = false;
						gridCol.AllowSort = false;
					}
				}
			}

			// populate grid
			foreach (DataRow row in m_Table.Select())
			{
				GridEXRow gridRow = grid.AddItem();
				gridRow.BeginEdit();
				gridRow.Cells[dtCol.Key].Value = row["RecDate"];
				foreach (DataColumn col in m_Table.Columns)
				{
					if (col.ColumnName.StartsWith("a_"))
					{
						string paramKey = col.ColumnName.Substring("a_".Length);
						gridRow.Cells[paramKey].Value = GetAvgValue(
                            row["a_" + paramKey], 
                            row["u_" + paramKey]);
					}
				}
				gridRow.EndEdit();
			}

			// The sort key is added after filling, so the newest date ends up on top.
			grid.RootTable.SortKeys.Add("RecDate", Janus.Windows.GridEX.SortOrder.Descending);
		}


		private string GetColCaption(Jaldeto.Common.PlantData.ParamRow paramRow)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// The caption has two lines: the key, then the unit in brackets when one is set, e.g.
			// P1 over [bar].
			sb.AppendLine(paramRow.ParamKey);
			if (!paramRow.IsParamUnitNull())
				sb.AppendFormat("[{0}]", paramRow.ParamUnit);
			return sb.ToString();
		}

		private string GetColHeaderTooltip(Jaldeto.Common.PlantData.ParamRow paramRow)
		{
			return paramRow.Name;
		}

		public override bool ApplyChanges()
		{
			try
			{
				// The permission check comes before any write, so a user without import rights
				// changes neither the table nor HasChanges.
				if (!_app.Perms.ImportRecValues)
				{
					WipClient.ShowWarning("Insufficient permissions!\r\nThe current user does not have sufficient permissions to save the operational data.", HelpId.NoHelpAvailiable, this);
					return false;
				}

				// If an exception is thrown, HasChanges stays set and false is returned.
				ApplyGridChanges();
				m_Table.Update();
				ReBindGrid();
				this.HasChanges = false;
			}
			catch (Exception ex)
			{
				WipClient.ShowException("Error saving operation data!", ex, this);
				return false;
			}

			return true;
		}

		private void ApplyGridChanges()
		{
			// Every column of every record row is written back, whether edited or not. The RecDate
			// cast relies on grid_AddingRecord having rejected new rows without a DateTime.
			foreach (GridEXRow row in grid.GetDataRows())
			{
				if (row.RowType == RowType.Record)
				{
					DateTime dt = (DateTime)row.Cells["RecDate"].Value;
                    foreach (GridEXColumn col in grid.RootTable.Columns)
                    {
                        if (col.Key == "RecDate")
                            continue;

                        AvgValue value = (AvgValue)row.Cells[col].Value;
                        if (value == null)
                            value = AvgValue.Empty;
                       
						UpdateRecValue(dt, col.Key, value.Avg, value.Uncert);
                    }
				}
			}
		}

		private void UpdateRecValue(DateTime dt, string paramKey, double avg, double uncert)
		{
			bool newRow = false;
			DataRow row = m_Table.FindByRecDate(dt);

			// A date with no table row yet gets a new row, which is added to the table only after
			// its values are set.
			if (row == null)
			{
				newRow = true;
				row = m_Table.NewRow();
				row[m_Table.RecDateColumn] = dt;
			}

			// A NaN average clears both columns. A valid average with a NaN uncertainty stores the
			// average and clears only the uncertainty.
			if (!double.IsNaN(avg))
			{
				row["a_" + paramKey] = avg;
				if (!double.IsNaN(uncert))
				{
					row["u_" + paramKey] = uncert;
				}
				else
				{
					row["u_" + paramKey] = DBNull.Value;
				}
			}
			else
			{
				row["a_" + paramKey] = DBNull.Value;
				row["u_" + paramKey] = DBNull.Value;
			}

			if (newRow)
			{
				m_Table.Rows.Add(row);
			}
		}

		private AvgValue GetAvgValue(object avg, object uncert)
		{
			// Anything that is not a double, such as DBNull for a missing value, becomes NaN, so
			// a_=1.5 with a missing u_ gives new AvgValue(1.5, NaN).
			double d = avg is double ? ((double)avg) : double.NaN;
			double u = uncert is double ? ((double)uncert) : double.NaN;

			return new AvgValue(d, u);
		}

		private void grid_ParseEditValue(object sender, Janus.Windows.GridEX.ParseEditValueEventArgs e)
		{
			// The date column keeps the grid's own parsing. For value columns, empty text becomes
			// AvgValue.Empty and unparsable text is reported through ParseException.
			if (e.Column.Key != "RecDate")
			{
				try
				{
					if (e.Value.ToString().Length > 0)
					{
						e.ConvertedValue = AvgValue.Parse(e.Value.ToString());
					}
					else
					{
						e.ConvertedValue = AvgValue.Empty;
					}
				}
				catch (Exception ex)
				{
					e.ConvertedValue = AvgValue.Empty;
					e.ParseException = ex;
				}
			}
		}

		private void grid_AddingRecord(object sender, System.ComponentModel.CancelEventArgs e)
		{
			GridEXRow row = grid.GetRow();

			// Only a new-record row may be added. Its date must be a DateTime, not earlier than
			// the period start, and not already used by another record row.
			if (row.RowType == RowType.NewRecord)
			{
				if (!(row.Cells["RecDate"].Value is DateTime))
				{
					WipClient.ShowError(string.Format(Properties.StringResources.MsgInvRecDate, row.Cells["RecDate"].Value), HelpId.NoHelpAvailiable);

					e.Cancel = true;
					return;
				}

				DateTime dt = (DateTime)row.Cells["RecDate"].Value;
				if (dt < dtpStartDate.Value)
				{
					WipClient.ShowError(string.Format(Properties.StringResources.MsgDateNotInRange, dtpStartDate.Value, dtpEndDate.Value, dt), HelpId.NoHelpAvailiable);

					e.Cancel = true;
					return;
				}

				if (!IsUniqueDate(dt))
				{
					WipClient.ShowError(string.Format(Properties.StringResources.MsgDateExists, dt), HelpId.NoHelpAvailiable);

					e.Cancel = true;
					return;
				}
			}
			else
			{
				e.Cancel = true;
			}
		}

		private bool IsUniqueDate(DateTime dt)
		{
			foreach (GridEXRow row in grid.GetDataRows())
			{
				if (row.RowType == RowType.Record)
				{
					object objDt = row.Cells["RecDate"].Value;
					// Dates must match exactly, time included, to count as duplicates. The row
					// being added is a new-record row, so it is never compared with itself.
					if (objDt is DateTime && (DateTime)objDt == dt)
					{
						return false;
					}
				}
			}

			return true;
		}

		private void grid_Error(object sender, Janus.Windows.GridEX.ErrorEventArgs e)
		{
			WipClient.ShowError(e.ErrorMessage, HelpId.NoHelpAvailiable);
		}

		private void grid_FirstChange(object sender, RowActionEventArgs e)
		{
			// Marks the form dirty on the first edit, so ReQuery saves pending edits before
			// reloading.
			this.HasChanges = true;
		}

		private void btnReQuery_Click(object sender, EventArgs e)
		{
			ReQuery();
		}

		private void ReQuery()
		{
			try
			{
				// Pending edits are saved before reloading. ApplyChanges rebinds on success; on
				// failure the grid is left as it is, unless the user may not save at all: then the
				// edits, which can't be saved, are dropped and the query runs.
				if (HasChanges)
				{
					if (!ApplyChanges() && !_app.Perms.ImportRecValues)
					{
						ReBindGrid();
						this.HasChanges = false;
					}
				}
				else
				{
					ReBindGrid();
				}
			}
			catch (Exception ex)
			{
				WipClient.ShowException("Error in query operation data!", ex, this);
			}
		}

		private void dtpStartDate_ValueChanged(object sender, EventArgs e)
		{
            // Keeps the period at three calendar days from the chosen start; the end date can
            // still be changed on its own afterwards.
            dtpEndDate.Value = dtpStartDate.Value.AddDays(2);
		}

        private void btnExport_Click(object sender, EventArgs e)
        {
			try
			{
				GridExporter exporter = new GridExporter(grid);
				// The value returned by Export is passed to Process.Start; any failure is shown as
				// an error message.
				System.Diagnostics.Process.Start(exporter.Export());
			}
			catch(Exception ex)
			{
                WipClient.ShowError("Error exporting operation data!" + Environment.NewLine +
                    ex.Message, HelpId.NoHelpAvailiable, this);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserInputForm));
			this.grid = new Janus.Windows.GridEX.GridEX();
			this.cboComponent = new Janus.Windows.EditControls.UIComboBox();
			this.lblComponent = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
			this.btnReQuery = new Janus.Windows.EditControls.UIButton();
			this.btnExport = new Janus.Windows.EditControls.UIButton();
			((System.ComponentModel.ISupportInitialize)(this.backFrame)).BeginInit();
			this.backFrame.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonFrame)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// backFrame
			// 
			this.backFrame.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
			this.backFrame.Controls.Add(this.btnExport);
			this.backFrame.Controls.Add(this.btnReQuery);
			this.backFrame.Controls.Add(this.dtpEndDate);
			this.backFrame.Controls.Add(this.label2);
			this.backFrame.Controls.Add(this.label1);
			this.backFrame.Controls.Add(this.dtpStartDate);
			this.backFrame.Controls.Add(this.lblComponent);
			this.backFrame.Controls.Add(this.cboComponent);
			this.backFrame.Controls.Add(this.grid);
			this.backFrame.Size = new System.Drawing.Size(726, 448);
			this.backFrame.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Standard;
			// 
			// buttonFrame
			// 
			this.buttonFrame.Location = new System.Drawing.Point(0, 448);
			this.buttonFrame.Size = new System.Drawing.Size(726, 40);
			// 
			// grid
			// 
			this.grid.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grid.BoundMode = Janus.Windows.GridEX.BoundMode.Unbound;
			grid_DesignTimeLayout.LayoutString = resources.GetString("grid_DesignTimeLayout.LayoutString");
			this.grid.DesignTimeLayout = grid_DesignTimeLayout;
			this.grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grid.GroupByBoxVisible = false;
			this.grid.Location = new System.Drawing.Point(6, 38);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(712, 410);
			this.grid.TabIndex = 7;
			this.grid.ParseEditValue += new Janus.Windows.GridEX.ParseEditValueEventHandler(this.grid_ParseEditValue);
			this.grid.FirstChange += new Janus.Windows.GridEX.RowActionEventHandler(this.grid_FirstChange);
			this.grid.Error += new Janus.Windows.GridEX.ErrorEventHandler(this.grid_Error);
			this.grid.AddingRecord += new System.ComponentModel.CancelEventHandler(this.grid_AddingRecord);
			// 
			// cboComponent
			// 
			this.cboComponent.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.cboComponent.Location = new System.Drawing.Point(73, 12);
			this.cboComponent.Name = "cboComponent";
			this.cboComponent.Size = new System.Drawing.Size(217, 20);
			this.cboComponent.TabIndex = 1;
			// 
			// lblComponent
			// 
			this.lblComponent.AutoSize = true;
			this.lblComponent.BackColor = System.Drawing.Color.Transparent;
			this.lblComponent.Location = new System.Drawing.Point(3, 16);
			this.lblComponent.Name = "lblComponent";
			this.lblComponent.Size = new System.Drawing.Size(64, 13);
			this.lblComponent.TabIndex = 0;
			this.lblComponent.Text = "Component:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(302, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Period:";
			// 
			// dtpStartDate
			// 
			this.dtpStartDate.CustomFormat = "";
			this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpStartDate.Location = new System.Drawing.Point(348, 11);
			this.dtpStartDate.MaxDate = new System.DateTime(4000, 1, 1, 0, 0, 0, 0);
			this.dtpStartDate.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.dtpStartDate.Name = "dtpStartDate";
			this.dtpStartDate.Size = new System.Drawing.Size(102, 20);
			this.dtpStartDate.TabIndex = 3;
			this.dtpStartDate.ValueChanged += new System.EventHandler(this.dtpStartDate_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(454, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(10, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "-";
			// 
			// dtpEndDate
			// 
			this.dtpEndDate.CustomFormat = "";
			this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpEndDate.Location = new System.Drawing.Point(467, 11);
			this.dtpEndDate.MaxDate = new System.DateTime(4000, 1, 1, 0, 0, 0, 0);
			this.dtpEndDate.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			this.dtpEndDate.Name = "dtpEndDate";
			this.dtpEndDate.Size = new System.Drawing.Size(102, 20);
			this.dtpEndDate.TabIndex = 5;
			// 
			// btnReQuery
			// 
			this.btnReQuery.Image = global::Jaldeto.WipClient.Properties.Resources.ImgDbQuery;
			this.btnReQuery.Location = new System.Drawing.Point(572, 10);
			this.btnReQuery.Name = "btnReQuery";
			this.btnReQuery.Size = new System.Drawing.Size(72, 22);
			this.btnReQuery.TabIndex = 6;
			this.btnReQuery.Text = "Query";
			this.btnReQuery.Click += new System.EventHandler(this.btnReQuery_Click);
			// 
			// btnExport
			// 
			this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExport.Image = global::Jaldeto.WipClient.Properties.Resources.ImgExcelExport;
			this.btnExport.Location = new System.Drawing.Point(646, 10);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(72, 22);
			this.btnExport.TabIndex = 8;
			this.btnExport.Text = "Export";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// UserInputForm
			// 
			this.ApplyButtonVisible = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(726, 488);
			this.MinimumSize = new System.Drawing.Size(742, 246);
			this.Name = "UserInputForm";
			this.OKButtonVisible = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Operation Data";
			((System.ComponentModel.ISupportInitialize)(this.backFrame)).EndInit();
			this.backFrame.ResumeLayout(false);
			this.backFrame.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonFrame)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
