/*
 * Edits a chart template, which is the chart control's serialized state together with binding XML
 * typed into the Bindings text box. Setting TemplateFile loads both from the file. Editing the
 * binding text, or a confirmed chart-editor session, marks unsaved changes. Save writes both back
 * to the same path. Toolbar commands go through cmdManager_CommandClick, which dispatches on the
 * command key and then calls UpdateUiControls to refresh enabled states and the title. Before the
 * chart editor opens, two HKLM registry keys are opened or created, and the built-in Users group
 * is granted read/write on them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using Jaldeto.Common.Data;
using Nevron.Standard;
using Nevron.NChart;
using Jaldeto.Facade;

namespace Jaldeto.Reports.Chart
{
	public partial class ChartTemplateEditor : Form
	{
        /// <summary>
        /// Set by binding edits and a confirmed chart-editor session. Cleared by a load or a
        /// successful save. Read by the Save command state, the title asterisk, and the prompts
        /// shown on open and on close.
        /// </summary>
        private bool m_HasChanges = false;
        private string m_TemplateDir = string.Empty;
        /// <summary>
        /// An empty path means no template is loaded. A failed load also resets it to empty, which
        /// disables Save, Refresh and the chart editor.
        /// </summary>
        private string m_TemplateFile = string.Empty;
        private ReportData m_RepordData = null;
        private PlantDocument m_PlantDoc;

		public ChartTemplateEditor( PlantDocument doc )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            m_PlantDoc = doc;
            // Going through the property runs UpdateUiControls, so the toolbar starts with Save,
            // Refresh and the chart editor disabled until a template is loaded.
            ReportData = null;
        }
        #region Public API
        /// <summary>
        /// Gets or sets the report data instance used to populate the bound data view
        /// </summary>
        public ReportData ReportData
        {
            get { return m_RepordData; }
            set
            {
                m_RepordData = value;
                UpdateUiControls();
            }
        }
        /// <summary>
        /// Gets or sets the file name of the active chart template
        /// </summary>
        public string TemplateFile
        {
            get { return m_TemplateFile; }
            set
            {
                // LoadTemplate fills the binding text box, which fires txtBinding_TextChanged and
                // sets the flag. The reset on the next line must come after the load, or a freshly
                // opened template would show as modified. On failure the path becomes empty, so
                // the title shows no file name.
                m_TemplateFile = LoadTemplate(value) ? value : string.Empty;
                m_HasChanges = false;
                UpdateUiControls();
            }
        }
        /// <summary>
        /// Gets or sets the name of the directory where the chart templates are located
        /// </summary>
        public string TemplateDir
        {
            get { return m_TemplateDir; }
            set { m_TemplateDir = value; UpdateUiControls(); }
        }
        /// <summary>
        /// Gets or sets a value indicating if there are unsaved changes
        /// </summary>
        bool HasChanges
        {
            get { return m_HasChanges; }
            set { m_HasChanges = value; UpdateUiControls(); }
        }
        #endregion

        #region Private methods
        private void UpdateUiControls()
        {
            // Every command state depends only on this path being non-empty, not on the file still
            // existing on disk.
            bool hasTemplate = !string.IsNullOrEmpty(m_TemplateFile);

            CmdSave.Enabled = ToIhBool(hasTemplate && HasChanges);
            CmdRefreshChart.Enabled = ToIhBool(m_RepordData != null && hasTemplate);
            CmdSave.Enabled = ToIhBool(HasChanges && hasTemplate);
            CmdChartEditor.Enabled = ToIhBool(hasTemplate);

            // Update form title
            this.Text = "Chart Template Editor";

            // Example: with path "a.chart" and unsaved edits, the title reads "Chart Template
            // Editor | a.chart*".
            if(hasTemplate)
            {
                this.Text += " | " + TemplateFile;
                if( HasChanges ){ this.Text += "*"; }
            }
        }
        private void RefreshChartData()
        {
            // Does nothing if there is no report data or no valid active chart.
            if(m_RepordData == null){ return; }
            NChart chart = ActiveCahrt();
            if(chart == null){ return; }

            // Bindings are parsed from the current, possibly unsaved text. Any exception from
            // parsing or binding propagates to the catch in cmdManager_CommandClick.
            ChartBindingData bindings = ChartBindingData.Create(txtBinding.Text);
            ChartBinderBase binder = ChartBinderBase.Create(chart, bindings, "OL1");
            binder.RefreshChartData(m_PlantDoc, m_RepordData);

            chartControl.Refresh();
        }
        /// <summary>
        /// Returns the active chart or null if there are no charts
        /// </summary>
        /// <returns></returns>
        private NChart ActiveCahrt()
        {
            // ActiveChart is an index. Any value outside 0..Count-1, such as -1 with an empty
            // collection, yields null.
            int idx = chartControl.Charts.ActiveChart;
            if(idx >= 0 && idx < chartControl.Charts.Count)
            {
                return chartControl.Charts[idx];
            }

            return null;
        }
        /// <summary>
        /// Saves the active chart to a byte array
        /// </summary>
        /// <returns></returns>
        private byte[] ChartStateAsBytes()
        {
            // Serializes chartControl.State, the same object LoadTemplate restores, so saved bytes
            // can be loaded back by LoadTemplate.
            using(MemoryStream ms = new MemoryStream())
            {
                chartControl.State.SaveToStream(ms);
                return ms.ToArray();
            }
        }
        private bool LoadTemplate(string templateFile)
        {
            try
            {
                ChartTemplate template = ChartTemplate.CreateFromFile(templateFile);
                txtBinding.Text = template.Bindings.AsXmlString();
                using(MemoryStream ms = new MemoryStream(template.ChartState))
                {
                    chartControl.State.LoadFromStream(ms);
                }

                return true;
            }
            catch(Exception ex)
            {
                // On any failure the bindings reset to the XML of an empty ChartBindingData. The
                // chart control's state is not reset here.
                txtBinding.Text = new ChartBindingData().AsXmlString();
                ShowError("Error loading chart template!", ex.Message);
            }
            return false;
        }
        private Janus.Windows.UI.InheritableBoolean ToIhBool(bool b)
        {
            // Janus command properties take an InheritableBoolean; only True and False are
            // produced here.
            return b == false ? Janus.Windows.UI.InheritableBoolean.False : Janus.Windows.UI.InheritableBoolean.True;
        }
        private void ShowError(string title, string msg)
        {
            MessageBox.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        private void ShowChartError()
        {
            try
            {
                // The editor opens only if the registry check passes. HasChanges is set only when
                // ShowEditor returns true; otherwise the modified flag stays as it was.
                if(CheckRegistryKeys() && chartControl.ShowEditor())
                {
                    this.HasChanges = true;
                }
            }
            catch(Exception ex)
            {
                ShowError("Error showing chart editor!", ex.Message);
            }            
        }
        private bool CheckRegistryKeys()
        {
            // make sure the registry entries needed by the chart control exist
            string advGradPath = @"SOFTWARE\Nevron\ChartNet\AdvancedGradientGallery";
            string imgGalPath = @"SOFTWARE\Nevron\ChartNet\ImageGallery";

            bool ok;
            try
            {
                // The && short-circuits, so the second key is not touched if the first fails.
                // Access-denied and security exceptions become false; other exceptions reach the
                // catch in ShowChartError.
                ok = EnsureRegistryAccess(advGradPath)
                                && EnsureRegistryAccess(imgGalPath);
            }
            catch(UnauthorizedAccessException)
            {
                ok = false;
            }
            catch(System.Security.SecurityException)
            {
                ok = false;
            }

            if(!ok)
            {
                // The {0} and {1} placeholders receive the two key paths on the next line.
                string msg = "Can’t access chart registry keys:\r\n\r\n" + "HKLM\\{0}\r\n" + "HKLM\\{1}" + 
                                "\r\n\r\n" + "You need to restart the application with " + "administrator privileges to create the keys " +
                                "with the according permissions.";

                msg = string.Format(msg, advGradPath, imgGalPath);
                MessageBox.Show(this, msg, "No access to registry keys", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return ok;
        }
        private bool EnsureRegistryAccess(string key)
        {
            // If the key already opens for writing, nothing needs changing.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key, true);
            if(regKey != null)
            {
                regKey.Close();
                return true;
            }

            // Falls back to a read-only open, and creates the key if it is missing. CreateSubKey
            // can throw without sufficient rights; CheckRegistryKeys catches the access
            // exceptions.
            regKey = Registry.LocalMachine.OpenSubKey(key, false);
            if(regKey == null)
            {
                regKey = Registry.LocalMachine.CreateSubKey(key);
            }

            if(regKey == null){ return false; }
            // The key is closed whatever the grant result, and that result decides the check.
            bool granted = GrantFullAccess(regKey);
            regKey.Close();
            return granted;
        }
        private bool GrantFullAccess(RegistryKey key)
        {
            try
            {
                RegistrySecurity sec = key.GetAccessControl();
                // The rule allows ReadKey and WriteKey for the built-in Users group, translated
                // from its well-known SID to an account name.
                RegistryAccessRule rule = new RegistryAccessRule(
                    new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).
                        Translate(typeof(NTAccount)), RegistryRights.ReadKey | RegistryRights.WriteKey,
                    AccessControlType.Allow);
                bool ok;
                // Set replaces existing Allow rules for that account with this rule. Any exception
                // here or in SetAccessControl makes the method return false.
                sec.ModifyAccessRule(AccessControlModification.Set, rule, out ok);
                key.SetAccessControl(sec);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Event handlers
        private void cmdManager_CommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            try
            {
                // Dispatches on the command keys set in the designer. Other keys, such as the
                // separator, reach only the UI update.
                if(e.Command.Key == "Open"){ OpenChartTemplate(); }
                else if(e.Command.Key == "Save"){ SaveChartTemplate(); }
                else if(e.Command.Key == "RefreshChart"){ RefreshChartData(); }
                else if(e.Command.Key == "ChartEditor"){ ShowChartError(); }

                // Runs after every handled command so enabled states and the title reflect any
                // load or save.
                UpdateUiControls();
            }
            catch(Exception ex)
            {
                ShowError("Error executing command!", ex.Message);
            }
        }
        private void OpenChartTemplate()
        {
            // Check for eunsaved changes
            if(HasChanges)
            {
                // Yes saves first and aborts the open if the save fails. Cancel aborts. No
                // discards the edits and continues.
                DialogResult dr = PromtSaveChanges();
                if(dr == DialogResult.Yes)
                {
                    if(!SaveChartTemplate()){ return; }
                }
                else if(dr == DialogResult.Cancel)
                {
                    return;
                }
            }

            // The initial folder comes from the current file if it exists, else from TemplateDir
            // if that exists, else the dialog keeps its own default.
            if(File.Exists(TemplateFile))
            {
                ofDialog.InitialDirectory = Path.GetDirectoryName(TemplateFile);
                ofDialog.FileName = Path.GetFileName(TemplateFile);
            }
            else if(Directory.Exists(this.TemplateDir))
            {
                ofDialog.InitialDirectory = TemplateDir;
            }

            if(ofDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Assigning the property loads the file and clears the modified flag. A failed
                // load leaves no template.
                this.TemplateFile = ofDialog.FileName;
            }
        }
        /// <summary>
        /// Shows the Save Changes prompt
        /// </summary>
        /// <returns></returns>
        private DialogResult PromtSaveChanges()
        {
            string msg = "Save changes?\r\nThere are unsaved changes would you like to save the changes now?";
            return MessageBox.Show(this, msg, "Question", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }
        private bool SaveChartTemplate()
        {
            try
            {
                ChartTemplate template = new ChartTemplate();
                template.Bindings = ChartBindingData.Create(txtBinding.Text);
                template.ChartState = ChartStateAsBytes();
                // Writes to the current path, which is non-empty whenever the Save command is
                // enabled.
                template.Save(m_TemplateFile);

                // Cleared only after a successful write, so a failed save keeps the asterisk and
                // stops the open or close that asked for it.
                this.HasChanges = false;
                return true;
            }
            catch(Exception ex)
            {
                ShowError("Error saving chart template!", ex.Message);
            }

            return false;
        }

        private void txtBinding_TextChanged(object sender, EventArgs e)
        {
            // Any text change marks the template modified, including one made by LoadTemplate.
            this.HasChanges = true;
        }
        #endregion

        private void ChartTemplateEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Check for eunsaved changes
            if(e.CloseReason == CloseReason.UserClosing && HasChanges)
            {
                DialogResult dr = PromtSaveChanges();
                if(dr == DialogResult.Yes)
                {
                    if(!SaveChartTemplate())
                    {
                        // A failed save cancels the close so the edits stay. Choosing No closes
                        // without saving.
                        e.Cancel = true;
                        return; 
                    }
                }
                else if(dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }

        }
	}
}
