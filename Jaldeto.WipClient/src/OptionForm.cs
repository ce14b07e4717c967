using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Jaldeto.Common;
using Jaldeto.WipClient.Properties;
using Obrotro.Framework;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// The user's options: automatic logon, automatic import and recalculation with their
	/// intervals, compiled calculation, trace levels, and the database connection (not used by the
	/// demo version, which works on its file). A changed connection restarts the program.
	/// </summary>
	internal class OptionForm : Form
	{
		private class Item
		{
			public TraceLevel Value;
			public override string ToString() { return Strings.Find("TraceLevel_" + Value); }
		}

		private Settings settings = Settings.Default;
		private CheckBox chkAutoLogon = new CheckBox { Text = "Log on with the Windows user", Location = new Point(12, 12), AutoSize = true };
		private CheckBox chkAutoImport = new CheckBox { Text = "Import operation data automatically, every (s)", Location = new Point(12, 40), AutoSize = true };
		private NumericUpDown numImport = new NumericUpDown { Location = new Point(300, 38), Width = 80, Minimum = 1, Maximum = 86400 };
		private CheckBox chkReCalc = new CheckBox { Text = "Recalculate the past eight hours, every (s)", Location = new Point(12, 68), AutoSize = true };
		private NumericUpDown numReCalc = new NumericUpDown { Location = new Point(300, 66), Width = 80, Minimum = 1, Maximum = 86400 };
		private CheckBox chkCompiler = new CheckBox { Text = "Compile the calculation", Location = new Point(12, 96), AutoSize = true };
		private ComboBox cboFwTrace = new ComboBox { Location = new Point(180, 124), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
		private ComboBox cboCalcTrace = new ComboBox { Location = new Point(180, 152), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
		private TextBox txtConnection = new TextBox { Location = new Point(12, 200), Width = 368 };
		private Button btnCheck = new Button { Text = "Check", Location = new Point(305, 226) };

		public OptionForm()
		{
			Text = "Options";
			FormUtil.SetDialogStyle(this, new Size(392, 296));
			Button btnOK = new Button { Text = "OK", Location = new Point(224, 262) };
			Button btnCancel = new Button { Text = "Cancel", Location = new Point(305, 262), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] { chkAutoLogon, chkAutoImport, numImport, chkReCalc, numReCalc, chkCompiler,
				new Label { Text = "Trace level of the program", Location = new Point(12, 127), AutoSize = true }, cboFwTrace,
				new Label { Text = "Trace level of the calculation", Location = new Point(12, 155), AutoSize = true }, cboCalcTrace,
				new Label { Text = "Database connection", Location = new Point(12, 182), AutoSize = true }, txtConnection, btnCheck, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			btnOK.Click += btnOK_Click;
			btnCheck.Click += (s, e) => WipClient.Current.CheckDbConnection(txtConnection.Text, this);
			FormUtil.SetAppIcon(this);

			Item[] levels = Enum.GetValues(typeof(TraceLevel)).Cast<TraceLevel>().Select(l => new Item { Value = l }).ToArray();
			cboFwTrace.Items.AddRange(levels);
			cboCalcTrace.Items.AddRange(levels);
			cboFwTrace.SelectedItem = levels.First(l => l.Value == settings.FwTraceLevel);
			cboCalcTrace.SelectedItem = levels.First(l => l.Value == settings.CalcTraceLevel);
			chkAutoLogon.Checked = settings.UseAutoLogon;
			chkAutoImport.Checked = settings.UseAutoImport;
			numImport.Value = Math.Max(1, settings.ImportTimerInterval / 1000);
			chkReCalc.Checked = settings.UseReCalcTimer;
			numReCalc.Value = Math.Max(1, settings.ReCalcTimerInterval / 1000);
			chkCompiler.Checked = settings.UseCompiler;
			txtConnection.Text = JaldetoConfig.Database.ConnectionString;
			txtConnection.Enabled = btnCheck.Enabled = !WipClient.Current.Perms.IsDemoVersion;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// A new connection is taken only after its check passed.
			bool cnnChanged = txtConnection.Text != JaldetoConfig.Database.ConnectionString;
			if (cnnChanged && !WipClient.Current.CheckDbConnection(txtConnection.Text, this, false))
				return;

			// Settings.PropertyChanged passes the timer and compiler settings on to the client.
			settings.UseAutoLogon = chkAutoLogon.Checked;
			settings.UseAutoImport = chkAutoImport.Checked;
			settings.ImportTimerInterval = (int)numImport.Value * 1000;
			settings.UseReCalcTimer = chkReCalc.Checked;
			settings.ReCalcTimerInterval = (int)numReCalc.Value * 1000;
			settings.UseCompiler = chkCompiler.Checked;
			settings.FwTraceLevel = ((Item)cboFwTrace.SelectedItem).Value;
			settings.CalcTraceLevel = ((Item)cboCalcTrace.SelectedItem).Value;
			FWTrace.DefaultTraceLevel = settings.FwTraceLevel;
			DialogResult = DialogResult.OK;

			if (cnnChanged)
			{
				JaldetoConfig.Database.ConnectionString = txtConnection.Text;
				JaldetoConfig.Save();
				WipClient.ShowInfo(StringResources.MsgCnnChangedRestart, HelpId.NoHelpAvailiable, this);
				Application.Restart();
			}
		}
	}
}
