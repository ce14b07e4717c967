using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Jaldeto.Reports;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Edits the calculator's interval, reporting steps and first date; OK writes them back.
	/// The rolling interval PastEightHours has no first date.
	/// </summary>
	internal class EditCalcPeriodForm : Form
	{
		private ComboBox cboInterval = new ComboBox { Location = new Point(130, 12), Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
		private ComboBox cboSteps = new ComboBox { Location = new Point(130, 40), Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
		private DateTimePicker dtpFirstDate = new DateTimePicker { Location = new Point(130, 68), Width = 180, Format = DateTimePickerFormat.Custom,
			CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm" };
		private Calculator calculator = WipClient.Current.Calculator;

		private class Item
		{
			public object Value;
			public string Text;
			public override string ToString() { return Text; }
		}

		public EditCalcPeriodForm()
		{
			Text = "Calculation Period";
			FormUtil.SetDialogStyle(this, new Size(324, 136));
			Button btnOK = new Button { Text = "OK", Location = new Point(154, 102), DialogResult = DialogResult.OK };
			Button btnCancel = new Button { Text = "Cancel", Location = new Point(235, 102), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = "Calculation interval", Location = new Point(12, 15), AutoSize = true }, cboInterval,
				new Label { Text = "Reporting steps", Location = new Point(12, 43), AutoSize = true }, cboSteps,
				new Label { Text = "First date", Location = new Point(12, 71), AutoSize = true }, dtpFirstDate, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			FormUtil.SetAppIcon(this);

			foreach (CalcInterval ci in Enum.GetValues(typeof(CalcInterval)))
				cboInterval.Items.Add(new Item { Value = ci, Text = Strings.Find("CalcInterval_" + ci) });
			// By name: some steps have several names, and ToString may give any of them.
			foreach (string step in new[] { "OneHourOverlaping", "FourHours", "Days", "Weeks", "Months", "Years" })
				cboSteps.Items.Add(new Item { Value = Enum.Parse(typeof(ReportingStep), step), Text = Strings.Find("ReportingStep_" + step) });
			cboInterval.SelectedIndexChanged += (s, e) => dtpFirstDate.Enabled = (CalcInterval)((Item)cboInterval.SelectedItem).Value != CalcInterval.PastEightHours;
			cboInterval.SelectedItem = cboInterval.Items.Cast<Item>().First(i => (CalcInterval)i.Value == calculator.CalcInterval);
			cboSteps.SelectedItem = cboSteps.Items.Cast<Item>().FirstOrDefault(i => (ReportingStep)i.Value == calculator.ReportingSteps);
			dtpFirstDate.Value = calculator.FirstDate;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				calculator.CalcInterval = (CalcInterval)((Item)cboInterval.SelectedItem).Value;
				if (cboSteps.SelectedItem != null)
					calculator.ReportingSteps = (ReportingStep)((Item)cboSteps.SelectedItem).Value;
				calculator.FirstDate = dtpFirstDate.Value;
			}
			base.OnFormClosing(e);
		}
	}
}
