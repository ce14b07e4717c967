// Stand-ins for ExceptionInfo, ExceptionInfoForm and SplashForm of Obrotro.Framework (the maker's
// framework, not available): an exception snapshot, a plain modal dialog showing it, and a plain
// start-up splash window with a status line.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.Framework
{
	/// <summary>Snapshot of an exception for display.</summary>
	public class ExceptionInfo
	{
		public ExceptionInfo(Exception ex)
		{
			Details = ex.ToString();
			Time = DateTime.Now;
		}

		public string Details { get; }
		public DateTime Time { get; }

		public override string ToString()
		{
			return Time.ToString("G") + Environment.NewLine + Details;
		}
	}

	/// <summary>Modal exception dialog: title, exception text, OK; for unhandled exceptions an
	/// application restart check box and a request to report the error.</summary>
	public class ExceptionInfoForm : Form
	{
		private readonly Label m_Title = new Label { Dock = DockStyle.Top, Height = 40, Padding = new Padding(6) };
		private readonly TextBox m_Text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
		private readonly CheckBox m_Restart = new CheckBox { Text = "Restart the application", AutoSize = true, Visible = false };
		private readonly Label m_Report = new Label { Text = "Please report this error to your support.", AutoSize = true, Visible = false };

		public ExceptionInfoForm()
		{
			Text = "Error";
			Size = new Size(600, 400);
			StartPosition = FormStartPosition.CenterParent;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			bar.Controls.AddRange(new Control[] { ok, m_Restart, m_Report });
			Controls.AddRange(new Control[] { m_Text, m_Title, bar });
			AcceptButton = CancelButton = ok;
			ActiveControl = ok;
		}

		public ExceptionInfoForm(ExceptionInfo info) : this()
		{
			ExceptionInfo = info;
		}

		private ExceptionInfo m_Info;
		public ExceptionInfo ExceptionInfo
		{
			get { return m_Info; }
			set { m_Info = value; m_Text.Text = value == null ? string.Empty : value.ToString(); }
		}

		public string TitleText { get { return m_Title.Text; } set { m_Title.Text = value; } }
		public bool UnhandledException { get; set; }
		public bool ShowAppRestartCheckBox { get; set; }
		public bool ShowReportErrorLabel { get; set; }
		public bool ShowDebugButton { get; set; }

		protected override void OnLoad(EventArgs e)
		{
			if (UnhandledException)
				Text = "Unhandled error";
			m_Restart.Visible = ShowAppRestartCheckBox;
			m_Report.Visible = ShowReportErrorLabel;
			base.OnLoad(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (ShowAppRestartCheckBox && m_Restart.Checked)
				Application.Restart();
		}
	}

	/// <summary>Plain start-up splash window with the product name and a status line.</summary>
	public class SplashForm : Form
	{
		private readonly Label m_Status = new Label { Dock = DockStyle.Bottom, Height = 24, Padding = new Padding(6, 0, 6, 0) };

		public SplashForm()
		{
			FormBorderStyle = FormBorderStyle.FixedSingle;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(400, 160);
			TopMost = true;
			Controls.Add(new Label { Text = Application.ProductName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 16f) });
			Controls.Add(m_Status);
		}

		/// <summary>Shows the status text; an empty text clears it.</summary>
		public void ShowStatus(string text)
		{
			m_Status.Text = text;
			// The caller keeps the thread busy: the window's pending first paint is done here.
			Application.DoEvents();
		}
	}
}
