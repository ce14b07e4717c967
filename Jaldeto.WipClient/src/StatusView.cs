/*
 * A panel for picking the calculation period, choosing oven lines and showing chart parameters and
 * calculated results, all bound to the shared application object WipClient.Current. The
 * constructor builds the designer layout, places a ChartParamGrid and a CalcResultsView into their
 * panels, sets button states, subscribes to application events and then loads the oven-line grid
 * and the period display. Document and plant-config changes rebuild everything through Reset,
 * while calculation-result changes refresh only the period text and date buttons. In the oven-line
 * grid a checked row means the line's key is absent from the SelectedLines table, and the
 * check-state handler keeps that table in step with the grid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
// common winforms handling
using System.Windows.Forms;
// components for win forms
using System.ComponentModel;
// wip client application
using Jaldeto.WipClient;
using Jaldeto.Facade;
using Janus.Windows.GridEX;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Panel showing the calculation period, oven line selection and chart parameters.
	/// </summary>
	public class StatusView : System.Windows.Forms.UserControl
	{
		#region Private/protected members

		/// <summary>
		/// Main application instance
		/// </summary>
		WipClient m_app = WipClient.Current;

		/// <summary>
		/// Created in InitControls; both fields stay null until the constructor has run
		/// InitializeComponent, which creates the panels they are placed into.
		/// </summary>
		ChartParamGrid m_ParamGrid;
		CalcResultsView m_CalcResultsView;

		#endregion

		#region Construction / destruction / init
		/// <summary>
		/// Class Constructor.
		/// </summary>
		public StatusView()
		{
			// Required for designer support
			InitializeComponent();

			// Initialize controls
			InitControls();

			// Update controls availability
			UpdatePerms();

			// Subscribe to events
			SubscribeEvents();

			// Reset to default values
			Reset();
		}

        private void InitControls()
        {
            AddParamGridControl();
            AddCalcResultsView();
            // SelectionView was just set to true, so the checkbox starts unchecked; the guard in
            // chkShowAllSettings_CheckedChanged stops this assignment from writing SelectionView
            // again.
            chkShowAllSettings.Checked = !m_ParamGrid.SelectionView;
        }

        private void AddParamGridControl()
        {
            m_ParamGrid = new ChartParamGrid();
            m_ParamGrid.Dock = DockStyle.Fill;
            m_ParamGrid.SelectionView = true;
            paramPanel.Controls.Add(m_ParamGrid);
        }

        private void AddCalcResultsView()
        {
            m_CalcResultsView = new CalcResultsView();
            m_CalcResultsView.Dock = DockStyle.Fill;
            calcResultPanel.Controls.Add(m_CalcResultsView);
        }

		/// <summary>
		/// Subscribe to application events
		/// </summary>
		private void SubscribeEvents()
		{
            // The handlers are attached to the application-wide instance, so they fire for
            // document, plant-config, result and user changes made anywhere in the client.
            m_app.CalcResultsChanged += new EventHandler(m_app_CalcResultsChanged);
			m_app.PlantConfigChanged += new EventHandler(m_app_PlantConfigChanged);
			m_app.DocumentChanged    += new EventHandler(m_app_DocumentChanged);
			m_app.Perms.CurrentUserChanged += new EventHandler(Perms_CurrentUserChanged);
		}

		private void Reset()
		{
			// Reset runs after UpdatePerms in the constructor, so RefreshDateSelection can still
			// disable the date and stepping buttons for the PastEightHours interval.
			RefreshOvenLineGrid();
			RefreshDateSelection();
            ShowCalcPeroiod();
		}

		/// <summary>
		/// The grid is cleared before the null check, so with no document loaded it is left empty.
		/// </summary>
		private void RefreshOvenLineGrid()
		{
			// Clear all items
			gridLines.ClearItems();

			// Return if document is null
			if( m_app.Document == null )
				return;

			// Populate the items
			foreach( OvenLine line in m_app.Document.PlantOvenLines  )
			{
				GridEXRow row = gridLines.AddItem();
				row.BeginEdit();
				row.Cells["Key"].Value  = line.Key;
				row.Cells["Name"].Value = line.Name ;
				// The mapping is inverted: a line whose key is not found in SelectedLines is shown
				// checked, and a line that has a SelectedLines row is shown unchecked.
				row.CheckState = (m_app.Document.ChartConfigData.SelectedLines.FindByLineKey(line.Key) == null) ? RowCheckState.Checked : RowCheckState.Unchecked ;
				row.EndEdit();
			}
		}

		private void chkShowAllSettings_CheckedChanged(object sender, System.EventArgs e)
		{
			// Acts only when the checkbox and SelectionView agree, which means the view is out of
			// step; the grid then shows its full view exactly while the box is checked.
			if( chkShowAllSettings.Checked == m_ParamGrid.SelectionView ) 
            {
                m_ParamGrid.SelectionView = ! chkShowAllSettings.Checked ; 
            }
		}

		private void ShowCalcPeroiod()
		{
			// The interval enum's name becomes the suffix of a string-table key, for example
			// PastEightHours looks up "CalcInterval_PastEightHours".
			string intStr = m_app.Calculator.CalcInterval.ToString();
            txtCalcInterval.Text = Strings.Find("CalcInterval_" + intStr);

            btnSelectDate.Text = m_app.Calculator.CalcPeriod.FirstDate.ToShortDateString() + " " + m_app.Calculator.CalcPeriod.FirstDate.ToShortTimeString();
		}

        private void SelectCalcPeriod()
        {
            try
            {
                // Any exception from the command is discarded, so the period text and the date
                // buttons are refreshed whether or not the calculation succeeded.
                new Jaldeto.WipClient.Command.CmdCalculate().Execute();
            }
            catch{}
            ShowCalcPeroiod();
            RefreshDateSelection();
        }

		private Calculator AppCalculator
		{
			get
			{
				return m_app.Calculator;
			}
		}
		#endregion

		#region Event handlers

		private void btnSelectDate_Click(object sender, System.EventArgs e)
		{
			SelectCalcPeriod();
		}

        private void txtCalcInterval_ButtonClick(object sender, EventArgs e)
        {
            SelectCalcPeriod();
        }

		private void btnPrev_Click(object sender, System.EventArgs e)
		{
			// After stepping, UpdatePerms re-reads CanCalculatePrev and CanCalculateNext so the
			// arrows reflect the new period.
			AppCalculator.CalculatePrev();
            ShowCalcPeroiod();
			UpdatePerms();
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			AppCalculator.CalculateNext();
            ShowCalcPeroiod();
            UpdatePerms();
		}

		private void RefreshDateSelection()
		{
			// Only the PastEightHours interval disables period selection and stepping; every other
			// interval enables all three buttons.
			bool enabled = (AppCalculator.CalcInterval != CalcInterval.PastEightHours);

			btnSelectDate.Enabled = enabled;
			btnPrev.Enabled       = enabled;
			btnNext.Enabled       = enabled;
		}

        private void btnResetParams_Click(object sender, EventArgs e)
        {
            // The permission is checked again here even though UpdatePerms already hides the
            // button for users without CreateReports.
            if (m_app.Perms.CreateReports)
            {
                ResetParamConfig();
            }
        }

		private void m_app_DocumentChanged(object sender, EventArgs e)
        {
            Reset();
        }

		private void m_app_PlantConfigChanged(object sender, EventArgs e)
		{
			Reset();
		}
		private void m_app_CalcResultsChanged(object sender, System.EventArgs e)
        {
            ShowCalcPeroiod();
            RefreshDateSelection();
        }

		private void Perms_CurrentUserChanged(object sender, System.EventArgs e)
		{
			UpdatePerms();
		}

		private void UpdatePerms()
		{
            btnSelectDate.Enabled     = true;
			// The arrows follow the calculator's limits, while the reset button follows the
			// current user's CreateReports permission.
			btnNext.Enabled           = m_app.Calculator.CanCalculateNext();
			btnPrev.Enabled           = m_app.Calculator.CanCalculatePrev();
			btnResetParams.Visible    = m_app.Perms.CreateReports;
		}

		private void gridLines_RowCheckStateChanged(object sender, Janus.Windows.GridEX.RowCheckStateChangeEventArgs e)
		{
			if( m_app.Document == null ) return;

			ChartConfigData.SelectedLinesDataTable tab = m_app.Document.ChartConfigData.SelectedLines;
			// Every row is re-synchronised on each check change, not only the row that changed.
			foreach( GridEXRow row in gridLines.GetRows() )
			{
				string key = row.Cells["Key"].Value.ToString();
				
				ChartConfigData.SelectedLinesRow picked = tab.FindByLineKey(key);

				// Unchecked rows must have a SelectedLines row, so one is added if it is missing;
				// checked rows must not have one, so an existing row is deleted.
				if( row.CheckState == RowCheckState.Unchecked )
				{
					// Add or not depending on current state
					if( picked == null ) 
						tab.AddSelectedLinesRow(key);
				}
				else
				{
					// Delete or not depending on current state
					if( picked != null ) 
						picked.Delete();
				}
			}
		}

        private void ResetParamConfig()
        {
			// Return if document is null
			if( m_app.Document == null )
				return;

            try
            {
                // Nothing changes unless the user confirms.
                if (CoinfirmResetChartConfig())
                {
                    m_app.Document.ChartConfigData.ResetToDefaults(false);
                    // Firing PlantConfigChanged also reaches this control's own handler, which
                    // runs Reset and rebuilds the oven-line grid from the reset data.
                    m_app.FirePlantConfigChanged();
                }
            }
            catch (Exception ex)
            {
                // Failures from the confirmation, the reset or the event handlers are reported in
                // a dialog instead of propagating.
                WipClient.ShowException("Reseting chart configuration failed!", ex, this);
            }
        }

        private bool CoinfirmResetChartConfig()
        {
            // Returns true only when the user answers OK.
            return WipClient.ShowOKCancelQuestion(
                    "Reset chart configuration?\r\nIf you proceed the chart configuration including the visible parameters will " +
                    "be reset to default values.",
                    MessageType.Info,
                    HelpId.NoHelpAvailiable) == DialogResult.OK;
        }

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is released only on an explicit dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Janus.Windows.GridEX.GridEXLayout gridLines_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusView));
            this.btnPrev = new Janus.Windows.EditControls.UIButton();
            this.btnNext = new Janus.Windows.EditControls.UIButton();
            this.btnSelectDate = new Janus.Windows.EditControls.UIButton();
            this.lblCalcInterval = new System.Windows.Forms.Label();
            this.tabStrip = new Janus.Windows.UI.Tab.UITab();
            this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
            this.gridLines = new Janus.Windows.GridEX.GridEX();
            this.tabParameters = new Janus.Windows.UI.Tab.UITabPage();
            this.btnResetParams = new Janus.Windows.EditControls.UIButton();
            this.chkShowAllSettings = new Janus.Windows.EditControls.UICheckBox();
            this.paramPanel = new System.Windows.Forms.Panel();
            this.uiTabPage2 = new Janus.Windows.UI.Tab.UITabPage();
            this.calcResultPanel = new System.Windows.Forms.Panel();
            this.txtCalcInterval = new Janus.Windows.GridEX.EditControls.EditBox();
            ((System.ComponentModel.ISupportInitialize)(this.tabStrip)).BeginInit();
            this.tabStrip.SuspendLayout();
            this.uiTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLines)).BeginInit();
            this.tabParameters.SuspendLayout();
            this.uiTabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new System.Drawing.Point(3, 52);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(45, 23);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.Text = "<-";
            this.btnPrev.ToolTipText = "Previous period";
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(243, 52);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(45, 23);
            this.btnNext.TabIndex = 4;
            this.btnNext.Text = "->";
            this.btnNext.ToolTipText = "Next period";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnSelectDate
            // 
            this.btnSelectDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectDate.Location = new System.Drawing.Point(54, 52);
            this.btnSelectDate.Name = "btnSelectDate";
            this.btnSelectDate.Size = new System.Drawing.Size(183, 23);
            this.btnSelectDate.TabIndex = 3;
            this.btnSelectDate.Tag = "";
            this.btnSelectDate.Text = "[Calculation Date]";
            this.btnSelectDate.Click += new System.EventHandler(this.btnSelectDate_Click);
            // 
            // lblCalcInterval
            // 
            this.lblCalcInterval.AutoSize = true;
            this.lblCalcInterval.Location = new System.Drawing.Point(1, 10);
            this.lblCalcInterval.Name = "lblCalcInterval";
            this.lblCalcInterval.Size = new System.Drawing.Size(96, 13);
            this.lblCalcInterval.TabIndex = 0;
            this.lblCalcInterval.Text = "Calculation interval";
            // 
            // tabStrip
            // 
            this.tabStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabStrip.Location = new System.Drawing.Point(3, 81);
            this.tabStrip.Name = "tabStrip";
            this.tabStrip.Size = new System.Drawing.Size(288, 391);
            this.tabStrip.TabIndex = 5;
            this.tabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPage1,
            this.tabParameters,
            this.uiTabPage2});
            // 
            // uiTabPage1
            // 
            this.uiTabPage1.Controls.Add(this.gridLines);
            this.uiTabPage1.Location = new System.Drawing.Point(1, 21);
            this.uiTabPage1.Name = "uiTabPage1";
            this.uiTabPage1.Size = new System.Drawing.Size(284, 367);
            this.uiTabPage1.TabStop = true;
            this.uiTabPage1.Text = "Oven lines";
            // 
            // gridLines
            // 
            this.gridLines.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridLines.BoundMode = Janus.Windows.GridEX.BoundMode.Unbound;
            this.gridLines.ColumnAutoResize = true;
            this.gridLines.ColumnHeaders = Janus.Windows.GridEX.InheritableBoolean.False;
            gridLines_DesignTimeLayout.LayoutString = resources.GetString("gridLines_DesignTimeLayout.LayoutString");
            this.gridLines.DesignTimeLayout = gridLines_DesignTimeLayout;
            this.gridLines.GroupByBoxVisible = false;
            this.gridLines.Location = new System.Drawing.Point(3, 3);
            this.gridLines.Name = "gridLines";
            this.gridLines.SelectionMode = Janus.Windows.GridEX.SelectionMode.SingleSelection;
            this.gridLines.Size = new System.Drawing.Size(278, 361);
            this.gridLines.TabIndex = 0;
            this.gridLines.RowCheckStateChanged += new Janus.Windows.GridEX.RowCheckStateChangeEventHandler(this.gridLines_RowCheckStateChanged);
            // 
            // tabParameters
            // 
            this.tabParameters.Controls.Add(this.btnResetParams);
            this.tabParameters.Controls.Add(this.chkShowAllSettings);
            this.tabParameters.Controls.Add(this.paramPanel);
            this.tabParameters.Location = new System.Drawing.Point(1, 21);
            this.tabParameters.Name = "tabParameters";
            this.tabParameters.Size = new System.Drawing.Size(271, 355);
            this.tabParameters.TabStop = true;
            this.tabParameters.Text = "Parameters";
            // 
            // btnResetParams
            // 
            this.btnResetParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetParams.Location = new System.Drawing.Point(183, 329);
            this.btnResetParams.Name = "btnResetParams";
            this.btnResetParams.Size = new System.Drawing.Size(85, 23);
            this.btnResetParams.TabIndex = 12;
            this.btnResetParams.Text = "Reset...";
            this.btnResetParams.ToolTipText = "Reset parameters to default configuration!";
            this.btnResetParams.Click += new System.EventHandler(this.btnResetParams_Click);
            // 
            // chkShowAllSettings
            // 
            this.chkShowAllSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowAllSettings.BackColor = System.Drawing.Color.Transparent;
            this.chkShowAllSettings.Location = new System.Drawing.Point(6, 328);
            this.chkShowAllSettings.Name = "chkShowAllSettings";
            this.chkShowAllSettings.Size = new System.Drawing.Size(121, 25);
            this.chkShowAllSettings.TabIndex = 3;
            this.chkShowAllSettings.Text = "Show all settings";
            this.chkShowAllSettings.UseCompatibleTextRendering = true;
            this.chkShowAllSettings.CheckedChanged += new System.EventHandler(this.chkShowAllSettings_CheckedChanged);
            // 
            // paramPanel
            // 
            this.paramPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.paramPanel.BackColor = System.Drawing.Color.Transparent;
            this.paramPanel.Location = new System.Drawing.Point(3, 3);
            this.paramPanel.Name = "paramPanel";
            this.paramPanel.Size = new System.Drawing.Size(265, 322);
            this.paramPanel.TabIndex = 0;
            // 
            // uiTabPage2
            // 
            this.uiTabPage2.Controls.Add(this.calcResultPanel);
            this.uiTabPage2.Location = new System.Drawing.Point(1, 21);
            this.uiTabPage2.Name = "uiTabPage2";
            this.uiTabPage2.Size = new System.Drawing.Size(271, 355);
            this.uiTabPage2.TabStop = true;
            this.uiTabPage2.Text = "Calculated data";
            // 
            // calcResultPanel
            // 
            this.calcResultPanel.BackColor = System.Drawing.Color.Transparent;
            this.calcResultPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calcResultPanel.Location = new System.Drawing.Point(0, 0);
            this.calcResultPanel.Name = "calcResultPanel";
            this.calcResultPanel.Padding = new System.Windows.Forms.Padding(6);
            this.calcResultPanel.Size = new System.Drawing.Size(271, 355);
            this.calcResultPanel.TabIndex = 0;
            // 
            // txtCalcInterval
            // 
            this.txtCalcInterval.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCalcInterval.ButtonStyle = Janus.Windows.GridEX.EditControls.EditButtonStyle.DropDown;
            this.txtCalcInterval.Location = new System.Drawing.Point(4, 26);
            this.txtCalcInterval.Name = "txtCalcInterval";
            this.txtCalcInterval.ReadOnly = true;
            this.txtCalcInterval.Size = new System.Drawing.Size(284, 20);
            this.txtCalcInterval.TabIndex = 1;
            this.txtCalcInterval.ButtonClick += new System.EventHandler(this.txtCalcInterval_ButtonClick);
            // 
            // StatusView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtCalcInterval);
            this.Controls.Add(this.tabStrip);
            this.Controls.Add(this.btnSelectDate);
            this.Controls.Add(this.lblCalcInterval);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrev);
            this.Name = "StatusView";
            this.Size = new System.Drawing.Size(294, 475);
            ((System.ComponentModel.ISupportInitialize)(this.tabStrip)).EndInit();
            this.tabStrip.ResumeLayout(false);
            this.uiTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridLines)).EndInit();
            this.tabParameters.ResumeLayout(false);
            this.uiTabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
        #endregion

        #region Controls

        /// <summary>
        /// All of these controls are created and wired to their event handlers in
        /// InitializeComponent.
        /// </summary>
        private Janus.Windows.EditControls.UIButton btnPrev;
        private Janus.Windows.EditControls.UIButton btnNext;
        private Janus.Windows.EditControls.UIButton btnSelectDate;
        private System.Windows.Forms.Label lblCalcInterval;
        private Janus.Windows.UI.Tab.UITab tabStrip;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage2;
        private Janus.Windows.GridEX.GridEX gridLines;
        private Janus.Windows.UI.Tab.UITabPage tabParameters;
        private System.Windows.Forms.Panel paramPanel;
        private Janus.Windows.EditControls.UICheckBox chkShowAllSettings;
        private System.Windows.Forms.Panel calcResultPanel;
        private Janus.Windows.EditControls.UIButton btnResetParams;
        private Janus.Windows.GridEX.EditControls.EditBox txtCalcInterval;
	}
	#endregion
}
