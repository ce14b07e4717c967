/*
 * Shows calculated report values for one oven line in a grid, for either the whole calculation
 * period or a single report step. The two combos choose the line key and the period. RefreshGrid
 * then lists each visible parameter from the document's chart configuration and looks up its value
 * in the document's report results, taking reconciled parameters from the NLDR tables and the rest
 * from the input tables. A document change rebinds the chart configuration and rebuilds both
 * combos and the grid. A change of calculation results rebuilds only the step combo and the grid,
 * and edits to the parameter configuration only refresh the grid. The export button writes the
 * selected line to an XML file chosen in a save dialog.
 */
namespace Jaldeto.WipClient
{
    using System;
    using System.Data;
    using System.IO;
    using System.Linq;

    using Jaldeto.Common;
    using Jaldeto.Facade;
    using Jaldeto.Facade.Calculation;
    using Janus.Windows.GridEX;
    using Obrotro.Framework;

    /// <summary>
    /// Implements a pane showing the calculated results for the selected oven line.
    /// </summary>
    public class CalcResultsView : System.Windows.Forms.UserControl
    {
        #region Designer Windows Form Components

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblOvenLine;
        private Janus.Windows.EditControls.UIComboBox cboOvenLine;
        private System.Windows.Forms.Label lblCalcStep;
        private Janus.Windows.EditControls.UIComboBox cboCalcStep;
        private Janus.Windows.GridEX.GridEX grid;
        private System.Windows.Forms.Label lblGrid;
        /// <summary>
        /// The m_Col fields are filled in InitControls from the designer layout by column key and
        /// used both to fill the grid and to read it back.
        /// </summary>
        private Janus.Windows.GridEX.GridEXColumn m_ColOrder;
        private Janus.Windows.GridEX.GridEXColumn m_ColParamKey;
        private Janus.Windows.GridEX.GridEXColumn m_ColName;
        private Janus.Windows.GridEX.GridEXColumn m_ColNumValue;
        private Janus.Windows.GridEX.GridEXColumn m_ColUnit;
        private Janus.Windows.GridEX.GridEXColumn m_ColReconciled;
        private Janus.Windows.EditControls.UIButton btnExport;
        private Janus.Windows.EditControls.UICheckBox chkOpenExportFile;
        private System.Windows.Forms.SaveFileDialog sfDialog;
        #endregion

        /// <summary>
        /// Captured once when the control is created.
        /// </summary>
        private WipClient m_App = WipClient.Current;
        /// <summary>
        /// Chart configuration of the current document, with its RowChanged event subscribed; null
        /// when no document is loaded, and then RefreshGrid shows nothing.
        /// </summary>
        private ChartConfigData m_ChartConfig;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CalcResultsView()
        {
            // The designer grid and its layout must exist before InitControls looks up the columns
            // by key.
            this.InitializeComponent();

            this.InitControls();
            // No data is loaded here; the combos and grid are first filled when DocumentChanged
            // fires.
            this.SubscribeEvents();
        }

        #region Init
        /// <summary>
        /// Initializes the command GridEX columns.
        /// </summary>
        private void InitControls()
        {
            // Each lookup relies on a column with this key existing in the designer layout of the
            // grid.
            this.m_ColOrder = this.grid.RootTable.Columns["Order"];
            this.m_ColParamKey = this.grid.RootTable.Columns["ParamKey"];
            this.m_ColName = this.grid.RootTable.Columns["Name"];
            this.m_ColNumValue = this.grid.RootTable.Columns["NumValue"];
            this.m_ColUnit = this.grid.RootTable.Columns["Unit"];
            this.m_ColReconciled = this.grid.RootTable.Columns["Reconciled"];

            // Rows are sorted by the configured Order value.
            this.grid.RootTable.SortKeys.Add(this.m_ColOrder);
        }

        /// <summary>
        /// Initializes events.
        /// </summary>
        private void SubscribeEvents()
        {
            this.m_App.DocumentChanged += new EventHandler(this.CurrentDocumentChanged);
            this.m_App.CalcResultsChanged += new EventHandler(this.CalcResultsChanged);
        }

        /// <summary>
        /// Reset the controls.
        /// </summary>
        private void Reset()
        {
            // Oven lines are filled before steps; RefreshGrid then reads both selections.
            this.PopulateOvenLineCombo();
            this.PopulateCalcStepCpmbo();
            this.RefreshGrid();
        }
        #endregion

        #region UI
        /// <summary>
        /// Populates the oven line combo.
        /// </summary>
        private void PopulateOvenLineCombo()
        {
            // With no document, the combo is left empty, so SelectedLineKey returns null and
            // GetValue yields no values.
            this.cboOvenLine.SelectedItem = null;
            this.cboOvenLine.Items.Clear();

            if (this.m_App.Document == null)
            {
                return;
            }

            foreach (OvenLine ol in this.m_App.Document.PlantOvenLines)
            {
                // The display text is the line name and the value is the line key, which
                // SelectedLineKey reads back.
                this.cboOvenLine.Items.Add(ol.Name, ol.Key);
            }

            if (this.cboOvenLine.Items.Count > 0)
            {
                // The first line is selected by default.
                this.cboOvenLine.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Populates the combo that shows calculation steps and full calculation
        /// period option.
        /// </summary>
        private void PopulateCalcStepCpmbo()
        {
            this.cboCalcStep.SelectedItem = null;
            this.cboCalcStep.Items.Clear();

            if (this.m_App.Document == null)
            {
                return;
            }

            // The combo stays empty when there are no report results or step periods, so
            // SelectedPeriod returns Period.Empty.
            if (this.m_App.Document.ReportResults == null)
            {
                return;
            }

            if (this.m_App.Calculator.ReportStepPeriods == null)
            {
                return;
            }

            // The totals entry must stay at index 0, because IsTotalPeriodSelected treats that
            // index as the whole calculation period.
            this.cboCalcStep.Items.Add(string.Format("Totals - {0}", this.m_App.Calculator.CalcPeriod), this.m_App.Calculator.CalcPeriod);

            int i = 0;

            foreach (Period period in this.m_App.Calculator.ReportStepPeriods)
            {
                // Steps are numbered from 1, so the first step shows as Step 1 at combo index 1.
                this.cboCalcStep.Items.Add(string.Format("Step {0} - {1}", ++i, period), period);
            }

            if (this.cboCalcStep.Items.Count > 0)
            {
                this.cboCalcStep.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Refreshes the calculated exhaust data grid.
        /// </summary>
        private void RefreshGrid()
        {
            // The grid is cleared first, so any early return leaves it empty.
            this.grid.ClearItems();

            if (this.m_App.Document == null)
            {
                return;
            }

            if (this.m_ChartConfig == null)
            {
                return;
            }

            string lineKey = this.SelectedLineKey();
            Period period = this.SelectedPeriod();
            // Only parameters flagged visible are listed, in their configured order.
            string filter = "IsVisible=1";

            foreach (DataRow r in this.m_ChartConfig.ParamConfig.Select(filter, "Order"))
            {
                // The Select result is returned as DataRow and cast back to the typed row.
                ChartConfigData.ParamConfigRow pcRow = (ChartConfigData.ParamConfigRow)r;
                GridEXRow item = this.grid.AddItem();
                item.BeginEdit();

                item.Cells[this.m_ColOrder].Value = pcRow.Order;
                item.Cells[this.m_ColParamKey].Value = pcRow.ParamKey;
                item.Cells[this.m_ColName].Value = pcRow.Name;
                // The value may be null when the line, the period or the parameter has no data.
                item.Cells[this.m_ColNumValue].Value = this.GetValue(lineKey, period, pcRow.ParamKey, pcRow.Reconciled);
                item.Cells[this.m_ColUnit].Value = pcRow.Unit;
                item.Cells[this.m_ColReconciled].Value = pcRow.Reconciled ? char.Parse("R").ToString() : char.Parse("I").ToString();

                item.EndEdit();
            }
        }

        /// <summary>
        /// Gets the value of the cell.
        /// </summary>
        /// <param name="lineKey">Line key.</param>
        /// <param name="period">Period for which to get the value for.</param>
        /// <param name="paramKey">Parameter key.</param>
        /// <param name="useReconciledValue">Flag whether to use reconciled values.</param>
        /// <returns>Value for the parameter or null if no value.</returns>
        private object GetValue(string lineKey, Period period, string paramKey, bool useReconciledValue)
        {
            // A missing line selection or an empty period gives no value.
            if ((lineKey == null) || (period == Period.Empty))
            {
                return null;
            }

            if (this.m_App.Document.ReportResults == null)
            {
                return null;
            }

            // Lines that have no calculated results yet give no value.
            if (this.m_App.Document.ReportResults.ContainsKey(lineKey) == false)
            {
                return null;
            }

            ReportLineData lineData = this.m_App.Document.ReportResults[lineKey];

            // Reconciled parameters read from the NLDR tables; all others read from the input
            // tables.
            if (useReconciledValue)
            {
                return this.GetReconciledValue(lineData, period, paramKey);
            }
            else
            {
                return this.GetInputValue(lineData, period, paramKey);
            }
        }

        /// <summary>
        /// Gets the value of the cell from the reconciled values.
        /// </summary>
        /// <param name="lineData">Line key.</param>
        /// <param name="period">Period for which to get the value for.</param>
        /// <param name="paramKey">Parameter key.</param>
        /// <returns>Value for the parameter or null if no value.</returns>
        private object GetReconciledValue(ReportLineData lineData, Period period, string paramKey)
        {
            // For totals, the AVG column of the CommonNLDR row keyed by the parameter is returned.
            if (this.IsTotalPeriodSelected)
            {
                ReportLineData.CommonNLDRRow row = lineData.CommonNLDR.FindByKey(paramKey);

                if (row != null)
                {
                    return row.AVG;
                }
            }
            else
            {
                // The column check comes first, because the row's string indexer would throw for a
                // column name that does not exist.
                if (ReportLineData.ContainsColumn(lineData.CalcResultNldr, paramKey) == false)
                {
                    return null;
                }

                // A step's value is taken from the row whose date equals the step's last date.
                ReportLineData.CalcResultNldrRow calcRow = lineData.CalcResultNldr.FindByDate(period.LastDate);

                if (calcRow != null)
                {
                    return calcRow[paramKey];
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the value of the cell
        /// </summary>
        /// <param name="lineData">Line key.</param>
        /// <param name="period">Period for which to get the value for.</param>
        /// <param name="paramKey">Parameter key.</param>
        /// <returns>Value for the parameter or null if no value.</returns>
        private object GetInputValue(ReportLineData lineData, Period period, string paramKey)
        {
            // Same lookup as GetReconciledValue, but on the Common and CalcResult tables.
            if (this.IsTotalPeriodSelected)
            {
                ReportLineData.CommonRow row = lineData.Common.FindByKey(paramKey);

                if (row != null)
                {
                    return row.AVG;
                }
            }
            else
            {
                if (ReportLineData.ContainsColumn(lineData.CalcResult, paramKey) == false)
                {
                    return null;
                }

                ReportLineData.CalcResultRow calcRow = lineData.CalcResult.FindByDate(period.LastDate);

                if (calcRow != null)
                {
                    return calcRow[paramKey];
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the oven line key for the selected line.
        /// </summary>
        /// <returns>Oven line key.</returns>
        private string SelectedLineKey()
        {
            // Returns null when nothing is selected or the value is not a string.
            return this.cboOvenLine.SelectedValue as string;
        }

        /// <summary>
        /// Gets the calculation period for the selected step.
        /// </summary>
        /// <returns>Calculation period.</returns>
        private Period SelectedPeriod()
        {
            // Any value that is not a Period, including no selection, gives Period.Empty.
            if (this.cboCalcStep.SelectedValue is Period)
            {
                return (Period)this.cboCalcStep.SelectedValue;
            }

            return Period.Empty;
        }

        /// <summary>
        /// Gets the flag indicating if the first item is selected.
        /// </summary>
        private bool IsTotalPeriodSelected
        {
            // Index 0 is the totals entry added first in PopulateCalcStepCpmbo.
            get { return this.cboCalcStep.SelectedIndex == 0; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Show calculation method tool-tip.
        /// </summary>
        private void grid_FetchCellToolTipText(object sender, FetchCellToolTipTextEventArgs e)
        {
            // Tool-tips are shown only on the parameter key and name columns.
            if ((e.Column == this.m_ColParamKey) ||
                (e.Column == this.m_ColName))
            {
                string paramKey = e.Row.Cells[this.m_ColParamKey].Value.ToString();
                bool reconciled = e.Row.Cells[this.m_ColReconciled].Value.ToString() == char.Parse("R").ToString();
                ChartConfigData.ParamConfigRow paramConfigRow = this.m_ChartConfig.ParamConfig.FindByParamKeyReconciled(paramKey, reconciled);

                if (paramConfigRow == null)
                {
                    return;
                }

                // The tool-tip text comes from the configuration row itself.
                e.ToolTipText = paramConfigRow.QueryToolTip();
            }
        }

        /// <summary>
        /// Reset controls.
        /// </summary>
        private void CurrentDocumentChanged(object sender, EventArgs e)
        {
            if (this.m_ChartConfig != null)
            {
                // Unsubscribing from the old configuration stops edits in the previous document
                // from refreshing this grid.
                this.m_ChartConfig.ParamConfig.RowChanged -= new DataRowChangeEventHandler(this.ParamConfig_RowChanged);
            }

            this.m_ChartConfig = null;

            if (this.m_App.Document != null)
            {
                this.m_ChartConfig = this.m_App.Document.ChartConfigData;
                // Subscribed before Reset so that later edits in the new configuration refresh the
                // grid.
                this.m_ChartConfig.ParamConfig.RowChanged += new DataRowChangeEventHandler(this.ParamConfig_RowChanged);
            }

            this.Reset();
        }

        /// <summary>
        /// Repopulate and refresh controls.
        /// </summary>
        private void CalcResultsChanged(object sender, EventArgs e)
        {
            // The oven line combo is kept, because only the step periods and values depend on the
            // calculation.
            this.PopulateCalcStepCpmbo();
            this.RefreshGrid();
        }

        /// <summary>
        /// Refresh controls.
        /// </summary>
        private void ParamConfig_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Other row actions, such as commit or rollback, do not refresh the grid.
            if ((e.Action == DataRowAction.Add) ||
                (e.Action == DataRowAction.Delete) ||
                (e.Action == DataRowAction.Change))
            {
                this.RefreshGrid();
            }
        }

        /// <summary>
        /// Refreces the grid.
        /// </summary>
        private void cboCalcStep_SelectedValueChanged(object sender, EventArgs e)
        {
            this.RefreshGrid();
        }

        /// <summary>
        /// Refreces the grid.
        /// </summary>
        private void cboOvenLine_SelectedItemChanged(object sender, EventArgs e)
        {
            this.RefreshGrid();
        }

        /// <summary>
        /// Exports the selected oven line data to the selected export file.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                string olKey = this.SelectedLineKey();

                // Nothing happens when no oven line is selected.
                if (string.IsNullOrEmpty(olKey))
                {
                    return;
                }

                string exportFile = this.SelectExportFile(olKey);

                // An empty or null path means the user cancelled or no document is loaded.
                if (!string.IsNullOrEmpty(exportFile))
                {
                    CalculatedLineExport exporter = new CalculatedLineExport();
                    // The checkbox decides whether the exporter opens the written file.
                    exporter.DoExport(exportFile, olKey, this.chkOpenExportFile.Checked);
                }
            }
            catch (IOException)
            {
                // An IOException is reported as a file in use by another process, with a warning
                // instead of an error dialog.
                WipClient.ShowWarning(
                    "Error exporting the file!\r\nThe output file is probably used by another process. Please close the other application or chose another output file.",
                    HelpId.NoHelpAvailiable,
                    this);
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Error exporting calculated data!", ex, this);
            }
        }

        /// <summary>
        /// Lets the user select a export file and returns the selected file path.
        /// </summary>
        /// <param name="lineKey">Oven line key.</param>
        /// <returns>Selected file path.</returns>
        private string SelectExportFile(string lineKey)
        {
            if (this.m_App.Document == null)
            {
                return null;
            }

            string refFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Exports default to a Jaldeto\Export folder under the user's documents, which is
            // created if it is missing.
            refFolder = Path.Combine(refFolder, @"Jaldeto\Export");

            if (Directory.Exists(refFolder) == false)
            {
                // Creating the folder here lets the dialog start in it even on first use.
                Directory.CreateDirectory(refFolder);
            }

            // Example: plant name " North " and key L1 give North-L1.xml before invalid characters
            // are handled by BuildValidFileName.
            string docName = this.m_App.Document.PlantName.Trim() + "-" + lineKey + ".xml";
            docName = FileSystem.BuildValidFileName(docName);

            this.sfDialog.Title = "Select export file";
            this.sfDialog.CheckFileExists = false;
            // The target folder must exist, the file may be new, and overwriting an existing file
            // needs confirmation.
            this.sfDialog.CheckPathExists = true;
            this.sfDialog.OverwritePrompt = true;
            this.sfDialog.DefaultExt = "xml";
            this.sfDialog.FileName = docName;
            this.sfDialog.InitialDirectory = refFolder;
            this.sfDialog.Filter = Util.BuildFileFilter("XML excel files", "xml");

            if (this.sfDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return this.sfDialog.FileName;
            }

            // A cancelled dialog returns null, which btnExport_Click treats as no export.
            return null;
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only managed components are disposed, and only when called from Dispose rather
                // than from a finalizer.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Designer Code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout designTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalcResultsView));
            this.lblOvenLine = new System.Windows.Forms.Label();
            this.cboOvenLine = new Janus.Windows.EditControls.UIComboBox();
            this.lblCalcStep = new System.Windows.Forms.Label();
            this.cboCalcStep = new Janus.Windows.EditControls.UIComboBox();
            this.grid = new Janus.Windows.GridEX.GridEX();
            this.lblGrid = new System.Windows.Forms.Label();
            this.btnExport = new Janus.Windows.EditControls.UIButton();
            this.chkOpenExportFile = new Janus.Windows.EditControls.UICheckBox();
            this.sfDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // lblOvenLine
            // 
            this.lblOvenLine.AutoSize = true;
            this.lblOvenLine.Location = new System.Drawing.Point(0, 3);
            this.lblOvenLine.Name = "lblOvenLine";
            this.lblOvenLine.Size = new System.Drawing.Size(55, 13);
            this.lblOvenLine.TabIndex = 0;
            this.lblOvenLine.Text = "Oven line:";
            // 
            // cboOvenLine
            // 
            this.cboOvenLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left))) 
            | System.Windows.Forms.AnchorStyles.Right;
            this.cboOvenLine.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboOvenLine.Location = new System.Drawing.Point(3, 19);
            this.cboOvenLine.Name = "cboOvenLine";
            this.cboOvenLine.Size = new System.Drawing.Size(304, 20);
            this.cboOvenLine.TabIndex = 1;
            this.cboOvenLine.SelectedItemChanged += new System.EventHandler(this.cboOvenLine_SelectedItemChanged);
            // 
            // lblCalcStep
            // 
            this.lblCalcStep.AutoSize = true;
            this.lblCalcStep.Location = new System.Drawing.Point(0, 44);
            this.lblCalcStep.Name = "lblCalcStep";
            this.lblCalcStep.Size = new System.Drawing.Size(85, 13);
            this.lblCalcStep.TabIndex = 2;
            this.lblCalcStep.Text = "Calculation step:";
            // 
            // cboCalcStep
            // 
            this.cboCalcStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left))) 
            | System.Windows.Forms.AnchorStyles.Right;
            this.cboCalcStep.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboCalcStep.Location = new System.Drawing.Point(3, 60);
            this.cboCalcStep.Name = "cboCalcStep";
            this.cboCalcStep.Size = new System.Drawing.Size(304, 20);
            this.cboCalcStep.TabIndex = 3;
            this.cboCalcStep.SelectedValueChanged += new System.EventHandler(this.cboCalcStep_SelectedValueChanged);
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.BoundMode = Janus.Windows.GridEX.BoundMode.Unbound;
            this.grid.ColumnAutoResize = true;
            designTimeLayout.LayoutString = resources.GetString("grid_DesignTimeLayout.LayoutString");
            this.grid.DesignTimeLayout = designTimeLayout;
            this.grid.GroupByBoxVisible = false;
            this.grid.Location = new System.Drawing.Point(3, 99);
            this.grid.Name = "grid";
            this.grid.SelectionMode = Janus.Windows.GridEX.SelectionMode.SingleSelection;
            this.grid.Size = new System.Drawing.Size(304, 396);
            this.grid.TabIndex = 5;
            this.grid.UpdateMode = Janus.Windows.GridEX.UpdateMode.CellUpdate;
            this.grid.FetchCellToolTipText += new Janus.Windows.GridEX.FetchCellToolTipTextEventHandler(this.grid_FetchCellToolTipText);
            // 
            // lblGrid
            // 
            this.lblGrid.AutoSize = true;
            this.lblGrid.Location = new System.Drawing.Point(0, 83);
            this.lblGrid.Name = "lblGrid";
            this.lblGrid.Size = new System.Drawing.Size(95, 13);
            this.lblGrid.TabIndex = 4;
            this.lblGrid.Text = "Calculation results:";
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExport.Location = new System.Drawing.Point(3, 501);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 6;
            this.btnExport.Text = "Export...";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // chkOpenExportFile
            // 
            this.chkOpenExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkOpenExportFile.BackColor = System.Drawing.Color.Transparent;
            this.chkOpenExportFile.Location = new System.Drawing.Point(84, 499);
            this.chkOpenExportFile.Name = "chkOpenExportFile";
            this.chkOpenExportFile.Size = new System.Drawing.Size(121, 25);
            this.chkOpenExportFile.TabIndex = 7;
            this.chkOpenExportFile.Text = "Open exported file";
            this.chkOpenExportFile.UseCompatibleTextRendering = true;
            // 
            // CalcResultsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkOpenExportFile);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.lblGrid);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.lblCalcStep);
            this.Controls.Add(this.cboCalcStep);
            this.Controls.Add(this.lblOvenLine);
            this.Controls.Add(this.cboOvenLine);
            this.Name = "CalcResultsView";
            this.Size = new System.Drawing.Size(310, 530);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
