using System.Drawing;
using System.Windows.Forms;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Shows the text of one import or export protocol, read-only; opened modeless.
	/// </summary>
	internal class ViewProtocolForm : Form
	{
		private TextBox txtProtocol = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, WordWrap = false,
			ScrollBars = ScrollBars.Both, Font = new Font("Courier New", 9F) };

		public ViewProtocolForm()
		{
			Text = "Protocol";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(560, 380);
			Button btnClose = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
			btnClose.Click += (s, e) => Close();
			Controls.AddRange(new Control[] { txtProtocol, btnClose });
			CancelButton = btnClose;
			FormUtil.SetAppIcon(this);
		}

		public string ProtocolText
		{
			get { return txtProtocol.Text; }
			// The stored text may hold bare line feeds; the text box breaks lines only at CR LF.
			set { txtProtocol.Text = (value ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n"); }
		}
	}
}
