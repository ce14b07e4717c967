using System;
using System.Data;

namespace Jaldeto.Common
{
    /// <summary>
    /// Typed DataSet of the permission file: users, groups, their members and granted tasks, and
    /// the licence row (Plant).
    /// </summary>
    public class PermissionData : DataSet
    {
        public PermissionData()
        {
            this.InitClass();
        }

        /// <summary>
        /// The tables go in before the relations, since the table properties look them up in
        /// this.Tables by name. The relations create no constraints, so a member or permission row
        /// may refer to a user or group that is not there.
        /// </summary>
        private void InitClass()
        {
            this.DataSetName = "PermissionData";
            this.Tables.AddRange(new DataTable[] { new UserDataTable(), new GroupDataTable(), new GroupMemberDataTable(),
                new PermissionDataTable(), new PlantDataTable() });
            // GetChildRows in UserRow and GroupRow finds these relations by name, so a rename must
            // be made in both places.
            this.Relations.Add(new DataRelation("User_GroupMember", User.Columns["UserGuid"], GroupMember.Columns["UserGuid"], false));
            this.Relations.Add(new DataRelation("Group_GroupMember", Group.Columns["GroupId"], GroupMember.Columns["GroupId"], false));
            this.Relations.Add(new DataRelation("Group_Permission", Group.Columns["GroupId"], Permission.Columns["GroupId"], false));
        }

        public UserDataTable User { get { return (UserDataTable)this.Tables["User"]; } }
        public GroupDataTable Group { get { return (GroupDataTable)this.Tables["Group"]; } }
        public GroupMemberDataTable GroupMember { get { return (GroupMemberDataTable)this.Tables["GroupMember"]; } }
        public PermissionDataTable Permission { get { return (PermissionDataTable)this.Tables["Permission"]; } }
        public PlantDataTable Plant { get { return (PlantDataTable)this.Tables["Plant"]; } }

        public class UserDataTable : TypedTable<UserRow>
        {
            public UserDataTable() : base("User", "UserGuid", typeof(Guid), "LoginName", typeof(string), "Password", typeof(string),
                "Name", typeof(string), "WindowsUser", typeof(string))
            {
                this.SetKey(false, "UserGuid");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UserRow(builder); }
            public UserRow NewUserRow() { return (UserRow)this.NewRow(); }
            public void AddUserRow(UserRow row) { this.Rows.Add(row); }
            public void RemoveUserRow(UserRow row) { this.Rows.Remove(row); }
            public UserRow FindByUserGuid(Guid userGuid) { return this.Find(userGuid); }

            /// <summary>
            /// The user with this login name (case is ignored) and password, or null.
            /// </summary>
            public UserRow FindByLoginName(string loginName, string password)
            {
                // Only the login name ignores case; the password is compared exactly. Password is
                // read by column, as it has no typed property. A null or DBNull password counts as
                // empty, so a user without one matches a null or empty argument.
                return this.FindFirst(row => string.Equals(row.LoginName, loginName, StringComparison.OrdinalIgnoreCase)
                    && (row["Password"] as string ?? string.Empty) == (password ?? string.Empty));
            }

            /// <summary>
            /// The user assigned to this Windows user, or null.
            /// </summary>
            public UserRow FindByWindowsUser(string windowsUser)
            {
                // string.Equals is true for two nulls, so a null argument matches a user whose
                // WindowsUser is null.
                return this.FindFirst(row => string.Equals(row.WindowsUser, windowsUser, StringComparison.OrdinalIgnoreCase));
            }
        }

        public class UserRow : DataRow
        {
            internal UserRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// The value-typed getters cast and so throw on DBNull; the string getters return null
            /// instead.
            /// </summary>
            public Guid UserGuid { get { return (Guid)this["UserGuid"]; } set { this["UserGuid"] = value; } }
            public string LoginName { get { return this["LoginName"] as string; } set { this["LoginName"] = value; } }
            public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
            public string WindowsUser { get { return this["WindowsUser"] as string; } set { this["WindowsUser"] = value; } }
            /// <summary>
            /// After this the user is no longer found by FindByWindowsUser with a non-null name.
            /// </summary>
            public void SetWindowsUserNull() { this["WindowsUser"] = DBNull.Value; }
            public GroupMemberRow[] GetGroupMemberRows() { return (GroupMemberRow[])this.GetChildRows("User_GroupMember"); }
        }

        public class GroupDataTable : TypedTable<GroupRow>
        {
            public GroupDataTable() : base("Group", "GroupId", typeof(int), "Name", typeof(string), "Description", typeof(string))
            {
                this.SetKey(false, "GroupId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new GroupRow(builder); }
            public GroupRow NewGroupRow() { return (GroupRow)this.NewRow(); }
            public void AddGroupRow(GroupRow row) { this.Rows.Add(row); }
            public void RemoveGroupRow(GroupRow row) { this.Rows.Remove(row); }
            public GroupRow FindByGroupId(int groupId) { return this.Find(groupId); }
        }

        public class GroupRow : DataRow
        {
            internal GroupRow(DataRowBuilder builder) : base(builder) { }
            public int GroupId { get { return (int)this["GroupId"]; } set { this["GroupId"] = value; } }
            public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
            public string Description { get { return this["Description"] as string; } set { this["Description"] = value; } }
            public GroupMemberRow[] GetGroupMemberRows() { return (GroupMemberRow[])this.GetChildRows("Group_GroupMember"); }
            public PermissionRow[] GetPermissionRows() { return (PermissionRow[])this.GetChildRows("Group_Permission"); }
        }

        public class GroupMemberDataTable : TypedTable<GroupMemberRow>
        {
            public GroupMemberDataTable() : base("GroupMember", "UserGuid", typeof(Guid), "GroupId", typeof(int))
            {
                // The composite key lets a user belong to each group only once.
                this.SetKey(false, "UserGuid", "GroupId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new GroupMemberRow(builder); }
            public GroupMemberRow AddGroupMemberRow(UserRow user, GroupRow group)
            {
                // Values go in column order, UserGuid then GroupId. Only the two key values are
                // taken from the rows.
                return (GroupMemberRow)this.Rows.Add(user.UserGuid, group.GroupId);
            }
            public GroupMemberRow FindByUserGuidGroupId(Guid userGuid, int groupId) { return this.Find(userGuid, groupId); }
        }

        public class GroupMemberRow : DataRow
        {
            internal GroupMemberRow(DataRowBuilder builder) : base(builder) { }
            public int GroupId { get { return (int)this["GroupId"]; } set { this["GroupId"] = value; } }
        }

        public class PermissionDataTable : TypedTable<PermissionRow>
        {
            public PermissionDataTable() : base("Permission", "GroupId", typeof(int), "Task", typeof(string), "Granted", typeof(bool))
            {
                // There is one row per group and task, so a single Granted flag decides a task for
                // a group.
                this.SetKey(false, "GroupId", "Task");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PermissionRow(builder); }
            public PermissionRow AddPermissionRow(GroupRow group, string Task, bool Granted)
            {
                return (PermissionRow)this.Rows.Add(group.GroupId, Task, Granted);
            }
            public PermissionRow FindByGroupIdTask(int groupId, string task) { return this.Find(groupId, task); }
        }

        public class PermissionRow : DataRow
        {
            internal PermissionRow(DataRowBuilder builder) : base(builder) { }
            public string Task { get { return this["Task"] as string; } set { this["Task"] = value; } }
            public bool Granted { get { return (bool)this["Granted"]; } set { this["Granted"] = value; } }
        }

        public class PlantDataTable : TypedTable<PlantRow>
        {
            public PlantDataTable() : base("Plant", "PlantGuid", typeof(Guid), "RegName", typeof(string), "RegVersion", typeof(string),
                "RegDate", typeof(DateTime), "IsDemo", typeof(bool), "ExpirationDate", typeof(DateTime), "LastAppStart", typeof(DateTime))
            {
                this.SetKey(false, "PlantGuid");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PlantRow(builder); }
            public PlantRow AddPlantRow(Guid PlantGuid, string RegName, string RegVersion, DateTime RegDate, bool IsDemo,
                DateTime ExpirationDate, DateTime LastAppStart)
            {
                // Values go in column order. All dates are required arguments here, so a row added
                // this way never has a null ExpirationDate or LastAppStart; the null checks matter
                // only for rows added in other ways.
                return (PlantRow)this.Rows.Add(PlantGuid, RegName, RegVersion, RegDate, IsDemo, ExpirationDate, LastAppStart);
            }
        }

        public class PlantRow : DataRow
        {
            internal PlantRow(DataRowBuilder builder) : base(builder) { }
            public string RegName { get { return this["RegName"] as string; } set { this["RegName"] = value; } }
            public string RegVersion { get { return this["RegVersion"] as string; } set { this["RegVersion"] = value; } }
            /// <summary>
            /// The DateTime and bool getters throw on DBNull, so call IsExpirationDateNull or
            /// IsLastAppStartNull before reading those two.
            /// </summary>
            public DateTime RegDate { get { return (DateTime)this["RegDate"]; } set { this["RegDate"] = value; } }
            public bool IsDemo { get { return (bool)this["IsDemo"]; } set { this["IsDemo"] = value; } }
            public DateTime ExpirationDate { get { return (DateTime)this["ExpirationDate"]; } set { this["ExpirationDate"] = value; } }
            public DateTime LastAppStart { get { return (DateTime)this["LastAppStart"]; } set { this["LastAppStart"] = value; } }
            public bool IsExpirationDateNull() { return this.IsNull("ExpirationDate"); }
            public bool IsLastAppStartNull() { return this.IsNull("LastAppStart"); }
        }
    }
}
