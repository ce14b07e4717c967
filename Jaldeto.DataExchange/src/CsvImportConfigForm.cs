/*
 * Edits the CSV import settings held by one CsvImport, in place. The common settings row is bound
 * to the controls on the first tab, and a grid shows the column mappings (ImportRef rows) of the
 * current import definition. OK pushes pending grid and control edits into the data, serializes
 * the config and stores the bytes in the import definition row. Cancel rolls back the ImportRef
 * table and that row instead. Closing removes every binding and cancels any edit still pending,
 * and the hidden reset button rebuilds defaults and mappings.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;

using System.Globalization;

using Janus.Windows.UI.Tab;
using Janus.Windows.GridEX;

using Jaldeto.Common;
using Obrotro.Framework;

namespace Jaldeto.DataExchange
{
    public class CsvImportConfigForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared with the caller; all edits go straight into its tables and rows, which is why
        /// Cancel has to roll them back.
        /// </summary>
        private CsvImport m_import;

		#region Form - members
		private System.ComponentModel.IContainer components;
        private Janus.Windows.UI.Tab.UITab m_TabStrip;
        private Janus.Windows.UI.Tab.UITabPage m_tabCommon, m_tabImportRef;
        private Janus.Windows.GridEX.GridEX m_RefGrid;
        private Janus.Windows.EditControls.UIComboBox cboColumnSeperator;
        private Label lblColumnSeperator;
        private Janus.Windows.GridEX.EditControls.IntegerUpDown iudDateColumn;
        private Label lblDateColumn;
        private Janus.Windows.EditControls.UIButton m_btnOK, m_btnClose;
        private Janus.Windows.EditControls.UIComboBox cboLocale;
        private Label lblLocale;
        private Label label1;
        private Janus.Windows.GridEX.EditControls.IntegerUpDown iudFirstRow;
        private Label lblFirstRow;
        private Janus.Windows.EditControls.UIButton btnResetConfig;
        private Label lblRecInterval;
		private Janus.Windows.GridEX.EditControls.IntegerUpDown iudMwasteOffset;
		private Label lblMwsateOffset;
		#endregion

		#region Constructor
		/// <summary>
		/// InitializeComponent must run first because it creates the controls, and the combo and
		/// value lists are filled before binding so the bound values find matching items.
		/// </summary>
		public CsvImportConfigForm(CsvImport import)
		{
			InitializeComponent();
			
			m_import = import;
			
			InitControls();
			AddBindings();
		} 						
		#endregion

		private void InitControls()
		{
			PopulateLocaleCombo();
			PopulateComponentsValueList();

			// Shows the recording interval beside the offset field, e.g. an interval of 15 gives "
			// * 15 Minutes".
			lblRecInterval.Text = string.Format(" * {0} Minutes", JaldetoConfig.System.RecordingInterval);
		}

		/// <summary>
		/// Fills the grid's ComponentId drop-down with every component except the plant component
		/// itself, showing its "Name" property or, if that is missing, text such as "Component: 7".
		/// </summary>
		private void PopulateComponentsValueList()
		{
			int processComponentId = m_import.m_PlantDoc.PlantComponent.ComponentId;
			PlantData.PropertyDataTable props = m_import.m_PlantDoc.Property;

			GridEXColumn ValueListCol = m_RefGrid.RootTable.Columns["ComponentId"];
			ValueListCol.ValueList.Clear();
			foreach (DataRow r in m_import.m_PlantDoc.Component.Select())
			{
				PlantData.ComponentRow c = (PlantData.ComponentRow)r;
				if (c.ComponentId != processComponentId)
				{
					PlantData.PropertyRow p = props.GetByComponentKey(c.ComponentId, "Name");
					ValueListCol.ValueList.Add(c.ComponentId, p != null ? p.PropValue : "Component: " + c.ComponentId.ToString());
				}
			}
		}
		
		/// <summary>
		/// Comparison for Array.Sort; orders cultures by display name with a culture-sensitive
		/// string compare.
		/// </summary>
		private static int CultureInfoComparer(CultureInfo left, CultureInfo right)
		{
			return string.Compare(left.DisplayName, right.DisplayName);
		}

		private void PopulateLocaleCombo()
		{
			cboLocale.Items.Clear();
			// The invariant culture is listed too: it is the default where no regional format is set.
			cboLocale.Items.Add(CultureInfo.InvariantCulture.DisplayName, CultureInfo.InvariantCulture.Name);
			// Only specific cultures are sorted; the invariant entry added above stays first in
			// the list.
			CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
			System.Array.Sort(cultures, CultureInfoComparer);
			foreach (CultureInfo ci in cultures)
				cboLocale.Items.Add(ci.DisplayName, ci.Name);
		}

		#region Binding
		private void AddBindings()
		{
			CsvImportConfigData.CommonRow commonRow = m_import.m_Config.CommonSettings;

			if (commonRow.MwasteOffset < 0)
				commonRow.MwasteOffset = 0;

			// Bindings are created with formatting on and write to the row through the form's
			// PropertyManager for commonRow, which GetPropertyManager looks up later.
			cboColumnSeperator.DataBindings.Add(new Binding("SelectedValue", commonRow, "ColumnSeperator", true));
			iudDateColumn.DataBindings.Add(new Binding("Value", commonRow, "DateColumn", true));
			cboLocale.DataBindings.Add(new Binding("SelectedValue", commonRow, "LangCode", true));
			iudFirstRow.DataBindings.Add(new Binding("Value", commonRow, "FirstRow", true));
			iudMwasteOffset.DataBindings.Add(new Binding("Value", commonRow, "MwasteOffset", true));

			// The view limits the grid to this definition's mappings, e.g. ImportDefId 4 gives the
			// filter "ImportDefId=4".
			DataView importRefDv = new DataView();
			importRefDv.Table = m_import.m_PlantDoc.ImportRef;
			importRefDv.RowFilter = "ImportDefId=" + m_import.m_ImportDefRow.ImportDefId.ToString();
			
			// Rows added in the grid get this id by default, so they match the filter and stay
			// visible.
			m_RefGrid.RootTable.Columns["ImportDefId"].DefaultValue = m_import.m_ImportDefRow.ImportDefId;
			m_RefGrid.SetDataBinding(importRefDv, null);
			// ParamKey choices come from the Param table, with the key used as both value and
			// display text.
			m_RefGrid.RootTable.Columns["ParamKey"].ValueList.PopulateValueList(m_import.m_PlantDoc.Param.DefaultView, "ParamKey", "ParamKey");
		}
		
		/// <summary>
		/// Detaches all controls from their sources; needed on close and before reset rewrites the
		/// data underneath.
		/// </summary>
		private void RemoveBindings()
		{
			cboColumnSeperator.DataBindings.Clear();
			iudDateColumn.DataBindings.Clear();
			cboLocale.DataBindings.Clear();
			iudFirstRow.DataBindings.Clear();
			iudMwasteOffset.DataBindings.Clear();
			m_RefGrid.SetDataBinding(null, null);
		}

		/// <summary>
		/// The Contains check matters because the BindingContext indexer would create a new manager
		/// when none exists; null means the row was never bound.
		/// </summary>
		private PropertyManager GetPropertyManager()
		{
			BindingContext bindingContext = this.BindingContext;
			
			CsvImportConfigData.CommonRow commonRow = m_import.m_Config.CommonSettings;

			if (bindingContext.Contains(commonRow))
				return ((PropertyManager)bindingContext[commonRow]);

			return null;
		}
		
		/// <summary>
		/// Order matters: grid edits are committed first, control values reach the row only via
		/// EndCurrentEdit, and only then is the config serialized. A false result or a traced
		/// exception keeps the dialog open.
		/// </summary>
		private bool ApplyChanges()
		{
			try
			{
				m_RefGrid.UpdateData();

				// End any pending edit operation on the underlying source
				PropertyManager propMgr = GetPropertyManager();
				if (propMgr == null)
					return false;

				// Perform basic input validation, using information
				// in the underlying data table
				if (CheckInput())
				{
					propMgr.EndCurrentEdit();

					// All source data in a valid state, so
					// save changes:
					byte[] saveData = m_import.SerializeConfig();
					if (saveData == null)
						return false;

					m_import.m_ImportDefRow.Config = saveData;

					return true;
				}
			}
			catch (System.Exception ex)
			{
				FWTrace.TraceException(ex, "Error saving import configuration!");
			}

			return false;
		}

		/// <summary>
		/// Rolls back the whole ImportRef table, not just the filtered rows, plus the import
		/// definition row that holds the serialized config.
		/// </summary>
		private void RejectChanges()
		{
			m_import.m_PlantDoc.ImportRef.RejectChanges();
			m_import.m_ImportDefRow.RejectChanges();
		}

		private bool CheckInput()
		{
			return true;
		}

		#endregion
		
		#region Dialog Box controls events

		/// <summary>
		/// Undoes this session's changes before closing with Cancel.
		/// </summary>
		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			// Reject changes made during this edit session
			RejectChanges();

			// Close the dialog box,
			// indicate that changes were not made
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// The dialog closes only if ApplyChanges succeeds; otherwise it stays open for correction.
		/// </summary>
		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			// Apply changes made during this edit session
			if (ApplyChanges())
			{
				// Close the dialog box,
				// indicate that changes were made
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		#endregion

        /// <summary>
        /// Bindings are removed first, then any edit still pending is cancelled so unconfirmed
        /// control values never reach the row; after OK, EndCurrentEdit has already committed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            RemoveBindings();

			PropertyManager propMgr = GetPropertyManager();
            if (propMgr != null)
                propMgr.CancelCurrentEdit();

            base.OnClosed(e);
        }

        /// <summary>
        /// Bindings are removed while rows are deleted and re-added, and are restored at the end.
        /// Each oven line gets 13 mappings on consecutive columns from C2, so the first line gets
        /// C2 to C14 and the second C15 to C27.
        /// </summary>
        private void btnResetConfig_Click(object sender, EventArgs e)
        {
            try
            {
                // disable data binding
                RemoveBindings();
                
                // Reset config data
                m_import.m_Config.ApplyConfigDefaults();

                // Reset column mapping
                int importDefId = m_import.m_ImportDefRow.ImportDefId;
                PlantData.ImportRefDataTable importRefTbl = m_import.m_PlantDoc.ImportRef;

                string rowFilter = "ImportDefId=" + importDefId.ToString();

                foreach (DataRow r in importRefTbl.Select(rowFilter))
                    r.Delete();

                // add import refs
                const int refColOffset = 2;
                int column = refColOffset;
                foreach (Jaldeto.Facade.OvenLine ol in new Jaldeto.Facade.OvenLines(m_import.m_PlantDoc))
                {
                    // column++ is evaluated before the call, so a mapping skipped for a missing
                    // parameter still uses up its column and leaves a gap.
                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "Mwaste", "C" + column++);
                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "Vgas", "C" + column++);
                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "Moil", "C" + column++);

                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "mslu", "C" + column++);

                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "Msteam", "C" + column++);
                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "Tsteam", "C" + column++);
                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "Psteam", "C" + column++);

                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "TempH2O", "C" + column++);

                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "Vpgas", "C" + column++);
                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "cO2pgas", "C" + column++);

                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "Vfg", "C" + column++);
                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "cO2fg", "C" + column++);
                    AddImportRefRow(importRefTbl, ol.ComponentId, importDefId, "cCO2fg", "C" + column++);
                }

                // enable data binding
                AddBindings();
            }
            catch (System.Exception ex)
            {
                FWTrace.TraceException(ex, "Error reset configuration!");
            }
        }

        /// <summary>
        /// Adds one mapping row only if the Param table has the (paramKey, compId) pair; otherwise
        /// it traces an error and adds nothing.
        /// </summary>
        private void AddImportRefRow(PlantData.ImportRefDataTable tbl, int compId, int importDefId, string paramKey, string path)
        {
            if (m_import.m_PlantDoc.Param.FindByPrimaryKeys(paramKey, compId) == null)
            { 
                // no such param key in the data table!
                FWTrace.TraceError("Can't add import reference -> ParamKey='{0}', ComponentId='{1}' not found!", paramKey, compId);
                return;
            }

            PlantData.ImportRefRow row = tbl.NewImportRefRow();
            row.ComponentId = compId;
            row.ImportDefId = importDefId;
            row.ParamKey = paramKey;
            row.Path= path;
            tbl.AddImportRefRow(row);
        }

		/// <summary>
		/// Releases the designer's component container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		#region Visual Studio.Net designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem1 = new Janus.Windows.EditControls.UIComboBoxItem();
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem2 = new Janus.Windows.EditControls.UIComboBoxItem();
            Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsvImportConfigForm));
            this.m_TabStrip = new Janus.Windows.UI.Tab.UITab();
            this.m_tabCommon = new Janus.Windows.UI.Tab.UITabPage();
            this.lblRecInterval = new System.Windows.Forms.Label();
            this.iudMwasteOffset = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            this.lblMwsateOffset = new System.Windows.Forms.Label();
            this.btnResetConfig = new Janus.Windows.EditControls.UIButton();
            this.iudFirstRow = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            this.lblFirstRow = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cboLocale = new Janus.Windows.EditControls.UIComboBox();
            this.lblLocale = new System.Windows.Forms.Label();
            this.iudDateColumn = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            this.lblDateColumn = new System.Windows.Forms.Label();
            this.lblColumnSeperator = new System.Windows.Forms.Label();
            this.cboColumnSeperator = new Janus.Windows.EditControls.UIComboBox();
            this.m_tabImportRef = new Janus.Windows.UI.Tab.UITabPage();
            this.m_RefGrid = new Janus.Windows.GridEX.GridEX();
            this.m_btnOK = new Janus.Windows.EditControls.UIButton();
            this.m_btnClose = new Janus.Windows.EditControls.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_TabStrip)).BeginInit();
            this.m_TabStrip.SuspendLayout();
            this.m_tabCommon.SuspendLayout();
            this.m_tabImportRef.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_RefGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_TabStrip
            // 
            this.m_TabStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TabStrip.Location = new System.Drawing.Point(1, 1);
            this.m_TabStrip.MinimumSize = new System.Drawing.Size(400, 196);
            this.m_TabStrip.Name = "m_TabStrip";
            this.m_TabStrip.Size = new System.Drawing.Size(425, 207);
            this.m_TabStrip.TabIndex = 1;
            this.m_TabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.m_tabCommon,
            this.m_tabImportRef});
            // 
            // m_tabCommon
            // 
            this.m_tabCommon.Controls.Add(this.lblRecInterval);
            this.m_tabCommon.Controls.Add(this.iudMwasteOffset);
            this.m_tabCommon.Controls.Add(this.lblMwsateOffset);
            this.m_tabCommon.Controls.Add(this.btnResetConfig);
            this.m_tabCommon.Controls.Add(this.iudFirstRow);
            this.m_tabCommon.Controls.Add(this.lblFirstRow);
            this.m_tabCommon.Controls.Add(this.label1);
            this.m_tabCommon.Controls.Add(this.cboLocale);
            this.m_tabCommon.Controls.Add(this.lblLocale);
            this.m_tabCommon.Controls.Add(this.iudDateColumn);
            this.m_tabCommon.Controls.Add(this.lblDateColumn);
            this.m_tabCommon.Controls.Add(this.lblColumnSeperator);
            this.m_tabCommon.Controls.Add(this.cboColumnSeperator);
            this.m_tabCommon.Location = new System.Drawing.Point(1, 21);
            this.m_tabCommon.Name = "m_tabCommon";
            this.m_tabCommon.Size = new System.Drawing.Size(421, 183);
            this.m_tabCommon.TabStop = true;
            this.m_tabCommon.Text = "Common";
            // 
            // lblRecInterval
            // 
            this.lblRecInterval.AutoSize = true;
            this.lblRecInterval.BackColor = System.Drawing.Color.Transparent;
            this.lblRecInterval.Location = new System.Drawing.Point(195, 122);
            this.lblRecInterval.Name = "lblRecInterval";
            this.lblRecInterval.Size = new System.Drawing.Size(68, 13);
            this.lblRecInterval.TabIndex = 11;
            this.lblRecInterval.Text = "* XX Minutes";
            // 
            // iudMwasteOffset
            // 
            this.iudMwasteOffset.Location = new System.Drawing.Point(127, 119);
            this.iudMwasteOffset.Name = "iudMwasteOffset";
            this.iudMwasteOffset.Size = new System.Drawing.Size(62, 20);
            this.iudMwasteOffset.TabIndex = 10;
            // 
            // lblMwsateOffset
            // 
            this.lblMwsateOffset.AutoSize = true;
            this.lblMwsateOffset.BackColor = System.Drawing.Color.Transparent;
            this.lblMwsateOffset.Location = new System.Drawing.Point(10, 122);
            this.lblMwsateOffset.Name = "lblMwsateOffset";
            this.lblMwsateOffset.Size = new System.Drawing.Size(84, 13);
            this.lblMwsateOffset.TabIndex = 9;
            this.lblMwsateOffset.Text = "Offset (Mwaste):";
            // 
            // btnResetConfig
            // 
            this.btnResetConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetConfig.Location = new System.Drawing.Point(13, 157);
            this.btnResetConfig.Name = "btnResetConfig";
            this.btnResetConfig.Size = new System.Drawing.Size(140, 23);
            this.btnResetConfig.TabIndex = 12;
            this.btnResetConfig.Text = "Reset configuration...";
            this.btnResetConfig.Visible = false;
            this.btnResetConfig.Click += new System.EventHandler(this.btnResetConfig_Click);
            // 
            // iudFirstRow
            // 
            this.iudFirstRow.Location = new System.Drawing.Point(127, 93);
            this.iudFirstRow.Maximum = 1000;
            this.iudFirstRow.Minimum = 1;
            this.iudFirstRow.Name = "iudFirstRow";
            this.iudFirstRow.Size = new System.Drawing.Size(62, 20);
            this.iudFirstRow.TabIndex = 8;
            this.iudFirstRow.Value = 1;
            // 
            // lblFirstRow
            // 
            this.lblFirstRow.AutoSize = true;
            this.lblFirstRow.BackColor = System.Drawing.Color.Transparent;
            this.lblFirstRow.Location = new System.Drawing.Point(10, 96);
            this.lblFirstRow.Name = "lblFirstRow";
            this.lblFirstRow.Size = new System.Drawing.Size(73, 13);
            this.lblFirstRow.TabIndex = 7;
            this.lblFirstRow.Text = "First data row:";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(272, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "(date and number format)";
            // 
            // cboLocale
            // 
            this.cboLocale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLocale.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboLocale.Location = new System.Drawing.Point(127, 15);
            this.cboLocale.Name = "cboLocale";
            this.cboLocale.Size = new System.Drawing.Size(139, 20);
            this.cboLocale.TabIndex = 1;
            // 
            // lblLocale
            // 
            this.lblLocale.AutoSize = true;
            this.lblLocale.BackColor = System.Drawing.Color.Transparent;
            this.lblLocale.Location = new System.Drawing.Point(10, 19);
            this.lblLocale.Name = "lblLocale";
            this.lblLocale.Size = new System.Drawing.Size(58, 13);
            this.lblLocale.TabIndex = 0;
            this.lblLocale.Text = "Language:";
            // 
            // iudDateColumn
            // 
            this.iudDateColumn.Location = new System.Drawing.Point(127, 67);
            this.iudDateColumn.Maximum = 1000;
            this.iudDateColumn.Minimum = 1;
            this.iudDateColumn.Name = "iudDateColumn";
            this.iudDateColumn.Size = new System.Drawing.Size(62, 20);
            this.iudDateColumn.TabIndex = 6;
            this.iudDateColumn.Value = 1;
            // 
            // lblDateColumn
            // 
            this.lblDateColumn.AutoSize = true;
            this.lblDateColumn.BackColor = System.Drawing.Color.Transparent;
            this.lblDateColumn.Location = new System.Drawing.Point(10, 70);
            this.lblDateColumn.Name = "lblDateColumn";
            this.lblDateColumn.Size = new System.Drawing.Size(70, 13);
            this.lblDateColumn.TabIndex = 5;
            this.lblDateColumn.Text = "Date column:";
            // 
            // lblColumnSeperator
            // 
            this.lblColumnSeperator.AutoSize = true;
            this.lblColumnSeperator.BackColor = System.Drawing.Color.Transparent;
            this.lblColumnSeperator.Location = new System.Drawing.Point(10, 45);
            this.lblColumnSeperator.Name = "lblColumnSeperator";
            this.lblColumnSeperator.Size = new System.Drawing.Size(92, 13);
            this.lblColumnSeperator.TabIndex = 3;
            this.lblColumnSeperator.Text = "Column seperator:";
            // 
            // cboColumnSeperator
            // 
            this.cboColumnSeperator.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            uiComboBoxItem1.FormatStyle.Alpha = 0;
            uiComboBoxItem1.IsSeparator = false;
            uiComboBoxItem1.Text = ";";
            uiComboBoxItem1.Value = ';';
            uiComboBoxItem2.FormatStyle.Alpha = 0;
            uiComboBoxItem2.IsSeparator = false;
            uiComboBoxItem2.Text = ",";
            uiComboBoxItem2.Value = ',';
            this.cboColumnSeperator.Items.AddRange(new Janus.Windows.EditControls.UIComboBoxItem[] {
            uiComboBoxItem1,
            uiComboBoxItem2});
            this.cboColumnSeperator.Location = new System.Drawing.Point(127, 41);
            this.cboColumnSeperator.Name = "cboColumnSeperator";
            this.cboColumnSeperator.SelectedIndex = 0;
            this.cboColumnSeperator.Size = new System.Drawing.Size(62, 20);
            this.cboColumnSeperator.TabIndex = 4;
            this.cboColumnSeperator.Text = ";";
            // 
            // m_tabImportRef
            // 
            this.m_tabImportRef.Controls.Add(this.m_RefGrid);
            this.m_tabImportRef.Location = new System.Drawing.Point(1, 21);
            this.m_tabImportRef.Name = "m_tabImportRef";
            this.m_tabImportRef.Size = new System.Drawing.Size(421, 183);
            this.m_tabImportRef.TabStop = true;
            this.m_tabImportRef.Text = "Column mapping";
            // 
            // m_RefGrid
            // 
            this.m_RefGrid.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
            this.m_RefGrid.AllowColumnDrag = false;
            this.m_RefGrid.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
            this.m_RefGrid.AlternatingColors = true;
            this.m_RefGrid.ColumnAutoResize = true;
            gridEXLayout1.LayoutString = resources.GetString("m_RefGrid_DesignTimeLayout.LayoutString");
            this.m_RefGrid.DesignTimeLayout = gridEXLayout1;
            this.m_RefGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RefGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_RefGrid.GroupByBoxVisible = false;
            this.m_RefGrid.Location = new System.Drawing.Point(0, 0);
            this.m_RefGrid.Name = "m_RefGrid";
            this.m_RefGrid.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
            this.m_RefGrid.Size = new System.Drawing.Size(421, 183);
            this.m_RefGrid.TabIndex = 0;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.Location = new System.Drawing.Point(263, 212);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 0;
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Location = new System.Drawing.Point(344, 212);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 23);
            this.m_btnClose.TabIndex = 1;
            this.m_btnClose.Text = "&Cancel";
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // CsvImportConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 239);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_TabStrip);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(415, 264);
            this.Name = "CsvImportConfigForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CSV - Import Configuration";
            ((System.ComponentModel.ISupportInitialize)(this.m_TabStrip)).EndInit();
            this.m_TabStrip.ResumeLayout(false);
            this.m_tabCommon.ResumeLayout(false);
            this.m_tabCommon.PerformLayout();
            this.m_tabImportRef.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_RefGrid)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
