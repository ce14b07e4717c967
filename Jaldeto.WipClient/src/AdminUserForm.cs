/*
 * A modal dialog for editing users, their group memberships and each group's granted permissions
 * in the in-memory tables under m_App.Perms.Data. Check boxes in both grids are not stored in
 * their bound data: FormattingRow handlers work them out from the GroupMember and Permission
 * tables for the user or group picked in the combo, and RowCheckStateChanging handlers write each
 * click back into those tables. Changing a combo selection refetches its grid so the check boxes
 * are worked out again. OK applies and saves the edits. Any other close calls LoadPermissions to
 * drop them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using Janus.Windows.GridEX;

using Jaldeto.Common;
using Jaldeto.Common.Threading;
using static Jaldeto.Common.PermissionData;

using Jaldeto.Facade;


using Encoding = System.Text.Encoding;
using StringBuilder = System.Text.StringBuilder;
using Janus.Windows.EditControls;
using Label = System.Windows.Forms.Label;
using Janus.Windows.UI.Tab;
using Jaldeto.Common.Utilities;

namespace Jaldeto.WipClient
{
  /// <summary>
  /// Form for adding and managing users and user groups.
  /// </summary>
  	internal class AdminUserForm : System.Windows.Forms.Form
	{
		#region Class overrides

		/// <summary>
		/// Overrides OnClosed to cancel unaccepted changes.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			// cancel unaccepted changes
			if (DialogResult != DialogResult.OK)
			{
				// Any close without an OK result, whether by Cancel or the window close box,
				// reloads the stored permissions and drops every edit made in this dialog.
				RejectChanges();
			}

			base.OnClosed(e);
		}

		#endregion

		#region Data binding

		/// <summary>
		/// Binds data to controls.
		/// </summary>
		private void BindData()
		{
			// The grids are bound before the combos are filled. Setting SelectedIndex in the
			// populate methods raises SelectedValueChanged, which refetches a grid that must
			// already have data.
			groupGrid.SetDataBinding(GetGroups(), null);
			permsGrid.SetDataBinding(GetPermissionTable(), null);

			PopulateUserCombo();
			PopulateGroupCombo();

		}

		#endregion

		#region General support functions

		/// <summary>
		/// Initializes class.
		/// </summary>
		internal AdminUserForm()
		{
      // load visual control settings
			InitializeComponent();
			FormUtil.SetAppIcon(this);
			FormUtil.SetVisualStyles(this);

      // localize controls
			Util.LocalizeGrid(groupGrid);
			Util.LocalizeGrid(permsGrid);

			// The Permissions tab and the License button appear only when MasterDongle is true.
			// The Users tab is always shown.
			m_GroupTab.TabVisible = m_App.MasterDongle;
			btnLicense.Visible = m_App.MasterDongle;
			BindData();
		}

		/// <summary>
		/// Gets permissions as data table with one row for each available permission task.
		/// </summary>
		private DataTable GetPermissionTable()
		{
			// The table is rebuilt on each call. Both permsGrid handlers read the key back through
			// Cells["Task"], so renaming that column breaks them. "Name" only holds the
			// description shown to the user.
			DataTable table = new DataTable();
			table.Columns.Add("Task", typeof(string));
			table.Columns.Add("Name", typeof(string));

			Dictionary<string, PermissionAttribute> permList = m_App.Perms.GetPermissionList();
			// Rows follow the dictionary's enumeration order. No sort is applied here.
			foreach (string task in permList.Keys)
			{
				PermissionAttribute permData = permList[task];
				table.Rows.Add(task, permData.Description);
			}

			return table;
		}

		/// <summary>
		/// Returns a DataView binding to the group table with all available groups.
		/// </summary>
		private DataView GetGroups()
		{
			// The view wraps the live Group table, so groups added or deleted later show up in
			// groupGrid without rebinding.
			return new DataView(m_App.Perms.Data.Group);
		}

		/// <summary>
		/// Cancels all changes since the last save.
		/// </summary>
		private void RejectChanges()
		{
			// This is called from OnClosed for every close whose DialogResult is not OK.
			m_App.Perms.LoadPermissions();
		}

		/// <summary>
		/// Tries to applies changes; returns true if operation succeeds
		/// </summary>
		private bool ApplyChanges()
		{
			try
			{

				// ApplyPermissions runs before Save. An exception from either one is reported and
				// makes the method return false, so DialogResult is not set and the dialog stays
				// open with its edits intact.
				m_App.Perms.ApplyPermissions();
				m_App.Perms.Save();
				// OnClosed checks this OK result, so a successful save is not reverted on close.
				DialogResult = DialogResult.OK;
				return true;
			}
			catch (Exception exc)
			{
				WipClient.ShowException("Error saving permissions!", exc);
			}

			return false;
		}

		#endregion	

		#region Accept and cancel

		/// <summary>
		/// Called when the Ok button is clicked; saves changes.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// btnOK has DialogResult None, so clicking it closes nothing by itself. The dialog
			// closes only after ApplyChanges succeeds.
			if (ApplyChanges())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Called when the cancel button is clicked; rejects changes.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// btnCancel's DialogResult is Cancel, so OnClosed sees a non-OK result and discards
			// the edits.
			Close();
		}

		#endregion

		#region UI User Methods

		/// <summary>
		/// Populates user combo with user information.
		/// </summary>
		private void PopulateUserCombo()
		{
			// clear combo
			cbUser.Items.Clear();

			// add users to combo
			DataRow[] userRows = m_App.Perms.Data.User.Select(null, "LoginName");
			// Users are sorted by LoginName. Each item shows the login name and carries UserGuid
			// as its value, which GetUserRow reads back as a Guid.
			foreach (DataRow row in userRows)
			{
				UserRow userRow = (UserRow)row;
				cbUser.Items.Add(userRow.LoginName, userRow.UserGuid);
			}
			if (cbUser.Items.Count > 0)
			{
				// Selecting the first user refetches groupGrid through
				// cbUser_SelectedValueChanged. With no users there is no selection, GetUserRow
				// returns null and every group row shows unchecked.
				cbUser.SelectedIndex = 0;
			}
		}

		private void AddNewUser()
		{	using(EditUserForm dialog = new EditUserForm()) {
					dialog.AddNewUser();
					// The combo is refilled only when the edit dialog returns OK. Refilling moves
					// the selection back to the first user in login order.
					if (dialog.ShowDialog() == DialogResult.OK) {
							PopulateUserCombo();
					}
				}
		}

		private void EditUser()
		{
			UserRow userRow = GetUserRow();
			// With nothing selected, or a selected Guid no longer in the User table, there is
			// nothing to edit.
			if (userRow == null)
				return;

			using(EditUserForm dialog = new EditUserForm()) {
					dialog.EditUser(userRow.UserGuid);
					if (dialog.ShowDialog() == DialogResult.OK) {
							PopulateUserCombo();
					}		      	
				}
		}

		private void DeleteUser()
		{
			UserRow userRow = GetUserRow();
			if (userRow == null)
				return;

			// The administrator is recognised by comparing Guids, not by login name.
			if (userRow.UserGuid == m_App.Perms.AdminUserGuid) {
				WipClient.ShowWarning("The administrator can't be deleted!", HelpId.NoHelpAvailiable);
				return;
			}
			
			// Casting to object forces a reference comparison. This matches only if CurrentUser is
			// the very row instance held in this User table.
			if ((object)userRow == (object)m_App.Perms.CurrentUser)
			{
				WipClient.ShowWarning("Can't delete the current user!", HelpId.NoHelpAvailiable);
				return;
			}

			// Memberships are removed before the user, so no GroupMember row is left pointing at
			// the removed UserGuid. The filter quotes the Guid's string form.
			string filterExp = string.Format("UserGuid='{0}'", userRow.UserGuid);
			DataRow[] rows = m_App.Perms.Data.GroupMember.Select(filterExp);
			// Select returns an array, so removing rows from the table while looping over it does
			// not change the sequence being enumerated.
			foreach (GroupMemberRow gmRow in rows) {
				m_App.Perms.Data.GroupMember.Rows.Remove(gmRow);
			}
			

			m_App.Perms.Data.User.RemoveUserRow(userRow);
			
			PopulateUserCombo();
		}

		/// <summary>
		/// Gets the selected data row from a grid row, or null if not available.
		/// </summary>
		/// <returns>Selected group, or null</returns>
		private GroupRow GetGroupRow(GridEXRow gridRow)
		{
			// Group-by headers and other non-record rows, and rows not backed by a GroupRow, give
			// null. Callers then treat the row as not checkable.
			if ((gridRow == null) || (gridRow.RowType != RowType.Record) || !(gridRow.DataRow is DataRowView))
			{
				return null;
			}

			DataRowView dataRowView = (DataRowView)gridRow.DataRow;
			if (!(dataRowView.Row is GroupRow))
			{
				return null;
			}

			return (GroupRow)dataRowView.Row;
		}

		/// <summary>
		/// Gets selected row for user combo.
		/// </summary>
		/// <returns>Selected user row; or null if problem occurrs</returns>
		private UserRow GetUserRow()
		{
			// The value is a Guid only when an item from PopulateUserCombo is selected.
			// FindByUserGuid can still return null if that user's row is gone.
			if (!(cbUser.SelectedValue is Guid))
			{
				return null;
			}

			return m_App.Perms.Data.User.FindByUserGuid((Guid)cbUser.SelectedValue);
		}

		private bool IsGroupMember(UserRow userRow, GroupRow groupRow)
		{
			if ((userRow == null) || (groupRow == null))
			{
				return false;
			}

			// Membership is looked up by the composite key (UserGuid, GroupId), so a user can hold
			// each group at most once.
			return (m_App.Perms.Data.GroupMember.FindByUserGuidGroupId(userRow.UserGuid, groupRow.GroupId) != null);
		}

		private void btnAddUser_Click(object sender, EventArgs e)
		{
			AddNewUser();
		}

		private void btnEditUser_Click(object sender, EventArgs e)
		{
			EditUser();
		}

		private void btnDelUser_Click(object sender, EventArgs e)
		{
			DeleteUser();
		}

		/// <summary>
		/// Called when displaying a group grid row
		/// </summary>
		private void groupGrid_FormattingRow(object sender, RowLoadEventArgs e)
		{
			// This runs whenever a row is displayed, including after Refetch. The check box
			// therefore always mirrors the GroupMember table for the currently selected user.
			GroupRow groupRow = GetGroupRow(e.Row);
			UserRow userRow = GetUserRow();

			if (IsGroupMember(userRow, groupRow))
			{
				e.Row.CheckState = RowCheckState.Checked;
			}
			else
			{
				e.Row.CheckState = RowCheckState.Unchecked;
			}
		}

		/// <summary>
		/// Called when selected user is changed; refreshes groups
		/// </summary>
		private void cbUser_SelectedValueChanged(object sender, EventArgs e)
		{
			groupGrid.Refetch();
		}

		private void groupGrid_RowCheckStateChanging(object sender, RowCheckStateChangingEventArgs e)
		{
			GroupRow groupRow = GetGroupRow(e.Row);
			UserRow userRow = GetUserRow();
			// Without both a user and a group row, the click changes no data.
			if ((groupRow == null) || (userRow == null))
			{
				return;
			}

			if (e.CheckState == RowCheckState.Checked)
			{
				// add group membership
				if (!IsGroupMember(userRow, groupRow))
				{
					// The membership test before adding keeps a second row with the same
					// (UserGuid, GroupId) key out of the table. Unchecking a group the user is not
					// in does nothing. Check states other than Checked and Unchecked are ignored.
					m_App.Perms.Data.GroupMember.AddGroupMemberRow(userRow, groupRow);
				}
			}
			else if (e.CheckState == RowCheckState.Unchecked)
			{
				// remove group membership
				GroupMemberDataTable dataTable = m_App.Perms.Data.GroupMember;
				GroupMemberRow groupMember = dataTable.FindByUserGuidGroupId(userRow.UserGuid, groupRow.GroupId);
				if (groupMember != null)
				{
					dataTable.Rows.Remove(groupMember);
				}
			}
		}
		#endregion

		#region UI Group Methods

		/// <summary>
		/// Populates group combo with group information
		/// </summary>
		private void PopulateGroupCombo()
		{
			// clear combo
			cbGroup.Items.Clear();

			// add groups to combo
			DataRow[] groupRows = m_App.Perms.Data.Group.Select(null, "Name");
			// Groups are sorted by Name. Each item carries GroupId as its value, which the group
			// lookups read back as an int.
			foreach (DataRow row in groupRows)
			{
				GroupRow groupRow = (GroupRow)row;
				cbGroup.Items.Add(groupRow.Name, groupRow.GroupId);
			}
			if (cbGroup.Items.Count > 0)
			{
				cbGroup.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Gets selected row for combo
		/// </summary>
		private GroupRow GetSelectedGroupRow()
		{
			if (!(cbGroup.SelectedValue is int))
			{
				return null;
			}

			return m_App.Perms.Data.Group.FindByGroupId((int)cbGroup.SelectedValue);
		}

		/// <summary>
		/// Returns true if permission for given task is granted for given group
		/// </summary>
		private bool IsPermGranted(GroupRow groupRow, string task)
		{
			if (groupRow == null)
			{
				return false;
			}

			PermissionRow permRow = m_App.Perms.Data.Permission.FindByGroupIdTask(groupRow.GroupId, task);
			// A Permission row whose Granted is false counts as not granted, the same as a missing
			// row.
			return ((permRow != null) && (permRow.Granted));
		}

		/// <summary>
		/// Called when displaying a permission grid row
		/// </summary>
		private void permsGrid_FormattingRow(object sender, RowLoadEventArgs e)
		{
			GroupRow groupRow = GetSelectedGroupRow();
			// The task key comes from the "Task" column built in GetPermissionTable, and the group
			// comes from cbGroup. With no group selected, every permission shows unchecked.
			e.Row.CheckState = (IsPermGranted(groupRow, e.Row.Cells["Task"].Value.ToString()) ? RowCheckState.Checked : RowCheckState.Unchecked);
		}

		/// <summary>
		/// Called when selected group is changed; refreshes permission list
		/// </summary>
		private void cbGroup_SelectedValueChanged(object sender, EventArgs e)
		{
			permsGrid.Refetch();
		}

		private void permsGrid_RowCheckStateChanging(object sender, RowCheckStateChangingEventArgs e)
		{
			GroupRow groupRow = GetSelectedGroupRow();
			string task = e.Row.Cells["Task"].Value.ToString();
			// Nothing is written without a selected group and a non-empty task.
			if ((groupRow == null) || string.IsNullOrEmpty(task))
			{
				return;
			}

			PermissionRow permRow = m_App.Perms.Data.Permission.FindByGroupIdTask(groupRow.GroupId, task);
			if (e.CheckState == RowCheckState.Checked)
			{
				// add permission
				if (permRow == null)
				{
					// When checked, an existing row is reused by setting Granted to true, so no
					// duplicate (GroupId, Task) row is added.
					m_App.Perms.Data.Permission.AddPermissionRow(groupRow, task, true);
				}
				else
				{
					permRow.Granted = true;
				}
			}
			else if (e.CheckState == RowCheckState.Unchecked)
			{
				// remove permission
				if (permRow != null)
				{
					// When unchecked, the row is deleted rather than set to Granted false.
					// IsPermGranted treats both the same way.
					m_App.Perms.Data.Permission.Rows.Remove(permRow);
					}
			}
		}

		#endregion

		private void btnLicense_Click(object sender, EventArgs e)
		{
			try
			{
				// The license dialog is owned by this form. An exception from it is reported and
				// leaves this dialog and its unsaved edits open.
				using (AdminLicenseForm dialog = new AdminLicenseForm())
				{
					dialog.ShowDialog(this);
				}
			}
			catch (Exception exc)
			{
				WipClient.ShowException("Error edit license", exc, this);
			}
		}

		/// <summary>
		/// Gets selected row for group combo
		/// </summary>
		private GroupRow GetGroupRow()
		{
			if (!(cbGroup.SelectedValue is int))
			{
				return null;
			}

			// This uses the same lookup as GetSelectedGroupRow and returns null when no int
			// GroupId is selected.
			return m_App.Perms.Data.Group.FindByGroupId((int)cbGroup.SelectedValue);
		}

		/// <summary>
		/// Called when Delete Group button is clicked; removes the selected group with its permissions and memberships.
		/// </summary>
		private void DeleteGroup()
		{
			GroupRow groupRow = GetGroupRow();
			if (groupRow == null)
			{
				return;
			}

			//special case admin group
			if (groupRow.GroupId == Permissions.AdminGroupId)
			{
				// The admin group is recognised by GroupId, and the method stops before any row is
				// removed.
				WipClient.ShowWarning("Admin group can't be deleted!", HelpId.NoHelpAvailiable, this);
				return;
			}

			// delete all permissions
			PermissionRow[] permRows = groupRow.GetPermissionRows();
			// Child rows go first: permissions here, then memberships below. The group row itself
			// is removed last, so none of its children are left behind. Both child lookups return
			// arrays, so removing rows while looping is unaffected.
			foreach (PermissionRow permRow in permRows)
			{
				m_App.Perms.Data.Permission.Rows.Remove(permRow);
			}

			// delete poss memberships
			GroupMemberRow[] gmRows = groupRow.GetGroupMemberRows();        
			foreach (GroupMemberRow gmRow in gmRows)
			{
				m_App.Perms.Data.GroupMember.Rows.Remove(gmRow);
			}

			// delete the group
			m_App.Perms.Data.Group.RemoveGroupRow(groupRow);

			// Refilling selects the first group by name, which refetches permsGrid. groupGrid on
			// the Users tab drops the group through its DataView.
			PopulateGroupCombo();

		}

		private void AddNewGroup()
		{
			using (EditGroupForm dialog = new EditGroupForm())
			{
				dialog.AddNewGroup();
				// The combo is refilled only when the edit dialog returns OK.
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					PopulateGroupCombo();
				}
			}

		}

		private void btnDelGroup_Click(object sender, EventArgs e)
		{
			DeleteGroup();
		}

		private void btnAddGroup_Click(object sender, EventArgs e)
		{
			AddNewGroup();
		}


		#region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // The designer container is disposed only on an explicit Dispose, not from a finalizer.
      if (disposing)
        if (components != null) {
          components.Dispose();
        }
      base.Dispose(disposing);
    }


    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
			Janus.Windows.GridEX.GridEXLayout groupGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdminUserForm));
			Janus.Windows.GridEX.GridEXLayout permsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			this.btnCancel = new Janus.Windows.EditControls.UIButton();
			this.m_TabStrip = new Janus.Windows.UI.Tab.UITab();
			this.m_UserTab = new Janus.Windows.UI.Tab.UITabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.groupGrid = new Janus.Windows.GridEX.GridEX();
			this.btnEditUser = new Janus.Windows.EditControls.UIButton();
			this.btnDelUser = new Janus.Windows.EditControls.UIButton();
			this.btnAddUser = new Janus.Windows.EditControls.UIButton();
			this.lblUser = new System.Windows.Forms.Label();
			this.cbUser = new Janus.Windows.EditControls.UIComboBox();
			this.m_GroupTab = new Janus.Windows.UI.Tab.UITabPage();
			this.btnDelGroup = new Janus.Windows.EditControls.UIButton();
			this.btnAddGroup = new Janus.Windows.EditControls.UIButton();
			this.lblPerms = new System.Windows.Forms.Label();
			this.permsGrid = new Janus.Windows.GridEX.GridEX();
			this.lblGroup = new System.Windows.Forms.Label();
			this.cbGroup = new Janus.Windows.EditControls.UIComboBox();
			this.btnOK = new Janus.Windows.EditControls.UIButton();
			this.btnLicense = new Janus.Windows.EditControls.UIButton();
			((System.ComponentModel.ISupportInitialize)(this.m_TabStrip)).BeginInit();
			this.m_TabStrip.SuspendLayout();
			this.m_UserTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupGrid)).BeginInit();
			this.m_GroupTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.permsGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(385, 351);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// m_TabStrip
			// 
			this.m_TabStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_TabStrip.Location = new System.Drawing.Point(0, 0);
			this.m_TabStrip.Name = "m_TabStrip";
			this.m_TabStrip.Size = new System.Drawing.Size(468, 345);
			this.m_TabStrip.TabIndex = 0;
			this.m_TabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.m_UserTab,
            this.m_GroupTab});
			this.m_TabStrip.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2003;
			// 
			// m_UserTab
			// 
			this.m_UserTab.Controls.Add(this.label1);
			this.m_UserTab.Controls.Add(this.groupGrid);
			this.m_UserTab.Controls.Add(this.btnEditUser);
			this.m_UserTab.Controls.Add(this.btnDelUser);
			this.m_UserTab.Controls.Add(this.btnAddUser);
			this.m_UserTab.Controls.Add(this.lblUser);
			this.m_UserTab.Controls.Add(this.cbUser);
			this.m_UserTab.Location = new System.Drawing.Point(1, 21);
			this.m_UserTab.Name = "m_UserTab";
			this.m_UserTab.Size = new System.Drawing.Size(464, 321);
			this.m_UserTab.TabStop = true;
			this.m_UserTab.Text = "&Users";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(6, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(98, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Group membership:";
			// 
			// groupGrid
			// 
			this.groupGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupGrid.ColumnAutoResize = true;
			groupGrid_DesignTimeLayout.LayoutString = resources.GetString("groupGrid_DesignTimeLayout.LayoutString");
			this.groupGrid.DesignTimeLayout = groupGrid_DesignTimeLayout;
			this.groupGrid.GroupByBoxVisible = false;
			this.groupGrid.Location = new System.Drawing.Point(114, 35);
			this.groupGrid.Name = "groupGrid";
			this.groupGrid.Size = new System.Drawing.Size(346, 283);
			this.groupGrid.TabIndex = 6;
			this.groupGrid.RowCheckStateChanging += new Janus.Windows.GridEX.RowCheckStateChangingEventHandler(this.groupGrid_RowCheckStateChanging);
			this.groupGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.groupGrid_FormattingRow);
			// 
			// btnEditUser
			// 
			this.btnEditUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEditUser.Image = global::Jaldeto.WipClient.Properties.Resources.ImgUserEdit;
			this.btnEditUser.Location = new System.Drawing.Point(358, 8);
			this.btnEditUser.Name = "btnEditUser";
			this.btnEditUser.Size = new System.Drawing.Size(30, 23);
			this.btnEditUser.TabIndex = 2;
			this.btnEditUser.ToolTipText = "Edit user";
			this.btnEditUser.Click += new System.EventHandler(this.btnEditUser_Click);
			// 
			// btnDelUser
			// 
			this.btnDelUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelUser.Image = global::Jaldeto.WipClient.Properties.Resources.ImgUserDelete;
			this.btnDelUser.Location = new System.Drawing.Point(430, 8);
			this.btnDelUser.Name = "btnDelUser";
			this.btnDelUser.Size = new System.Drawing.Size(30, 23);
			this.btnDelUser.TabIndex = 4;
			this.btnDelUser.ToolTipText = "Remove user";
			this.btnDelUser.Click += new System.EventHandler(this.btnDelUser_Click);
			// 
			// btnAddUser
			// 
			this.btnAddUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddUser.Image = global::Jaldeto.WipClient.Properties.Resources.ImgUserAdd;
			this.btnAddUser.Location = new System.Drawing.Point(394, 8);
			this.btnAddUser.Name = "btnAddUser";
			this.btnAddUser.Size = new System.Drawing.Size(30, 23);
			this.btnAddUser.TabIndex = 3;
			this.btnAddUser.ToolTipText = "Add new user";
			this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
			// 
			// lblUser
			// 
			this.lblUser.AutoSize = true;
			this.lblUser.BackColor = System.Drawing.Color.Transparent;
			this.lblUser.Location = new System.Drawing.Point(6, 13);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(32, 13);
			this.lblUser.TabIndex = 0;
			this.lblUser.Text = "User:";
			// 
			// cbUser
			// 
			this.cbUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbUser.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.cbUser.Location = new System.Drawing.Point(113, 9);
			this.cbUser.Name = "cbUser";
			this.cbUser.Size = new System.Drawing.Size(239, 20);
			this.cbUser.TabIndex = 1;
			this.cbUser.SelectedValueChanged += new System.EventHandler(this.cbUser_SelectedValueChanged);
			// 
			// m_GroupTab
			// 
			this.m_GroupTab.Controls.Add(this.btnDelGroup);
			this.m_GroupTab.Controls.Add(this.btnAddGroup);
			this.m_GroupTab.Controls.Add(this.lblPerms);
			this.m_GroupTab.Controls.Add(this.permsGrid);
			this.m_GroupTab.Controls.Add(this.lblGroup);
			this.m_GroupTab.Controls.Add(this.cbGroup);
			this.m_GroupTab.Location = new System.Drawing.Point(1, 21);
			this.m_GroupTab.Name = "m_GroupTab";
			this.m_GroupTab.Size = new System.Drawing.Size(464, 321);
			this.m_GroupTab.TabStop = true;
			this.m_GroupTab.Text = "&Permissions";
			// 
			// btnDelGroup
			// 
			this.btnDelGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelGroup.Image = global::Jaldeto.WipClient.Properties.Resources.ImgDelete;
			this.btnDelGroup.Location = new System.Drawing.Point(394, 9);
			this.btnDelGroup.Name = "btnDelGroup";
			this.btnDelGroup.Size = new System.Drawing.Size(30, 23);
			this.btnDelGroup.TabIndex = 2;
			this.btnDelGroup.ToolTipText = "Delete group";
			this.btnDelGroup.Click += new System.EventHandler(this.btnDelGroup_Click);
			// 
			// btnAddGroup
			// 
			this.btnAddGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddGroup.Image = global::Jaldeto.WipClient.Properties.Resources.ImgAdd;
			this.btnAddGroup.Location = new System.Drawing.Point(358, 9);
			this.btnAddGroup.Name = "btnAddGroup";
			this.btnAddGroup.Size = new System.Drawing.Size(30, 23);
			this.btnAddGroup.TabIndex = 1;
			this.btnAddGroup.ToolTipText = "add new group";
			this.btnAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
			// 
			// lblPerms
			// 
			this.lblPerms.AutoSize = true;
			this.lblPerms.BackColor = System.Drawing.Color.Transparent;
			this.lblPerms.Location = new System.Drawing.Point(6, 36);
			this.lblPerms.Name = "lblPerms";
			this.lblPerms.Size = new System.Drawing.Size(65, 13);
			this.lblPerms.TabIndex = 3;
			this.lblPerms.Text = "Permissions:";
			// 
			// permsGrid
			// 
			this.permsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.permsGrid.ColumnAutoResize = true;
			permsGrid_DesignTimeLayout.LayoutString = resources.GetString("permsGrid_DesignTimeLayout.LayoutString");
			this.permsGrid.DesignTimeLayout = permsGrid_DesignTimeLayout;
			this.permsGrid.GroupByBoxVisible = false;
			this.permsGrid.Location = new System.Drawing.Point(114, 36);
			this.permsGrid.Name = "permsGrid";
			this.permsGrid.Size = new System.Drawing.Size(346, 282);
			this.permsGrid.TabIndex = 4;
			this.permsGrid.RowCheckStateChanging += new Janus.Windows.GridEX.RowCheckStateChangingEventHandler(this.permsGrid_RowCheckStateChanging);
			this.permsGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.permsGrid_FormattingRow);
			// 
			// lblGroup
			// 
			this.lblGroup.AutoSize = true;
			this.lblGroup.BackColor = System.Drawing.Color.Transparent;
			this.lblGroup.Location = new System.Drawing.Point(6, 14);
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.Size = new System.Drawing.Size(39, 13);
			this.lblGroup.TabIndex = 0;
			this.lblGroup.Text = "Group:";
			// 
			// cbGroup
			// 
			this.cbGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbGroup.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.cbGroup.Location = new System.Drawing.Point(113, 10);
			this.cbGroup.Name = "cbGroup";
			this.cbGroup.Size = new System.Drawing.Size(239, 20);
			this.cbGroup.TabIndex = 0;
			this.cbGroup.SelectedValueChanged += new System.EventHandler(this.cbGroup_SelectedValueChanged);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None; // a failed save keeps the dialog open
			this.btnOK.Location = new System.Drawing.Point(304, 351);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnLicense
			// 
			this.btnLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnLicense.DialogResult = System.Windows.Forms.DialogResult.None; // the licence dialog keeps this one open
			this.btnLicense.Location = new System.Drawing.Point(10, 351);
			this.btnLicense.Name = "btnLicense";
			this.btnLicense.Size = new System.Drawing.Size(75, 23);
			this.btnLicense.TabIndex = 3;
			this.btnLicense.Text = "License...";
			this.btnLicense.Click += new System.EventHandler(this.btnLicense_Click);
			// 
			// AdminUserForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(468, 382);
			this.Controls.Add(this.btnLicense);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.m_TabStrip);
			this.Controls.Add(this.btnCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(370, 260);
			this.Name = "AdminUserForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Users and Permissions";
			((System.ComponentModel.ISupportInitialize)(this.m_TabStrip)).EndInit();
			this.m_TabStrip.ResumeLayout(false);
			this.m_UserTab.ResumeLayout(false);
			this.m_UserTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupGrid)).EndInit();
			this.m_GroupTab.ResumeLayout(false);
			this.m_GroupTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.permsGrid)).EndInit();
			this.ResumeLayout(false);

    }
    #endregion

    #region Class members

    /// <summary>
    /// The field initializer runs before the constructor body. m_App is therefore set when the
    /// constructor reaches the MasterDongle checks and BindData, and every read and write of
    /// permission data goes through m_App.Perms.
    /// </summary>
    private WipClient m_App = WipClient.Current;

    private System.ComponentModel.IContainer components;
    private Janus.Windows.EditControls.UIButton btnCancel;
    private Janus.Windows.UI.Tab.UITab m_TabStrip;
    private Janus.Windows.UI.Tab.UITabPage m_UserTab;
    private UITabPage m_GroupTab;
    private System.Windows.Forms.Label   lblUser;
    private UIComboBox   cbUser;
    private UIButton btnAddUser;
    private UIButton btnDelUser;
    private UIButton btnEditUser;
    private Label label1;
    private GridEX groupGrid;
    private UIButton btnOK;
    private Label lblPerms;
    private GridEX permsGrid;
    private Label lblGroup;
    private UIComboBox cbGroup;
    private UIButton btnLicense;
    private UIButton btnDelGroup;
    private UIButton btnAddGroup;

    #endregion
  }
}
