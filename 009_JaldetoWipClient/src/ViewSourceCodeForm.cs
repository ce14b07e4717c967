using System.Drawing;
using System.Windows.Forms;
using Jaldeto.Facade.Calculation;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Shows, read-only, the C# source the calculation compiler generates from the current
	/// document's calculation code, constants and parameters.
	/// </summary>
	internal class ViewSourceCodeForm : Form
	{
		public ViewSourceCodeForm()
		{
			Text = "Generated Source";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(700, 500);
			TextBox txtSource = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, WordWrap = false,
				ScrollBars = ScrollBars.Both, Font = new Font("Courier New", 9F) };
			txtSource.Text = Compiler.BuildSourceCode(WipClient.Current.Document).Replace("\r\n", "\n").Replace("\n", "\r\n");
			Button btnClose = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] { txtSource, btnClose });
			CancelButton = btnClose;
			FormUtil.SetAppIcon(this);
		}
	}
}
