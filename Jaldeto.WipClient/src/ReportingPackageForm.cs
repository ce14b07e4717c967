/*
 * Lets the user edit a reporting package for the current plant document: a reporting period plus
 * manual parameter values for the plant and for each oven line. The constructor builds a fresh
 * ReportPackData, seeded from the document's parameters and from the document's previous package
 * when there is one. It then binds that data to LineUserInput grids: the designer's Common page at
 * tab index 0 holds the plant grid, and one added page per oven line follows. Save and Export both
 * validate every grid, write the grids and the period back into the package, put it on the
 * document and save the document; Export then also writes a package file. The stored LastDate is
 * the day after the chosen last day, and GetPeriod and SelectFileName subtract that day again to
 * get the inclusive last day.
 */
namespace Jaldeto.WipClient
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using Obrotro.Framework;
	using Jaldeto.Facade;
	using Jaldeto.Reports;
	using Jaldeto.Common;
	using Calculation = Jaldeto.Facade.Calculation;

    public class ReportingPackageForm : System.Windows.Forms.Form
    {
        private PlantDocument m_Doc;
        /// <summary>
        /// The package being edited, kept apart from m_Doc.ReportPackData until Apply puts it on
        /// the document.
        /// </summary>
        private ReportPackData m_Data;
        /// <summary>
        /// The only row of m_Data.ReportPack; every user-input and text-module row added here
        /// points to it through ReportPackId.
        /// </summary>
        private ReportPackData.ReportPackRow m_ReportPack;
        private OvenLines m_Lines;
        private System.ComponentModel.IContainer components;
        private Janus.Windows.EditControls.UIButton btnCancel;
        private Janus.Windows.EditControls.UIButton btnSave;
        private Janus.Windows.UI.Tab.UITab tabStrip;
        private Janus.Windows.UI.Tab.UITabPage plantPage;
        private System.Windows.Forms.DateTimePicker dtpLast;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpFirst;
        private LineUserInput userInputGrid;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.SaveFileDialog sfDialog;
        private Janus.Windows.EditControls.UIButton btnExport;
        private Janus.Windows.EditControls.UIButton btnDefaults;

        public ReportingPackageForm()
        {
            m_Doc = WipClient.Current.Document;
            m_Lines = new OvenLines(m_Doc);

            // Must run before InitControls, which reads m_Data.ReportPack[0] and binds the grids
            // to m_Data.
            CreateReportPack();

            InitializeComponent();
            InitControls();

            FormUtil.SetAppIcon(this);
            FormUtil.SetVisualStyles(this);
        }

        private void InitControls()
        {
            // Overrides the designer's extension and filter, because InitControls runs after
            // InitializeComponent; SelectFileName also appends this extension to the suggested
            // name.
            sfDialog.DefaultExt = "brpz";
            sfDialog.Filter = JaldetoFiles.ReportPackFilter;
            // At this point LastDate still holds the inclusive last day that GetPeriod returned.
            dtpFirst.Value = m_Data.ReportPack[0].FirstDate;
            dtpLast.Value = m_Data.ReportPack[0].LastDate;
            userInputGrid.Rebind(m_Data, m_ReportPack, m_Doc.PlantComponent.ComponentId);

            // Each line page holds its grid as Controls[0]. ValidateLineInput, ApplyOvenLines and
            // ApplyDefaults cast that control and start at index 1 to skip the plant page.
            foreach (OvenLine line in m_Lines)
            {
                Janus.Windows.UI.Tab.UITabPage page = new Janus.Windows.UI.Tab.UITabPage(line.Name);
                LineUserInput grid = new LineUserInput();
                grid.Rebind(m_Data, m_ReportPack, line.ComponentId);
                grid.Dock = DockStyle.Fill;
                page.Controls.Add(grid);
                tabStrip.TabPages.Add(page);
            }
        }

        private void CreateReportPack()
        {
            m_Data = new ReportPackData();

        Calculation.Period period = GetPeriod();
            m_ReportPack = m_Data.ReportPack.AddReportPackRow(0, period.FirstDate, period.LastDate, null);

            // The plant component gets only parameter rows; each oven line also gets the dated
            // adjustment rows from the previous package.
            AddParameter(m_Doc.PlantComponent.ComponentId);
            foreach (OvenLine line in m_Lines)
            {
                AddParameter(line.ComponentId);
                AddAdjustnentValues(line.ComponentId);
            }
            // Text modules are copied from the previous package's first row and reattached to the
            // new row.
            if (m_Doc.ReportPackData != null && m_Doc.ReportPackData.ReportPack.Rows.Count > 0)
            {
                foreach (ReportPackData.TextModuleRow textModuleRow in m_Doc.ReportPackData.ReportPack[0].GetTextModuleRows())
                    m_Data.TextModule.AddTextModuleRow(textModuleRow.TextModuleyKey, m_ReportPack, textModuleRow.Text);
            }
        }

        /// <summary>
        /// Adds old values from template to report pack.
        /// </summary>
        private void AddAdjustnentValues(Int32 compId)
        {
            if (m_Doc.ReportPackData == null)
                return;

            // Selects every dated row for the component from the whole UserInput table, whichever
            // package row it belongs to.
            string filter = String.Format("ComponentId = {0} AND (RecDate IS NOT NULL)", compId);
            foreach (ReportPackData.UserInputRow adjustmentRow in m_Doc.ReportPackData.UserInput.Select(filter))
                AddUserInputRow(adjustmentRow);
        }

        private void AddParameter(int compId)
        {
            // Only parameters whose DataSource is 'M' or 'T' get an input row. Each is undated and
            // carries over the previous package's value through GetNumValue.
            string condition = String.Format("ComponentId = {0} AND (DataSource = 'M' OR DataSource = 'T')", compId);
            foreach (PlantData.ParamRow paramRow in m_Doc.Param.Select(condition))
                AddUserInputRow(paramRow);
        }

        private Calculation.Period GetPeriod()
        {
            // No earlier report pack
            if (m_Doc.ReportPackData == null || m_Doc.ReportPackData.ReportPack.Rows.Count < 1)
            {
                // Without a previous package the period defaults to the whole current calendar
                // year, with the last day already inclusive.
                int year = DateTime.Now.Year;
                return new Calculation.Period(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
            }

            ReportPackData.ReportPackRow reportPack = m_Doc.ReportPackData.ReportPack[0];
            // The previous LastDate is an exclusive end, so taking off one day gives the inclusive
            // last day for dtpLast. A stored end at midnight on the first of a month becomes the
            // last day of the month before.
            return new Calculation.Period(reportPack.FirstDate, reportPack.LastDate.AddDays(-1));
        }

        private void AddUserInputRow(PlantData.ParamRow paramRow)
        {
            // This row gets no RecDate, so it is an undated parameter entry, unlike the adjustment
            // copies made by the other overload.
            ReportPackData.UserInputRow userInputRow = m_Data.UserInput.NewUserInputRow();
            userInputRow.ReportPackId = m_ReportPack.ReportPackId;
            userInputRow.ParamKey = paramRow.ParamKey;
            userInputRow.ComponentId = paramRow.ComponentId;
            userInputRow.NumValue = GetNumValue(paramRow);
            m_Data.UserInput.AddUserInputRow(userInputRow);
        }

        private void AddUserInputRow(ReportPackData.UserInputRow template)
        {
            // Undated template rows are skipped, so this overload copies only dated adjustments.
            if (template.IsRecDateNull())
                return;

            ReportPackData.UserInputRow userInputRow = m_Data.UserInput.NewUserInputRow();
            userInputRow.ReportPackId = m_ReportPack.ReportPackId;
            userInputRow.ParamKey = template.ParamKey;
            userInputRow.RecDate = template.RecDate;
            userInputRow.ComponentId = template.ComponentId;
            userInputRow.NumValue = template.NumValue;
            m_Data.UserInput.AddUserInputRow(userInputRow);
        }

        private double GetNumValue(PlantData.ParamRow paramRow)
        {
            // No earlier report pack
            if (m_Doc.ReportPackData == null || m_Doc.ReportPackData.ReportPack.Rows.Count < 1)
                return 0.0;

            ReportPackData.ReportPackRow reportPack = m_Doc.ReportPackData.ReportPack[0];
            // The first row of the previous package whose ParamKey and ComponentId both match
            // wins. If none matches, the result is 0.0.
            foreach (ReportPackData.UserInputRow userInputRow in reportPack.GetUserInputRows())
            {
                if (userInputRow.ParamKey == paramRow.ParamKey && userInputRow.ComponentId == paramRow.ComponentId)
                    return userInputRow.NumValue;
            }

            return 0.0;
        }

        private double GetDefaultValue(PlantData.ParamRow paramRow)
        {
            if (paramRow.IsDefValueNull())
                return 0.0;

            // Mass and volume defaults count per recording interval and are scaled by the number
            // of intervals in the period. For a period of 1440 minutes and an interval of 15, a
            // DefValue of 2.0 gives 96 intervals and 192.0.
            if (PlantDocument.IsMassOrVolumeParam(paramRow.ParamKey))
            {
                Calculation.Period period = new Calculation.Period(m_ReportPack.FirstDate, m_ReportPack.LastDate);
                double intervals = period.Minutes / JaldetoConfig.System.RecordingInterval;
                return paramRow.DefValue * intervals;
            }
            else
                return paramRow.DefValue;
        }

        private bool ValidateAll()
        {
            // The && operator stops early, so line grids are checked only after the plant grid
            // passes, and at most one tab gets selected.
            return (ValidatePlantInput() && ValidateLineInput());
        }

        private bool ValidatePlantInput()
        {
            if (!userInputGrid.ValidateAll())
            {
                tabStrip.SelectedIndex = 0;
                return false;
            }
            return true;
        }

        private bool ValidateLineInput()
        {
            // Searches the line tabs in order and stops at the first failing grid, bringing its
            // tab to the front.
            for (int i = 1; i < tabStrip.TabPages.Count; i++)
            {
                Janus.Windows.UI.Tab.UITabPage page = tabStrip.TabPages[i];
                LineUserInput grid = (LineUserInput)page.Controls[0];
                if (!grid.ValidateAll())
                {
                    tabStrip.SelectedTab = page;
                    return false;
                }
            }
            return true;
        }

        private bool Apply()
        {
            try
            {
                m_ReportPack.FirstDate = dtpFirst.Value;
                // The chosen last day is stored as midnight of the next day, which makes the end
                // exclusive. If the user picks the 30th, LastDate becomes the 31st at 00:00.
                m_ReportPack.LastDate = dtpLast.Value.Date.AddDays(1);
                // On a refusal from the plant grid this returns before the package is put on the
                // document, though the dates on m_ReportPack are already written.
                if (userInputGrid.Apply() == false) return false;
                // The line grids' Apply results are not checked here; ValidateAll has already run
                // on those grids.
                ApplyOvenLines();
                // The document takes the whole new package object. Export and the next opening of
                // this form read it from there.
                m_Doc.ReportPackData = m_Data;
                // Saved here, not through WipClient.SaveDocument, which reports a failure and goes
                // on: Export would then write the document's old pack.
                WipClient.Current.PlantDocSystem.SavePlantDocument(m_Doc);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is shown here and turned into false, so Save does not close the form
                // and Export writes no file.
                WipClient.ShowException("Error saving report pack!", ex, this);
                return false;
            }
        }

        private bool SavePlantDocument()
        {
            string fileName = SelectFileName();
            // A cancelled dialog yields null. Nothing is written, and the false result is not used
            // by btnExport_Click.
            if (String.IsNullOrEmpty(fileName))
                return false;

            // Writes m_Doc, which after Apply holds m_Data.
            new ReportPackageSystem().SaveAsReportPackage(m_Doc, fileName);

            return true;
        }

        private string SelectFileName()
        {
            DateTime firstDate = m_ReportPack.FirstDate;
            DateTime lastDate = m_ReportPack.LastDate.Date;
            // Taking one day off LastDate lets the suggested name show the inclusive last day.
            Calculation.Period period = new Calculation.Period(firstDate, lastDate.AddDays(-1));
            string baseName = m_Doc.PlantName + "_" + period.ToShortString();
            string defaultName = baseName + "." + sfDialog.DefaultExt;
            sfDialog.FileName = Obrotro.Framework.FileSystem.BuildValidFileName(defaultName);
            if (sfDialog.ShowDialog(this) == DialogResult.OK)
                return sfDialog.FileName;
            else
                return null;
        }

        private void ApplyOvenLines()
        {
            for (int i = 1; i < tabStrip.TabPages.Count; i++)
            {
                Janus.Windows.UI.Tab.UITabPage page = tabStrip.TabPages[i];
                LineUserInput grid = (LineUserInput)page.Controls[0];
                grid.Apply();
            }
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The form closes with OK only when validation and saving both succeed. Otherwise
                // it stays open with the failing tab selected or the error shown.
                if (ValidateAll() == true && Apply() == true)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Error saving report package!", ex, this);
            }
        }

        private void btnExport_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The document is saved first so that the exported file contains the edited
                // package; the form stays open afterwards.
                if (ValidateAll() == true && Apply() == true)
                    SavePlantDocument();
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Error exporting report package!", ex, this);
            }
        }

        private void btnDefaults_Click(object sender, System.EventArgs e)
        {
            try
            {
                ApplyDefaults();
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Error applying defaults!", ex, this);
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closes without Apply, so the document keeps its previous package and m_Data is
            // dropped. Cancel has CausesValidation off, so closing does not trigger validation of
            // the focused control.
            this.Close();
        }

        private void ApplyDefaults()
        {
            if (ConfirmApplyDefaults() == false)
                return;

            // Built from the current pickers rather than m_ReportPack, so unsaved date changes
            // count. The end is the day after the last date, the same exclusive end that Apply
            // stores. The plant grid at index 0 gets no defaults.
            Calculation.Period period = new Calculation.Period(dtpFirst.Value.Date, dtpLast.Value.Date.AddDays(1).Date);
            for (int i = 1; i < tabStrip.TabPages.Count; i++)
            {
                Janus.Windows.UI.Tab.UITabPage page = tabStrip.TabPages[i];
                LineUserInput grid = (LineUserInput)page.Controls[0];
                grid.ApplyDefaults(m_Doc, period);
            }
        }

        private bool ConfirmApplyDefaults()
        {
            // Only an OK answer goes ahead; any other answer leaves the grids unchanged.
            return (WipClient.ShowOKCancelQuestion(Properties.StringResources.MsgApplyManualInputDefaults, HelpId.NoHelpAvailiable, this) == DialogResult.OK);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.btnSave = new Janus.Windows.EditControls.UIButton();
            this.tabStrip = new Janus.Windows.UI.Tab.UITab();
            this.label3 = new System.Windows.Forms.Label();
            this.dtpLast = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpFirst = new System.Windows.Forms.DateTimePicker();
            this.sfDialog = new System.Windows.Forms.SaveFileDialog();
            this.btnExport = new Janus.Windows.EditControls.UIButton();
            this.plantPage = new Janus.Windows.UI.Tab.UITabPage();
            this.userInputGrid = new Jaldeto.WipClient.LineUserInput();
            this.btnDefaults = new Janus.Windows.EditControls.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.tabStrip)).BeginInit();
            this.tabStrip.SuspendLayout();
            this.plantPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.CausesValidation = false;
            this.btnCancel.Location = new System.Drawing.Point(325, 409);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Close";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnSave.Location = new System.Drawing.Point(244, 409);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // tabStrip
            // 
            this.tabStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.tabStrip.Location = new System.Drawing.Point(0, 0);
            this.tabStrip.Name = "tabStrip";
            this.tabStrip.Size = new System.Drawing.Size(406, 405);
            this.tabStrip.TabIndex = 0;
            this.tabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.plantPage});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(3, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Plant parameters:";
            // 
            // dtpLast
            // 
            this.dtpLast.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpLast.Location = new System.Drawing.Point(220, 18);
            this.dtpLast.Name = "dtpLast";
            this.dtpLast.Size = new System.Drawing.Size(104, 20);
            this.dtpLast.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(203, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(3, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Reporting period:";
            // 
            // dtpFirst
            // 
            this.dtpFirst.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFirst.Location = new System.Drawing.Point(93, 18);
            this.dtpFirst.Name = "dtpFirst";
            this.dtpFirst.Size = new System.Drawing.Size(104, 20);
            this.dtpFirst.TabIndex = 1;
            // 
            // sfDialog
            // 
            this.sfDialog.DefaultExt = "brp";
            this.sfDialog.FileName = "Plantname";
            this.sfDialog.Filter = "Report package files|*.brp|All files|*.*";
            // 
            // btnExport
            // 
            this.btnExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnExport.Location = new System.Drawing.Point(6, 409);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 1;
            this.btnExport.Text = "&Export...";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // plantPage
            // 
            this.plantPage.Controls.Add(this.label3);
            this.plantPage.Controls.Add(this.userInputGrid);
            this.plantPage.Controls.Add(this.dtpLast);
            this.plantPage.Controls.Add(this.label2);
            this.plantPage.Controls.Add(this.label1);
            this.plantPage.Controls.Add(this.dtpFirst);
            this.plantPage.Location = new System.Drawing.Point(1, 21);
            this.plantPage.Name = "plantPage";
            this.plantPage.Size = new System.Drawing.Size(402, 381);
            this.plantPage.TabStop = true;
            this.plantPage.Text = "Common";
            // 
            // userInputGrid
            // 
            this.userInputGrid.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.userInputGrid.BackColor = System.Drawing.Color.Transparent;
            this.userInputGrid.Location = new System.Drawing.Point(3, 68);
            this.userInputGrid.MinimumSize = new System.Drawing.Size(394, 312);
            this.userInputGrid.Name = "userInputGrid";
            this.userInputGrid.Size = new System.Drawing.Size(396, 312);
            this.userInputGrid.TabIndex = 5;
            // 
            // btnDefaults
            // 
            this.btnDefaults.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnDefaults.Location = new System.Drawing.Point(87, 409);
            this.btnDefaults.Name = "btnDefaults";
            this.btnDefaults.Size = new System.Drawing.Size(111, 23);
            this.btnDefaults.TabIndex = 2;
            this.btnDefaults.Text = "&Apply defaults...";
            this.btnDefaults.Click += new System.EventHandler(this.btnDefaults_Click);
            // 
            // ReportingPackageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 438);
            this.Controls.Add(this.btnDefaults);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.tabStrip);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.MinimumSize = new System.Drawing.Size(422, 474);
            this.Name = "ReportingPackageForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Reporting Package ";
            ((System.ComponentModel.ISupportInitialize)(this.tabStrip)).EndInit();
            this.tabStrip.ResumeLayout(false);
            this.plantPage.ResumeLayout(false);
            this.plantPage.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
