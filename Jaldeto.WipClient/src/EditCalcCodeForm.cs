using System;
using System.Drawing;
using System.Windows.Forms;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Edits the calculation source code of the current document. OK stores a changed code in the
	/// document, saves it and rebuilds the calculator, so the next calculation compiles the new code.
	/// </summary>
	internal class EditCalcCodeForm : Form
	{
		private TextBox txtCode = new TextBox { Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, AcceptsTab = true,
			WordWrap = false, ScrollBars = ScrollBars.Both, Font = new Font("Courier New", 9F) };

		public EditCalcCodeForm()
		{
			Text = "Calculation Source";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(700, 500);
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			Button btnOK = new Button { Text = "OK", Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(532, 7) };
			Button btnCancel = new Button { Text = "Cancel", Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(613, 7), DialogResult = DialogResult.Cancel };
			buttons.Controls.AddRange(new Control[] { btnOK, btnCancel });
			Controls.AddRange(new Control[] { txtCode, buttons });
			CancelButton = btnCancel;
			btnOK.Click += btnOK_Click;
			txtCode.Text = WipClient.Current.Document.CalcSourceCode.Replace("\r\n", "\n").Replace("\n", "\r\n");
			txtCode.Modified = false;
			FormUtil.SetAppIcon(this);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (txtCode.Modified)
			{
				WipClient app = WipClient.Current;
				app.Document.CalcSourceCode = txtCode.Text;
				app.SaveDocument();
				app.RecreateCalculator();
			}
			DialogResult = DialogResult.OK;
		}
	}
}
