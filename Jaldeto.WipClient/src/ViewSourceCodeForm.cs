using System.Drawing;
using Jaldeto.Facade.Calculation;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Shows, read-only, the C# source the calculation compiler generates from the current
	/// document's calculation code, constants and parameters.
	/// </summary>
	internal class ViewSourceCodeForm : ViewProtocolForm
	{
		public ViewSourceCodeForm()
		{
			Text = "Generated Source";
			ClientSize = new Size(700, 500);
			ProtocolText = Compiler.BuildSourceCode(WipClient.Current.Document);
		}
	}
}
