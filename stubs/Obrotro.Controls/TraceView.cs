// Stand-in for TraceView of Obrotro.Controls (the maker's control library, not available): a
// UserControl that shows the trace output (System.Diagnostics.Trace, which FWTrace writes to) in a
// read-only text box (which also shows the control's context menu). Messages from other threads are
// passed on with BeginInvoke.
using System.Diagnostics;
using System.Windows.Forms;

namespace Obrotro.Controls
{
	public class TraceView : UserControl
	{
		private readonly TextBox m_Output = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
		private readonly Listener m_Listener;

		public TraceView()
		{
			Controls.Add(m_Output);
			m_Listener = new Listener(this);
			Trace.Listeners.Add(m_Listener);
		}

		/// <summary>The control's context menu is also the text box's.</summary>
		protected override void OnContextMenuStripChanged(System.EventArgs e)
		{
			m_Output.ContextMenuStrip = ContextMenuStrip;
			// Mono's text box has an edit menu of its own, which would be shown instead.
			m_Output.ContextMenu = null;
			base.OnContextMenuStripChanged(e);
		}

		public void ClearOutput()
		{
			m_Output.Clear();
		}

		private void Append(string text)
		{
			if (IsDisposed)
				return;
			if (InvokeRequired)
				BeginInvoke((MethodInvoker)(() => Append(text)));
			else
				m_Output.AppendText(text);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Trace.Listeners.Remove(m_Listener);
			base.Dispose(disposing);
		}

		private class Listener : TraceListener
		{
			private readonly TraceView m_View;
			public Listener(TraceView view) { m_View = view; }
			public override void Write(string message) { m_View.Append(message); }
			public override void WriteLine(string message) { m_View.Append(message + "\r\n"); }
		}
	}
}
