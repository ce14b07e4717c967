/*
 * Runs a dialog that either imports recorded values into the plant database or exports calculation
 * results to a file, and also lists the stored import and export protocol records in a grid.
 * Pressing the start button calls ApplyChanges, which runs DoImport or DoCalcExport depending on
 * the selected tab. Each path creates a processor from the chosen definition row through
 * ModuleManager, checks its file source or destination, runs it and shows a result summary. An
 * import is first queried into a RecValueDataTable and is written through the shared
 * PlantDocumentSystem only after the user confirms, while an export runs in one step. StartTask
 * and StopTask bracket every run, and OnCancel sets a flag that the progress handlers turn into a
 * cancel request at the next progress event.
 */
using System;
using System.IO;
using System.Text;
using System.Data;

using Obrotro.Framework;

using Janus.Windows.GridEX;

using Jaldeto.Common;
using Jaldeto.Common.Data;
using Jaldeto.Facade;
using Jaldeto.Facade.ImportExport;
using Jaldeto.Facade.Module;
using System.Windows.Forms;
using Jaldeto.WipClient.Properties; 

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Dialog for import and export of parameter values
	/// </summary>
	internal class ImportExportRecValuesForm : Jaldeto.WipClient.PlantDocumentFormBase
	{
		#region fields
        /// <summary>
        /// Created once in the constructor with the current permissions. It loads and saves the
        /// Protocol table and writes imported values, and it is shared by the import path, both
        /// protocol writers and the grid delete handler.
        /// </summary>
        private Jaldeto.Facade.PlantDocumentSystem ps;
		/// <summary>
		/// Fixed at construction and read by InitControls to decide which tab to hide.
		/// </summary>
		private DataExchangeFormMode formMode;
        /// <summary>
        /// Set by OnCancel while a task runs and cleared again by StartTask. The three progress
        /// handlers check it and answer with args.Cancel = true instead of updating the status.
        /// </summary>
        private bool cancelIsPending;
        /// <summary>
        /// True between StartTask and StopTask. OnCancel uses it to choose between requesting a
        /// cancel and the base cancel handling.
        /// </summary>
        private bool taskIsRunning;
		#endregion
		
		#region constructors
	    
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public ImportExportRecValuesForm(DataExchangeFormMode formMode)
		{
			// Must be stored before InitControls runs, because InitControls reads it to hide a
			// tab.
			this.formMode = formMode;
            InitializeComponent();
            // Runs after InitializeComponent because the grid only exists once the designer code
            // has created it.
            Util.LocalizeGrid(m_ProtocolGrid);
			FormUtil.SetVisualStyles(this);
			InitControls();
			Document = WipClient.Current.Document;
            ps = new PlantDocumentSystem(WipClient.Current.Perms);
            // The protocol records are loaded into the document here, so the grid that AddBindings
            // binds to the Protocol table has rows to show.
            ps.LoadProtocols(Document);
		}
		#endregion

		#region methods

    	private void InitControls()
		{
			// The two settings buttons follow separate import and export edit permissions.
			m_btnConfig.Enabled = WipClient.Current.Perms.ImportEditConfig;
			m_btnExportConfig.Enabled = WipClient.Current.Perms.ExportEditConfig;
			
			// OK starts the run and Cancel closes the dialog. StartTask and StopTask swap the
			// cancel caption while a run is active.
			this.CancelButtonText = StringResources.CloseButtonText;
			this.OKButtonText = StringResources.StartButtonText;
			// InitializeComponent sets this to true, but this line runs later, so the apply button
			// ends up hidden.
			this.ApplyButtonVisible = false;

			// ImportRecValues hides the export tab and ExportCalcResults hides the import tab. Any
			// other mode leaves both visible, and the protocol tab is never hidden.
			if (formMode == DataExchangeFormMode.ImportRecValues)
			{
				this.Text = "Operating Data Import";
				this.m_CalcExportTab.TabVisible = false;
			}
            else if (formMode == DataExchangeFormMode.ExportCalcResults)
            {
                this.Text = "Calculation Result Export";
                this.m_tabImport.TabVisible = false;
            }

            // Starts true and is cleared only for the length of a run by StartTask.
            HasChanges = true;
		}

		protected override void AddBindings(PlantDocument doc)
		{
			m_cboImportDef.DataMember = "ImportDefinition";
			m_cboImportDef.DisplayMember = "Name";
            m_cboImportDef.ValueMember = "ImportDefId";
 			m_cboImportDef.DataSource = doc;
            // The stored definition id, which DoImport writes on each run, is preselected together
            // with the last file source when that definition still exists in the document.
            // Otherwise the first entry is taken and the source is cleared. With no entries at
            // all, nothing is selected.
            if (doc.ImportDefinition.FindByImportDefId(Jaldeto.Common.JaldetoConfig.System.ImportDefId) != null)
            {
                m_cboImportDef.SelectedValue = Jaldeto.Common.JaldetoConfig.System.ImportDefId;
                m_txtImportSource.Text = Settings.Default.LastImportSource;
            }
            else if (m_cboImportDef.Items.Count > 0)
            {
                m_cboImportDef.SelectedIndex = 0;
                m_txtImportSource.Text = string.Empty;
            }
            


            m_cboExportDef.DataMember = "ExportDefinition";
            m_cboExportDef.DisplayMember = "Name";
            m_cboExportDef.ValueMember = "ExportDefId";
            m_cboExportDef.DataSource = doc;
			// Select with an empty filter returns every row sorted by Name, so rows[0] is the
			// alphabetically first definition and is preselected by its id.
			DataRow[] rows = doc.ExportDefinition.Select("", "Name");
			if (rows.Length > 0)
			{
            	// When this changes the selection, the SelectedValueChanged handler wired in
            	// InitializeComponent fills the destination box from the new processor.
            	m_cboExportDef.SelectedValue = ((Jaldeto.Common.PlantData.ExportDefinitionRow)rows[0]).ExportDefId;
			}

			// The default export period is a one-day window from yesterday 00:00 to today 00:00.
			m_dtpStartDate.Value = System.DateTime.Now.Date.AddDays(-1);
			m_mebStartTime.Text = "00:00";
			
			m_dtpLastDate.Value = System.DateTime.Now.Date;
			m_mebLastTime.Text = "00:00";

            // Binds to the Protocol table that the constructor filled through ps.LoadProtocols.
            m_ProtocolGrid.SetDataBinding(doc, "Protocol");

            base.AddBindings(doc);
		}

		protected override void RemoveBindings(PlantDocument doc)
		{
			// The combo binding properties are cleared and the grid is unbound before the base
			// class releases the document.
			m_cboImportDef.DataMember = null;
			m_cboImportDef.DisplayMember = null;
			m_cboImportDef.ValueMember = null;
			m_cboImportDef.DataSource = null;
			m_txtImportSource.Text = string.Empty;
			m_ProtocolGrid.SetDataBinding(null, null);

			base.RemoveBindings(doc);
		}

		public override bool ApplyChanges()
		{
            try
            {
                // Only the selected tab decides the action. With the protocol tab selected,
                // nothing runs.
                if (m_tabImport.Selected)
                {
                    DoImport();
                }
                else if (m_CalcExportTab.Selected)
                {
                    DoCalcExport();
                }
            }
            catch (Exception exc)
            {
                // Exceptions from either run are shown as an error message and not rethrown.
                WipClient.ShowError("An error occured!" + Environment.NewLine + exc.Message, HelpId.NoHelpAvailiable, this);
            }
			// Returns false whatever the import or export did.
			return false;
		}
		
		
		#region Import

		/// <summary>
		/// Starts the import
		/// </summary>
		/// <returns>True if the import has been finished successfully or finished with warinings. False if an error occured during the import.</returns>
		private bool DoImport()
		{
			
			// SelectedValue is not an int when nothing is selected, so this check also guards the
			// cast below.
			if (!(m_cboImportDef.SelectedValue is int))
			{
				WipClient.ShowWarning("No import definition selected!", HelpId.NoHelpAvailiable, this);
				return false;
			}
			
			PlantData.ImportDefinitionRow rowImportDef = Document.ImportDefinition.FindByImportDefId((int) m_cboImportDef.SelectedValue);
			if (rowImportDef == null)
			{
				FWTrace.TraceError(string.Format("Import definition with 'ImportDefId = {0}' not found!", m_cboImportDef.SelectedValue));
				return false;
			}
			
			// Null means either that no processor exists for the type or that creating or
			// initializing it threw. The cause is only traced, not shown.
			IImport importProcessor = GetImportProcessor(rowImportDef);
			if (importProcessor == null)
			{
				WipClient.ShowWarning("Can't create import processor!", HelpId.NoHelpAvailiable, this);
				return false;
			}
		
			// SetImportSource shows its own warning when it refuses, so this path just returns.
			if (!SetImportSource(importProcessor))
			{
				return false;
			}
	
			try
			{
			    // Everything after StartTask sits inside the try, so the finally always undoes it.
			    // This covers the demo-version return as well as exceptions thrown by the query or
			    // the database write.
			    this.StartTask();
                // Remembered before the query. The definition, and for file-based processors the
                // source, are therefore preselected next time even if the user later declines the
                // import.
                JaldetoConfig.System.ImportDefId = rowImportDef.ImportDefId;
                if (importProcessor.CanSelectDataSourceFile)
                {
                    Settings.Default.LastImportSource = importProcessor.DataSource;
                }

				// Subscribed only for the query. The matching -= in the finally works because two
				// delegates for the same method on the same instance compare equal.
				importProcessor.Progress += new Jaldeto.Common.ProgressEventHandler(importProcessor_Progress);
				m_txtImportProtocol.Text = string.Empty;
				// A fresh table filled by QueryRecValues. Nothing reaches the database until the
				// user confirms in ShowResult.
				PlantData.RecValueDataTable table = new Jaldeto.Common.PlantData.RecValueDataTable();
				ImportResult res = importProcessor.QueryRecValues(table);
				// ShowResult returns true only for result code Ok or Warning when the user also
				// answered Yes.
				if (this.ShowResult(res))
				{
					//stop importing of data if we are in demo mode 
					if (WipClient.Current.Perms.IsDemoVersion)
					{
						WipClient.ShowWarning("Not supported in demo version!", HelpId.NoHelpAvailiable, this);
						return false;
					}
					
					//write directly to the database
					this.Refresh();
					ShowStatus("Write to database...", 0);
					// An empty table skips the database write, but a protocol row with zero
					// records is still added.
					if (table.Rows.Count > 0)
					{
						this.ImportRecValues(table);
					}
					// Must follow ImportRecValues. The protocol row stores the protocol box text,
					// which ImportRecValues extends with the line reporting the imported count.
					this.AddImportProtocol(res);
					WipClient.Current.FireRecValuesChanged();
					return true;
				}
				else
				{
					// ShowResult has already filled the box with the log entry, so the marker is
					// appended to it. No protocol row is recorded for a declined or failed query.
					m_txtImportProtocol.Text += "*** Import canceled. ***";
					return false;
				}
			}
			finally
			{
				importProcessor.Progress -= new Jaldeto.Common.ProgressEventHandler(importProcessor_Progress);
                this.StopTask();
				ClearStatus();
			}
		}

		private bool PromptEditSetting()
		{
			// Returns true only when the user answers Yes to the warning-style question.
			return WipClient.ShowYesNoQuestion(StringResources.MsgPromptEditImportSettings, MessageType.Warning, HelpId.NoHelpAvailiable, this) == DialogResult.Yes;
		}

		/// <summary>
		/// Imports the recorded in values into the database
		/// </summary>
		/// <param name="table"></param>
		public void ImportRecValues(PlantData.RecValueDataTable table)
		{
            try
            {
                // ps reports progress while writing, so a pending cancel also reaches the database
                // write through ps_Progress.
                ps.Progress += new ProgressEventHandler(ps_Progress);
			    ps.ImportRecValues(this.Document.Key, table);
            }
            finally
            {
                ps.Progress -= new ProgressEventHandler(ps_Progress);
            }
			// Reports the row count of the table handed in, not a count returned by the write.
			m_txtImportProtocol.Text += string.Format("*** {0} values imported in database! ***", table.Rows.Count);
		}

        private void ps_Progress(object sender, ProgressEventArgs args)
        {
	        // A cancel request is passed back to ps through the event args instead of updating the
	        // status.
	        if (this.cancelIsPending)
	        {
		        args.Cancel = true;
		        return;
	        }

			ShowStatus(args.Message, args.Progress);
        }

		/// <summary>
		/// Show the import result
		/// </summary>
		/// <param name="res">Import Result</param>
		/// <returns>True if the import can be continued</returns>
		private bool ShowResult(ImportResult res)
		{
			//show import protocol
			int iErrors;
			int iWarnings ;
			int iInfos;

			// ImportProtocol builds the log text that fills the protocol box, and its out counts
			// feed the summary below.
			m_txtImportProtocol.Text = ImportProtocol.BuildLogEntry(res, out iErrors, out iWarnings, out iInfos);

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Errors ({0}), Warnings ({1}), Infos ({2})", iErrors, iWarnings, iInfos).AppendLine();
			sb.AppendFormat("Records: {0}", res.RecordsImported).AppendLine();
			sb.AppendFormat("Period: {0} - {1}", res.FirstDayImported.ToShortDateString(), res.LastDayImported.ToShortDateString()).AppendLine();
			
			// Ok and Warning both ask a yes/no question and differ only in icon and headline.
			// Error and any other code show an error and return false, so nothing is written.
			if (res.ResultCode == ResultCode.Ok)
			{
				//write information about next steps to the user
				string msgNext = "Query of data succeeded.";
				sb.AppendLine();
				sb.Append("If continue with import existing data will be replaced with imported values.");
				sb.Append("The values will be values written immediately to the database. The operation can’t be revoked.");
				sb.AppendLine().AppendLine();
				sb.Append("Would you like to continue the import?");

				string msg = msgNext + Environment.NewLine + sb.ToString();
				return (WipClient.ShowMessageBox(MessageType.Info, msg, HelpId.NoHelpAvailiable, MessageBoxButtons.YesNo, false, new System.Drawing.Size(500, 230)) == DialogResult.Yes);
			}
			else if (res.ResultCode == ResultCode.Warning)
			{
				string msgNext = "Error or warnings occurred when querying data!";

				sb.AppendLine();
				sb.Append("For detailed information please refer to the import protocol.");
				sb.Append("If continue with import existing data will be replaced with imported values.");
				sb.Append("The values will be values written immediately to the database. The operation can’t be revoked.");
				sb.AppendLine().AppendLine();
				sb.Append("Would you like to continue the import?");
				
				string msg = msgNext + Environment.NewLine + sb.ToString();
				return (WipClient.ShowMessageBox(MessageType.Warning, msg, HelpId.NoHelpAvailiable, MessageBoxButtons.YesNo, false, new System.Drawing.Size(500, 230)) == DialogResult.Yes);
			}
			else if (res.ResultCode == ResultCode.Error)
			{
				string msgNext = "A fatal error occurred when querying data!";

				sb.AppendLine();
				sb.Append("For detailed information please refer to the import protocol.");
				sb.Append("The import has been canceled. No data have been imported.");

				string msg = msgNext + Environment.NewLine + sb.ToString();
				WipClient.ShowError(msg, HelpId.NoHelpAvailiable, this);
				return false;
			}
			else
			{
				string msgNext = string.Format("Unknown result code ({0})!", res.ResultCode);

				sb.AppendLine();
				sb.Append("For detailed information please refer to the import protocol.");
				sb.Append("The import has been canceled. No data have been imported.");

				string msg = msgNext + Environment.NewLine + sb.ToString();
				WipClient.ShowError(msg, HelpId.NoHelpAvailiable, this);
				return false;
			}
		}

		private void importProcessor_Progress(object sender, Jaldeto.Common.ProgressEventArgs args)
		{
			if (this.cancelIsPending)
			{
				args.Cancel = true;
				return;
			}

			ShowStatus(args.Message, args.Progress);
		}

		private bool SetImportSource(IImport importProcessor)
		{
			// Processors that do not read from a file need no source and pass straight through.
			if (!importProcessor.CanSelectDataSourceFile)
			{
				return true;
			}

			// Cleared first so that a failed check leaves no stale source on the processor.
			importProcessor.DataSource = string.Empty;
			string sourceFile = m_txtImportSource.Text;

			if (string.IsNullOrEmpty(sourceFile))
			{
				WipClient.ShowWarning("An import source must be selected!", HelpId.NoHelpAvailiable, this);
				return false;
			}

			if (importProcessor.CanSelectDataSourceFile)
			{
				// The read check runs before the task starts, so an unreadable file stops the
				// import before any query.
				if (!Obrotro.Framework.FileSystem.CheckReadAccess(sourceFile))
				{
					WipClient.ShowWarning("Can't read the import file!\r\nPlease check if the file is opened by another application of process.", HelpId.NoHelpAvailiable, this);
					return false;
				}
			}
			importProcessor.DataSource = sourceFile;

			return true;
		}
		
		/// <summary>
		/// Builds a processor for the current combo selection, or returns null when nothing valid
		/// is selected or creation fails. Used by the source selection button.
		/// </summary>
		private IImport GetImportProcessor()
		{
			Jaldeto.Common.PlantData.ImportDefinitionRow rowImportDef = GetImportDefRow();
			
			if (rowImportDef != null)
			{
				return GetImportProcessor(rowImportDef);
			}
			return null;
		}
		
		private IImport GetImportProcessor(Jaldeto.Common.PlantData.ImportDefinitionRow row)
		{
			IImport importProcessor = null;
			try
			{
				// A new ModuleManager is created on each call, and the processor type comes from
				// the definition row. Init ties the processor to the document and its definition
				// row before anything else uses it.
				importProcessor = new ModuleManager().CreateImportProcessor(row.ImportDefType);
				if (importProcessor != null)
				{
					importProcessor.Init(Document, row);
				}
			}
			catch (Exception exc)
			{
				// Creation and Init failures are only traced. Callers just see null and then
				// either show their own warning or return quietly.
				string msg = string.Format("Error creating import processor '{0}'!", row.ImportDefType);
				FWTrace.TraceException(exc, msg);
				importProcessor = null;
			}
			return importProcessor;
		}

		private PlantData.ImportDefinitionRow GetImportDefRow()
		{
			if (m_cboImportDef.SelectedValue is int)
			{
				return Document.ImportDefinition.FindByImportDefId((int) m_cboImportDef.SelectedValue);
			}
			return null;
		}

		private string GetInitialImportDirectory()
		{
			try
			{
				// If GetDirectoryName throws on the text in the box, the user's personal folder is
				// used instead.
				return System.IO.Path.GetDirectoryName(m_txtImportSource.Text);
			}
			catch
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
		}

		private string GetInitialImportFileName()
		{
			try
			{
				// If GetFileName throws on the text, the dialog starts with no file name.
				return System.IO.Path.GetFileName(m_txtImportSource.Text);
			}
			catch
			{
				return string.Empty;
			}
		}

		private void SelectImportSource()
		{
			IImport importProcessor = GetImportProcessor();
			if (importProcessor == null)
			{
				return;
			}

			// Sources that are not chosen as a file get no dialog, so the button then does
			// nothing.
			if (!importProcessor.CanSelectDataSourceFile)
			{
				return;
			}

			m_OpenFileDialog.Title = "Importdatei auswählen";
			// The import file must already exist, unlike in the export dialog, which allows new
			// names.
			m_OpenFileDialog.CheckFileExists = true;
			m_OpenFileDialog.CheckPathExists = true;
			m_OpenFileDialog.FileName = GetInitialImportFileName();
			m_OpenFileDialog.InitialDirectory = GetInitialImportDirectory();
            // DataSourceExtensions is a semicolon-separated list, so for example "csv;txt" becomes
            // the two entries "csv" and "txt" passed to the filter builder.
            m_OpenFileDialog.Filter = Util.BuildFileFilter("Import Quellen", importProcessor.DataSourceExtensions.Split(';'));
			
			if (m_OpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Only OK replaces the text; cancelling the dialog keeps the previous source.
				m_txtImportSource.Text = m_OpenFileDialog.FileName;
			}
		}

		private void m_btnConfig_Click(object sender, EventArgs e)
		{
			PlantData.ImportDefinitionRow rowImportDef = GetImportDefRow();
			if (rowImportDef == null)
			{
				return;
			}

			// The question is asked before any processor is created, so declining leaves
			// everything untouched.
			if (!PromptEditSetting())
			{
				return;
			}

			try
			{
				IImport importProcessor = GetImportProcessor(rowImportDef);
				// Definitions without a processor or without a configuration dialog return
				// silently.
				if (importProcessor == null || !importProcessor.HasConfigDialog)
				{
					return;
				}
				// The document is saved only when the configuration dialog reports true.
				if (importProcessor.ShowConfigDialog(this.Document, this))
				{
					_app.SaveDocument();
				}
			}
			catch (Exception exc)
			{
				WipClient.ShowException("Error occurred during import configuration!", exc);
			}
		}

		private void m_txtImportSource_ButtonClick(object sender, EventArgs e)
		{
			SelectImportSource();
		}

		#endregion

		#region Calculation Export
		private bool DoCalcExport()
		{
			// Same guard as on the import side. A missing selection also protects the cast below.
			if (!(m_cboExportDef.SelectedValue is int))
			{
				WipClient.ShowWarning("No export definition selected!", HelpId.NoHelpAvailiable, this);
				return false;
			}
			
			PlantData.ExportDefinitionRow rowExportDef = Document.ExportDefinition.FindByExportDefId((int) m_cboExportDef.SelectedValue);
			if (rowExportDef == null)
			{
				FWTrace.TraceError(string.Format("Export definition with ExportDefId = {0} not found!", m_cboExportDef.SelectedValue));
				return false;
			}
			
			ICalcExport exportProcessor = GetCalcExportProcessor(rowExportDef);
			if (exportProcessor == null)
			{
				WipClient.ShowWarning("Creating export processor failed!", HelpId.NoHelpAvailiable, this);
				return false;
			}
		
			// SetCalcExportSource may ask before overwriting, and a No there ends the export with
			// nothing written.
			if (!SetCalcExportSource(exportProcessor))
			{
				return false;
			}

			System.DateTime firstDay;
			System.DateTime lastDay;
			// Start and end combine the picker date with the masked time text. For example, a
			// start date with "06:30" gives that day at 06:30, while text that TimeSpan.Parse
			// rejects gives midnight.
			firstDay = m_dtpStartDate.Value.Date.Add(GetTimePart(m_mebStartTime.Text));
			lastDay = m_dtpLastDate.Value.Date.Add(GetTimePart(m_mebLastTime.Text));
	
			try
			{
                this.StartTask();

				exportProcessor.Progress += new Jaldeto.Common.ProgressEventHandler(exportProcessor_Progress);
				m_txtExportProtocol.Text = string.Empty;
				// Unlike the import, there is no confirmation step. The export call has already
				// finished when ShowResult displays its outcome.
				Jaldeto.Facade.ImportExport.CalcExportResult res = exportProcessor.Export(firstDay, lastDay);
				// ShowResult returns true only with at least one record and result code Ok or
				// Warning. Otherwise the cancel marker is appended and no protocol row is added.
				if (this.ShowResult(res))
				{
					this.Refresh();
					this.AddExportProtocol(res);
					return true;
				}
				else
				{
					m_txtExportProtocol.Text += "*** Export has been canceled! ***";
					return false;
				}
			}
			finally
			{
				// Runs on every exit from the try, so the handler is always detached and the
				// buttons restored.
				exportProcessor.Progress -= new Jaldeto.Common.ProgressEventHandler(exportProcessor_Progress);
                this.StopTask();
				ClearStatus();
			}
		}

		/// <summary>
		/// Show the export result
		/// </summary>
		/// <param name="res">Export Result</param>
		/// <returns>True if the export has produced records without a fatal error</returns>
		private bool ShowResult(Jaldeto.Facade.ImportExport.CalcExportResult res)
		{
			//show export protocol
			int iErrors;
			int iWarnings ;
			int iInfos;

			m_txtExportProtocol.Text = this.BuildLogEntry(res, out iErrors, out iWarnings, out iInfos);

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Errors ({0}), Warnings ({1}), Infos ({2})", iErrors, iWarnings, iInfos).AppendLine();
			sb.AppendFormat("Records: {0}", res.RecordsExported).AppendLine();
			sb.AppendFormat("Period: {0} - {1}", res.FirstDayExported.ToShortDateString(), res.LastDayExported.ToShortDateString()).AppendLine();

			// Checked first, so zero records take the warning path and return false even when the
			// result code is Ok. The protocol hint is added only when errors or warnings were
			// counted.
			if (res.RecordsExported < 1)
			{
				//write information about next steps to the user
				string msgNext = "No records exported!";
				if (iErrors + iWarnings > 0)
				{
					sb.AppendLine();
					sb.Append("For detailed information please refer to the export protocol.");
				}
				string msg = msgNext + Environment.NewLine + sb.ToString();
				WipClient.ShowMessageBox(MessageType.Warning, msg, HelpId.NoHelpAvailiable, MessageBoxButtons.OK, false, new System.Drawing.Size(500, 230), this);
				return false;
			}
			else if (res.ResultCode == ResultCode.Ok)
			{
				//write information about next steps to the user
				string msg = "Export of calculation results succeeded." + Environment.NewLine + sb.ToString();
				// Ok and, below, Warning both return true, so the run gets a protocol row. They
				// differ only in icon, headline and the added hint.
				WipClient.ShowMessageBox(MessageType.Info, msg, HelpId.NoHelpAvailiable, MessageBoxButtons.OK, false, new System.Drawing.Size(500, 230), this);
				return true;
			}
			else if (res.ResultCode == ResultCode.Warning)
			{
				string msgNext = "Error or warnings occurred during export of calculation results!";
				sb.AppendLine();
				sb.Append("For detailed information please refer to the export protocol.");

				string msg = msgNext + Environment.NewLine + sb.ToString();
				WipClient.ShowMessageBox(MessageType.Warning, msg, HelpId.NoHelpAvailiable, MessageBoxButtons.OK, false, new System.Drawing.Size(500, 230), this);
				return true;
			}
			else if (res.ResultCode == ResultCode.Error)
			{
				string msgNext = "A fatal error occurred during export of calculation results!";

				sb.AppendLine();
				sb.Append("For detailed information please refer to the export protocol.");
				
				string msg = msgNext + Environment.NewLine + sb.ToString();
				WipClient.ShowError(msg, HelpId.NoHelpAvailiable, this);
				return false;
			}
			else
			{
				string msgNext = string.Format("Unknown export result ({0})", res.ResultCode);

				sb.AppendLine();
				sb.Append("For detailed information please refer to the export protocol.");
				
				string msg = msgNext + Environment.NewLine + sb.ToString();
				WipClient.ShowError(msg, HelpId.NoHelpAvailiable, this);
				return false;
			}
		}

		/// <summary>
		/// Counts and collects messages by level; levels other than Error, Warning and Info are
		/// skipped. The text holds a timestamped headline, a Records line and a Period line, then a
		/// blank line and sections in the order errors, warnings, infos when any message exists.
		/// For example, two errors and one info give "Errors (2):" with two lines, then "Infos
		/// (1):" with one line, and no Warnings header.
		/// </summary>
		private string BuildLogEntry(Jaldeto.Facade.ImportExport.CalcExportResult res, out int iErrors, out int iWarnings, out int iInfos)
		{
			System.Text.StringBuilder sbWarnings = new System.Text.StringBuilder();
			System.Text.StringBuilder sbErrors = new System.Text.StringBuilder();
			System.Text.StringBuilder sbInfos = new System.Text.StringBuilder();

			iErrors = 0;
			iWarnings = 0;
			iInfos = 0;

			foreach (Jaldeto.Facade.ImportExport.DataExchangeMessage msg in res.Messages)
			{
				if (msg.Level ==  MessageLevel.Error)
				{
					iErrors++;
					sbErrors.AppendLine(msg.Text);
				}
				else if (msg.Level == MessageLevel.Warning)
				{
					iWarnings++;
					sbWarnings.AppendLine(msg.Text);
				}
				else if (msg.Level == MessageLevel.Info)
				{
					iInfos++;
					sbInfos.AppendLine(msg.Text);
				}
			}

			StringBuilder sb = new StringBuilder();
			// The timestamp uses DateTime.ToString with the current culture.
			sb.AppendFormat("{0}: ", System.DateTime.Now.ToString());

			if (res.ResultCode == Jaldeto.Facade.ResultCode.Ok)
			{
				sb.AppendFormat("Export of calculation results succeeded.");
			}
			else if (res.ResultCode == Jaldeto.Facade.ResultCode.Warning)
			{
				sb.AppendFormat("Errors or warnings occurred during export of calculation results!");
			}
			else if (res.ResultCode == Jaldeto.Facade.ResultCode.Error)
			{
				sb.AppendFormat("A fatal error occurred during export of calculation results!");
			}
			else
			{
				sb.AppendFormat("Unknown export result ({0})", res.ResultCode);
			}

			sb.AppendLine();
			sb.AppendFormat("Records: {0}", res.RecordsExported).AppendLine();
			sb.AppendFormat("Period: {0} - {1}", res.FirstDayExported.ToShortDateString(), res.LastDayExported.ToShortDateString()).AppendLine();

			if (iErrors > 0 || iWarnings > 0 || iInfos > 0)
			{
				sb.AppendLine();
			}
			if (iErrors > 0)
			{
				sb.AppendFormat("Errors ({0}):", iErrors).AppendLine();
				sb.AppendLine(sbErrors.ToString());
			}
			if (iWarnings > 0)
			{
				sb.AppendFormat("Warnings ({0}):", iWarnings).AppendLine();
				sb.AppendLine(sbWarnings.ToString());
			}
			if (iInfos > 0)
			{
				sb.AppendFormat("Infos ({0}):", iInfos).AppendLine();
				sb.AppendLine(sbInfos.ToString());
			}

			return sb.ToString();
		}
		private void exportProcessor_Progress(object sender, Jaldeto.Common.ProgressEventArgs args)
		{
			if (this.cancelIsPending)
			{
				args.Cancel = true;
				return;
			}

			ShowStatus(args.Message, args.Progress);
		}

		private bool SetCalcExportSource(ICalcExport exportProcessor)
		{
			// Exports that do not write to a file need no destination and pass straight through.
			if (!exportProcessor.CanSelectDataDestinationFile)
			{
				return true;
			}
			
			// Cleared first so that a refused destination leaves no stale value on the processor.
			exportProcessor.DataDestination = string.Empty;
			string sourceFile = m_txtExportSource.Text;
			
			if (string.IsNullOrEmpty(sourceFile))
			{
				WipClient.ShowWarning("An export destination needs to be selected!", HelpId.NoHelpAvailiable, this);
				return false;
			}
			
			// Any '$', '{' or '}' marks the name as containing placeholders. A name containing "{"
			// counts, while "result.csv" does not.
			bool hasPlaceholders = (sourceFile.IndexOfAny("${}".ToCharArray()) >= 0);

			// With placeholders the final name is not known here. The user gets one general
			// overwrite question, and neither the existence check nor the write-access check runs.
			if (hasPlaceholders)
			{
				//we got a file source with placeholders
				if (WipClient.ShowOKCancelQuestion("Continue with export?\r\nThe file name contains placeholders. Placeholders are replaced during export and existing files may be overwritten.", HelpId.NoHelpAvailiable, this) != DialogResult.OK)
				{
					return false;
				}
			}
			else if (System.IO.File.Exists(sourceFile))
			{
				//we got a file destination without placeholders
				if (WipClient.ShowOKCancelQuestion("Overwrite export file?\r\nA file with this name exist already. If you continue the file will be replaced.", HelpId.NoHelpAvailiable, this) != DialogResult.OK)
				{
					return false;
				}
			}
			
			// The write-access check only applies to a concrete file name, so a file that cannot
			// be written stops the export before StartTask.
			if (!hasPlaceholders && exportProcessor.CanSelectDataDestinationFile) 
			{
				if (!Obrotro.Framework.FileSystem.CheckWriteAccessToFile(sourceFile))
				{
					WipClient.ShowWarning("Error creating export file!\r\nPlease check if the file is opened by another application.", HelpId.NoHelpAvailiable, this);
					return false;
				}
			}

			// Set only after every check and question has passed.
			exportProcessor.DataDestination = sourceFile;

			return true;
		}
		
		private ICalcExport GetCalcExportProcessor()
		{
			Jaldeto.Common.PlantData.ExportDefinitionRow rowExportDef = GetExportDefRow();
			
			if (rowExportDef != null)
			{
				return GetCalcExportProcessor(rowExportDef);
			}
			return null;
		}
		
		private ICalcExport GetCalcExportProcessor(Jaldeto.Common.PlantData.ExportDefinitionRow row)
		{
			// A null row gives a null processor, matching the failure result of the creation
			// below.
			if (row == null)
			{
				return null;
			}
			ICalcExport exportProcessor = null;
			try
			{
				exportProcessor = new ModuleManager().CreateCalcExportProcessor(row.ExportDefType);
				if (exportProcessor != null)
				{
					exportProcessor.Init(Document, row);
				}
			}
			catch (Exception exc)
			{
				// Failures are traced and turned into null, just as on the import side.
				string msg = string.Format("Error creating export processor '{0}'!", row.ExportDefType);
				FWTrace.TraceException(exc, msg);
				exportProcessor = null;
			}
			return exportProcessor;
		}

		private PlantData.ExportDefinitionRow GetExportDefRow()
		{
			if (m_cboExportDef.SelectedValue is int)
			{
				return Document.ExportDefinition.FindByExportDefId((int) m_cboExportDef.SelectedValue);
			}
			return null;
		}

		private string GetInitialExportDirectory()
		{
			try
			{
				// Unlike the import version, a directory that does not exist also falls back to
				// the personal folder.
				string directory = System.IO.Path.GetDirectoryName(m_txtExportSource.Text);
				if (System.IO.Directory.Exists(directory))
				{
					return directory;
				}
			}
			catch
			{
			}
			return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}

		private string GetInitialExportFileName()
		{
			try
			{
				return System.IO.Path.GetFileName(m_txtExportSource.Text);
			}
			catch
			{
				return string.Empty;
			}
		}

		private void SelectCalcExportSource()
		{
			ICalcExport exportProcessor = GetCalcExportProcessor();
			if (exportProcessor == null)
			{
				return;
			}
			if (!exportProcessor.CanSelectDataDestinationFile)
			{
				return;
			}

			m_OpenFileDialog.Title = "Select export file";
			// CheckFileExists is off so a new file name can be entered. The same dialog instance
			// is used for import, which is why every property is set again here.
			m_OpenFileDialog.CheckFileExists = false;
			m_OpenFileDialog.CheckPathExists = true;
			m_OpenFileDialog.FileName = this.GetInitialExportFileName();
			m_OpenFileDialog.InitialDirectory = this.GetInitialExportDirectory();
            // The processor's DataSourceExtensions also serves as the export filter, with an
            // all-files entry appended.
            m_OpenFileDialog.Filter = Util.BuildFileFilter("Export destination", exportProcessor.DataSourceExtensions.Split(';')) + "|All files|*.*";
			
			if (m_OpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				m_txtExportSource.Text = m_OpenFileDialog.FileName;
			}
		}

		private System.TimeSpan GetTimePart(string s)
		{
			try
			{
				// Any text TimeSpan.Parse rejects yields a zero TimeSpan, which means midnight of
				// the picked date.
				return System.TimeSpan.Parse(s);
			}
			catch
			{
				return new TimeSpan();
			}
		}

		private void m_btnExportConfig_Click(object sender, EventArgs e)
		{
			PlantData.ExportDefinitionRow rowExportDef = GetExportDefRow();
			if (rowExportDef == null)
			{
				return;
			}

			try
			{
				ICalcExport exportProcessor = GetCalcExportProcessor(rowExportDef);
				if (exportProcessor == null)
				{
					return;
				}
				// Definitions without a configuration dialog return silently, and no question is
				// asked on this path.
				if (!exportProcessor.HasConfigDialog)
				{
					return;
				}
				if (exportProcessor.ShowConfigDialog(this.Document, this))
				{
					// The document is saved only when the configuration dialog reports true.
					_app.SaveDocument();
				}
			}
			catch (Exception exc)
			{
				WipClient.ShowException("Error configuring export!", exc, this);
			}
		}

		private void m_cboExportDef_SelectedValueChanged(object sender, EventArgs e)
		{
			// Runs whenever the export selection changes. It creates a processor only to read its
			// default destination into the box, and clears the box when there is no valid
			// selection or creation fails.
			ICalcExport exportProcessor = GetCalcExportProcessor();

			if (exportProcessor == null)
			{
				m_txtExportSource.Text = string.Empty;
				return;
			}

			m_txtExportSource.Text = exportProcessor.DataDestination;
		}

		private void m_txtExportSource_ButtonClick(object sender, EventArgs e)
		{
			SelectCalcExportSource();
		}
		#endregion

		private void AddImportProtocol(ImportResult res)
		{	
			try
			{
                // The result's day range is used only when records were imported. Otherwise both
                // ends of the period are the current time.
                Document.Protocol.AddProtocolRow(
                    "Import",
                    System.DateTime.Now, 
                    (res.RecordsImported > 0) ? res.FirstDayImported : System.DateTime.Now, 
                    (res.RecordsImported > 0) ? res.LastDayImported : System.DateTime.Now, 
                    res.RecordsImported, 
                    m_txtImportProtocol.Text,
                    _app.Perms.CurrentUserName);
                // Saved immediately. A failure here is reported but cannot undo the values
                // ImportRecValues has already written.
                this.ps.SaveProtocols(this.Document);
			}
			catch (Exception exc)
			{
				WipClient.ShowException("Error creating import protocol record!", exc);
			}
		}
		
		private void AddExportProtocol(CalcExportResult res)
		{	
			try
			{
                // The export row takes the result's period as it is. This point is only reached
                // with at least one exported record.
                Document.Protocol.AddProtocolRow(
                    "Export",
                    System.DateTime.Now, 
                    res.FirstDayExported,
                    res.LastDayExported, 
                    res.RecordsExported,
                    m_txtExportProtocol.Text,
                    _app.Perms.CurrentUserName);
                ps.SaveProtocols(Document);
            }
            catch (Exception exc)
			{
				WipClient.ShowException("Error creating export protocol record!", exc);
			}
		}

        /// <summary>
        /// Displays period column for each row
        /// </summary>
		private void m_ProtocolGrid_FormattingRow(object sender, RowLoadEventArgs e)
		{
            // Rows not backed by a ProtocolRow keep their Period cell untouched.
            PlantData.ProtocolRow row = GetProtocolRow(e.Row);
            if (row == null)
            {
                return;
            }
            // Both ends use the short date format, so a period that starts and ends on one day
            // shows the same date twice.
            e.Row.Cells["Period"].Text = string.Format("{0:d} - {1:d}", row.FirstDay, row.LastDay);
		}

        /// <summary>
        /// Extracts a protocol row from a grid row
        /// </summary>
        /// <param name="gridRow">Grid Row</param>
        /// <returns>Protocol row or null</returns>
        private PlantData.ProtocolRow GetProtocolRow(GridEXRow gridRow)
        {
            // Returns null for rows not backed by a DataRowView wrapping a ProtocolRow, so every
            // caller can simply skip such rows.
            if (gridRow == null || !(gridRow.DataRow is DataRowView))
            {
                return null;
            }
            DataRowView drv = (DataRowView)gridRow.DataRow;

            if (!(drv.Row is PlantData.ProtocolRow))
            {
                return null;
            }
            return (PlantData.ProtocolRow) drv.Row;
        }

        /// <summary>
        /// Shows the protocol text for a protocol table row
        /// </summary>
        /// <param name="gridRow">Protocol Row</param>
        private void ShowProtocolText(GridEXRow gridRow)
        {
            PlantData.ProtocolRow protocolRow = GetProtocolRow(gridRow);
            if (protocolRow == null)
            {
                return;
            }
            // A new viewer is opened for each request. It is shown non-modally with this form as
            // owner, so several can be open at once.
            ViewProtocolForm dlg = new ViewProtocolForm();
            dlg.ProtocolText = protocolRow.ProtocolText;
            dlg.Show(this);
        }

		private void m_ProtocolGrid_RowDoubleClick(object sender, RowActionEventArgs e)
		{
            ShowProtocolText(e.Row);
		}

        private void m_ProtocolGrid_ColumnButtonClick(object sender, ColumnActionEventArgs e)
        {
            try 
            {
                // Only the ProtocolText column button opens the viewer, and it uses the grid's
                // current row.
                if (e.Column.Key == "ProtocolText")
                {
                    ShowProtocolText(this.m_ProtocolGrid.GetRow());
                }
            }
            catch (Exception exc)
            {
                WipClient.ShowException("Error viewing protocol text!", exc, this);
            }
        }

        private void m_ProtocolGrid_RecordsDeleted(object sender, EventArgs e)
        {
            // The grid allows deletes on its bound Protocol table. Saving here writes the removal
            // through ps right away.
            this.ps.SaveProtocols(Document);
        }


		

		private void StartTask()
		{
		    // Clears any cancel request left from an earlier run, so an old Cancel click cannot
		    // stop the new task.
		    taskIsRunning = true;
		    cancelIsPending = false;
            // While the run is active, the close button becomes a cancel button handled by
            // OnCancel.
            this.CancelButtonText = "Cancel";
            this.HasChanges = false;

		}

		private void StopTask()
		{
            // cancelIsPending is left as it is here; StartTask resets it at the next run.
            taskIsRunning = false;
			this.CancelButtonText = StringResources.CloseButtonText;
			this.HasChanges = true;
		}

        protected override void OnCancel()
        {
	        // During a run, Cancel only sets the flag and shows a status. The next progress event
	        // from the active processor or from ps passes the request on through args.Cancel.
	        if (this.taskIsRunning)
	        {
		        this.cancelIsPending = true;
				ShowStatus("Cancel of current operation is pending...", 0);
		        return;
	        }

            // Without a running task, Cancel falls through to the base handling.
            base.OnCancel();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components may be null when no designer component needed a container.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Designer code

        private Janus.Windows.UI.Tab.UITab m_TabStrip;
		private Janus.Windows.UI.Tab.UITabPage m_tabImport;
		private Janus.Windows.EditControls.UIButton m_btnConfig;
		private System.Windows.Forms.Label m_lblImportProtocol;
		private Janus.Windows.GridEX.EditControls.EditBox m_txtImportProtocol;
		private Janus.Windows.GridEX.EditControls.EditBox m_txtImportSource;
		private System.Windows.Forms.Label m_lblImportSource;
		private Janus.Windows.EditControls.UIComboBox m_cboImportDef;
		private System.Windows.Forms.Label m_lblImportDef;
		private Janus.Windows.UI.Tab.UITabPage m_CalcExportTab;
		private Janus.Windows.EditControls.UIButton m_btnExportConfig;
		private System.Windows.Forms.Label m_lblExportProtocol;
		private Janus.Windows.GridEX.EditControls.EditBox m_txtExportProtocol;
		private Janus.Windows.GridEX.EditControls.EditBox m_txtExportSource;
		private System.Windows.Forms.Label m_lblDest;
		private Janus.Windows.EditControls.UIComboBox m_cboExportDef;
		private System.Windows.Forms.Label m_lblExportDef;
		private Janus.Windows.UI.Tab.UITabPage m_tabProtocol;
		private Janus.Windows.GridEX.GridEX m_ProtocolGrid;

		/// <summary>
		/// Shared by import source selection and export destination selection. Each caller sets
		/// title, file checks, name, directory and filter again before showing it.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog m_OpenFileDialog;
		private System.Windows.Forms.Label lblDateTime;
		private Janus.Windows.GridEX.EditControls.MaskedEditBox m_mebStartTime;
		private System.Windows.Forms.DateTimePicker m_dtpStartDate;
		private Janus.Windows.GridEX.EditControls.MaskedEditBox m_mebLastTime;
		private System.Windows.Forms.DateTimePicker m_dtpLastDate;
		private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds the three tab pages and the protocol grid and wires their events. InitControls
		/// runs afterwards and overrides the title, the apply button visibility and the hidden tab
		/// for the chosen mode.
		/// </summary>
		private void InitializeComponent() 
		{
            Janus.Windows.GridEX.GridEXLayout m_ProtocolGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportExportRecValuesForm));
            this.m_TabStrip = new Janus.Windows.UI.Tab.UITab();
            this.m_tabImport = new Janus.Windows.UI.Tab.UITabPage();
            this.m_btnConfig = new Janus.Windows.EditControls.UIButton();
            this.m_lblImportProtocol = new System.Windows.Forms.Label();
            this.m_txtImportProtocol = new Janus.Windows.GridEX.EditControls.EditBox();
            this.m_txtImportSource = new Janus.Windows.GridEX.EditControls.EditBox();
            this.m_lblImportSource = new System.Windows.Forms.Label();
            this.m_cboImportDef = new Janus.Windows.EditControls.UIComboBox();
            this.m_lblImportDef = new System.Windows.Forms.Label();
            this.m_CalcExportTab = new Janus.Windows.UI.Tab.UITabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.m_mebLastTime = new Janus.Windows.GridEX.EditControls.MaskedEditBox();
            this.m_dtpLastDate = new System.Windows.Forms.DateTimePicker();
            this.lblDateTime = new System.Windows.Forms.Label();
            this.m_mebStartTime = new Janus.Windows.GridEX.EditControls.MaskedEditBox();
            this.m_dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.m_btnExportConfig = new Janus.Windows.EditControls.UIButton();
            this.m_lblExportProtocol = new System.Windows.Forms.Label();
            this.m_txtExportProtocol = new Janus.Windows.GridEX.EditControls.EditBox();
            this.m_txtExportSource = new Janus.Windows.GridEX.EditControls.EditBox();
            this.m_lblDest = new System.Windows.Forms.Label();
            this.m_cboExportDef = new Janus.Windows.EditControls.UIComboBox();
            this.m_lblExportDef = new System.Windows.Forms.Label();
            this.m_tabProtocol = new Janus.Windows.UI.Tab.UITabPage();
            this.m_ProtocolGrid = new Janus.Windows.GridEX.GridEX();
            this.m_OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.backFrame)).BeginInit();
            this.backFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_TabStrip)).BeginInit();
            this.m_TabStrip.SuspendLayout();
            this.m_tabImport.SuspendLayout();
            this.m_CalcExportTab.SuspendLayout();
            this.m_tabProtocol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ProtocolGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // backFrame
            // 
            this.backFrame.Controls.Add(this.m_TabStrip);
            this.backFrame.Size = new System.Drawing.Size(519, 331);
            // 
            // buttonFrame
            // 
            this.buttonFrame.Location = new System.Drawing.Point(0, 331);
            this.buttonFrame.Size = new System.Drawing.Size(519, 38);
            // 
            // m_TabStrip
            // 
            this.m_TabStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabStrip.Location = new System.Drawing.Point(0, 0);
            this.m_TabStrip.Name = "m_TabStrip";
            this.m_TabStrip.Size = new System.Drawing.Size(519, 331);
            this.m_TabStrip.TabIndex = 0;
            this.m_TabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.m_tabImport,
            this.m_CalcExportTab,
            this.m_tabProtocol});
            this.m_TabStrip.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2007;
            // 
            // m_tabImport
            // 
            this.m_tabImport.Controls.Add(this.m_btnConfig);
            this.m_tabImport.Controls.Add(this.m_lblImportProtocol);
            this.m_tabImport.Controls.Add(this.m_txtImportProtocol);
            this.m_tabImport.Controls.Add(this.m_txtImportSource);
            this.m_tabImport.Controls.Add(this.m_lblImportSource);
            this.m_tabImport.Controls.Add(this.m_cboImportDef);
            this.m_tabImport.Controls.Add(this.m_lblImportDef);
            this.m_tabImport.Location = new System.Drawing.Point(1, 21);
            this.m_tabImport.Name = "m_tabImport";
            this.m_tabImport.Size = new System.Drawing.Size(515, 307);
            this.m_tabImport.TabStop = true;
            this.m_tabImport.Text = "Import";
            // 
            // m_btnConfig
            // 
            this.m_btnConfig.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_btnConfig.Location = new System.Drawing.Point(412, 12);
            this.m_btnConfig.Name = "m_btnConfig";
            this.m_btnConfig.Size = new System.Drawing.Size(100, 23);
            this.m_btnConfig.TabIndex = 2;
            this.m_btnConfig.Text = "Settings...";
            this.m_btnConfig.Click += new System.EventHandler(this.m_btnConfig_Click);
            // 
            // m_lblImportProtocol
            // 
            this.m_lblImportProtocol.AutoSize = true;
            this.m_lblImportProtocol.BackColor = System.Drawing.Color.Transparent;
            this.m_lblImportProtocol.Location = new System.Drawing.Point(3, 82);
            this.m_lblImportProtocol.Name = "m_lblImportProtocol";
            this.m_lblImportProtocol.Size = new System.Drawing.Size(80, 13);
            this.m_lblImportProtocol.TabIndex = 5;
            this.m_lblImportProtocol.Text = "Import protocol:";
            // 
            // m_txtImportProtocol
            // 
            this.m_txtImportProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.m_txtImportProtocol.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtImportProtocol.Location = new System.Drawing.Point(3, 98);
            this.m_txtImportProtocol.Multiline = true;
            this.m_txtImportProtocol.Name = "m_txtImportProtocol";
            this.m_txtImportProtocol.ReadOnly = true;
            this.m_txtImportProtocol.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_txtImportProtocol.Size = new System.Drawing.Size(509, 206);
            this.m_txtImportProtocol.TabIndex = 6;
            this.m_txtImportProtocol.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            // 
            // m_txtImportSource
            // 
            this.m_txtImportSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtImportSource.ButtonStyle = Janus.Windows.GridEX.EditControls.EditButtonStyle.Ellipsis;
            this.m_txtImportSource.Location = new System.Drawing.Point(100, 47);
            this.m_txtImportSource.Name = "m_txtImportSource";
            this.m_txtImportSource.Size = new System.Drawing.Size(412, 20);
            this.m_txtImportSource.TabIndex = 4;
            this.m_txtImportSource.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.m_txtImportSource.ButtonClick += new System.EventHandler(this.m_txtImportSource_ButtonClick);
            // 
            // m_lblImportSource
            // 
            this.m_lblImportSource.AutoSize = true;
            this.m_lblImportSource.BackColor = System.Drawing.Color.Transparent;
            this.m_lblImportSource.Location = new System.Drawing.Point(3, 50);
            this.m_lblImportSource.Name = "m_lblImportSource";
            this.m_lblImportSource.Size = new System.Drawing.Size(44, 13);
            this.m_lblImportSource.TabIndex = 3;
            this.m_lblImportSource.Text = "Source:";
            // 
            // m_cboImportDef
            // 
            this.m_cboImportDef.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboImportDef.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.m_cboImportDef.Location = new System.Drawing.Point(100, 14);
            this.m_cboImportDef.Name = "m_cboImportDef";
            this.m_cboImportDef.Size = new System.Drawing.Size(306, 20);
            this.m_cboImportDef.TabIndex = 1;
            // 
            // m_lblImportDef
            // 
            this.m_lblImportDef.AutoSize = true;
            this.m_lblImportDef.BackColor = System.Drawing.Color.Transparent;
            this.m_lblImportDef.Location = new System.Drawing.Point(3, 18);
            this.m_lblImportDef.Name = "m_lblImportDef";
            this.m_lblImportDef.Size = new System.Drawing.Size(84, 13);
            this.m_lblImportDef.TabIndex = 0;
            this.m_lblImportDef.Text = "Import definition:";
            // 
            // m_CalcExportTab
            // 
            this.m_CalcExportTab.Controls.Add(this.label1);
            this.m_CalcExportTab.Controls.Add(this.m_mebLastTime);
            this.m_CalcExportTab.Controls.Add(this.m_dtpLastDate);
            this.m_CalcExportTab.Controls.Add(this.lblDateTime);
            this.m_CalcExportTab.Controls.Add(this.m_mebStartTime);
            this.m_CalcExportTab.Controls.Add(this.m_dtpStartDate);
            this.m_CalcExportTab.Controls.Add(this.m_btnExportConfig);
            this.m_CalcExportTab.Controls.Add(this.m_lblExportProtocol);
            this.m_CalcExportTab.Controls.Add(this.m_txtExportProtocol);
            this.m_CalcExportTab.Controls.Add(this.m_txtExportSource);
            this.m_CalcExportTab.Controls.Add(this.m_lblDest);
            this.m_CalcExportTab.Controls.Add(this.m_cboExportDef);
            this.m_CalcExportTab.Controls.Add(this.m_lblExportDef);
            this.m_CalcExportTab.Location = new System.Drawing.Point(1, 21);
            this.m_CalcExportTab.Name = "m_CalcExportTab";
            this.m_CalcExportTab.Size = new System.Drawing.Size(515, 307);
            this.m_CalcExportTab.TabStop = true;
            this.m_CalcExportTab.Text = "Export";
            this.m_CalcExportTab.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(255, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "-";
            // 
            // m_mebLastTime
            // 
            this.m_mebLastTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_mebLastTime.Location = new System.Drawing.Point(385, 78);
            this.m_mebLastTime.Mask = "00:00";
            this.m_mebLastTime.Name = "m_mebLastTime";
            this.m_mebLastTime.Size = new System.Drawing.Size(41, 20);
            this.m_mebLastTime.TabIndex = 10;
            this.m_mebLastTime.Text = "00:00";
            // 
            // m_dtpLastDate
            // 
            this.m_dtpLastDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dtpLastDate.CustomFormat = "";
            this.m_dtpLastDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_dtpLastDate.Location = new System.Drawing.Point(270, 78);
            this.m_dtpLastDate.Name = "m_dtpLastDate";
            this.m_dtpLastDate.Size = new System.Drawing.Size(109, 20);
            this.m_dtpLastDate.TabIndex = 9;
            // 
            // lblDateTime
            // 
            this.lblDateTime.AutoSize = true;
            this.lblDateTime.BackColor = System.Drawing.Color.Transparent;
            this.lblDateTime.Location = new System.Drawing.Point(3, 82);
            this.lblDateTime.Name = "lblDateTime";
            this.lblDateTime.Size = new System.Drawing.Size(40, 13);
            this.lblDateTime.TabIndex = 5;
            this.lblDateTime.Text = "Period:";
            // 
            // m_mebStartTime
            // 
            this.m_mebStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_mebStartTime.Location = new System.Drawing.Point(208, 78);
            this.m_mebStartTime.Mask = "00:00";
            this.m_mebStartTime.Name = "m_mebStartTime";
            this.m_mebStartTime.Size = new System.Drawing.Size(41, 20);
            this.m_mebStartTime.TabIndex = 7;
            this.m_mebStartTime.Text = "00:00";
            // 
            // m_dtpStartDate
            // 
            this.m_dtpStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dtpStartDate.CustomFormat = "";
            this.m_dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_dtpStartDate.Location = new System.Drawing.Point(93, 78);
            this.m_dtpStartDate.Name = "m_dtpStartDate";
            this.m_dtpStartDate.Size = new System.Drawing.Size(109, 20);
            this.m_dtpStartDate.TabIndex = 6;
            // 
            // m_btnExportConfig
            // 
            this.m_btnExportConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnExportConfig.Location = new System.Drawing.Point(412, 12);
            this.m_btnExportConfig.Name = "m_btnExportConfig";
            this.m_btnExportConfig.Size = new System.Drawing.Size(100, 23);
            this.m_btnExportConfig.TabIndex = 2;
            this.m_btnExportConfig.Text = "Settings..";
            this.m_btnExportConfig.Click += new System.EventHandler(this.m_btnExportConfig_Click);
            // 
            // m_lblExportProtocol
            // 
            this.m_lblExportProtocol.AutoSize = true;
            this.m_lblExportProtocol.BackColor = System.Drawing.Color.Transparent;
            this.m_lblExportProtocol.Location = new System.Drawing.Point(3, 111);
            this.m_lblExportProtocol.Name = "m_lblExportProtocol";
            this.m_lblExportProtocol.Size = new System.Drawing.Size(81, 13);
            this.m_lblExportProtocol.TabIndex = 11;
            this.m_lblExportProtocol.Text = "Export protocol:";
            // 
            // m_txtExportProtocol
            // 
            this.m_txtExportProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtExportProtocol.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtExportProtocol.Location = new System.Drawing.Point(3, 127);
            this.m_txtExportProtocol.Multiline = true;
            this.m_txtExportProtocol.Name = "m_txtExportProtocol";
            this.m_txtExportProtocol.ReadOnly = true;
            this.m_txtExportProtocol.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_txtExportProtocol.Size = new System.Drawing.Size(509, 177);
            this.m_txtExportProtocol.TabIndex = 12;
            this.m_txtExportProtocol.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            // 
            // m_txtExportSource
            // 
            this.m_txtExportSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtExportSource.ButtonStyle = Janus.Windows.GridEX.EditControls.EditButtonStyle.Ellipsis;
            this.m_txtExportSource.Location = new System.Drawing.Point(93, 47);
            this.m_txtExportSource.Name = "m_txtExportSource";
            this.m_txtExportSource.Size = new System.Drawing.Size(419, 20);
            this.m_txtExportSource.TabIndex = 4;
            this.m_txtExportSource.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.m_txtExportSource.ButtonClick += new System.EventHandler(this.m_txtExportSource_ButtonClick);
            // 
            // m_lblDest
            // 
            this.m_lblDest.AutoSize = true;
            this.m_lblDest.BackColor = System.Drawing.Color.Transparent;
            this.m_lblDest.Location = new System.Drawing.Point(3, 50);
            this.m_lblDest.Name = "m_lblDest";
            this.m_lblDest.Size = new System.Drawing.Size(63, 13);
            this.m_lblDest.TabIndex = 3;
            this.m_lblDest.Text = "Destination:";
            // 
            // m_cboExportDef
            // 
            this.m_cboExportDef.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboExportDef.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.m_cboExportDef.Location = new System.Drawing.Point(93, 14);
            this.m_cboExportDef.Name = "m_cboExportDef";
            this.m_cboExportDef.Size = new System.Drawing.Size(313, 20);
            this.m_cboExportDef.TabIndex = 1;
            this.m_cboExportDef.SelectedValueChanged += new System.EventHandler(this.m_cboExportDef_SelectedValueChanged);
            // 
            // m_lblExportDef
            // 
            this.m_lblExportDef.AutoSize = true;
            this.m_lblExportDef.BackColor = System.Drawing.Color.Transparent;
            this.m_lblExportDef.Location = new System.Drawing.Point(3, 18);
            this.m_lblExportDef.Name = "m_lblExportDef";
            this.m_lblExportDef.Size = new System.Drawing.Size(85, 13);
            this.m_lblExportDef.TabIndex = 0;
            this.m_lblExportDef.Text = "Export definition:";
            // 
            // m_tabProtocol
            // 
            this.m_tabProtocol.Controls.Add(this.m_ProtocolGrid);
            this.m_tabProtocol.Location = new System.Drawing.Point(1, 21);
            this.m_tabProtocol.Name = "m_tabProtocol";
            this.m_tabProtocol.Size = new System.Drawing.Size(515, 307);
            this.m_tabProtocol.TabStop = true;
            this.m_tabProtocol.Text = "Protocols";
            // 
            // m_ProtocolGrid
            // 
            this.m_ProtocolGrid.AllowColumnDrag = false;
            this.m_ProtocolGrid.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
            this.m_ProtocolGrid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.m_ProtocolGrid.ColumnAutoResize = true;
            m_ProtocolGrid_DesignTimeLayout.LayoutString = resources.GetString("m_ProtocolGrid_DesignTimeLayout.LayoutString"); 
            this.m_ProtocolGrid.DesignTimeLayout = m_ProtocolGrid_DesignTimeLayout;
            this.m_ProtocolGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ProtocolGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ProtocolGrid.GroupByBoxVisible = false;
            this.m_ProtocolGrid.Location = new System.Drawing.Point(0, 0);
            this.m_ProtocolGrid.Name = "m_ProtocolGrid";
            this.m_ProtocolGrid.Size = new System.Drawing.Size(515, 307);
            this.m_ProtocolGrid.TabIndex = 0;
            this.m_ProtocolGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.m_ProtocolGrid.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.m_ProtocolGrid_RowDoubleClick);
            this.m_ProtocolGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.m_ProtocolGrid_FormattingRow);
            this.m_ProtocolGrid.RecordsDeleted += new System.EventHandler(this.m_ProtocolGrid_RecordsDeleted);
            this.m_ProtocolGrid.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.m_ProtocolGrid_ColumnButtonClick);
            // 
            // ApplyButtonVisible
            // 
            this.ApplyButtonVisible = true;
            // 
            // AutoScaleDimensions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 369);
            this.Name = "ImportExportRecValuesForm";
            this.OKButtonVisible = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Operating Data Import";
            ((System.ComponentModel.ISupportInitialize)(this.backFrame)).EndInit();
            this.backFrame.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_TabStrip)).EndInit();
            this.m_TabStrip.ResumeLayout(false);
            this.m_tabImport.ResumeLayout(false);
            this.m_tabImport.PerformLayout();
            this.m_CalcExportTab.ResumeLayout(false);
            this.m_CalcExportTab.PerformLayout();
            this.m_tabProtocol.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ProtocolGrid)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
