using System;
using System.Drawing;
using System.Windows.Forms;
using Jaldeto.Facade;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// About box: program, version, copyright and the licence of the permission file.
	/// </summary>
	internal class InfoForm : Form
	{
		public InfoForm()
		{
			Permissions perms = WipClient.Current.Perms;
			Text = "About " + Application.ProductName;
			FormUtil.SetDialogStyle(this, new Size(324, 160));
			string expiration = perms.Plant.IsExpirationDateNull() || perms.ExpirationDate == DateTime.MaxValue ? "none" : perms.ExpirationDate.ToShortDateString();
			Label lblInfo = new Label { Location = new Point(12, 12), Size = new Size(300, 110), Text = string.Format(
				"{0} {1}\n{2}\n\nLicensee: {3}\nLicence: {4}{5}\nExpiration date: {6}", Application.ProductName, Application.ProductVersion,
				StringResources.CopyrightInfo, perms.RegName, perms.RegVersion, perms.IsDemoVersion ? " (demo version)" : "", expiration) };
			Button btnOK = new Button { Text = "OK", Location = new Point(237, 126), DialogResult = DialogResult.OK };
			Controls.AddRange(new Control[] { lblInfo, btnOK });
			AcceptButton = CancelButton = btnOK;
			FormUtil.SetAppIcon(this);
		}
	}
}
