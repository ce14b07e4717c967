/*
 * Runs a four-step test: load a stored reference system, recalculate its report with the current
 * calculator, show the differences, and export both results. Loading and recalculation run on one
 * BackgroundWorker, started with the string "LoadRefSystem" or "ReportData". DoWork returns either
 * a ReferenceSystem or a ReportData, and RunWorkerCompleted stores the result according to its
 * type. All state is held in two fields, _refSystem and _CalculatedData. DisableInput locks the
 * tabs while work runs. UpdateControls then enables each tab only when its state exists:
 * recalculation needs a reference, and comparison and export need a recalculation.
 */
namespace Jaldeto.WipClient
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Diagnostics;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Jaldeto.Facade;
    using Jaldeto.Facade.Calculation;
    using Jaldeto.Common;
    using static Jaldeto.Common.ReportPlantData;
    using Jaldeto.Quality;
    using Jaldeto.Quality.Logic;
    using Jaldeto.Reports;
    using Obrotro.Controls;
    using Obrotro.Framework;
    using System.IO;

    public class ReferenceSystemForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The loaded reference. It is null until a load succeeds and is reset to null at the start
        /// of every load.
        /// </summary>
        private ReferenceSystem _refSystem;
        /// <summary>
        /// The recalculated report. It stays null until a recalculation succeeds, and while it is
        /// non-null _refSystem is also non-null, because every load clears both fields.
        /// </summary>
        private ReportData _CalculatedData;

        #region Standard init code

        /// <summary>
        /// The combo is filled before UpdateControls runs, because UpdateCalculationControls sets
        /// its SelectedValue.
        /// </summary>
        public ReferenceSystemForm()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

			FormUtil.SetAppIcon(this);
			FormUtil.SetVisualStyles(this);
			
            //
            // Custom tasks
            //

			this.PopulateReportingsStepsCombo();
            this.UpdateControls();
			this.ClearStatus();
        }

        private void PopulateReportingsStepsCombo()
        {
            cboReportingSteps.Items.Clear();
            // Steps with several names are listed once.
            foreach (ReportingStep type in Enum.GetValues(typeof(ReportingStep)).Cast<ReportingStep>().Distinct())
            {
            	// Unused gets no entry; each other step is shown with the text found under the key
            	// "ReportingStep_" plus its name.
            	if(type == ReportingStep.Unused) continue;

            	cboReportingSteps.Items.Add(
            		Strings.Find("ReportingStep_" + type), type);
            }

        	// This default flag combination is the same one UpdateCalculationControls restores
        	// when no reference is loaded.
        	cboReportingSteps.SelectedValue = ReportingStep.DayProductionData285 
				| ReportingStep.MonthProductionData620 | ReportingStep.MaintenanceDataExcludingNonOperationalTimes3500;
        }

        #endregion

        #region Event handlers (form)

        private void txtRefSystemFile_ButtonClick(object sender, EventArgs e)
        {
            try
            {
                // The dialog only sets the file box text; the actual load is started by the
                // TextChanged handler.
                this.SelectReferenceSystemFile();
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Error selecting reference system file!", ex, this);
            }
        }

		private void txtRefSystemFile_TextChanged(object sender, EventArgs e)
		{
            try
            {
            	// The load runs on the worker thread; RunWorkerCompleted re-enables the tabs and
            	// resets the status.
            	this.ShowStatus("Loading reference system file...", 0);
                this.DisableInput();

				if (!this.bgWorker.IsBusy)
                {
                    bgWorker.RunWorkerAsync("LoadRefSystem");
                }
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Error loading reference system file!", ex, this);
            }
		}

		private void btnCalcReportData_Click(object sender, System.EventArgs e)
		{
			try
            {
                // The tabs are disabled before the worker starts, so the user cannot start a
                // second operation while one is running.
                this.DisableInput();
                
                if (!this.bgWorker.IsBusy)
                {
                	bgWorker.RunWorkerAsync("ReportData");
                }
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Error calculating report data!", ex, this);
            }
		}

		private void btnExportCalcResults_Click(object sender, System.EventArgs e)
		{
            try
            {
                this.ExportCalculationResults();
            }
            catch (Exception ex)
            {
            	WipClient.ShowException("Error exporting calculation results!", ex, this);
            }
		}

		/// <summary>
		/// While work runs, the first click only asks for cancellation and leaves the form open.
		/// The form closes only once no cancellation request is pending.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
            // Check if active operation
            if (this.bgWorker.IsBusy)
            {
                this.bgWorker.CancelAsync();
                return;
            }
			// Check if background operation is pending to cancel
            if (!this.bgWorker.CancellationPending)
            {
                Close();
            }
		}
		
		private void ReferenceSystemForm_FormClosing(object sender, FormClosingEventArgs e)
		{
            // Cancel form closing if active operation
			if (this.bgWorker.IsBusy)
            {
                // Closing is refused while the worker runs, so closing has to wait until the
                // operation completes or is cancelled.
                e.Cancel = true;
            }
		}

        #endregion

        #region Background worker

        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Get operation
            string op = e.Argument.ToString();
            
            BackgroundWorker worker;

			// The operation is chosen by the string passed to RunWorkerAsync; any other string
			// produces a null result and a cancelled run.
			if (op == "ReportData")
			{
                // Calculate report data
                worker = sender as BackgroundWorker;
                // Cancellation reaches the calculation only through Calculator_Progress, which
                // sets args.Cancel.
                e.Result = this.BuildReportData();
			}
            else if (op == "LoadRefSystem")
            {
                // Load reference system
                worker = sender as BackgroundWorker;
                // The old reference and its recalculation are dropped before loading (the new
                // reference must not be compared with the old result). If the load throws, the
                // field stays null and the dependent tabs stay disabled.
                this._refSystem = null;
                this._CalculatedData = null;
                // Constructing the ReferenceSystem reads the file; an exception here reaches
                // RunWorkerCompleted as e.Error.
                e.Result = new ReferenceSystem(this.txtRefSystemFile.Text);
            }
            else
            {
                worker = null;
                e.Result = null;
            }
            
            // Check if cancel
            if ( worker == null || worker.CancellationPending )
            {
                // Cancellation is checked only after the operation has returned, so a load always
                // runs to the end, even when the user asks to cancel it.
                e.Cancel = true;
            }
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Error and Cancelled are tested before Result on purpose: BackgroundWorker throws
                // when Result is read after a failed or cancelled run.
                if (e.Error != null)
                {
					WipClient.ShowException("Error executing background operation!", e.Error, this);
                }
                else if (e.Cancelled)
                {
                    WipClient.ShowWarning("Background operation canceled!", HelpId.NoHelpAvailiable, this);
                }
                else if (e.Result is ReferenceSystem)
            	{
            		this._refSystem = (ReferenceSystem) e.Result;
            	}
            	else if (e.Result is ReportData)
            	{
            		// The property setter is used, not the field, so the tabs and the comparison
            		// grid refresh as soon as the data arrives.
            		this.CalculatedData = (ReportData) e.Result;
            	}
				else
                {
					WipClient.ShowError("Invalid result type!", HelpId.NoHelpAvailiable, this);
                }
            }
            finally
            {
                // Update ui
                this.UpdateControls();
                // Clear status
                this.ClearStatus();
            }
        }

        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ReportProgress raises this on the UI thread, so status controls can be updated here.
            ShowStatus(e.UserState.ToString(), e.ProgressPercentage);
        }

        #endregion

        #region Members

        /// <summary>
        /// Updates controls
        /// </summary>
        private void UpdateControls()
        {
            // While the worker runs, the locked state set by DisableInput is kept. The setter of
            // CalculatedData can call this method at any time.
            if (this.bgWorker.IsBusy)
            	return;
            
            this.UpdateRefSystemControls();
            this.UpdateCalculationControls();
            this.UpdateReportingControls();

        	// The tab rules are applied after the section updates, which read the same two fields.
        	this.tabRecalculate.Enabled = this._refSystem != null;
        	this.tabCompare.Enabled = this.CalculatedData != null;
        	this.tabExport.Enabled = this.CalculatedData != null;

			this.tabRefSystem.Enabled = true;
			// This undoes the "Cancel" caption set by DisableInput.
			this.btnClose.Text = "Close";
		}
        
        private ReportData CalculatedData
        {
			get { return this._CalculatedData; }
			set
			{
				this._CalculatedData = value;
				// Every assignment rebuilds the comparison, so assigning the same report again
				// re-runs ResultComparer.
				this.UpdateControls();
			}
        }

		private void DisableInput()
		{
            this.tabRefSystem.Enabled = false;
            this.tabRecalculate.Enabled = false;
            this.tabCompare.Enabled = false;
            this.tabExport.Enabled = false;
            
            // While work runs, the close button acts as a cancel button; btnClose_Click checks
            // IsBusy to choose which action to take.
            this.btnClose.Text = "Cancel";
        }

        private void ShowStatus(string msg, int progress)
        {
            // The value is kept within the bar's range; for example, with a range of 0 to 100, a
            // value of 150 becomes 100 and -5 becomes 0.
            progress = Math.Min(this.progressBar.Maximum, progress);
            progress = Math.Max(this.progressBar.Minimum, progress);
            
			this.statusLabel.Text = msg;
			this.progressBar.Value = progress;
        }

        private void ClearStatus()
        {
            this.ShowStatus("Ready", 0);
        }

		#region Ref System controls

        private void UpdateRefSystemControls()
        {
			if (this._refSystem == null)
			{
				// Clear control
				this.txtCreated.Text = "";
				this.txtRemarks.Text = "";
				this.txtPlantName.Text = "";
	            
				this.txtJaldetoVersionA.Text = "";
				this.txtCalcVersionA.Text = "";
				this.txtCalcTimeA.Text = "";
			}
			else
			{
				ReportData refData = this._refSystem.ReportData;
	            
				this.txtCreated.Text = this._refSystem.Info.CreationDate.ToShortDateString()
					+ " " + this._refSystem.Info.CreationDate.ToShortTimeString();
				// Single LF line breaks become CRLF so the multiline Windows text box shows them
				// as separate lines.
				this.txtRemarks.Text = string.IsNullOrEmpty(this._refSystem.Info.Remarks) ? 
									   "" : this._refSystem.Info.Remarks.Replace("\n", "\r\n");
				this.txtPlantName.Text = this._refSystem.PlantDoc.PlantName;

				this.txtJaldetoVersionA.Text = refData.JaldetoVersion;
				this.txtCalcVersionA.Text = refData.CalcVersion;
				// CalcTime is in milliseconds; for example, 90500 is shown as 00:01:30.5000000.
				this.txtCalcTimeA.Text = TimeSpan.FromMilliseconds(refData.CalcTime).ToString();
			}
		}

        private void SelectReferenceSystemFile()
        {
			OpenFileDialog dialog = new OpenFileDialog();
        	// The filter lists only files with the "brefsys" extension.
        	dialog.Filter = Util.BuildFileFilter(
        		"References system",
				new string[] {"brefsys"});
			dialog.FilterIndex = 0;
			dialog.CheckPathExists = true;
			dialog.CheckFileExists = true;
			dialog.Title = "Open reference system";
			
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
        		this.txtRefSystemFile.Text = dialog.FileName;
			}
        }

        #endregion

		#region Calculation controls

        /// <summary>
        /// These controls only display the reference's stored settings; BuildReportData reads the
        /// same values from _refSystem, not from these controls.
        /// </summary>
        private void UpdateCalculationControls()
        {
            if (this._refSystem == null)
            {
                // Clear control
				this.dtpFirst.Value = DateTime.Now;
				this.dtpLast.Value = DateTime.Now;
				this.cboReportingSteps.SelectedValue = ReportingStep.DayProductionData285
					| ReportingStep.MonthProductionData620 | ReportingStep.MaintenanceDataExcludingNonOperationalTimes3500;
				this.chkDebug.Checked = false;
            }
            else
            {
            	ReportData refData = this._refSystem.ReportData;
            
            	this.dtpFirst.Value = refData.PeriodFirst.Date;
            	this.dtpLast.Value = refData.PeriodLast.Date;
				try
				{
					// ReportingSteps is stored as text, for example a comma-separated list of flag
					// names. Enum.Parse turns it back into the combined value.
					this.cboReportingSteps.SelectedValue = (ReportingStep) Enum.Parse(typeof(ReportingStep), refData.ReportingSteps);
				}
				catch
				{
					// Forget invalid reportings steps flags
				}
				
				this.chkDebug.Checked = refData.DebugMode;
            }
        }

        /// <summary>
        /// Runs on the worker thread and recalculates with the reference's own period, steps and
        /// debug flag. Only the calculator code can differ from what produced the stored report.
        /// </summary>
        private ReportData BuildReportData()
        {
        	Period period = new Period(
        		this._refSystem.ReportData.PeriodFirst.Date, 
				this._refSystem.ReportData.PeriodLast.Date);

        	ReportingStep steps = (ReportingStep) Enum.Parse(typeof(ReportingStep), this
        		._refSystem.ReportData.ReportingSteps);
        	
        	bool debug = this._refSystem.ReportData.DebugMode;
        	
        	// Only the first report pack row of the plant document is used for the manual inputs.
        	ReportPackData.ReportPackRow rpRow = this._refSystem.PlantDoc.ReportPackData.ReportPack[0];
            ManualInput manualInputs = new ManualInput(this._refSystem.PlantDoc, rpRow);
        	
            // A new calculator is built for each run. The final argument and the UseCompiler
            // setting are passed through unchanged.
            ReportCalculator2012 calculator = new ReportCalculator2012(this._refSystem.PlantDoc, manualInputs, Properties.Settings.Default.UseCompiler, true);
        	try
			{
				calculator.Progress += Calculator_Progress;
				return calculator.CalculateReport(steps, period, debug);
			}
			finally
			{
				// Detaching in finally keeps the form's handler from staying on the calculator
				// after a failed or cancelled run.
				calculator.Progress -= Calculator_Progress;
			}
        }

        private void Calculator_Progress(object sender, ProgressEventArgs args)
        {
            // The calculator reports a fraction. For example, 0.375 becomes 37, and 1.2 becomes
            // 120, which is then capped at 100.
            int progress = (int)(args.Progress * 100);
            progress = Math.Min(100, progress);
            progress = Math.Max(0, progress);
            bgWorker.ReportProgress(progress, args.Message);
            if (bgWorker.CancellationPending)
            {
                // This is how a cancel request reaches the calculation. Afterwards, DoWork sees
                // CancellationPending and marks the run as cancelled.
                args.Cancel = true;
            }
        }

        #endregion

        #region Reporting controls

        private void UpdateReportingControls()
        {
            if (this._CalculatedData == null)
            {
				this.txtJaldetoVersionB.Text = "";
				this.txtCalcVersionB.Text = "";
				this.txtCalcTimeB.Text = "";
                // Passing null unbinds the grid, so a new load does not leave the old comparison
                // visible.
                this.grid.SetDataBinding(null, null);
            }
            else
            {
				this.txtJaldetoVersionB.Text = this._CalculatedData.JaldetoVersion;
				this.txtCalcVersionB.Text = this._CalculatedData.CalcVersion;
				this.txtCalcTimeB.Text = TimeSpan.FromMilliseconds(this._CalculatedData.CalcTime).ToString();

				// Comparing needs the reference, which is non-null here because a load always
				// clears the calculated data too.
				TestResultData dsDiff = new ResultComparer(this._refSystem, this._CalculatedData).Compare();
                grid.SetDataBinding(dsDiff, "CalcCompare");
            }
        }

        private string Compare(AvgValue refValue, AvgValue calcValue)
        {
            StringBuilder retval = new StringBuilder();
            
            if (refValue.IsAvgNull && calcValue.IsAvgNull) return retval.ToString();
            
            // A missing value counts as 0. For example, a reference average of 5 and a missing
            // recalculated one give "AVG: 5".
            double refAvg = refValue.IsAvgNull ? 0 : refValue.Avg;
            double calcAvg = calcValue.IsAvgNull ? 0 : calcValue.Avg;
            retval.AppendFormat("AVG: {0}", Math.Abs(refAvg-calcAvg));
            
            if (refValue.IsAvgNull && calcValue.IsAvgNull) return retval.ToString();

            double refUncert = refValue.IsUncertNull ? 0 : refValue.Uncert;
            double calcUncert = calcValue.IsUncertNull ? 0 : calcValue.Uncert;
            // Uncertainties are compared the same way, as an absolute difference with missing
            // values counted as 0.
            retval.AppendFormat(", SD: {0}", Math.Abs(refUncert-calcUncert));
            
            return retval.ToString();
        }

        public AvgValue GetCommonResult(ReportData data, string key)
        {
            AvgValue rv = new AvgValue();
            // If no row has the key, the result is an empty AvgValue; each column is copied only
            // when it is not null.
            CommonRow commonRow = data.Plant.Common.FindByKey(key);
            if (commonRow != null)
            {
                if (!commonRow.IsAVGNull())
                {
                	rv.Avg = commonRow.AVG;
                }
                if (!commonRow.IsSDNull())
                {
                	rv.Uncert = commonRow.SD;
                }
            }
            return rv;
        }

        #endregion

		#region Export data

        private void ExportCalculationResults()
        {
            string exportPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The default location is a TestResults folder under the user's documents. It is
            // created first so the folder dialog can open there.
            exportPath = Path.Combine(exportPath, "Jaldeto\\TestResults");
            
            if (!Directory.Exists(exportPath))
            {
                Directory.CreateDirectory(exportPath);
            }
            
            this.fbDialog.SelectedPath = exportPath;
            if (this.fbDialog.ShowDialog(this) != DialogResult.OK)
                return;
            
            exportPath = this.fbDialog.SelectedPath;
			// Results go into a subfolder named after the trimmed plant name. BuildValidPath is
			// applied to the joined path before the folder is created.
			exportPath = FileSystem.BuildValidPath(exportPath + @"\" + this._refSystem.PlantDoc.PlantName.Trim());
            
            if (!Directory.Exists(exportPath))
            {
                Directory.CreateDirectory(exportPath);
            }

            try
            {
                this.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                // Folder A gets the stored reference report and folder B the recalculated one. The
                // file prefixes keep the names apart after they are copied together.
                this.ExportReportData(this._refSystem.PlantDoc, this._refSystem.ReportData, Path.Combine(exportPath, "A"), "A-");
                this.ExportReportData(this._refSystem.PlantDoc, this._CalculatedData, Path.Combine(exportPath, "B"), "B-");
            }
            finally
            {
                // Cursor and form state are restored even when an export throws. The exception
                // then reaches the click handler, and Explorer is not opened.
                this.Cursor = this.DefaultCursor;
                this.Enabled = true;
            }
            
            // Explorer opens the plant folder, which holds both the A and B folders.
            OpenPathInExplorer(exportPath);
        }

        private void ExportReportData(PlantDocument doc, ReportData repData, string dir, string prefix)
        {
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            
            // Writes one file for the plant table and one per entry in Lines. For example, prefix
            // "B-" and line "L2" give "B-Line-L2.xml".
            string path = Path.Combine(dir, FileSystem.BuildValidFileName(prefix + "Plant.xml"));
            Obrotro.Excel.DataSetExport.ExportToExcel(repData.Plant, path);
            
            foreach (string lineName in repData.Lines.Keys)
            {
                path = Path.Combine(dir, FileSystem.BuildValidFileName(prefix + "Line-" + lineName + ".xml"));
                Obrotro.Excel.DataSetExport.ExportToExcel(repData.Lines[lineName], path);
            }
        }

        private void OpenPathInExplorer(string path)
        {
            try
            {
                Process process = new Process();
                ProcessStartInfo psI = new ProcessStartInfo("explorer", path);
                process.StartInfo = psI;
                process.Start();
            }
            catch (Exception ex)
            {
                // A failure to start Explorer is only reported. The files have already been
                // written at this point.
                WipClient.ShowException("Error opening export folder!", ex);
            }
        }

        #endregion

		#endregion

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not during
            // finalization.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			Janus.Windows.GridEX.GridEXLayout grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReferenceSystemForm));
			this.btnClose = new Janus.Windows.EditControls.UIButton();
			this.bgWorker = new System.ComponentModel.BackgroundWorker();
			this.statusLabel = new System.Windows.Forms.Label();
			this.progressBar = new Janus.Windows.EditControls.UIProgressBar();
			this.tabExport = new Janus.Windows.UI.Tab.UITabPage();
			this.btnExportCalcResults = new Janus.Windows.EditControls.UIButton();
			this.tabCompare = new Janus.Windows.UI.Tab.UITabPage();
			this.grid = new Janus.Windows.GridEX.GridEX();
			this.tabRecalculate = new Janus.Windows.UI.Tab.UITabPage();
			this.grpB = new Janus.Windows.EditControls.UIGroupBox();
			this.txtCalcTimeB = new Janus.Windows.GridEX.EditControls.EditBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtCalcVersionB = new Janus.Windows.GridEX.EditControls.EditBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtJaldetoVersionB = new Janus.Windows.GridEX.EditControls.EditBox();
			this.label5 = new System.Windows.Forms.Label();
			this.grpA = new Janus.Windows.EditControls.UIGroupBox();
			this.txtCalcTimeA = new Janus.Windows.GridEX.EditControls.EditBox();
			this.lblCalcTime = new System.Windows.Forms.Label();
			this.txtCalcVersionA = new Janus.Windows.GridEX.EditControls.EditBox();
			this.lblCalcVersion = new System.Windows.Forms.Label();
			this.txtJaldetoVersionA = new Janus.Windows.GridEX.EditControls.EditBox();
			this.lblJaldetoVersion = new System.Windows.Forms.Label();
			this.chkDebug = new Janus.Windows.EditControls.UICheckBox();
			this.lblReportingSteps = new System.Windows.Forms.Label();
			this.cboReportingSteps = new Janus.Windows.EditControls.UIComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.dtpFirst = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.dtpLast = new System.Windows.Forms.DateTimePicker();
			this.btnCalcReportData = new Janus.Windows.EditControls.UIButton();
			this.tabRefSystem = new Janus.Windows.UI.Tab.UITabPage();
			this.txtRemarks = new Janus.Windows.GridEX.EditControls.EditBox();
			this.lblRemarks = new System.Windows.Forms.Label();
			this.txtCreated = new Janus.Windows.GridEX.EditControls.EditBox();
			this.lblCreated = new System.Windows.Forms.Label();
			this.txtPlantName = new Janus.Windows.GridEX.EditControls.EditBox();
			this.lblPlantName = new System.Windows.Forms.Label();
			this.lblRefSystemFile = new System.Windows.Forms.Label();
			this.txtRefSystemFile = new Janus.Windows.GridEX.EditControls.EditBox();
			this.tabStrip = new Janus.Windows.UI.Tab.UITab();
			this.fbDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.tabExport.SuspendLayout();
			this.tabCompare.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.tabRecalculate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpB)).BeginInit();
			this.grpB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpA)).BeginInit();
			this.grpA.SuspendLayout();
			this.tabRefSystem.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabStrip)).BeginInit();
			this.tabStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(368, 277);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// bgWorker
			// 
			this.bgWorker.WorkerReportsProgress = true;
			this.bgWorker.WorkerSupportsCancellation = true;
			this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
			this.bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ProgressChanged);
			this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
			// 
			// statusLabel
			// 
			this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.statusLabel.AutoEllipsis = true;
			this.statusLabel.BackColor = System.Drawing.SystemColors.Control;
			this.statusLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.statusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.statusLabel.ForeColor = System.Drawing.SystemColors.InfoText;
			this.statusLabel.Location = new System.Drawing.Point(103, 279);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(259, 18);
			this.statusLabel.TabIndex = 2;
			this.statusLabel.Text = "Status";
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.statusLabel.UseCompatibleTextRendering = true;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.progressBar.Location = new System.Drawing.Point(9, 277);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(88, 22);
			this.progressBar.TabIndex = 1;
			// 
			// tabExport
			// 
			this.tabExport.Controls.Add(this.btnExportCalcResults);
			this.tabExport.Location = new System.Drawing.Point(1, 21);
			this.tabExport.Name = "tabExport";
			this.tabExport.Size = new System.Drawing.Size(452, 246);
			this.tabExport.TabStop = true;
			this.tabExport.Text = "4. Export";
			// 
			// btnExportCalcResults
			// 
			this.btnExportCalcResults.Location = new System.Drawing.Point(11, 14);
			this.btnExportCalcResults.Name = "btnExportCalcResults";
			this.btnExportCalcResults.Size = new System.Drawing.Size(191, 48);
			this.btnExportCalcResults.TabIndex = 5;
			this.btnExportCalcResults.Text = "Export calculation results...";
			this.btnExportCalcResults.Click += new System.EventHandler(this.btnExportCalcResults_Click);
			// 
			// tabCompare
			// 
			this.tabCompare.Controls.Add(this.grid);
			this.tabCompare.Location = new System.Drawing.Point(1, 21);
			this.tabCompare.Name = "tabCompare";
			this.tabCompare.Size = new System.Drawing.Size(452, 246);
			this.tabCompare.TabStop = true;
			this.tabCompare.Text = "3. Summary (Plant)";
			// 
			// grid
			// 
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
			grid_DesignTimeLayout.LayoutString = resources.GetString("grid_DesignTimeLayout.LayoutString");
			this.grid.DesignTimeLayout = grid_DesignTimeLayout;
			this.grid.GroupByBoxVisible = false;
			this.grid.Location = new System.Drawing.Point(3, 3);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(446, 240);
			this.grid.TabIndex = 7;
			// 
			// tabRecalculate
			// 
			this.tabRecalculate.Controls.Add(this.grpB);
			this.tabRecalculate.Controls.Add(this.grpA);
			this.tabRecalculate.Controls.Add(this.chkDebug);
			this.tabRecalculate.Controls.Add(this.lblReportingSteps);
			this.tabRecalculate.Controls.Add(this.cboReportingSteps);
			this.tabRecalculate.Controls.Add(this.label1);
			this.tabRecalculate.Controls.Add(this.dtpFirst);
			this.tabRecalculate.Controls.Add(this.label2);
			this.tabRecalculate.Controls.Add(this.dtpLast);
			this.tabRecalculate.Controls.Add(this.btnCalcReportData);
			this.tabRecalculate.Location = new System.Drawing.Point(1, 21);
			this.tabRecalculate.Name = "tabRecalculate";
			this.tabRecalculate.Size = new System.Drawing.Size(452, 246);
			this.tabRecalculate.TabStop = true;
			this.tabRecalculate.Text = "2. Recalculate";
			// 
			// grpB
			// 
			this.grpB.BackColor = System.Drawing.Color.Transparent;
			this.grpB.Controls.Add(this.txtCalcTimeB);
			this.grpB.Controls.Add(this.label3);
			this.grpB.Controls.Add(this.txtCalcVersionB);
			this.grpB.Controls.Add(this.label4);
			this.grpB.Controls.Add(this.txtJaldetoVersionB);
			this.grpB.Controls.Add(this.label5);
			this.grpB.Location = new System.Drawing.Point(226, 97);
			this.grpB.Name = "grpB";
			this.grpB.Size = new System.Drawing.Size(207, 124);
			this.grpB.TabIndex = 16;
			this.grpB.Text = "Recalculation ";
			// 
			// txtCalcTimeB
			// 
			this.txtCalcTimeB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtCalcTimeB.BackColor = System.Drawing.SystemColors.Info;
			this.txtCalcTimeB.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtCalcTimeB.Location = new System.Drawing.Point(106, 78);
			this.txtCalcTimeB.MaxLength = 50;
			this.txtCalcTimeB.Name = "txtCalcTimeB";
			this.txtCalcTimeB.ReadOnly = true;
			this.txtCalcTimeB.Size = new System.Drawing.Size(95, 20);
			this.txtCalcTimeB.TabIndex = 23;
			this.txtCalcTimeB.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(6, 81);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(84, 13);
			this.label3.TabIndex = 22;
			this.label3.Text = "&Calculation time:";
			// 
			// txtCalcVersionB
			// 
			this.txtCalcVersionB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtCalcVersionB.BackColor = System.Drawing.SystemColors.Info;
			this.txtCalcVersionB.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtCalcVersionB.Location = new System.Drawing.Point(106, 52);
			this.txtCalcVersionB.MaxLength = 50;
			this.txtCalcVersionB.Name = "txtCalcVersionB";
			this.txtCalcVersionB.ReadOnly = true;
			this.txtCalcVersionB.Size = new System.Drawing.Size(95, 20);
			this.txtCalcVersionB.TabIndex = 21;
			this.txtCalcVersionB.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point(6, 55);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(94, 13);
			this.label4.TabIndex = 20;
			this.label4.Text = "&Calculator version:";
			// 
			// txtJaldetoVersionB
			// 
			this.txtJaldetoVersionB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtJaldetoVersionB.BackColor = System.Drawing.SystemColors.Info;
			this.txtJaldetoVersionB.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtJaldetoVersionB.Location = new System.Drawing.Point(106, 26);
			this.txtJaldetoVersionB.MaxLength = 50;
			this.txtJaldetoVersionB.Name = "txtJaldetoVersionB";
			this.txtJaldetoVersionB.ReadOnly = true;
			this.txtJaldetoVersionB.Size = new System.Drawing.Size(95, 20);
			this.txtJaldetoVersionB.TabIndex = 19;
			this.txtJaldetoVersionB.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Location = new System.Drawing.Point(6, 29);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(81, 13);
			this.label5.TabIndex = 18;
			this.label5.Text = "&JALDETO version:";
			// 
			// grpA
			// 
			this.grpA.BackColor = System.Drawing.Color.Transparent;
			this.grpA.Controls.Add(this.txtCalcTimeA);
			this.grpA.Controls.Add(this.lblCalcTime);
			this.grpA.Controls.Add(this.txtCalcVersionA);
			this.grpA.Controls.Add(this.lblCalcVersion);
			this.grpA.Controls.Add(this.txtJaldetoVersionA);
			this.grpA.Controls.Add(this.lblJaldetoVersion);
			this.grpA.Location = new System.Drawing.Point(12, 97);
			this.grpA.Name = "grpA";
			this.grpA.Size = new System.Drawing.Size(207, 124);
			this.grpA.TabIndex = 15;
			this.grpA.Text = "Calculation (reference system)";
			// 
			// txtCalcTimeA
			// 
			this.txtCalcTimeA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtCalcTimeA.BackColor = System.Drawing.SystemColors.Info;
			this.txtCalcTimeA.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtCalcTimeA.Location = new System.Drawing.Point(106, 78);
			this.txtCalcTimeA.MaxLength = 50;
			this.txtCalcTimeA.Name = "txtCalcTimeA";
			this.txtCalcTimeA.ReadOnly = true;
			this.txtCalcTimeA.Size = new System.Drawing.Size(95, 20);
			this.txtCalcTimeA.TabIndex = 17;
			this.txtCalcTimeA.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// lblCalcTime
			// 
			this.lblCalcTime.AutoSize = true;
			this.lblCalcTime.BackColor = System.Drawing.Color.Transparent;
			this.lblCalcTime.Location = new System.Drawing.Point(6, 81);
			this.lblCalcTime.Name = "lblCalcTime";
			this.lblCalcTime.Size = new System.Drawing.Size(84, 13);
			this.lblCalcTime.TabIndex = 16;
			this.lblCalcTime.Text = "&Calculation time:";
			// 
			// txtCalcVersionA
			// 
			this.txtCalcVersionA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtCalcVersionA.BackColor = System.Drawing.SystemColors.Info;
			this.txtCalcVersionA.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtCalcVersionA.Location = new System.Drawing.Point(106, 52);
			this.txtCalcVersionA.MaxLength = 50;
			this.txtCalcVersionA.Name = "txtCalcVersionA";
			this.txtCalcVersionA.ReadOnly = true;
			this.txtCalcVersionA.Size = new System.Drawing.Size(95, 20);
			this.txtCalcVersionA.TabIndex = 15;
			this.txtCalcVersionA.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// lblCalcVersion
			// 
			this.lblCalcVersion.AutoSize = true;
			this.lblCalcVersion.BackColor = System.Drawing.Color.Transparent;
			this.lblCalcVersion.Location = new System.Drawing.Point(6, 55);
			this.lblCalcVersion.Name = "lblCalcVersion";
			this.lblCalcVersion.Size = new System.Drawing.Size(94, 13);
			this.lblCalcVersion.TabIndex = 14;
			this.lblCalcVersion.Text = "&Calculator version:";
			// 
			// txtJaldetoVersionA
			// 
			this.txtJaldetoVersionA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtJaldetoVersionA.BackColor = System.Drawing.SystemColors.Info;
			this.txtJaldetoVersionA.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtJaldetoVersionA.Location = new System.Drawing.Point(106, 26);
			this.txtJaldetoVersionA.MaxLength = 50;
			this.txtJaldetoVersionA.Name = "txtJaldetoVersionA";
			this.txtJaldetoVersionA.ReadOnly = true;
			this.txtJaldetoVersionA.Size = new System.Drawing.Size(95, 20);
			this.txtJaldetoVersionA.TabIndex = 13;
			this.txtJaldetoVersionA.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// lblJaldetoVersion
			// 
			this.lblJaldetoVersion.AutoSize = true;
			this.lblJaldetoVersion.BackColor = System.Drawing.Color.Transparent;
			this.lblJaldetoVersion.Location = new System.Drawing.Point(6, 29);
			this.lblJaldetoVersion.Name = "lblJaldetoVersion";
			this.lblJaldetoVersion.Size = new System.Drawing.Size(81, 13);
			this.lblJaldetoVersion.TabIndex = 12;
			this.lblJaldetoVersion.Text = "&JALDETO version:";
			// 
			// chkDebug
			// 
			this.chkDebug.BackColor = System.Drawing.Color.Transparent;
			this.chkDebug.Enabled = false;
			this.chkDebug.Location = new System.Drawing.Point(99, 68);
			this.chkDebug.Name = "chkDebug";
			this.chkDebug.Size = new System.Drawing.Size(134, 23);
			this.chkDebug.TabIndex = 5;
			this.chkDebug.TabStop = false;
			this.chkDebug.Text = "Generate debug info";
			// 
			// lblReportingSteps
			// 
			this.lblReportingSteps.AutoSize = true;
			this.lblReportingSteps.BackColor = System.Drawing.Color.Transparent;
			this.lblReportingSteps.Location = new System.Drawing.Point(9, 46);
			this.lblReportingSteps.Name = "lblReportingSteps";
			this.lblReportingSteps.Size = new System.Drawing.Size(84, 13);
			this.lblReportingSteps.TabIndex = 2;
			this.lblReportingSteps.Text = "Reporting steps:";
			// 
			// cboReportingSteps
			// 
			this.cboReportingSteps.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.cboReportingSteps.Enabled = false;
			this.cboReportingSteps.Location = new System.Drawing.Point(99, 42);
			this.cboReportingSteps.Name = "cboReportingSteps";
			this.cboReportingSteps.Size = new System.Drawing.Size(231, 20);
			this.cboReportingSteps.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(9, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "Reporting period:";
			// 
			// dtpFirst
			// 
			this.dtpFirst.Enabled = false;
			this.dtpFirst.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpFirst.Location = new System.Drawing.Point(99, 16);
			this.dtpFirst.Name = "dtpFirst";
			this.dtpFirst.Size = new System.Drawing.Size(104, 20);
			this.dtpFirst.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(209, 18);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(10, 13);
			this.label2.TabIndex = 13;
			this.label2.Text = "-";
			// 
			// dtpLast
			// 
			this.dtpLast.Enabled = false;
			this.dtpLast.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpLast.Location = new System.Drawing.Point(226, 16);
			this.dtpLast.Name = "dtpLast";
			this.dtpLast.Size = new System.Drawing.Size(104, 20);
			this.dtpLast.TabIndex = 14;
			// 
			// btnCalcReportData
			// 
			this.btnCalcReportData.Location = new System.Drawing.Point(336, 16);
			this.btnCalcReportData.Name = "btnCalcReportData";
			this.btnCalcReportData.Size = new System.Drawing.Size(97, 48);
			this.btnCalcReportData.TabIndex = 4;
			this.btnCalcReportData.Text = "Recalculate...";
			this.btnCalcReportData.Click += new System.EventHandler(this.btnCalcReportData_Click);
			// 
			// tabRefSystem
			// 
			this.tabRefSystem.Controls.Add(this.txtRemarks);
			this.tabRefSystem.Controls.Add(this.lblRemarks);
			this.tabRefSystem.Controls.Add(this.txtCreated);
			this.tabRefSystem.Controls.Add(this.lblCreated);
			this.tabRefSystem.Controls.Add(this.txtPlantName);
			this.tabRefSystem.Controls.Add(this.lblPlantName);
			this.tabRefSystem.Controls.Add(this.lblRefSystemFile);
			this.tabRefSystem.Controls.Add(this.txtRefSystemFile);
			this.tabRefSystem.Location = new System.Drawing.Point(1, 21);
			this.tabRefSystem.Name = "tabRefSystem";
			this.tabRefSystem.Size = new System.Drawing.Size(452, 246);
			this.tabRefSystem.TabStop = true;
			this.tabRefSystem.Text = "1. Load reference system";
			// 
			// txtRemarks
			// 
			this.txtRemarks.AcceptsReturn = true;
			this.txtRemarks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtRemarks.BackColor = System.Drawing.SystemColors.Info;
			this.txtRemarks.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtRemarks.Location = new System.Drawing.Point(109, 92);
			this.txtRemarks.Multiline = true;
			this.txtRemarks.Name = "txtRemarks";
			this.txtRemarks.ReadOnly = true;
			this.txtRemarks.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtRemarks.Size = new System.Drawing.Size(340, 141);
			this.txtRemarks.TabIndex = 13;
			this.txtRemarks.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// lblRemarks
			// 
			this.lblRemarks.AutoSize = true;
			this.lblRemarks.BackColor = System.Drawing.Color.Transparent;
			this.lblRemarks.Location = new System.Drawing.Point(9, 92);
			this.lblRemarks.Name = "lblRemarks";
			this.lblRemarks.Size = new System.Drawing.Size(52, 13);
			this.lblRemarks.TabIndex = 12;
			this.lblRemarks.Text = "&Remarks:";
			// 
			// txtCreated
			// 
			this.txtCreated.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtCreated.BackColor = System.Drawing.SystemColors.Info;
			this.txtCreated.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtCreated.Location = new System.Drawing.Point(109, 40);
			this.txtCreated.MaxLength = 50;
			this.txtCreated.Name = "txtCreated";
			this.txtCreated.ReadOnly = true;
			this.txtCreated.Size = new System.Drawing.Size(114, 20);
			this.txtCreated.TabIndex = 3;
			this.txtCreated.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// lblCreated
			// 
			this.lblCreated.AutoSize = true;
			this.lblCreated.BackColor = System.Drawing.Color.Transparent;
			this.lblCreated.Location = new System.Drawing.Point(9, 43);
			this.lblCreated.Name = "lblCreated";
			this.lblCreated.Size = new System.Drawing.Size(65, 13);
			this.lblCreated.TabIndex = 2;
			this.lblCreated.Text = "&Created on:";
			// 
			// txtPlantName
			// 
			this.txtPlantName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtPlantName.BackColor = System.Drawing.SystemColors.Info;
			this.txtPlantName.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtPlantName.Location = new System.Drawing.Point(109, 66);
			this.txtPlantName.MaxLength = 50;
			this.txtPlantName.Name = "txtPlantName";
			this.txtPlantName.ReadOnly = true;
			this.txtPlantName.Size = new System.Drawing.Size(340, 20);
			this.txtPlantName.TabIndex = 5;
			this.txtPlantName.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// lblPlantName
			// 
			this.lblPlantName.AutoSize = true;
			this.lblPlantName.BackColor = System.Drawing.Color.Transparent;
			this.lblPlantName.Location = new System.Drawing.Point(9, 69);
			this.lblPlantName.Name = "lblPlantName";
			this.lblPlantName.Size = new System.Drawing.Size(63, 13);
			this.lblPlantName.TabIndex = 4;
			this.lblPlantName.Text = "&Plant name:";
			// 
			// lblRefSystemFile
			// 
			this.lblRefSystemFile.AutoSize = true;
			this.lblRefSystemFile.BackColor = System.Drawing.Color.Transparent;
			this.lblRefSystemFile.Location = new System.Drawing.Point(9, 12);
			this.lblRefSystemFile.Name = "lblRefSystemFile";
			this.lblRefSystemFile.Size = new System.Drawing.Size(56, 13);
			this.lblRefSystemFile.TabIndex = 0;
			this.lblRefSystemFile.Text = "Select file:";
			// 
			// txtRefSystemFile
			// 
			this.txtRefSystemFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtRefSystemFile.ButtonStyle = Janus.Windows.GridEX.EditControls.EditButtonStyle.Ellipsis;
			this.txtRefSystemFile.Location = new System.Drawing.Point(109, 9);
			this.txtRefSystemFile.Name = "txtRefSystemFile";
			this.txtRefSystemFile.ReadOnly = true;
			this.txtRefSystemFile.Size = new System.Drawing.Size(340, 20);
			this.txtRefSystemFile.TabIndex = 1;
			this.txtRefSystemFile.ButtonClick += new System.EventHandler(this.txtRefSystemFile_ButtonClick);
			this.txtRefSystemFile.TextChanged += new System.EventHandler(this.txtRefSystemFile_TextChanged);
			// 
			// tabStrip
			// 
			this.tabStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
			this.tabStrip.Location = new System.Drawing.Point(0, 0);
			this.tabStrip.Name = "tabStrip";
			this.tabStrip.Size = new System.Drawing.Size(454, 268);
			this.tabStrip.TabIndex = 0;
			this.tabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.tabRefSystem,
            this.tabRecalculate,
            this.tabCompare,
            this.tabExport});
			this.tabStrip.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2003;
			// 
			// ReferenceSystemForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(454, 309);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.tabStrip);
			this.Controls.Add(this.btnClose);
			this.MinimumSize = new System.Drawing.Size(464, 326);
			this.Name = "ReferenceSystemForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reference System Tests";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReferenceSystemForm_FormClosing);
			this.tabExport.ResumeLayout(false);
			this.tabCompare.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.tabRecalculate.ResumeLayout(false);
			this.tabRecalculate.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpB)).EndInit();
			this.grpB.ResumeLayout(false);
			this.grpB.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpA)).EndInit();
			this.grpA.ResumeLayout(false);
			this.grpA.PerformLayout();
			this.tabRefSystem.ResumeLayout(false);
			this.tabRefSystem.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabStrip)).EndInit();
			this.tabStrip.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private Janus.Windows.EditControls.UIButton btnClose;
        /// <summary>
        /// The only background worker; it runs both the load and the recalculation, so the two can
        /// never run at the same time.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgWorker;
        private System.Windows.Forms.Label statusLabel;
        private Janus.Windows.EditControls.UIProgressBar progressBar;
        private Janus.Windows.UI.Tab.UITabPage tabExport;
        private Janus.Windows.UI.Tab.UITabPage tabCompare;
        private Janus.Windows.GridEX.GridEX grid;
        private Janus.Windows.UI.Tab.UITabPage tabRecalculate;
        private Janus.Windows.EditControls.UIGroupBox grpB;
        private Janus.Windows.GridEX.EditControls.EditBox txtCalcTimeB;
        private System.Windows.Forms.Label label3;
        private Janus.Windows.GridEX.EditControls.EditBox txtCalcVersionB;
        private System.Windows.Forms.Label label4;
        private Janus.Windows.GridEX.EditControls.EditBox txtJaldetoVersionB;
        private System.Windows.Forms.Label label5;
        private Janus.Windows.EditControls.UIGroupBox grpA;
        private Janus.Windows.GridEX.EditControls.EditBox txtCalcTimeA;
        private System.Windows.Forms.Label lblCalcTime;
        private Janus.Windows.GridEX.EditControls.EditBox txtCalcVersionA;
        private System.Windows.Forms.Label lblCalcVersion;
        private Janus.Windows.GridEX.EditControls.EditBox txtJaldetoVersionA;
        private System.Windows.Forms.Label lblJaldetoVersion;
        private Janus.Windows.EditControls.UICheckBox chkDebug;
        private System.Windows.Forms.Label lblReportingSteps;
        private Janus.Windows.EditControls.UIComboBox cboReportingSteps;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpFirst;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtpLast;
        private Janus.Windows.EditControls.UIButton btnCalcReportData;
        private Janus.Windows.UI.Tab.UITabPage tabRefSystem;
        private Janus.Windows.GridEX.EditControls.EditBox txtRemarks;
        private System.Windows.Forms.Label lblRemarks;
        private Janus.Windows.GridEX.EditControls.EditBox txtCreated;
        private System.Windows.Forms.Label lblCreated;
        private Janus.Windows.GridEX.EditControls.EditBox txtPlantName;
        private System.Windows.Forms.Label lblPlantName;
        private System.Windows.Forms.Label lblRefSystemFile;
        private Janus.Windows.GridEX.EditControls.EditBox txtRefSystemFile;
        private Janus.Windows.UI.Tab.UITab tabStrip;
        private Janus.Windows.EditControls.UIButton btnExportCalcResults;
        private System.Windows.Forms.FolderBrowserDialog fbDialog;
    }
}
