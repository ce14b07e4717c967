using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Jaldeto.Common;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Adds a user to or edits a user of the permission data (login name, name, password); OK
	/// writes the row. The login name must be given and be unique, the password typed twice alike.
	/// </summary>
	internal class EditUserForm : Form
	{
		private TextBox txtLogin = new TextBox { Location = new Point(130, 12), Width = 180 };
		private TextBox txtName = new TextBox { Location = new Point(130, 40), Width = 180 };
		private TextBox txtPassword = new TextBox { Location = new Point(130, 68), Width = 180, UseSystemPasswordChar = true };
		private TextBox txtConfirm = new TextBox { Location = new Point(130, 96), Width = 180, UseSystemPasswordChar = true };
		private PermissionData data = WipClient.Current.Perms.Data;
		private PermissionData.UserRow user;

		public EditUserForm()
		{
			FormUtil.SetDialogStyle(this, new Size(324, 160));
			Button btnOK = new Button { Text = "OK", Location = new Point(154, 126) };
			Button btnCancel = new Button { Text = "Cancel", Location = new Point(235, 126), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = "Login name", Location = new Point(12, 15), AutoSize = true }, txtLogin,
				new Label { Text = "Name", Location = new Point(12, 43), AutoSize = true }, txtName,
				new Label { Text = "Password", Location = new Point(12, 71), AutoSize = true }, txtPassword,
				new Label { Text = "Confirm password", Location = new Point(12, 99), AutoSize = true }, txtConfirm, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			btnOK.Click += btnOK_Click;
			FormUtil.SetAppIcon(this);
		}

		public void AddNewUser()
		{
			Text = "New User";
			user = null;
		}

		public void EditUser(Guid userGuid)
		{
			Text = "Edit User";
			user = data.User.FindByUserGuid(userGuid);
			txtLogin.Text = user.LoginName;
			txtName.Text = user.Name;
			txtPassword.Text = txtConfirm.Text = user["Password"] as string;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string login = txtLogin.Text.Trim();
			string error = null;
			if (login.Length == 0)
				error = "Please enter a login name.";
			else if (data.User.Any(u => u != user && string.Equals(u.LoginName, login, StringComparison.OrdinalIgnoreCase)))
				error = string.Format("The login name '{0}' is already used.", login);
			else if (txtPassword.Text != txtConfirm.Text)
				error = "The passwords differ.";
			if (error != null)
			{
				WipClient.ShowWarning(error, HelpId.NoHelpAvailiable, this);
				return;
			}

			PermissionData.UserRow row = user ?? data.User.NewUserRow();
			if (user == null)
				row.UserGuid = Guid.NewGuid();
			row.LoginName = login;
			row.Name = txtName.Text.Trim();
			row["Password"] = txtPassword.Text;
			if (user == null)
				data.User.AddUserRow(row);
			DialogResult = DialogResult.OK;
		}
	}
}
