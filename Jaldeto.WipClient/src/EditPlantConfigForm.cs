/*
 * Edits the current plant document in a tabbed dialog: seven text boxes bound to plant property
 * rows by key, a history text, an energy-medium combo, an oven-line grid and a parameter grid. The
 * constructor needs a current document and fills every control from it through InitControls. OK
 * runs Apply, which validates every field, writes the values back, saves through
 * PlantDocumentSystem and raises the plant-config-changed notification. Oven-line edits go through
 * the OvenLines wrapper as they happen. Every close, OK or Cancel, rejects whatever changes the
 * document still reports. HasChanges marks unsaved text edits with a trailing "*" in the window
 * title.
 */
using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;


using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.UI.Tab;

using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Reports;

using B = Jaldeto.Common.PlantData;

namespace Jaldeto.WipClient
{
   public class EditPlantConfigForm : Form
   {
      /// <summary>
      /// Keyed by plant property key; filled once by InitTextBindings and read by the load,
      /// validate and apply loops.
      /// </summary>
      private Dictionary<string, TextBinding> textBindings;
      /// <summary>
      /// Holds the field checks used by every Validate* handler; it is built from the same document
      /// the form edits.
      /// </summary>
      private PlantPropertyValidator validator;
      /// <summary>
      /// Wraps the document's oven lines as the grid's data source; btnDeleteLine_Click can replace
      /// it with a fresh instance.
      /// </summary>
      private OvenLines ovenLines;
      /// <summary>
      /// The constructor reads the current document again and throws if it is null, so later code
      /// relies on the constructor's value.
      /// </summary>
      private PlantDocument doc = WipClient.Current.Document;
      private Permissions perms = Permissions.Current;
      /// <summary>
      /// Backing field for HasChanges; set it through the property so the title stays in step.
      /// </summary>
      private bool hasChanges = false;
      private IContainer components;
      private Janus.Windows.EditControls.UIButton btnCancel;
      private Janus.Windows.EditControls.UIButton btnOK;
      private Label lblName;
      private Janus.Windows.GridEX.EditControls.EditBox txtName;
      private Janus.Windows.UI.Tab.UITab tabStrip;
      private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
      private Janus.Windows.UI.Tab.UITabPage uiTabPage2;
      private Janus.Windows.GridEX.EditControls.EditBox txtAddress;
      private Label lblAddress;
      private Janus.Windows.UI.Tab.UITabPage uiTabPage3;
      private Label lblLineRemark;
      private Janus.Windows.EditControls.UIButton btnAddLine;
      private Janus.Windows.GridEX.GridEX gridLines;
      private Janus.Windows.GridEX.EditControls.EditBox txtRemarks;
      private Label label1;
      private Janus.Windows.EditControls.UIButton btnDeleteLine;
      private Janus.Windows.GridEX.EditControls.EditBox txtContactEmail;
      private Label lblContactEmail;
      private Janus.Windows.GridEX.EditControls.EditBox txtContactName;
      private Label lblContactName;
      private Janus.Windows.GridEX.EditControls.EditBox txtContactFax;
      private Label lblContactFax;
      private Janus.Windows.GridEX.EditControls.EditBox txtContactVoice;
      private Label lblContactVoice;
      private ErrorProvider error;
      private Janus.Windows.EditControls.UIColorButton btnEditColor;
      private Janus.Windows.UI.Tab.UITabPage uiTabPage4;
      private ParamGrid paramGrid;
      private Janus.Windows.EditControls.UIButton btnUpdateParams;
      private Janus.Windows.UI.Tab.UITabPage tabHistory;
      private Janus.Windows.GridEX.EditControls.EditBox txtHistory;
      private Label lblMedium;
      private Janus.Windows.EditControls.UIComboBox cboMedium;

      /// <summary>
      /// InitializeComponent must run first because InitControls uses the controls; validator and
      /// ovenLines are built after the null check because both need the document.
      /// </summary>
      public EditPlantConfigForm()
      {
         InitializeComponent();
         FormUtil.SetAppIcon(this);
         FormUtil.SetVisualStyles(this);
         doc = WipClient.Current.Document;
         if(doc == null)
            throw new InvalidOperationException("A plant docoment must exist when creating the 'EditPlantConfigForm'!");
         validator = new PlantPropertyValidator(doc);
         ovenLines = new OvenLines(doc);
         InitControls();
      }

      private void InitControls()
      {
         // Points the parameter grid at the plant's own component before any tab is shown.
         paramGrid.ComponentId = doc.PlantComponent.ComponentId;

         InitTextBindings();

         // Required for proper position of the error tooltip!
         error.SetIconPadding(txtName, -18);
         error.SetIconPadding(txtAddress, -18);
         // Multiline boxes get their error icon at the top right so it stays beside the first line
         // of text.
         error.SetIconAlignment(txtAddress, ErrorIconAlignment.TopRight);
         error.SetIconPadding(txtRemarks, -18);
         error.SetIconAlignment(txtRemarks, ErrorIconAlignment.TopRight);
         error.SetIconPadding(txtContactName, -18);
         error.SetIconPadding(txtContactEmail, -18);
         error.SetIconPadding(txtContactVoice, -18);
         error.SetIconPadding(txtContactFax, -18);
         error.SetIconPadding(txtHistory, -18);
         error.SetIconAlignment(txtHistory, ErrorIconAlignment.TopRight);

         // Update UI with values from the document
         foreach (TextBinding tb in textBindings.Values)
            UpdateTextBox(tb);
         // A null history is shown as an empty box, and ApplyPlantFields turns an empty box back
         // into null.
         txtHistory.Text = doc.ThePlant.IsHistoryNull() ? string.Empty : doc.ThePlant.History;

         // Grid
         gridLines.AllowAddNew = InheritableBoolean.True;
         gridLines.AllowDelete = InheritableBoolean.True;
         // The grid binds to the OvenLines list itself with an empty data member.
         gridLines.SetDataBinding(ovenLines, "");

         PopulateMediumCombo();

         // Update parameters button
         btnUpdateParams.Enabled = WipClient.Current.Perms.EditPlantDocs;

         // History text
         tabHistory.TabVisible = WipClient.Current.Perms.ViewHistoryText;
         // The history tab can be visible yet read-only, because viewing and editing are separate
         // permissions.
         txtHistory.ReadOnly = !WipClient.Current.Perms.EditHistoryText;

         // Clears the "*" left in the title by loading the boxes. History and medium edits never
         // set it, because no TextChanged handler is wired for txtHistory or cboMedium.
         HasChanges = false;
      }

      /// <summary>
      /// Lists every EnthalpyMedium value, each shown with a string looked up as "EnthalpyMedium_"
      /// plus the value name, then selects the document's current medium.
      /// </summary>
      private void PopulateMediumCombo()
      {
         // The selection is dropped before the items are cleared, so the combo never points at a
         // removed item.
         cboMedium.SelectedItem = null;
         cboMedium.Items.Clear();
         foreach (object val in Enum.GetValues(typeof(EnthalpyMedium)))
            cboMedium.Items.Add(Strings.Find("EnthalpyMedium_" + val.ToString()), val);
         cboMedium.SelectedValue = doc.Medium;
      }

      /// <summary>
      /// Registers the seven bound fields. Each key is also the name of the document property row,
      /// and each validator is the same method wired to that box's Validating event.
      /// </summary>
      private void InitTextBindings()
      {
         textBindings = new Dictionary<string, TextBinding>();
         AddTextBinding(txtName, "Name", ValidatePlantName);
         AddTextBinding(txtAddress, "Address", ValidateAddress);
         AddTextBinding(txtRemarks, "Remarks", ValidateRemarks);
         AddTextBinding(txtContactName, "ContactName", ValidateContactName);
         AddTextBinding(txtContactEmail, "ContactEmail", ValidateContactEmail);
         AddTextBinding(txtContactVoice, "ContactVoice", ValidateContactVoice);
         AddTextBinding(txtContactFax, "ContactFax", ValidateContactFax);
      }

      /// <summary>
      /// Looks up the plant's property row for the key; the row may be null when the plant lacks
      /// that property.
      /// </summary>
      private void AddTextBinding(EditBox box, string key, CancelEventHandler validator)
      {
         B.PropertyRow row = doc.Property.GetByPlantKey(doc.Key, key);
         textBindings.Add(key, new TextBinding(key, box, row, validator));
      }

      /// <summary>
      /// A box whose property row is missing is disabled and keeps no value; ApplyTextBinding skips
      /// it in the same way.
      /// </summary>
      private void UpdateTextBox(TextBinding tb)
      {
         if (tb.propRow == null)
         {
            tb.box.Enabled = false;
            return;
         }
         tb.box.Enabled = true;
         tb.box.ReadOnly = tb.propRow.IsReadOnly;
         // The box shows the typed value through ToString, so the text written back later must be
         // parsable by SetTypedValue.
         tb.box.Text = tb.propRow.IsPropValueNull() ? string.Empty : tb.propRow.GetTypedValue().ToString();
         // Mandatory fields get the normal window colour and optional ones the info colour.
         tb.box.BackColor = tb.propRow.IsMandatory ? SystemColors.Window : SystemColors.Info;

         // Set box maximum text length
         if(tb.propRow.GetPropType() == typeof(string))
         {
            object maxLen = tb.propRow.GetTypedMaxValue();
            tb.box.MaxLength = (maxLen != null && maxLen is int) ? (int) maxLen : 0;
         }
      }

      /// <summary>
      /// Runs all validators, writes text fields, history and medium into the document, saves it
      /// and notifies listeners. Returns false and leaves the dialog open if a field has an error
      /// or saving throws.
      /// </summary>
      private bool Apply()
      {
         try
         {
            // When validation fails, nothing is written and control drops to the error-tab search
            // below.
            if (ValidateAll())
            {
               ApplyTextBindings();
               ApplyPlantFields();
               ApplyMedium();
               // Saving is done with the current user's permissions.
               PlantDocumentSystem pds = new PlantDocumentSystem(WipClient.Current.Perms);
               pds.SavePlantDocument(doc);
               // The flag is cleared before listeners are notified, so they see a saved, unmarked
               // form.
               HasChanges = false;
               WipClient.Current.FirePlantConfigChanged();
               return true;
            }
         }
         catch(Exception e)
         {
            // After an exception the method still searches for a field error. With none found, no
            // tab changes and false is returned with the dialog open.
            WipClient.ShowException("Error saving the pront configuration!", e);
         }
         // Show first errr
         foreach (UITabPage tp in tabStrip.TabPages)
         {
            if (HasErrors(tp))
            {
               tp.Selected = true;
               break;
            }        
         }
         return false;
      }

      private void ApplyTextBindings()
      {
         foreach (TextBinding tb in textBindings.Values)
            ApplyTextBinding(tb);
      }

      private void ApplyTextBinding(TextBinding tb)
      {
         // The text goes through SetTypedValue, which is left to convert it to the row's type;
         // boxes without a row write nothing.
         if (tb.propRow != null)
            tb.propRow.SetTypedValue(tb.box.Text);
      }

      /// <summary>
      /// Without edit permission the history is left untouched, even though the tab may be visible
      /// read-only.
      /// </summary>
      private void ApplyPlantFields()
      {
         if (!WipClient.Current.Perms.EditHistoryText)
            return;
         // History can exist without being mandatory!
         string history = txtHistory.Text.Trim();
         B.PlantRow row = doc.ThePlant;
         // Trimmed text that ends up empty clears the field to null rather than storing an empty
         // string; an unchanged value is not written again.
         if (history.Length > 0)
         {
            if (row.IsHistoryNull() || row.History != history)
            {
               row.History = history;
            }
         }
         else
         {
            if (!row.IsHistoryNull())
               row.SetHistoryNull();
         }
      }

      private void ApplyMedium()
      {
         // Throws if nothing is selected; PopulateMediumCombo selects the document's medium, and
         // the drop-down list style gives no empty entry to pick.
         string newVal = cboMedium.SelectedValue.ToString();
         // The medium is kept as a plain string property row named "Medium" on the plant.
         B.PropertyRow row = doc.Property.GetByPlantKey(doc.Key, "Medium");
         // A missing row is created with the selected value, and in that branch the calculator is
         // not recreated.
         if (row == null)
         {
            // Add new medium
            doc.Property.AddPlantProperty("Medium", doc.ThePlant.PlantGuid, true, false, false, "Energy source", newVal, typeof(string).FullName, null, false, false, null,
               0, 50, null);
         }
         else
         {
            // Update medium
            if (row.IsPropValueNull() || (newVal != row.PropValue))
            {
               // Only a real change, or a first value over null, rebuilds the calculator, because
               // the medium affects the calculation.
               row.SetTypedValue(newVal);
               WipClient.Current.RecreateCalculator();
            }
         }
      }

      /// <summary>
      /// Validators are run explicitly because Validating only fires for controls that had focus,
      /// so untouched fields would otherwise escape checking.
      /// </summary>
      private bool ValidateAll()
      {
         // History is not a text binding, so its validator is called separately here.
         ValidateTextBindings();
         ValidateHistory(txtHistory, new CancelEventArgs()); 
         // The result comes from the error texts left in the ErrorProvider, not from the
         // validators' return values.
         return !HasErrors(this);
      }

      private void ValidateTextBindings()
      {
         // One shared args object is passed to every validator; the validators ignore Cancel and
         // report only through the ErrorProvider.
         CancelEventArgs e = new CancelEventArgs();
         // The bound box is passed as sender, although each handler reads its own box directly.
         foreach (TextBinding tb in textBindings.Values)
            tb.validator(tb.box, e);
      }

      /// <summary>
      /// Each Validate* handler has the same shape: an invalid result puts its text on the box's
      /// error icon, and a valid one clears the icon by passing null.
      /// </summary>
      private void ValidatePlantName(object sender, CancelEventArgs e)
      {
         ValidationResult result = validator.CheckNameInput(txtName.Text);
         if (result.IsValid)
            error.SetError(txtName, null);
         else
            error.SetError(txtName, result.Text);
      }

      private void ValidateAddress(object sender, CancelEventArgs e)
      {
         ValidationResult result = validator.CheckAddressInput(txtAddress.Text);
         if (result.IsValid)
            error.SetError(txtAddress, null);
         else
            error.SetError(txtAddress, result.Text);
      }

      private void ValidateRemarks(object sender, CancelEventArgs e)
      {
         ValidationResult result = validator.CheckRemarksInput(txtRemarks.Text);
         if (result.IsValid)
            error.SetError(txtRemarks, null);
         else
            error.SetError(txtRemarks, result.Text);
      }

      /// <summary>
      /// Wired to no Validating event, so it runs only from ValidateAll.
      /// </summary>
      private void ValidateHistory(object sender, CancelEventArgs e)
      {
         ValidationResult result = validator.CheckHistoryInput(txtHistory.Text);
         if (result.IsValid)
            error.SetError(txtHistory, null);
         else
            error.SetError(txtHistory, result.Text);
      }

      private void ValidateContactName(object sender, CancelEventArgs e)
      {
         ValidationResult result = validator.CheckContactNameInput(txtContactName.Text);
         if (result.IsValid)
            error.SetError(txtContactName, null);
         else
            error.SetError(txtContactName, result.Text);
      }

      private void ValidateContactEmail(object sender, CancelEventArgs e)
      {
         ValidationResult result = validator.CheckContactEmailInput(txtContactEmail.Text);
         if (result.IsValid)
            error.SetError(txtContactEmail, null);
         else
            error.SetError(txtContactEmail, result.Text);
      }

      private void ValidateContactVoice(object sender, CancelEventArgs e)
      {
         ValidationResult result = validator.CheckContactVoiceInput(txtContactVoice.Text);
         if (result.IsValid)
            error.SetError(txtContactVoice, null);
         else
            error.SetError(txtContactVoice, result.Text);
      }

      private void ValidateContactFax(object sender, CancelEventArgs e)
      {
         ValidationResult result = validator.CheckContactFaxInput(txtContactFax.Text);
         if (result.IsValid)
            error.SetError(txtContactFax, null);
         else
            error.SetError(txtContactFax, result.Text);
      }

      /// <summary>
      /// Walks the control tree depth first; an error on any nested control, even on a hidden tab
      /// page, counts.
      /// </summary>
      private bool HasErrors(Control ctl)
      {
         // Children are checked before the control itself, and the walk stops at the first error
         // found.
         foreach (Control child in ctl.Controls)
         {
            if (HasErrors(child))
               return true;
         }
         // Errors are set on edit boxes only; under Mono asking about any other control adds an
         // icon window to its parent, so the walk would never end.
         if (ctl is EditBox && !string.IsNullOrEmpty(error.GetError(ctl)))
            return true;
         return false;
      }

      /// <summary>
      /// Keeps exactly one trailing "*" in the title while there are unsaved changes.
      /// </summary>
      public bool HasChanges
      {
         get { return hasChanges; }
         set
         {
            hasChanges = value;
            // For example, "Edit Plant Configuration" becomes "Edit Plant Configuration*" when set
            // true, and the single "*" is removed when set false.
            if (hasChanges && !Text.EndsWith("*"))
               Text = Text + "*";
            else if (!hasChanges && Text.EndsWith("*"))
               Text = Text.Remove(Text.Length - 1, 1);
         }
      }

      /// <summary>
      /// The form closes with OK only when Apply succeeds. Otherwise it stays open on the tab with
      /// the first error.
      /// </summary>
      private void btnOK_Click(object sender, EventArgs e)
      {
         if (Apply())
         {
            DialogResult = DialogResult.OK;
            this.Close();
         }
      }

      /// <summary>
      /// Wired to TextChanged of the seven bound boxes only.
      /// </summary>
      private void TextBoxChanged(object sender, EventArgs e)
      {
         HasChanges = true;
      }

      /// <summary>
      /// Runs on every close, including after a successful OK. Any document change not yet saved,
      /// oven-line edits included, is discarded here.
      /// </summary>
      private void EditPlantConfigForm_FormClosing(object sender, FormClosingEventArgs e)
      {
         try
         {
            // Reject any changes that were not saved
            if (doc.HasChanges())
               doc.RejectChanges();
         }
         catch(Exception ex)
         {
            WipClient.ShowException("Error closing the plant configuration form!", ex);
         }
      }

      /// <summary>
      /// Adds parameters from the template to the open document, with AddNewParams set.
      /// </summary>
      private void btnUpdateParams_Click(object sender, EventArgs e)
      {
         try
         {
            // Unlike saving, this call is not given the user's permissions; the button is enabled
            // only with EditPlantDocs.
            PlantDocumentSystem pds = new PlantDocumentSystem();
            ParamUpdateOptions paramOpt = new ParamUpdateOptions();
            paramOpt.AddNewParams = true;
            pds.UpdateParameters(doc, paramOpt);
         }
         catch (Exception ex)
         {
            WipClient.ShowException("Error updating plant parameters!", ex);
         }
      }

      /// <summary>
      /// Returns null for group, new-record and other non-data rows.
      /// </summary>
      private OvenLine GetSelectedLine(GridEXRow row)
      {
         // The row's DataRow must be an OvenLine for the line to be returned.
         if (row != null && row.RowType == RowType.Record && row.DataRow is OvenLine)
            return (OvenLine) row.DataRow;
         return null;
      }

      private OvenLine GetSelectedLine()
      {
         // Uses the grid's current row.
         return GetSelectedLine(gridLines.GetRow());
      }

      /// <summary>
      /// Fills a 16x16 bitmap with the colour and outlines it in black; the 15x15 rectangle keeps
      /// the border within the last pixel.
      /// </summary>
      private Bitmap RenderColorImage(Color color)
      {
         // Builds the swatch bitmap used by the grid's colour cells.
         Bitmap bmp = null;
         bmp = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
         using (Graphics g = Graphics.FromImage(bmp))
         {
            g.Clear(color);
            using (Pen pen = new Pen(Color.Black))
               g.DrawRectangle(pen, 0, 0, 15, 15);
         }
         return bmp;
      }

      /// <summary>
      /// The line is added through OvenLines, and Refetch makes the grid show it.
      /// </summary>
      private void btnAddLine_Click(object sender, EventArgs e)
      {
         ovenLines.AddNewLine();
         gridLines.Refetch();
      }

      /// <summary>
      /// Does nothing when no data row is current.
      /// </summary>
      private void btnDeleteLine_Click(object sender, EventArgs e)
      {
         OvenLine line = GetSelectedLine();
         if (line == null)
            return;

         // With one line left, DeleteLine is followed by rebinding to a fresh OvenLines instead of
         // Refetch, so the grid never sees an empty list it would fill with a new record.
         if (ovenLines.Count < 2)
         {
            // Deletion of single row force a new record to be created (bad UI!) by the ADO.NET client.
            ovenLines.DeleteLine(line);
            // The old list is dropped and rebuilt from the document so the binding reflects the
            // deletion.
            ovenLines = new OvenLines(doc);
            // The grid binds to the new list just as InitControls binds to the first one.
            gridLines.SetDataBinding(ovenLines, "");
         }
         else
         {
            // When the current row is the last one, the grid moves up first so it keeps a valid
            // row once the line is removed.
            if (gridLines.GetRow().RowIndex >= ovenLines.Count - 1)
               gridLines.MovePrevious();
            // Example: with 3 lines and row index 2 current, 2 >= 2, so the grid moves to index 1
            // before the line is deleted.
            ovenLines.DeleteLine(line);
            gridLines.Refetch();         
         }
      }

      /// <summary>
      /// Each row's colour cell shows a swatch plus the colour's name in place of the raw value.
      /// </summary>
      private void gridLines_FormattingRow(object sender, RowLoadEventArgs e)
      {
         // Runs for every row the grid formats; non-record rows are skipped by GetSelectedLine.
         OvenLine line = GetSelectedLine(e.Row);
         if (line != null)
         {
            Color color = line.ChartColor;
            e.Row.Cells["ChartColor"].Image = RenderColorImage(color);
            e.Row.Cells["ChartColor"].Text = Util.GetColorName(color);
         }
      }

      /// <summary>
      /// The hidden colour button is lent to the grid as the cell editor, preset to the line's
      /// current colour.
      /// </summary>
      private void gridLines_InitCustomEdit(object sender, InitCustomEditEventArgs e)
      {
         // Non-record rows get no custom editor.
         OvenLine line = GetSelectedLine(e.Row);
         if (line != null)
         {
            btnEditColor.SelectedColor = line.ChartColor;
            e.EditControl = btnEditColor;
         }
      }

      /// <summary>
      /// The row is taken from the grid's current row, not from the event, and the chosen colour
      /// goes back through e.Value before the line props are stored.
      /// </summary>
      private void gridLines_EndCustomEdit(object sender, EndCustomEditEventArgs e)
      {
         // UpdateLineProps then writes the line's properties back through OvenLines.
         OvenLine line = GetSelectedLine();
         if (line != null)
         {
            e.Value = btnEditColor.SelectedColor;
            e.DataChanged = true;
            ovenLines.UpdateLineProps(line);
         }
      }

      /// <summary>
      /// The standard colour dialog extends the picker. The chosen colour goes into btnEditColor,
      /// so EndCustomEdit picks it up.
      /// </summary>
      private void btnEditColor_ColorPicker_MoreColorsButtonClick(object sender, EventArgs e)
      {
         using (ColorDialog dlg = new ColorDialog())
         {
            if (dlg.ShowDialog(this) == DialogResult.OK)
               btnEditColor.SelectedColor = dlg.Color;
         }
      }

      private void gridLines_ColumnButtonClick(object sender, ColumnActionEventArgs e)
      {
         // Only the "Edit" column button is handled.
         if (e.Column.Key == "Edit")
         {
            // Pending cell edits are committed first so the property dialog works on current
            // values.
            gridLines.UpdateData();
            OvenLine line = GetSelectedLine();
            if (line == null)
               return;

            // The dialog edits the line object directly. On OK its properties are pushed through
            // OvenLines and the grid reloads.
            using (EditLinePropForm form = new EditLinePropForm(line))
            {
               if (form.ShowDialog(this) == DialogResult.OK)
               {
                  ovenLines.UpdateLineProps(line);
                  gridLines.Refetch();
               }
            }
         }
      }

      /// <summary>
      /// A row edit the grid has committed is passed on to OvenLines.
      /// </summary>
      private void gridLines_RecordUpdated(object sender, EventArgs e)
      {
         OvenLine line = GetSelectedLine();
         if (line == null)
            return;
         ovenLines.UpdateLineProps(line);
      }

      /// <summary>
      /// Disposes the designer components, including the ErrorProvider, before the base form.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
            components.Dispose();
         base.Dispose(disposing);
      }

      /// <summary>
      /// Designer layout. btnEditColor starts hidden and serves only as the grid's colour editor.
      /// Cancel returns DialogResult.Cancel through the form's CancelButton. The grid columns come
      /// from a layout string stored in the resources.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         Janus.Windows.GridEX.GridEXLayout gridLines_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPlantConfigForm));
         this.btnCancel = new Janus.Windows.EditControls.UIButton();
         this.btnOK = new Janus.Windows.EditControls.UIButton();
         this.lblName = new System.Windows.Forms.Label();
         this.txtName = new Janus.Windows.GridEX.EditControls.EditBox();
         this.tabStrip = new Janus.Windows.UI.Tab.UITab();
         this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
         this.cboMedium = new Janus.Windows.EditControls.UIComboBox();
         this.lblMedium = new System.Windows.Forms.Label();
         this.txtRemarks = new Janus.Windows.GridEX.EditControls.EditBox();
         this.label1 = new System.Windows.Forms.Label();
         this.txtAddress = new Janus.Windows.GridEX.EditControls.EditBox();
         this.lblAddress = new System.Windows.Forms.Label();
         this.uiTabPage2 = new Janus.Windows.UI.Tab.UITabPage();
         this.txtContactFax = new Janus.Windows.GridEX.EditControls.EditBox();
         this.lblContactFax = new System.Windows.Forms.Label();
         this.txtContactVoice = new Janus.Windows.GridEX.EditControls.EditBox();
         this.lblContactVoice = new System.Windows.Forms.Label();
         this.txtContactEmail = new Janus.Windows.GridEX.EditControls.EditBox();
         this.lblContactEmail = new System.Windows.Forms.Label();
         this.txtContactName = new Janus.Windows.GridEX.EditControls.EditBox();
         this.lblContactName = new System.Windows.Forms.Label();
         this.uiTabPage4 = new Janus.Windows.UI.Tab.UITabPage();
         this.paramGrid = new Jaldeto.WipClient.ParamGrid();
         this.uiTabPage3 = new Janus.Windows.UI.Tab.UITabPage();
         this.btnEditColor = new Janus.Windows.EditControls.UIColorButton();
         this.btnDeleteLine = new Janus.Windows.EditControls.UIButton();
         this.btnAddLine = new Janus.Windows.EditControls.UIButton();
         this.gridLines = new Janus.Windows.GridEX.GridEX();
         this.lblLineRemark = new System.Windows.Forms.Label();
         this.tabHistory = new Janus.Windows.UI.Tab.UITabPage();
         this.txtHistory = new Janus.Windows.GridEX.EditControls.EditBox();
         this.error = new System.Windows.Forms.ErrorProvider(this.components);
         this.btnUpdateParams = new Janus.Windows.EditControls.UIButton();
         ((System.ComponentModel.ISupportInitialize)(this.tabStrip)).BeginInit();
         this.tabStrip.SuspendLayout();
         this.uiTabPage1.SuspendLayout();
         this.uiTabPage2.SuspendLayout();
         this.uiTabPage4.SuspendLayout();
         this.uiTabPage3.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.gridLines)).BeginInit();
         this.tabHistory.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.error)).BeginInit();
         this.SuspendLayout();
         // 
         // btnCancel
         // 
         this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.btnCancel.Location = new System.Drawing.Point(456, 322);
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.Size = new System.Drawing.Size(75, 23);
         this.btnCancel.TabIndex = 3;
         this.btnCancel.Text = "&Cancel";
         // 
         // btnOK
         // 
         this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.btnOK.Location = new System.Drawing.Point(375, 322);
         this.btnOK.Name = "btnOK";
         this.btnOK.Size = new System.Drawing.Size(75, 23);
         this.btnOK.TabIndex = 2;
         this.btnOK.Text = "&OK";
         this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
         // 
         // lblName
         // 
         this.lblName.AutoSize = true;
         this.lblName.BackColor = System.Drawing.Color.Transparent;
         this.lblName.Location = new System.Drawing.Point(5, 23);
         this.lblName.Name = "lblName";
         this.lblName.Size = new System.Drawing.Size(63, 13);
         this.lblName.TabIndex = 0;
         this.lblName.Text = "Plant name:";
         // 
         // txtName
         // 
         this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.txtName.Location = new System.Drawing.Point(121, 20);
         this.txtName.Name = "txtName";
         this.txtName.Size = new System.Drawing.Size(412, 20);
         this.txtName.TabIndex = 1;
         this.txtName.TextChanged += new System.EventHandler(this.TextBoxChanged);
         this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatePlantName);
         // 
         // tabStrip
         // 
         this.tabStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.tabStrip.Location = new System.Drawing.Point(0, 0);
         this.tabStrip.Name = "tabStrip";
         this.tabStrip.Size = new System.Drawing.Size(540, 316);
         this.tabStrip.TabIndex = 0;
         this.tabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPage1,
            this.uiTabPage2,
            this.uiTabPage4,
            this.uiTabPage3,
            this.tabHistory});
         // 
         // uiTabPage1
         // 
         this.uiTabPage1.Controls.Add(this.cboMedium);
         this.uiTabPage1.Controls.Add(this.lblMedium);
         this.uiTabPage1.Controls.Add(this.txtRemarks);
         this.uiTabPage1.Controls.Add(this.label1);
         this.uiTabPage1.Controls.Add(this.txtAddress);
         this.uiTabPage1.Controls.Add(this.lblAddress);
         this.uiTabPage1.Controls.Add(this.txtName);
         this.uiTabPage1.Controls.Add(this.lblName);
         this.uiTabPage1.Location = new System.Drawing.Point(1, 21);
         this.uiTabPage1.Name = "uiTabPage1";
         this.uiTabPage1.Size = new System.Drawing.Size(536, 292);
         this.uiTabPage1.TabStop = true;
         this.uiTabPage1.Text = "Plant";
         // 
         // cboMedium
         // 
         this.cboMedium.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.cboMedium.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
         this.cboMedium.Location = new System.Drawing.Point(121, 47);
         this.cboMedium.Name = "cboMedium";
         this.cboMedium.Size = new System.Drawing.Size(412, 20);
         this.cboMedium.TabIndex = 3;
         // 
         // lblMedium
         // 
         this.lblMedium.AutoSize = true;
         this.lblMedium.BackColor = System.Drawing.Color.Transparent;
         this.lblMedium.Location = new System.Drawing.Point(5, 51);
         this.lblMedium.Name = "lblMedium";
         this.lblMedium.Size = new System.Drawing.Size(96, 13);
         this.lblMedium.TabIndex = 2;
         this.lblMedium.Text = "Energy production:";
         // 
         // txtRemarks
         // 
         this.txtRemarks.AcceptsReturn = true;
         this.txtRemarks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.txtRemarks.Location = new System.Drawing.Point(121, 146);
         this.txtRemarks.Multiline = true;
         this.txtRemarks.Name = "txtRemarks";
         this.txtRemarks.ScrollBars = System.Windows.Forms.ScrollBars.Both;
         this.txtRemarks.Size = new System.Drawing.Size(412, 140);
         this.txtRemarks.TabIndex = 7;
         this.txtRemarks.TextChanged += new System.EventHandler(this.TextBoxChanged);
         this.txtRemarks.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateRemarks);
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.BackColor = System.Drawing.Color.Transparent;
         this.label1.Location = new System.Drawing.Point(5, 146);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(52, 13);
         this.label1.TabIndex = 6;
         this.label1.Text = "Remarks:";
         // 
         // txtAddress
         // 
         this.txtAddress.AcceptsReturn = true;
         this.txtAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.txtAddress.Location = new System.Drawing.Point(121, 73);
         this.txtAddress.Multiline = true;
         this.txtAddress.Name = "txtAddress";
         this.txtAddress.Size = new System.Drawing.Size(412, 67);
         this.txtAddress.TabIndex = 5;
         this.txtAddress.TextChanged += new System.EventHandler(this.TextBoxChanged);
         this.txtAddress.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateAddress);
         // 
         // lblAddress
         // 
         this.lblAddress.AutoSize = true;
         this.lblAddress.BackColor = System.Drawing.Color.Transparent;
         this.lblAddress.Location = new System.Drawing.Point(5, 73);
         this.lblAddress.Name = "lblAddress";
         this.lblAddress.Size = new System.Drawing.Size(48, 13);
         this.lblAddress.TabIndex = 4;
         this.lblAddress.Text = "Address:";
         // 
         // uiTabPage2
         // 
         this.uiTabPage2.Controls.Add(this.txtContactFax);
         this.uiTabPage2.Controls.Add(this.lblContactFax);
         this.uiTabPage2.Controls.Add(this.txtContactVoice);
         this.uiTabPage2.Controls.Add(this.lblContactVoice);
         this.uiTabPage2.Controls.Add(this.txtContactEmail);
         this.uiTabPage2.Controls.Add(this.lblContactEmail);
         this.uiTabPage2.Controls.Add(this.txtContactName);
         this.uiTabPage2.Controls.Add(this.lblContactName);
         this.uiTabPage2.Location = new System.Drawing.Point(1, 21);
         this.uiTabPage2.Name = "uiTabPage2";
         this.uiTabPage2.Size = new System.Drawing.Size(536, 292);
         this.uiTabPage2.TabStop = true;
         this.uiTabPage2.Text = "Contact person";
         // 
         // txtContactFax
         // 
         this.txtContactFax.AcceptsReturn = true;
         this.txtContactFax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.txtContactFax.Location = new System.Drawing.Point(68, 88);
         this.txtContactFax.Name = "txtContactFax";
         this.txtContactFax.Size = new System.Drawing.Size(464, 20);
         this.txtContactFax.TabIndex = 7;
         this.txtContactFax.TextChanged += new System.EventHandler(this.TextBoxChanged);
         this.txtContactFax.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateContactFax);
         // 
         // lblContactFax
         // 
         this.lblContactFax.AutoSize = true;
         this.lblContactFax.BackColor = System.Drawing.Color.Transparent;
         this.lblContactFax.Location = new System.Drawing.Point(4, 91);
         this.lblContactFax.Name = "lblContactFax";
         this.lblContactFax.Size = new System.Drawing.Size(27, 13);
         this.lblContactFax.TabIndex = 6;
         this.lblContactFax.Text = "Fax:";
         // 
         // txtContactVoice
         // 
         this.txtContactVoice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.txtContactVoice.Location = new System.Drawing.Point(68, 62);
         this.txtContactVoice.Name = "txtContactVoice";
         this.txtContactVoice.Size = new System.Drawing.Size(464, 20);
         this.txtContactVoice.TabIndex = 5;
         this.txtContactVoice.TextChanged += new System.EventHandler(this.TextBoxChanged);
         this.txtContactVoice.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateContactVoice);
         // 
         // lblContactVoice
         // 
         this.lblContactVoice.AutoSize = true;
         this.lblContactVoice.BackColor = System.Drawing.Color.Transparent;
         this.lblContactVoice.Location = new System.Drawing.Point(4, 65);
         this.lblContactVoice.Name = "lblContactVoice";
         this.lblContactVoice.Size = new System.Drawing.Size(61, 13);
         this.lblContactVoice.TabIndex = 4;
         this.lblContactVoice.Text = "Telephone:";
         // 
         // txtContactEmail
         // 
         this.txtContactEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.txtContactEmail.Location = new System.Drawing.Point(68, 36);
         this.txtContactEmail.Name = "txtContactEmail";
         this.txtContactEmail.Size = new System.Drawing.Size(464, 20);
         this.txtContactEmail.TabIndex = 3;
         this.txtContactEmail.TextChanged += new System.EventHandler(this.TextBoxChanged);
         this.txtContactEmail.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateContactEmail);
         // 
         // lblContactEmail
         // 
         this.lblContactEmail.AutoSize = true;
         this.lblContactEmail.BackColor = System.Drawing.Color.Transparent;
         this.lblContactEmail.Location = new System.Drawing.Point(4, 39);
         this.lblContactEmail.Name = "lblContactEmail";
         this.lblContactEmail.Size = new System.Drawing.Size(39, 13);
         this.lblContactEmail.TabIndex = 2;
         this.lblContactEmail.Text = "E-Mail:";
         // 
         // txtContactName
         // 
         this.txtContactName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.txtContactName.Location = new System.Drawing.Point(68, 10);
         this.txtContactName.Name = "txtContactName";
         this.txtContactName.Size = new System.Drawing.Size(464, 20);
         this.txtContactName.TabIndex = 1;
         this.txtContactName.TextChanged += new System.EventHandler(this.TextBoxChanged);
         this.txtContactName.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateContactName);
         // 
         // lblContactName
         // 
         this.lblContactName.AutoSize = true;
         this.lblContactName.BackColor = System.Drawing.Color.Transparent;
         this.lblContactName.Location = new System.Drawing.Point(4, 13);
         this.lblContactName.Name = "lblContactName";
         this.lblContactName.Size = new System.Drawing.Size(38, 13);
         this.lblContactName.TabIndex = 0;
         this.lblContactName.Text = "Name:";
         // 
         // uiTabPage4
         // 
         this.uiTabPage4.Controls.Add(this.paramGrid);
         this.uiTabPage4.Location = new System.Drawing.Point(1, 21);
         this.uiTabPage4.Name = "uiTabPage4";
         this.uiTabPage4.Size = new System.Drawing.Size(536, 298);
         this.uiTabPage4.TabStop = true;
         this.uiTabPage4.Text = "Parameters";
         // 
         // paramGrid
         // 
         this.paramGrid.Dock = System.Windows.Forms.DockStyle.Fill;
         this.paramGrid.Location = new System.Drawing.Point(0, 0);
         this.paramGrid.Name = "paramGrid";
         this.paramGrid.Size = new System.Drawing.Size(536, 298);
         this.paramGrid.TabIndex = 0;
         // 
         // uiTabPage3
         // 
         this.uiTabPage3.Controls.Add(this.btnEditColor);
         this.uiTabPage3.Controls.Add(this.btnDeleteLine);
         this.uiTabPage3.Controls.Add(this.btnAddLine);
         this.uiTabPage3.Controls.Add(this.gridLines);
         this.uiTabPage3.Controls.Add(this.lblLineRemark);
         this.uiTabPage3.Location = new System.Drawing.Point(1, 21);
         this.uiTabPage3.Name = "uiTabPage3";
         this.uiTabPage3.Size = new System.Drawing.Size(536, 292);
         this.uiTabPage3.TabStop = true;
         this.uiTabPage3.Text = "Oven lines";
         // 
         // btnEditColor
         // 
         this.btnEditColor.Appearance = Janus.Windows.UI.Appearance.FlatBorderless;
         // 
         // btnEditColor.ColorPicker
         // 
         this.btnEditColor.ColorPicker.BorderStyle = Janus.Windows.UI.BorderStyle.None;
         this.btnEditColor.ColorPicker.Location = new System.Drawing.Point(0, 0);
         this.btnEditColor.ColorPicker.Name = "";
         this.btnEditColor.ColorPicker.Size = new System.Drawing.Size(100, 100);
         this.btnEditColor.ColorPicker.TabIndex = 0;
         this.btnEditColor.ColorPicker.MoreColorsButtonClick += new System.EventHandler(this.btnEditColor_ColorPicker_MoreColorsButtonClick);
         this.btnEditColor.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
         this.btnEditColor.Location = new System.Drawing.Point(288, 53);
         this.btnEditColor.Name = "btnEditColor";
         this.btnEditColor.Size = new System.Drawing.Size(43, 19);
         this.btnEditColor.TabIndex = 4;
         this.btnEditColor.UseColorName = false;
         this.btnEditColor.Visible = false;
         // 
         // btnDeleteLine
         // 
         this.btnDeleteLine.Image = global::Jaldeto.WipClient.Properties.Resources.ImgDelete;
         this.btnDeleteLine.Location = new System.Drawing.Point(37, 4);
         this.btnDeleteLine.Name = "btnDeleteLine";
         this.btnDeleteLine.Size = new System.Drawing.Size(25, 23);
         this.btnDeleteLine.TabIndex = 1;
         this.btnDeleteLine.ToolTipText = "Press this button remove the selected oven line.";
         this.btnDeleteLine.Click += new System.EventHandler(this.btnDeleteLine_Click);
         // 
         // btnAddLine
         // 
         this.btnAddLine.Image = global::Jaldeto.WipClient.Properties.Resources.ImgAdd;
         this.btnAddLine.Location = new System.Drawing.Point(6, 4);
         this.btnAddLine.Name = "btnAddLine";
         this.btnAddLine.Size = new System.Drawing.Size(25, 23);
         this.btnAddLine.TabIndex = 0;
         this.btnAddLine.ToolTipText = "Press this button to add a new oven line.";
         this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
         // 
         // gridLines
         // 
         this.gridLines.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.gridLines.AutoEdit = true;
         this.gridLines.ColumnAutoResize = true;
         gridLines_DesignTimeLayout.LayoutString = resources.GetString("gridLines_DesignTimeLayout.LayoutString");
         this.gridLines.DesignTimeLayout = gridLines_DesignTimeLayout;
         this.gridLines.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.gridLines.GroupByBoxVisible = false;
         this.gridLines.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
         this.gridLines.Location = new System.Drawing.Point(6, 33);
         this.gridLines.Name = "gridLines";
         this.gridLines.Size = new System.Drawing.Size(524, 209);
         this.gridLines.TabIndex = 2;
         this.gridLines.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.gridLines_FormattingRow);
         this.gridLines.RecordUpdated += new System.EventHandler(this.gridLines_RecordUpdated);
         this.gridLines.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridLines_ColumnButtonClick);
         this.gridLines.InitCustomEdit += new Janus.Windows.GridEX.InitCustomEditEventHandler(this.gridLines_InitCustomEdit);
         this.gridLines.EndCustomEdit += new Janus.Windows.GridEX.EndCustomEditEventHandler(this.gridLines_EndCustomEdit);
         // 
         // lblLineRemark
         // 
         this.lblLineRemark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
         this.lblLineRemark.BackColor = System.Drawing.Color.Transparent;
         this.lblLineRemark.Location = new System.Drawing.Point(3, 251);
         this.lblLineRemark.Name = "lblLineRemark";
         this.lblLineRemark.Size = new System.Drawing.Size(530, 41);
         this.lblLineRemark.TabIndex = 3;
         this.lblLineRemark.Text = "Each oven line that should be calculated separately must be added to the list. Ove" +
             "n line sharing the same chimney must be considered as one line. ";
         // 
         // tabHistory
         // 
         this.tabHistory.Controls.Add(this.txtHistory);
         this.tabHistory.Location = new System.Drawing.Point(1, 21);
         this.tabHistory.Name = "tabHistory";
         this.tabHistory.Size = new System.Drawing.Size(536, 292);
         this.tabHistory.TabStop = true;
         this.tabHistory.Text = "History";
         // 
         // txtHistory
         // 
         this.txtHistory.AcceptsReturn = true;
         this.txtHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.txtHistory.BackColor = System.Drawing.SystemColors.Info;
         this.txtHistory.Location = new System.Drawing.Point(3, 3);
         this.txtHistory.Multiline = true;
         this.txtHistory.Name = "txtHistory";
         this.txtHistory.ScrollBars = System.Windows.Forms.ScrollBars.Both;
         this.txtHistory.Size = new System.Drawing.Size(530, 286);
         this.txtHistory.TabIndex = 0;
         // 
         // error
         // 
         this.error.ContainerControl = this;
         // 
         // btnUpdateParams
         // 
         this.btnUpdateParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.btnUpdateParams.Location = new System.Drawing.Point(9, 322);
         this.btnUpdateParams.Name = "btnUpdateParams";
         this.btnUpdateParams.Size = new System.Drawing.Size(116, 23);
         this.btnUpdateParams.TabIndex = 1;
         this.btnUpdateParams.Text = "&Add new parameters";
         this.btnUpdateParams.ToolTipText = "Add new  parameters from parameter template (Parameter.xls) ";
         this.btnUpdateParams.Click += new System.EventHandler(this.btnUpdateParams_Click);
         // 
         // EditPlantConfigForm
         // 
         this.AcceptButton = this.btnOK;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.btnCancel;
         this.ClientSize = new System.Drawing.Size(540, 353);
         this.Controls.Add(this.btnUpdateParams);
         this.Controls.Add(this.tabStrip);
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.btnCancel);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.MinimumSize = new System.Drawing.Size(294, 215);
         this.Name = "EditPlantConfigForm";
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Edit Plant Configuration";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditPlantConfigForm_FormClosing);
         ((System.ComponentModel.ISupportInitialize)(this.tabStrip)).EndInit();
         this.tabStrip.ResumeLayout(false);
         this.uiTabPage1.ResumeLayout(false);
         this.uiTabPage1.PerformLayout();
         this.uiTabPage2.ResumeLayout(false);
         this.uiTabPage2.PerformLayout();
         this.uiTabPage4.ResumeLayout(false);
         this.uiTabPage3.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.gridLines)).EndInit();
         this.tabHistory.ResumeLayout(false);
         this.tabHistory.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.error)).EndInit();
         this.ResumeLayout(false);

      }

      /// <summary>
      /// Ties a text box to its plant property key, its document row, which may be null, and its
      /// validator.
      /// </summary>
      private class TextBinding
      {
         /// <summary>
         /// Property key, also the dictionary key in textBindings.
         /// </summary>
         public string key;
         public EditBox box;
         /// <summary>
         /// Null when the plant has no such property; the load and apply loops then skip the box.
         /// </summary>
         public B.PropertyRow propRow;
         /// <summary>
         /// Called from ValidateTextBindings with the box as sender.
         /// </summary>
         public CancelEventHandler validator;

         public TextBinding(string key, EditBox box, B.PropertyRow propRow, CancelEventHandler validator)
         {
            this.key = key;
            this.box = box;
            this.propRow = propRow;
            this.validator = validator;
         }
      }
   }
}
