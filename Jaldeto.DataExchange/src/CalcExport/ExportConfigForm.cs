/*
 * Shows a dialog that edits an export's configuration: the common settings are bound to the
 * configuration's common row, and for a SimpleExport a parameter grid is bound to the
 * configuration's mappings table. The constructor builds the controls, fills the combos, adds the
 * bindings and sets the grid filter, in that order. OK pushes pending grid and control edits into
 * the rows, serializes the configuration and stores the bytes in the export's definition row.
 * Cancel rolls that row back, and closing always removes the bindings and cancels any pending edit
 * of the common row. Reset unbinds, writes defaults and rebinds. The grid hides rows whose
 * IsVisible is false unless the user holds the EditSystemParams permission and checks the box, and
 * a user filter can only narrow that hidden set further.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.Data;
using System.IO;

using Janus.Windows.GridEX;
using Obrotro.Framework;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Reports;

namespace Jaldeto.DataExchange.CalcExport
{
    /// <summary>
    /// Configuration for an <see cref="Export"/>
    /// </summary>
    public class ExportConfigForm : Form
    {
        /// <summary>
        /// The export whose configuration, plant document and definition row the dialog reads and
        /// writes; it is set once in the constructor and never replaced.
        /// </summary>
        private Export m_Export;

        #region Controls declarations
        /// <summary>
        /// These grid columns are looked up by key in InitControls, so they stay null until it has
        /// run; the filter, formatting and tooltip code all compare against them.
        /// </summary>
        private Janus.Windows.GridEX.GridEXColumn m_ColParamKey;
        private Janus.Windows.GridEX.GridEXColumn m_ColName;
        private Janus.Windows.GridEX.GridEXColumn m_ColOrder;
        private Janus.Windows.GridEX.GridEXColumn m_ColIsVisible;
        private Janus.Windows.GridEX.GridEXColumn m_ColReconciled;
        private Janus.Windows.GridEX.GridEXColumn m_ColCaption;
        private Janus.Windows.GridEX.GridEXColumn m_ColIsSelected;
        /// <summary>
        /// Keeps only rows whose IsVisible is true; it is built once in InitControls and reapplied
        /// by UpdateGridView whenever the user may not see every row.
        /// </summary>
        private Janus.Windows.GridEX.GridEXFilterCondition m_RowVisibleCondition;
        private Janus.Windows.UI.Tab.UITab m_TabStrip;
        private Janus.Windows.UI.Tab.UITabPage m_tabCommon;
        private Janus.Windows.UI.Tab.UITabPage m_tabImportRef;
        private Janus.Windows.GridEX.GridEX m_Grid;
        private Janus.Windows.EditControls.UIButton btnOK;
        private CheckBox m_chkShowAllParam;
        private Janus.Windows.EditControls.UIButton btnResetConfig;
        private Label label1;
        private Janus.Windows.EditControls.UIComboBox cboLocale;
        private Label lblLocale;
        private Label lblColumnSeperator;
        private Janus.Windows.EditControls.UIComboBox cboColumnSeperator;
        private Janus.Windows.EditControls.UIButton btnCancel;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private Janus.Windows.EditControls.UIComboBox cboCalcSteps;
        private Label lblCalcSteps;
        private Janus.Windows.EditControls.UIComboBox cboOvenLine;
        private Label lblOvenLine;
        private Label lblNumberFormatSample;
        private Label lblDateFormatSample;
        private Label lblNumberFormat;
        private Label lblDateFormat;
        private Label label2;
        private Janus.Windows.GridEX.EditControls.EditBox txtSampleNum;
        private Janus.Windows.GridEX.EditControls.EditBox txtNumberFormat;
        private Janus.Windows.GridEX.EditControls.EditBox txtDateFormat;
        private Janus.Windows.GridEX.EditControls.EditBox txtDefDataDest;
        private Label lblDefDest;
        /// <summary>
        /// Holds the same mappings table object as the export's configuration, so grid edits change
        /// that table directly.
        /// </summary>
        private CalcExportConfig.MappingsDataTable m_Table;
        /// <summary>
        /// True when the export is a SimpleExport; this decides whether the parameter tab is shown,
        /// whether the grid is bound, and which reset question is asked.
        /// </summary>
        private bool m_SimpleExport;
        private System.ComponentModel.IContainer components;
        #endregion

        internal ExportConfigForm(Export export)
        {
            // The order matters: controls and combo lists must exist before bindings select values
            // in them, and the grid columns must be fetched before UpdateGridView uses them.
            InitializeComponent();
            m_Export = export;
            // The grid edits the mappings table of the export's configuration directly.
            m_Table = export.m_Config.Mappings;
            m_SimpleExport = (export is SimpleExport);

            InitControls();
            AddBindings();
            UpdateGridView();
        }

        /// <summary>
        /// Fills every combo before AddBindings runs, so each bound SelectedValue can find a
        /// matching item when the bindings first push their values.
        /// </summary>
        private void InitControls()
        {
            // extended export has 1 tab only
            m_tabImportRef.TabVisible = m_SimpleExport;

            // populate combos
            PopulateLocaleCombo();
            PopulateCalcStepCombo();
            PopulateOvenLineCombo();
            PopulateColumnSeperatorCombo();

            // get columns
            m_ColParamKey = m_Grid.RootTable.Columns["ParamKey"];
            m_ColName = m_Grid.RootTable.Columns["Name"];
            m_ColOrder = m_Grid.RootTable.Columns["Order"];
            m_ColIsVisible = m_Grid.RootTable.Columns["IsVisible"];
            m_ColCaption = m_Grid.RootTable.Columns["Caption"];
            m_ColIsSelected = m_Grid.RootTable.Columns["IsSelected"];
            m_ColReconciled = m_Grid.RootTable.Columns["Reconciled"];

            // sort by ascending order
            m_Grid.RootTable.SortKeys.Add(m_ColOrder);

            // filter visible paramater
            m_RowVisibleCondition = new GridEXFilterCondition(m_ColIsVisible, ConditionOperator.Equal, true);

            // sample value
            txtSampleNum.Text = 1234.5678.ToString();
        }

        /// <summary>
        /// Each item shows a culture's display name and stores its culture name as the value, which
        /// is the form the LangCode binding and UpdateSamples both expect.
        /// </summary>
        private void PopulateLocaleCombo()
        {
            cboLocale.Items.Clear();

            // custom self-discribing 
            cboLocale.Items.Add(CultureInfo.InvariantCulture.DisplayName, CultureInfo.InvariantCulture.Name);

            // .NET standard cultures
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            // Cultures are sorted by display name so the list is alphabetical; the invariant entry
            // stays first.
            Array.Sort(cultures, new Comparison<CultureInfo>(CultureInfoComparer));
            foreach (CultureInfo c in cultures)
            {
                cboLocale.Items.Add(c.DisplayName, c.Name);
            }
        }

        /// <summary>
        /// Each item stores the ReportingStep value itself and shows the text Strings.Find gives
        /// for it, so the CalcSteps binding selects by enum value.
        /// </summary>
        private void PopulateCalcStepCombo()
        {
            cboCalcSteps.Items.Clear();
            // The enum also names some steps a second time and has Unused: each step is listed once.
            foreach (ReportingStep step in Enum.GetValues(typeof(ReportingStep)).Cast<ReportingStep>().Distinct())
            {
                if (step == ReportingStep.Unused) continue;
                cboCalcSteps.Items.Add(Strings.Find(step), step);
            }
        }

        /// <summary>
        /// Lists the oven lines of the export's plant document, each shown as key and name and
        /// stored by key; for example, key 3 with name East shows "3 - East" and stores 3 for the
        /// OvenLine binding.
        /// </summary>
        private void PopulateOvenLineCombo()
        {
            OvenLines lines = new OvenLines(m_Export.m_PlantDoc);
            cboOvenLine.Items.Clear();
            foreach (OvenLine line in lines)
            {
                cboOvenLine.Items.Add(string.Format("{0} - {1}", line.Key, line.Name), line.Key);
            }
        }

        private void PopulateColumnSeperatorCombo()
        {
            // init combo box for column seperator
            cboColumnSeperator.Items.Clear();
            // The column separator is stored as the actual character.
            cboColumnSeperator.Items.Add("Tabulator ({TAB})", "\t");
            cboColumnSeperator.Items.Add("Semicolon (;)", ";");
            cboColumnSeperator.Items.Add("Comma (,)", ",");
        }

        /// <summary>
        /// This runs from the constructor and again after a reset. Every call after the first must
        /// come after RemoveBindings, because WinForms throws when a second binding is added for a
        /// control property that is already bound.
        /// </summary>
        private void AddBindings()
        {
            CalcExportConfig.CommonRow common = m_Export.m_Config.CommonSettings;


            // Formatting is enabled on every binding so type conversion and null values are
            // handled between the controls and the typed row.
            cboColumnSeperator.DataBindings.Add("SelectedValue", common, "ColumnSeperator", true);
            cboLocale.DataBindings.Add("SelectedValue", common, "LangCode", true);
            cboCalcSteps.DataBindings.Add("SelectedValue", common, "CalcSteps", true);
            cboOvenLine.DataBindings.Add("SelectedValue", common, "OvenLine", true);
            txtDateFormat.DataBindings.Add("Text", common, "DateFormat", true);
            txtNumberFormat.DataBindings.Add("Text", common, "NumberFormat", true);
            txtDefDataDest.DataBindings.Add("Text", common, "DefDataDest", true);

            // The parameter grid is bound only for simple exports, since only they show the
            // parameter tab.
            if (m_SimpleExport) m_Grid.SetDataBinding(m_Table, null);
        }

        /// <summary>
        /// Clears every binding that AddBindings creates. The grid is unbound even for extended
        /// exports, where it was never bound.
        /// </summary>
        private void RemoveBindings()
        {
            cboColumnSeperator.DataBindings.Clear();
            cboLocale.DataBindings.Clear();
            cboCalcSteps.DataBindings.Clear();
            cboOvenLine.DataBindings.Clear();
            txtDateFormat.DataBindings.Clear();
            txtNumberFormat.DataBindings.Clear();
            txtDefDataDest.DataBindings.Clear();

            m_Grid.SetDataBinding(null, null);
        }

        /// <summary>
        /// Only users allowed to edit system parameters see the checkbox, and only they with it
        /// checked see rows whose IsVisible is false.
        /// </summary>
        private void UpdateGridView()
        {
            // only a very ltd. set of system users allowed to change system parameter settings
            bool editSystemParams = Permissions.Current.EditSystemParams;

            // The previous filter is removed so toggling the checkbox does not stack conditions.
            m_Grid.RootTable.RemoveFilter();

            // The full list appears only when both conditions hold; otherwise the IsVisible column
            // is hidden as well as the rows it marks.
            if (editSystemParams && m_chkShowAllParam.Checked)
            {
                // show all
                m_ColIsVisible.Visible = true;
            }
            else
            {

                // hide system param
                m_ColIsVisible.Visible = false;
                m_Grid.RootTable.ApplyFilter(m_RowVisibleCondition);
            }

            if (editSystemParams)
            {
                // With the checkbox shown, the grid ends 4 pixels above it; without it, the grid
                // extends over the checkbox's space down to its bottom edge.
                m_Grid.Height = m_chkShowAllParam.Location.Y - m_Grid.Location.Y - 4;
                m_chkShowAllParam.Visible = true;
            }
            else
            {
                // With the designer layout (grid at Y 3, checkbox at Y 236 and 17 pixels high)
                // this gives a height of 250, against 236 - 3 - 4 = 229 in the branch above.
                m_Grid.Height = m_chkShowAllParam.Location.Y + m_chkShowAllParam.Height - m_Grid.Location.Y; ;
                m_chkShowAllParam.Visible = false;
            }
        }

        /// <summary>
        /// Called through FormatChanged whenever the culture, the date format, the number format or
        /// the sample number changes, so the previews follow every edit.
        /// </summary>
        private void UpdateSamples()
        {
            // update date sample
            CultureInfo cultureInfo;
            try
            {
                // No selection previews with the invariant culture; an unknown culture name makes
                // the constructor throw, and both samples then show an error.
                cultureInfo = new CultureInfo(cboLocale.SelectedValue == null
                    ? CultureInfo.InvariantCulture.Name : cboLocale.SelectedValue.ToString());
            }
            catch (Exception)
            {
                lblDateFormatSample.Text = "Invalid culture!";
                lblNumberFormatSample.Text = "Invalid culture!";
                return; // Invalid culture
            }

            try
            {
                // An empty format string makes DateTime use the culture's general date and time
                // pattern, so a blank box still shows a sample.
                string dateFormat = txtDateFormat.Text;
                DateTime today = DateTime.Now;
                lblDateFormatSample.Text = string.Format("Now: {0}", today.ToString(dateFormat, cultureInfo));
            }
            catch (Exception)
            {
                lblDateFormatSample.Text = "Invalid date format!";
            }

            try
            {
                double sampleValue;
                // The sample number is parsed with the current thread culture, as it was written
                // in InitControls, and only then formatted in the chosen culture.
                if (double.TryParse(txtSampleNum.Text, out sampleValue))
                {
                    // An empty number format likewise falls back to the general format, e.g.
                    // 1234.5678 printed with the chosen culture's decimal separator.
                    string numberFormat = txtNumberFormat.Text;
                    lblNumberFormatSample.Text = sampleValue.ToString(numberFormat, cultureInfo);
                }
                else
                {
                    lblNumberFormatSample.Text = "Invalid sample number!";
                }
            }
            catch (Exception)
            {
                // Reached when ToString rejects the number format string; the date sample above
                // keeps its own result.
                lblNumberFormatSample.Text = "Invalid number format!";
            }
        }

        /// <summary>
        /// Returns the typed mappings row only for data records; group, filter and new rows and
        /// null give null, which callers must check.
        /// </summary>
        private CalcExportConfig.MappingsRow GetMappingsRow(GridEXRow gridRow)
        {
            // The cast to MappingsRow holds because the only data source the grid is ever given is
            // m_Table.
            if (gridRow != null && gridRow.RowType == RowType.Record && gridRow.DataRow is DataRowView)
            {
                return (CalcExportConfig.MappingsRow)((DataRowView)gridRow.DataRow).Row;
            }
            return null;
        }

        /// <summary>
        /// Gives the description shown when hovering over a row's key or name cell. The lookup uses
        /// the row's ParamKey, and the template lookups pass 0 as the second key.
        /// </summary>
        private string QueryToolTip(GridEXRow gridRow)
        {
            CalcExportConfig.MappingsRow mappingsRow = GetMappingsRow(gridRow);
            if (mappingsRow == null) return null;

            string key = mappingsRow.ParamKey;
            int source = mappingsRow.ParamSource;
            // ParamSource selects the lookup: 0 searches the parameter template, 2 the result
            // template, 1 the constants; any other value gives no tooltip.
            if (source == 0)
            {
                Jaldeto.Common.PlantData.ParamRow paramRow = ParamTemplate.Current.ParamTable.FindByPrimaryKeys(key, 0);
                if (paramRow != null)
                {
                    if (!paramRow.IsDescriptionNull())
                        return paramRow.Description;
                    // A row found without a description gives no tooltip and the other sources are
                    // not tried.
                    return null;
                }
            }
            // A source-0 key that is missing from the parameter template falls through to these
            // checks, which do not match source 0, so the result is null.
            if (source == 2)
            {
                Jaldeto.Common.PlantData.ParamRow resultRow = ResultTemplate.Current.ParamTable.FindByPrimaryKeys(key, 0);
                if (resultRow != null)
                {
                    if (!resultRow.IsDescriptionNull())
                        return resultRow.Description;
                    return null;
                }
            }
            // ContainsKey is checked before indexing, so a constant key that is not present gives
            // null.
            if (source == 1 && Constants.Current.ContainsKey(key))
            {
                return Constants.Current[key].Name;
            }
            return null;
        }

        /// <summary>
        /// string.Compare without options compares by the current culture's rules, so the list
        /// order follows the user's locale; equal display names compare as 0.
        /// </summary>
        private static int CultureInfoComparer(CultureInfo left, CultureInfo right)
        {
            return string.Compare(left.DisplayName, right.DisplayName);
        }

        /// <summary>
        /// Only the simple-export question mentions parameters, because only simple exports show
        /// the parameter tab.
        /// </summary>
        private bool PromptReset()
        {
            string question;
            if (m_SimpleExport)
            {
                question = "Reset Export Configuration?\r\nAll settings including the selected parameters will be set to default values.\r\n";
            }
            else
            {
                question = "Reset Export Configuration?\r\nAll settings will be set to default values.\r\n";
            }
            DialogResult answer = MessageBox.Show(this, question, "Confirmation",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            // Button2 is the default, so pressing Enter cancels the reset.
            return (answer == DialogResult.OK);
        }

        /// <summary>
        /// Starts from the current output path and writes the chosen file into the text box. The
        /// value reaches the settings row only through that box's DefDataDest binding.
        /// </summary>
        private void SelectDefDateDest()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = "Select export file";
                // The export file may not exist yet; only its folder must exist.
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.FileName = GetInitialFileName();
                dlg.InitialDirectory = GetInitialDirectory();
                dlg.Filter = "CSV files|*.csv|All files|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtDefDataDest.Text = dlg.FileName;
                }
            }
        }

        private string GetInitialDirectory()
        {
            try
            {
                // An invalid path throws and falls back to the user's documents folder; an empty
                // text gives an empty directory rather than an exception.
                return Path.GetDirectoryName(txtDefDataDest.Text);
            }
            catch
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        /// <summary>
        /// Resolves a relative path against the process's current directory; for example, "out.csv"
        /// becomes the full path of out.csv in that directory.
        /// </summary>
        private string GetInitialFileName()
        {
            try
            {
                // An empty or invalid path throws, so the dialog then starts with no file name.
                return Path.GetFullPath(txtDefDataDest.Text);
            }
            catch
            {
                return string.Empty;
            }
        }

        #region Event Handlers

        private void m_chkShowAllParam_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGridView();
        }

        /// <summary>
        /// This is the handler wired in the designer. It reapplies the row filter and the grid and
        /// checkbox layout for the new checkbox state.
        /// </summary>
        private void m_chkShowAllParam_CheckStateChanged(object sender, EventArgs e)
        {
            UpdateGridView();
        }

        /// <summary>
        /// The grid calls this for each row as it is formatted. Only record rows receive the text;
        /// every other row type returns early.
        /// </summary>
        private void m_Grid_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
        {
            CalcExportConfig.MappingsRow mappingsRow = GetMappingsRow(e.Row);
            if (mappingsRow == null) return;

            // The reconciled flag appears as "R" when true, otherwise "I".
            e.Row.Cells[m_ColReconciled].Text = mappingsRow.Reconciled ? "R" : "I";
        }

        /// <summary>
        /// Only the key and name columns ask for a tooltip; all other columns keep the grid's
        /// default behaviour.
        /// </summary>
        private void m_Grid_FetchCellToolTipText(object sender, FetchCellToolTipTextEventArgs e)
        {
            if (e.Column == m_ColParamKey || e.Column == m_ColName)
            {
                e.ToolTipText = QueryToolTip(e.Row);
            }
        }

        /// <summary>
        /// Applying a filter replaces the condition set by UpdateGridView, so the visibility
        /// condition is rebuilt here each time.
        /// </summary>
        private void m_Grid_FilterApplied(object sender, EventArgs e)
        {
            // maintain visible filter when user changes his filter
            if (!Permissions.Current.EditSystemParams || !m_chkShowAllParam.Checked)
            {
                // A new condition is built each time instead of reusing m_RowVisibleCondition, so
                // the user's condition is never added into the shared one, where it would pile up
                // across filter changes.
                GridEXFilterCondition rowVisible = new GridEXFilterCondition(m_ColIsVisible, ConditionOperator.Equal, true);
                // The user's own filter from the filter row is cloned and ANDed under the
                // visibility condition, so user filtering never reveals hidden system parameters.
                if (m_Grid.RootTable.FilterCondition != null && m_Grid.RootTable.FilterCondition.FilterCondition != null)
                    rowVisible.AddCondition(LogicalOperator.And, m_Grid.RootTable.FilterCondition.FilterCondition.Clone());
                m_Grid.RootTable.ApplyFilter(rowVisible);
            }
        }

        /// <summary>
        /// If ApplyChanges fails, DialogResult stays unset and the form stays open, so the user can
        /// correct the input or cancel.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ApplyChanges())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Undoes uncommitted changes to the export definition row, including a Config value
            // set by an earlier failed OK.
            RejectChanges();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// A shared handler for the culture combo, the date and number format boxes and the sample
        /// number box.
        /// </summary>
        private void FormatChanged(object sender, EventArgs e)
        {
            UpdateSamples();
        }

        private void btnResetConfig_Click(object sender, EventArgs e)
        {
            if (PromptReset())
            {
                // Bindings are removed first so the controls do not push their current values back
                // into the rows while the defaults are written.
                RemoveBindings();
                m_Export.m_Config.ApplyDefaults();
                // Rebinding makes the controls show the default values.
                AddBindings();
            }
        }

        /// <summary>
        /// Raised by the ellipsis button of the output path box.
        /// </summary>
        private void txtDefDataDest_ButtonClick(object sender, EventArgs e)
        {
            SelectDefDateDest();
        }
        #endregion

        #region Bindings handling
        /// <summary>
        /// Contains is checked first because indexing BindingContext with an unbound source would
        /// create a new manager for it. The cast holds because a single row, not a list, yields a
        /// PropertyManager.
        /// </summary>
        private PropertyManager GetPropertyManager()
        {
            CalcExportConfig.CommonRow common = m_Export.m_Config.CommonSettings;
            if (BindingContext.Contains(common))
            {
                return (PropertyManager)BindingContext[common];
            }
            return null;
        }

        /// <summary>
        /// Returns true only after the serialized settings are stored in the definition row; every
        /// other path returns false and the dialog stays open.
        /// </summary>
        private bool ApplyChanges()
        {
            try
            {
                // Flushes a pending cell edit in the grid into the mappings table before the
                // settings are validated and serialized.
                m_Grid.UpdateData();
                PropertyManager propMgr = GetPropertyManager();
                // Without a binding manager for the common row nothing was ever bound, so OK does
                // nothing and the dialog stays open.
                if (propMgr == null) return false;

                if (CheckInput())
                {
                    // Commits pending control edits into the common settings row before
                    // serialization; it must precede SerializeConfig or the last edit is lost.
                    propMgr.EndCurrentEdit();

                    byte[] data = m_Export.SerializeConfig();
                    // A null result keeps the dialog open and leaves the stored definition
                    // unchanged.
                    if (data == null) return false;

                    // The definition row holds the settings only as serialized bytes; Cancel
                    // undoes this assignment through the row's RejectChanges.
                    m_Export.m_ExportDefRow.Config = data;

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure is traced and the dialog stays open.
                FWTrace.TraceException(ex, "Error saving import configuration!");
            }
            return false;
        }

        /// <summary>
        /// DataRow.RejectChanges returns the definition row to the values it had when its changes
        /// were last accepted.
        /// </summary>
        private void RejectChanges()
        {
            m_Export.m_ExportDefRow.RejectChanges();
        }

        /// <summary>
        /// Always accepts the input.
        /// </summary>
        private bool CheckInput()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Removes the bindings and cancels a pending edit of the common settings.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Bindings are cleared before cancelling so no control writes into the row during
            // teardown; after OK the edit is already committed, so cancelling has no effect.
            RemoveBindings();

            PropertyManager propMgr = GetPropertyManager();
            if (propMgr != null)
                propMgr.CancelCurrentEdit();

            base.OnClosed(e);
        }

        #region generated
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer-maintained layout code. The grid's columns come from a layout string stored in
        /// the form's resources, and this method is where every control event handler is attached.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout m_Grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportConfigForm));
            this.m_TabStrip = new Janus.Windows.UI.Tab.UITab();
            this.m_tabCommon = new Janus.Windows.UI.Tab.UITabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSampleNum = new Janus.Windows.GridEX.EditControls.EditBox();
            this.txtNumberFormat = new Janus.Windows.GridEX.EditControls.EditBox();
            this.txtDateFormat = new Janus.Windows.GridEX.EditControls.EditBox();
            this.lblNumberFormatSample = new System.Windows.Forms.Label();
            this.lblDateFormatSample = new System.Windows.Forms.Label();
            this.lblNumberFormat = new System.Windows.Forms.Label();
            this.lblDateFormat = new System.Windows.Forms.Label();
            this.cboLocale = new Janus.Windows.EditControls.UIComboBox();
            this.cboColumnSeperator = new Janus.Windows.EditControls.UIComboBox();
            this.lblColumnSeperator = new System.Windows.Forms.Label();
            this.lblLocale = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtDefDataDest = new Janus.Windows.GridEX.EditControls.EditBox();
            this.lblDefDest = new System.Windows.Forms.Label();
            this.lblOvenLine = new System.Windows.Forms.Label();
            this.cboOvenLine = new Janus.Windows.EditControls.UIComboBox();
            this.cboCalcSteps = new Janus.Windows.EditControls.UIComboBox();
            this.lblCalcSteps = new System.Windows.Forms.Label();
            this.m_tabImportRef = new Janus.Windows.UI.Tab.UITabPage();
            this.m_chkShowAllParam = new System.Windows.Forms.CheckBox();
            this.m_Grid = new Janus.Windows.GridEX.GridEX();
            this.btnResetConfig = new Janus.Windows.EditControls.UIButton();
            this.btnOK = new Janus.Windows.EditControls.UIButton();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_TabStrip)).BeginInit();
            this.m_TabStrip.SuspendLayout();
            this.m_tabCommon.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.m_tabImportRef.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_TabStrip
            // 
            this.m_TabStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TabStrip.Location = new System.Drawing.Point(5, 5);
            this.m_TabStrip.Name = "m_TabStrip";
            this.m_TabStrip.Size = new System.Drawing.Size(534, 282);
            this.m_TabStrip.TabIndex = 0;
            this.m_TabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.m_tabCommon,
            this.m_tabImportRef});
            // 
            // m_tabCommon
            // 
            this.m_tabCommon.Controls.Add(this.groupBox2);
            this.m_tabCommon.Controls.Add(this.groupBox1);
            this.m_tabCommon.Location = new System.Drawing.Point(1, 21);
            this.m_tabCommon.Name = "m_tabCommon";
            this.m_tabCommon.Size = new System.Drawing.Size(530, 258);
            this.m_tabCommon.TabStop = true;
            this.m_tabCommon.Text = "Common";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txtSampleNum);
            this.groupBox2.Controls.Add(this.txtNumberFormat);
            this.groupBox2.Controls.Add(this.txtDateFormat);
            this.groupBox2.Controls.Add(this.lblNumberFormatSample);
            this.groupBox2.Controls.Add(this.lblDateFormatSample);
            this.groupBox2.Controls.Add(this.lblNumberFormat);
            this.groupBox2.Controls.Add(this.lblDateFormat);
            this.groupBox2.Controls.Add(this.cboLocale);
            this.groupBox2.Controls.Add(this.cboColumnSeperator);
            this.groupBox2.Controls.Add(this.lblColumnSeperator);
            this.groupBox2.Controls.Add(this.lblLocale);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(6, 119);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(519, 128);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Output";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(262, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Sample:";
            // 
            // txtSampleNum
            // 
            this.txtSampleNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSampleNum.Location = new System.Drawing.Point(312, 71);
            this.txtSampleNum.Name = "txtSampleNum";
            this.txtSampleNum.Size = new System.Drawing.Size(76, 20);
            this.txtSampleNum.TabIndex = 10;
            this.txtSampleNum.TextChanged += new System.EventHandler(this.FormatChanged);
            // 
            // txtNumberFormat
            // 
            this.txtNumberFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNumberFormat.Location = new System.Drawing.Point(110, 71);
            this.txtNumberFormat.Name = "txtNumberFormat";
            this.txtNumberFormat.Size = new System.Drawing.Size(147, 20);
            this.txtNumberFormat.TabIndex = 8;
            this.txtNumberFormat.TextChanged += new System.EventHandler(this.FormatChanged);
            // 
            // txtDateFormat
            // 
            this.txtDateFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDateFormat.Location = new System.Drawing.Point(110, 45);
            this.txtDateFormat.Name = "txtDateFormat";
            this.txtDateFormat.Size = new System.Drawing.Size(147, 20);
            this.txtDateFormat.TabIndex = 5;
            this.txtDateFormat.TextChanged += new System.EventHandler(this.FormatChanged);
            // 
            // lblNumberFormatSample
            // 
            this.lblNumberFormatSample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNumberFormatSample.AutoSize = true;
            this.lblNumberFormatSample.BackColor = System.Drawing.Color.Transparent;
            this.lblNumberFormatSample.Location = new System.Drawing.Point(397, 74);
            this.lblNumberFormatSample.Name = "lblNumberFormatSample";
            this.lblNumberFormatSample.Size = new System.Drawing.Size(46, 13);
            this.lblNumberFormatSample.TabIndex = 11;
            this.lblNumberFormatSample.Text = "123,456";
            // 
            // lblDateFormatSample
            // 
            this.lblDateFormatSample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDateFormatSample.AutoSize = true;
            this.lblDateFormatSample.BackColor = System.Drawing.Color.Transparent;
            this.lblDateFormatSample.Location = new System.Drawing.Point(263, 48);
            this.lblDateFormatSample.Name = "lblDateFormatSample";
            this.lblDateFormatSample.Size = new System.Drawing.Size(89, 13);
            this.lblDateFormatSample.TabIndex = 6;
            this.lblDateFormatSample.Text = "Now: 25.07.1964";
            // 
            // lblNumberFormat
            // 
            this.lblNumberFormat.AutoSize = true;
            this.lblNumberFormat.BackColor = System.Drawing.Color.Transparent;
            this.lblNumberFormat.Location = new System.Drawing.Point(16, 74);
            this.lblNumberFormat.Name = "lblNumberFormat";
            this.lblNumberFormat.Size = new System.Drawing.Size(79, 13);
            this.lblNumberFormat.TabIndex = 7;
            this.lblNumberFormat.Text = "Number format:";
            // 
            // lblDateFormat
            // 
            this.lblDateFormat.AutoSize = true;
            this.lblDateFormat.BackColor = System.Drawing.Color.Transparent;
            this.lblDateFormat.Location = new System.Drawing.Point(16, 48);
            this.lblDateFormat.Name = "lblDateFormat";
            this.lblDateFormat.Size = new System.Drawing.Size(65, 13);
            this.lblDateFormat.TabIndex = 4;
            this.lblDateFormat.Text = "Date format:";
            // 
            // cboLocale
            // 
            this.cboLocale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLocale.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboLocale.Location = new System.Drawing.Point(110, 19);
            this.cboLocale.Name = "cboLocale";
            this.cboLocale.Size = new System.Drawing.Size(219, 20);
            this.cboLocale.TabIndex = 1;
            this.cboLocale.SelectedValueChanged += new System.EventHandler(this.FormatChanged);
            // 
            // cboColumnSeperator
            // 
            this.cboColumnSeperator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboColumnSeperator.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboColumnSeperator.Location = new System.Drawing.Point(110, 97);
            this.cboColumnSeperator.Name = "cboColumnSeperator";
            this.cboColumnSeperator.Size = new System.Drawing.Size(147, 20);
            this.cboColumnSeperator.TabIndex = 0;
            // 
            // lblColumnSeperator
            // 
            this.lblColumnSeperator.AutoSize = true;
            this.lblColumnSeperator.BackColor = System.Drawing.Color.Transparent;
            this.lblColumnSeperator.Location = new System.Drawing.Point(16, 101);
            this.lblColumnSeperator.Name = "lblColumnSeperator";
            this.lblColumnSeperator.Size = new System.Drawing.Size(92, 13);
            this.lblColumnSeperator.TabIndex = 12;
            this.lblColumnSeperator.Text = "Column separator:";
            // 
            // lblLocale
            // 
            this.lblLocale.AutoSize = true;
            this.lblLocale.BackColor = System.Drawing.Color.Transparent;
            this.lblLocale.Location = new System.Drawing.Point(16, 23);
            this.lblLocale.Name = "lblLocale";
            this.lblLocale.Size = new System.Drawing.Size(43, 13);
            this.lblLocale.TabIndex = 0;
            this.lblLocale.Text = "Culture:";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(332, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(178, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "(applies to number and date formats)";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.txtDefDataDest);
            this.groupBox1.Controls.Add(this.lblDefDest);
            this.groupBox1.Controls.Add(this.lblOvenLine);
            this.groupBox1.Controls.Add(this.cboOvenLine);
            this.groupBox1.Controls.Add(this.cboCalcSteps);
            this.groupBox1.Controls.Add(this.lblCalcSteps);
            this.groupBox1.Location = new System.Drawing.Point(6, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(519, 102);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Calculation";
            // 
            // txtDefDataDest
            // 
            this.txtDefDataDest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDefDataDest.ButtonStyle = Janus.Windows.GridEX.EditControls.EditButtonStyle.Ellipsis;
            this.txtDefDataDest.Location = new System.Drawing.Point(110, 71);
            this.txtDefDataDest.Name = "txtDefDataDest";
            this.txtDefDataDest.Size = new System.Drawing.Size(400, 20);
            this.txtDefDataDest.TabIndex = 5;
            this.txtDefDataDest.ButtonClick += new System.EventHandler(this.txtDefDataDest_ButtonClick);
            // 
            // lblDefDest
            // 
            this.lblDefDest.AutoSize = true;
            this.lblDefDest.BackColor = System.Drawing.Color.Transparent;
            this.lblDefDest.Location = new System.Drawing.Point(16, 74);
            this.lblDefDest.Name = "lblDefDest";
            this.lblDefDest.Size = new System.Drawing.Size(66, 13);
            this.lblDefDest.TabIndex = 4;
            this.lblDefDest.Text = "Output path:";
            // 
            // lblOvenLine
            // 
            this.lblOvenLine.AutoSize = true;
            this.lblOvenLine.BackColor = System.Drawing.Color.Transparent;
            this.lblOvenLine.Location = new System.Drawing.Point(16, 23);
            this.lblOvenLine.Name = "lblOvenLine";
            this.lblOvenLine.Size = new System.Drawing.Size(55, 13);
            this.lblOvenLine.TabIndex = 0;
            this.lblOvenLine.Text = "Oven line:";
            // 
            // cboOvenLine
            // 
            this.cboOvenLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboOvenLine.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboOvenLine.Location = new System.Drawing.Point(110, 19);
            this.cboOvenLine.Name = "cboOvenLine";
            this.cboOvenLine.Size = new System.Drawing.Size(219, 20);
            this.cboOvenLine.TabIndex = 1;
            // 
            // cboCalcSteps
            // 
            this.cboCalcSteps.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboCalcSteps.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboCalcSteps.Location = new System.Drawing.Point(110, 45);
            this.cboCalcSteps.Name = "cboCalcSteps";
            this.cboCalcSteps.Size = new System.Drawing.Size(147, 20);
            this.cboCalcSteps.TabIndex = 3;
            // 
            // lblCalcSteps
            // 
            this.lblCalcSteps.AutoSize = true;
            this.lblCalcSteps.BackColor = System.Drawing.Color.Transparent;
            this.lblCalcSteps.Location = new System.Drawing.Point(16, 49);
            this.lblCalcSteps.Name = "lblCalcSteps";
            this.lblCalcSteps.Size = new System.Drawing.Size(37, 13);
            this.lblCalcSteps.TabIndex = 2;
            this.lblCalcSteps.Text = "Steps:";
            // 
            // m_tabImportRef
            // 
            this.m_tabImportRef.Controls.Add(this.m_chkShowAllParam);
            this.m_tabImportRef.Controls.Add(this.m_Grid);
            this.m_tabImportRef.Location = new System.Drawing.Point(1, 21);
            this.m_tabImportRef.Name = "m_tabImportRef";
            this.m_tabImportRef.Size = new System.Drawing.Size(588, 260);
            this.m_tabImportRef.TabStop = true;
            this.m_tabImportRef.Text = "Parameter";
            // 
            // m_chkShowAllParam
            // 
            this.m_chkShowAllParam.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_chkShowAllParam.AutoSize = true;
            this.m_chkShowAllParam.BackColor = System.Drawing.Color.Transparent;
            this.m_chkShowAllParam.Location = new System.Drawing.Point(6, 236);
            this.m_chkShowAllParam.Name = "m_chkShowAllParam";
            this.m_chkShowAllParam.Size = new System.Drawing.Size(116, 17);
            this.m_chkShowAllParam.TabIndex = 1;
            this.m_chkShowAllParam.Text = "Show all parameter";
            this.m_chkShowAllParam.UseVisualStyleBackColor = false;
            this.m_chkShowAllParam.CheckStateChanged += new System.EventHandler(this.m_chkShowAllParam_CheckStateChanged);
            // 
            // m_Grid
            // 
            this.m_Grid.AlternatingColors = true;
            this.m_Grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Grid.ColumnAutoResize = true;
            m_Grid_DesignTimeLayout.LayoutString = resources.GetString("m_Grid_DesignTimeLayout.LayoutString");
            this.m_Grid.DesignTimeLayout = m_Grid_DesignTimeLayout;
            this.m_Grid.FilterMode = Janus.Windows.GridEX.FilterMode.Automatic;
            this.m_Grid.FilterRowUpdateMode = Janus.Windows.GridEX.FilterRowUpdateMode.WhenValueChanges;
            this.m_Grid.GroupByBoxVisible = false;
            this.m_Grid.Location = new System.Drawing.Point(3, 3);
            this.m_Grid.Name = "m_Grid";
            this.m_Grid.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
            this.m_Grid.Size = new System.Drawing.Size(580, 227);
            this.m_Grid.TabIndex = 0;
            this.m_Grid.FetchCellToolTipText += new Janus.Windows.GridEX.FetchCellToolTipTextEventHandler(this.m_Grid_FetchCellToolTipText);
            this.m_Grid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.m_Grid_FormattingRow);
            this.m_Grid.FilterApplied += new System.EventHandler(this.m_Grid_FilterApplied);
            // 
            // btnResetConfig
            // 
            this.btnResetConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnResetConfig.Location = new System.Drawing.Point(12, 293);
            this.btnResetConfig.Name = "btnResetConfig";
            this.btnResetConfig.Size = new System.Drawing.Size(91, 23);
            this.btnResetConfig.TabIndex = 1;
            this.btnResetConfig.Text = "Reset...";
            this.btnResetConfig.Click += new System.EventHandler(this.btnResetConfig_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(375, 293);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(456, 293);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ExportConfigForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(543, 322);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnResetConfig);
            this.Controls.Add(this.m_TabStrip);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(540, 360);
            this.Name = "ExportConfigForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Configuration";
            ((System.ComponentModel.ISupportInitialize)(this.m_TabStrip)).EndInit();
            this.m_TabStrip.ResumeLayout(false);
            this.m_tabCommon.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.m_tabImportRef.ResumeLayout(false);
            this.m_tabImportRef.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
