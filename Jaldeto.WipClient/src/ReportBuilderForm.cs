using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Reports;
using Jaldeto.WipClient.Properties;
using Obrotro.Framework;
using Obrotro.Reporting;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Builds a report of the current document: a template (recently used ones first, then the
	/// settings' default), the reporting period (by default the report pack's), calculated with the
	/// pack's manual inputs in the calculator's reporting steps and written as PDF. Without a report
	/// pack nothing is built.
	/// </summary>
	internal class ReportBuilderForm : Form
	{
		private ComboBox cboTemplate = new ComboBox { Location = new Point(80, 12), Width = 320 };
		private DateTimePicker dtpFirst = new DateTimePicker { Location = new Point(80, 40), Width = 110, Format = DateTimePickerFormat.Short };
		private DateTimePicker dtpLast = new DateTimePicker { Location = new Point(210, 40), Width = 110, Format = DateTimePickerFormat.Short };
		/// <summary>
		/// The document is read once, when the form is made, so a document opened later while the
		/// form is shown is not the one reported on.
		/// </summary>
		private PlantDocument doc = WipClient.Current.Document;

		public ReportBuilderForm()
		{
			Text = "Building Reports";
			FormUtil.SetDialogStyle(this, new Size(440, 110));
			Button btnBrowse = new Button { Text = "...", Location = new Point(406, 11), Width = 26 };
			Button btnBuild = new Button { Text = "Build...", Location = new Point(276, 76) };
			Button btnClose = new Button { Text = "Close", Location = new Point(357, 76), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = "Template", Location = new Point(12, 15), AutoSize = true }, cboTemplate, btnBrowse,
				new Label { Text = "Period", Location = new Point(12, 43), AutoSize = true }, dtpFirst,
				new Label { Text = "-", Location = new Point(196, 43), AutoSize = true }, dtpLast, btnBuild, btnClose });
			AcceptButton = btnBuild;
			CancelButton = btnClose;
			FormUtil.SetAppIcon(this);

			string[] mru = Settings.Default.MruRepors.Files;
			// The default template comes last and is dropped if the recent list already has it
			// (case ignored), so the list is never empty and index 0 is the most recent template,
			// or the default when none was used.
			cboTemplate.Items.AddRange(mru.Concat(new[] { Settings.Default.DefaultReportTemplatePath }).Distinct(StringComparer.OrdinalIgnoreCase).ToArray());
			cboTemplate.SelectedIndex = 0;
			// The pack's LastDate is the day after its last day.
			if (doc.ReportPackData != null && doc.ReportPackData.ReportPack.Rows.Count > 0)
			{
				dtpFirst.Value = doc.ReportPackData.ReportPack[0].FirstDate;
				dtpLast.Value = doc.ReportPackData.ReportPack[0].LastDate.AddDays(-1);
			}
			btnBrowse.Click += btnBrowse_Click;
			btnBuild.Click += btnBuild_Click;
		}

		private Period ReportingPeriod
		{
			// The end is exclusive: a last picked day of the 31st gives an end of the 1st of the
			// next month.
			get { return new Period(dtpFirst.Value.Date, dtpLast.Value.Date.AddDays(1)); }
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog d = new OpenFileDialog { Filter = Util.BuildFileFilter("Report template", "xrpt") + "|" + StringResources.AllFiles + "|*.*" })
			{
				if (d.ShowDialog(this) == DialogResult.OK)
					cboTemplate.Text = d.FileName;
			}
		}

		private void btnBuild_Click(object sender, EventArgs e)
		{
			// The plant part of the report comes from the pack's manual inputs.
			if (doc.ReportPackData == null || doc.ReportPackData.ReportPack.Rows.Count == 0)
			{
				WipClient.ShowWarning("The report needs a report package: create one with Reporting > Export/Edit Report Package.", HelpId.NoHelpAvailiable, this);
				return;
			}
			using (SaveFileDialog d = new SaveFileDialog { DefaultExt = "pdf", Filter = Util.BuildFileFilter("PDF file", "pdf") + "|" + StringResources.AllFiles + "|*.*" })
			{
				// The name shows the days as picked, without the exclusive end that
				// ReportingPeriod adds.
				d.FileName = FileSystem.BuildValidFileName(doc.PlantName + "_" + new Period(dtpFirst.Value.Date, dtpLast.Value.Date).ToShortString() + ".pdf");
				if (d.ShowDialog(this) != DialogResult.OK)
					return;
				try
				{
					Cursor = Cursors.WaitCursor;
					WriteReport(d.FileName);
					Cursor = Cursors.Default;
					WipClient.ShowInfo("Report written to " + d.FileName, HelpId.NoHelpAvailiable, this);
				}
				catch (Exception ex)
				{
					// Without this reset, a failed build would leave the wait cursor showing.
					Cursor = Cursors.Default;
					WipClient.ShowException("Error building report!", ex, this);
				}
			}
		}

		internal void WriteReport(string file)
		{
			// This is the box text, so a typed or browsed path that is not in the list is used as
			// it is.
			string template = cboTemplate.Text;
			// This needs a report pack with at least one row; btnBuild_Click checks for that, and
			// other callers must check too.
			ReportData data = new ReportCalculator2012(doc, new ManualInput(doc, doc.ReportPackData.ReportPack[0]), Settings.Default.UseCompiler, false)
				.CalculateReport(WipClient.Current.Calculator.ReportingSteps, ReportingPeriod, false);
			DefaultReport report = new DefaultReport("Report", doc, data);
			report.BuildReport(template);
			report.Publish(file, ReportFormat.PDF);
			// The template is remembered only after the PDF is written, so a failed build does not
			// change the recent list.
			Settings.Default.MruRepors.Add(template);
		}
	}
}
