using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Jaldeto.Common;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Runs Calculator.Calculate on a background worker while showing its progress; Cancel asks the
	/// calculation to stop at its next progress report. The dialog closes itself when the
	/// calculation ends; an error is shown.
	/// </summary>
	internal class BackgroundCalculationForm : Form
	{
		private Label lblMessage = new Label { Location = new Point(12, 12), Size = new Size(360, 32) };
		private ProgressBar prgProgress = new ProgressBar { Location = new Point(12, 48), Size = new Size(360, 18) };
		private Button btnCancel = new Button { Text = "Cancel", Location = new Point(297, 76) };
		private BackgroundWorker worker = new BackgroundWorker();
		private Calculator calculator = WipClient.Current.Calculator;
		private volatile bool cancelRequested;

		public BackgroundCalculationForm()
		{
			Text = "Calculation";
			FormUtil.SetDialogStyle(this, new Size(384, 110));
			ControlBox = false;
			Controls.AddRange(new Control[] { lblMessage, prgProgress, btnCancel });
			btnCancel.Click += (s, e) => { cancelRequested = true; btnCancel.Enabled = false; };
			worker.DoWork += (s, e) => calculator.Calculate();
			worker.RunWorkerCompleted += worker_RunWorkerCompleted;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			calculator.Progress += calculator_Progress;
			worker.RunWorkerAsync();
		}

		private void calculator_Progress(object sender, ProgressEventArgs args)
		{
			args.Cancel = cancelRequested;
			BeginInvoke((MethodInvoker)delegate {
				lblMessage.Text = args.Message;
				prgProgress.Value = (int)(args.Progress * 100);
			});
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			calculator.Progress -= calculator_Progress;
			if (e.Error != null)
				WipClient.ShowException("Calculation failed!", e.Error, this);
			DialogResult = DialogResult.OK;
		}
	}
}
