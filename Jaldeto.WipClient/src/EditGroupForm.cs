using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Jaldeto.Common;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Adds a user group (name, description) to the permission data; its rights are granted
	/// afterwards in the permission list. The name must be given and be unique.
	/// </summary>
	internal class EditGroupForm : Form
	{
		private TextBox txtName = new TextBox { Location = new Point(90, 12), Width = 220 };
		private TextBox txtDescription = new TextBox { Location = new Point(90, 40), Width = 220 };
		private PermissionData data = WipClient.Current.Perms.Data;

		public EditGroupForm()
		{
			FormUtil.SetDialogStyle(this, new Size(324, 104));
			Button btnOK = new Button { Text = "OK", Location = new Point(154, 70) };
			Button btnCancel = new Button { Text = "Cancel", Location = new Point(235, 70), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = "Name", Location = new Point(12, 15), AutoSize = true }, txtName,
				new Label { Text = "Description", Location = new Point(12, 43), AutoSize = true }, txtDescription, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			btnOK.Click += btnOK_Click;
			FormUtil.SetAppIcon(this);
		}

		public void AddNewGroup()
		{
			Text = "New Group";
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string name = txtName.Text.Trim();
			if (name.Length == 0 || data.Group.Any(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)))
			{
				WipClient.ShowWarning("Please enter a name that no other group has.", HelpId.NoHelpAvailiable, this);
				return;
			}
			PermissionData.GroupRow row = data.Group.NewGroupRow();
			row.GroupId = data.Group.Select(g => g.GroupId).DefaultIfEmpty(0).Max() + 1;
			row.Name = name;
			row.Description = txtDescription.Text.Trim();
			data.Group.AddGroupRow(row);
			DialogResult = DialogResult.OK;
		}
	}
}
