/*
 * Lets the user edit the export-definition table of the current plant document in a grid. On
 * construction, the type column's drop-down is filled from the installed calculation export
 * processors, keyed by "assembly:class". The same key-to-ProcessorInfo map is kept in m_Procs so
 * that later grid events can look up a processor's name and description. On a new record, choosing
 * a type fills the Name and Description columns. On an existing record, the column buttons open a
 * multi-line description editor or the processor's own configuration dialog. Grid events set
 * HasChanges; ApplyChanges commits the grid and saves the whole document, and RejectChanges rolls
 * back only the export-definition table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Jaldeto.Common;
using Jaldeto.Common.Data;
using Jaldeto.Facade;
using Jaldeto.Facade.ImportExport;
using Obrotro.Framework;
using Janus.Windows.GridEX;

namespace Jaldeto.WipClient {
  /// <summary>
  /// Edit Export Definitions for definie Calculation Results.
  /// </summary>
  internal class AdminCalcExportDefForm : PlantDocumentFormBase {

    #region Private Fields
    /// <summary>
    /// Maps the "AssemblyName:ClassName" key to its processor info; it is the same key stored as
    /// the value-list item value, so a cell value can be used directly for lookups.
    /// </summary>
    private Dictionary<string, ProcessorInfo> m_Procs;
    #endregion

    #region Constructors
    public AdminCalcExportDefForm() {
      InitializeComponent();
      FormUtil.SetVisualStyles(this);

      // Document must be assigned before the grid is used, because binding, saving, rejecting and
      // the processor configuration all read it.
      Document = WipClient.Current.Document;
      InitControls();
    }

    private void InitControls() {
      PopulateExportProcCombo();
    }

    private void PopulateExportProcCombo() {
      var manager = new ModuleManager();

      // Set the types of the calculation export processor types into the cells.
		GridEXValueListItemCollection valueList = grid.RootTable.Columns["ExportDefType"].ValueList;
      // The map and the value list are both rebuilt from scratch, so repeated calls do not
      // accumulate entries; Dictionary.Add throws if two installed processors share the same
      // assembly and class name.
      m_Procs = new Dictionary<string, ProcessorInfo>();
      valueList.Clear();
      foreach (var proc in manager.ListInstalledCalcExportProcessors()) {
        // For example, AssemblyName "A" and ClassName "B" give the key "A:B".
        var asmClass = proc.AssemblyName + ":" + proc.ClassName;

        // The item value is the key and its text is the display name, so the cell stores the key
        // while the user sees the name.
        valueList.Add(asmClass, proc.Name);
        m_Procs.Add(asmClass, proc);
      }
    }

    protected override void AddBindings(PlantDocument doc) {
      // Bind the grid view to the document table.
      grid.SetDataBinding(Document, ((PlantData)Document).ExportDefinition.TableName);
    }

    public override bool ApplyChanges() {
      try {
        // UpdateData commits the pending grid edit; if it fails, nothing is saved and false keeps
        // the dialog open.
        if (grid.UpdateData()) {
          // Saves the entire plant document with the current user's permissions, not just the
          // export table.
          var docMgr = new PlantDocumentSystem(WipClient.Current.Perms);
          docMgr.SavePlantDocument(Document);
          HasChanges = false;
          return true;
        }
        else {
          // Do not close the dialog.
          return false;
        }
      }
      catch(Exception ex) {
        // After the error is shown, control falls through to the final return false, so the dialog
        // stays open with its changes intact.
        WipClient.ShowError(
          "Error saving changes!"+Environment.NewLine+
          ""+ex.ToString(),
          HelpId.NoHelpAvailiable,
          this);
      }
      finally {
        // Runs on every path, including early returns, so focus always goes back to the grid.
        grid.Focus();
      }
      return false;
    }

    public override void RejectChanges() {
      // Rollback affects only the ExportDefinition table of the document; other tables keep any
      // pending edits.
      if (HasChanges) {
        ((PlantData)Document).ExportDefinition.RejectChanges();
        HasChanges = false;
      }
    }
    #endregion

    #region GUI Events
    private void grid_RecordsDeleted(object sender, EventArgs e) {
      HasChanges = true;
    }

    /// <summary>
    /// Reacts only on the new-record row, so changing the type of an existing definition leaves its
    /// Description untouched.
    /// </summary>
    private void grid_CellValueChanged(object sender, ColumnActionEventArgs e) {
      GridEXRow row = grid.GetRow();

      if (row == null || row.RowType != RowType.NewRecord)
        return;

      // Was the procody changed?
      if (e.Column.Key == "ExportDefType") {

        // The cell value is the key; its text is the processor's display name.
        string procClass = row.Cells[e.Column].Value as string;

        // Check if the proc type is known.
        if (m_Procs.ContainsKey(procClass)) {

          // Set the description (of the procody) int othe description column.
          grid.SetValue("Description", m_Procs[procClass].Description);
        }
      }
   }

    /// <summary>
    /// Any return to EditOff marks the form dirty, whether or not a value actually changed.
    /// </summary>
    private void grid_EditModeChanged(object sender, EventArgs e) {
      if (grid.EditMode == EditMode.EditOff) {
        HasChanges = true;
      }
    }

    /// <summary>
    /// Only a value picked from the ExportDefType drop-down on the new-record row triggers
    /// defaults; Name and Description are overwritten with the processor's values, replacing
    /// anything typed before.
    /// </summary>
    private void grid_DropDownHide(object sender, DropDownHideEventArgs e) {
      GridEXRow row = grid.GetRow();
      if (row == null || row.RowType != RowType.NewRecord)
        return;

      // If a procedure is selected from the droppdown, fill the
      // other fields with default values.
      if (e.ValueSelected && e.Column.Key == "ExportDefType") {
        object text = grid.GetValue(e.Column);
        if (text is string) {
          string procClassName = text.ToString();
          if (m_Procs.ContainsKey(procClassName)) {
            grid.SetValue("Name", m_Procs[procClassName].Name);
            grid.SetValue("Description", m_Procs[procClassName].Description);
          }
        }
      }
    }

    /// <summary>
    /// Buttons act only on saved records; the new-record row is ignored, so a definition can be
    /// configured only after it exists as a data row.
    /// </summary>
    private void grid_ColumnButtonClick(object sender, ColumnActionEventArgs e) {
      GridEXRow row = grid.GetRow();
      if (row == null || row.RowType != RowType.Record)
        return;

      if (e.Column.Key == "Description") {
        EditDescription();
      }
      else if (e.Column.Key == "Config") {
        EditConfig();
      }
    }

    private void grid_UpdatingRecord(object sender, System.ComponentModel.CancelEventArgs e) {
    }
    #endregion

    private void EditDescription() {
      // The value is passed to the editor only if it is a string, so a null or DBNull description
      // opens an empty box; it is written back only when the user presses OK.
      object desc = grid.GetValue("Description");
      using (var form = new EditMultiLineForm()) {
        if (desc is string)
          form.textBox.Text = desc.ToString();
        if (form.ShowDialog(this) == DialogResult.OK) {
          grid.SetValue("Description", form.textBox.Text);
        }
      }
    }

    private void EditConfig() {
      // Get the current selected row.
      PlantData.ExportDefinitionRow row = GetExportDefRow();
      if (row == null)
        return;

      // The permission is checked before any processor is created, so users without
      // ExportEditConfig never load the processor.
      if (!WipClient.Current.Perms.ExportEditConfig) {
        WipClient.ShowWarning(
          "Edit configuration is not allowed!\r\nThe current user has insufficient permissions to the edit the export configuration.",
          HelpId.NoHelpAvailiable,
          this
        );
        return;
      }

      try {
        // Create a processor object.
        var proc = GetExportProcessor(row);
        // A null processor means the type is unknown or creation failed (already traced), so
        // nothing is shown to the user.
        if (proc != null) {
          // Can we change the configuration?
          if (!proc.HasConfigDialog)
            return;

          // Call the config dialog of the processor.
          proc.ShowConfigDialog(Document, this);
          // Set unconditionally after the dialog returns, since the dialog can change the document
          // directly and gives no result here.
          HasChanges = true;
        }
      }
      catch (Exception ex) {
        WipClient.ShowException("Error configuring export!", ex);
      }
    }

    /// <summary>
    /// Create a (fresh) instance of an export processor object, for a specific export definition object.
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    private ICalcExport GetExportProcessor(PlantData.ExportDefinitionRow row) {
      ICalcExport proc = null;

      // Create a export processor object and initilaize it with a export definition objects.
      // Every call to this method will create a new instance of a processor object.
      try {
        // Create an instance of the export processor object.
        var manager = new ModuleManager();
        // The processor is created from the row's stored "assembly:class" key, giving a new
        // instance on each call.
        proc = manager.CreateCalcExportProcessor(row.ExportDefType);

        if (proc != null) {
          // Init with export definition
          proc.Init(Document, row);
        }
      }
      catch (Exception e) {
        var message = string.Format("Error creating export processor object '{0}'!", row.ExportDefType);
        // Failures are only traced, and null is returned, so callers must check for null.
        FWTrace.TraceException(e, message);
      }
      return proc;
    }

    private PlantData.ExportDefinitionRow GetExportDefRow() {
      GridEXRow row = grid.GetRow();
      // Returns a typed row only for a saved record bound through a DataRowView; the new-record
      // row and unbound rows give null.
      if (row != null && row.RowType == RowType.Record && row.DataRow is System.Data.DataRowView) {
        var dataRow = (System.Data.DataRowView)(row.DataRow);

        // get the iinformation of the selcted row.
        if (dataRow.Row is PlantData.ExportDefinitionRow)
          return (PlantData.ExportDefinitionRow)dataRow.Row;
      }
      return null;
    }

    #region Vom Designer
/// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
			Janus.Windows.GridEX.GridEXLayout grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdminCalcExportDefForm));
			this.grid = new Janus.Windows.GridEX.GridEX();
			((System.ComponentModel.ISupportInitialize)(this.backFrame)).BeginInit();
			this.backFrame.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.buttonFrame)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// backFrame
			// 
			this.backFrame.Controls.Add(this.grid);
			this.backFrame.Size = new System.Drawing.Size(540, 270);
			// 
			// buttonFrame
			// 
			this.buttonFrame.Location = new System.Drawing.Point(0, 270);
			this.buttonFrame.Size = new System.Drawing.Size(540, 40);
			// 
			// grid
			// 
			this.grid.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
			this.grid.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grid.ColumnAutoResize = true;
			grid_DesignTimeLayout.LayoutString = resources.GetString("grid_DesignTimeLayout.LayoutString");
			this.grid.DesignTimeLayout = grid_DesignTimeLayout;
			this.grid.GroupByBoxVisible = false;
			this.grid.Location = new System.Drawing.Point(3, 3);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(534, 264);
			this.grid.TabIndex = 12;
			this.grid.EditModeChanged += new System.EventHandler(this.grid_EditModeChanged);
			this.grid.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.grid_CellValueChanged);
			this.grid.RecordsDeleted += new System.EventHandler(this.grid_RecordsDeleted);
			this.grid.UpdatingRecord += new System.ComponentModel.CancelEventHandler(this.grid_UpdatingRecord);
			this.grid.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.grid_ColumnButtonClick);
			this.grid.DropDownHide += new Janus.Windows.GridEX.DropDownHideEventHandler(this.grid_DropDownHide);
			// 
			// AdminCalcExportDefForm
			// 
			this.ApplyButtonVisible = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(540, 310);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdminCalcExportDefForm";
			this.OKButtonVisible = true;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Definitions for Calculation Results";
			((System.ComponentModel.ISupportInitialize)(this.backFrame)).EndInit();
			this.backFrame.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.buttonFrame)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);

    }
    #endregion

    private System.ComponentModel.IContainer components;
    private Janus.Windows.GridEX.GridEX grid;
    #endregion
  }
}
