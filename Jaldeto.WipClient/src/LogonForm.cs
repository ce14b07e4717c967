using System;
using System.Drawing;
using System.Windows.Forms;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Logon with login name and password; the user may bind the logon to the Windows user for
	/// the automatic logon. The dialog closes with OK only after a successful logon.
	/// </summary>
	internal class LogonForm : Form
	{
		private TextBox txtLogin = new TextBox { Location = new Point(110, 12), Width = 180 };
		private TextBox txtPassword = new TextBox { Location = new Point(110, 40), Width = 180, UseSystemPasswordChar = true };
		private CheckBox chkAssignWinUser = new CheckBox { Text = "Assign Windows user", Location = new Point(110, 66), AutoSize = true };

		public LogonForm()
		{
			Text = "Login";
			FormUtil.SetDialogStyle(this, new Size(304, 128));
			Button btnOK = new Button { Text = "OK", Location = new Point(134, 94) };
			Button btnCancel = new Button { Text = "Cancel", Location = new Point(215, 94), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = "Login name", Location = new Point(12, 15), AutoSize = true }, txtLogin,
				new Label { Text = "Password", Location = new Point(12, 43), AutoSize = true }, txtPassword,
				chkAssignWinUser, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			btnOK.Click += btnOK_Click;
			FormUtil.SetAppIcon(this);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (WipClient.Current.Perms.Logon(txtLogin.Text, txtPassword.Text, chkAssignWinUser.Checked))
			{
				DialogResult = DialogResult.OK;
			}
			else
			{
				WipClient.ShowWarning("Logon failed: unknown login name or wrong password.", HelpId.NoHelpAvailiable, this);
				txtPassword.SelectAll();
				txtPassword.Focus();
			}
		}
	}
}
