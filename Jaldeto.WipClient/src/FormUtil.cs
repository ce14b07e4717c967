using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient
{
	internal static class FormUtil
	{

		public static void SetAppIcon(Form frm)
		{
			frm.Icon = Resources.IcoApp;
		}

		/// <summary>
		/// Gives a dialog a fixed border, no minimize/maximize box, no taskbar button, a place
		/// centred on its parent and the given client size.
		/// </summary>
		public static void SetDialogStyle(Form frm, Size clientSize)
		{
			frm.FormBorderStyle = FormBorderStyle.FixedDialog;
			frm.MinimizeBox = frm.MaximizeBox = frm.ShowInTaskbar = false;
			frm.StartPosition = FormStartPosition.CenterParent;
			frm.ClientSize = clientSize;
		}

		public static VisualStyleManager StyleManager
		{
			get
			{
				// Returns null until an application instance and its main form exist, so callers
				// must handle a missing style manager.
				if( WipClient.Current != null )
				{
					if( WipClient.Current.MainForm != null )
					{
						return WipClient.Current.MainForm.StyleManager;
					}
				}

				return null;
			}
		}

		public static void SetVisualStyles(Form frm)
		{
			VisualStyleManager style = StyleManager;
			// Forms created before the main form keep default styling instead of failing.
			if( style == null ) return;

			style.AddControl(frm, true);
		}
	}
}
