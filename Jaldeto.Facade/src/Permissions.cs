using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using Jaldeto.Common;
using Obrotro.Framework;
using Jaldeto.DataAccess;

namespace Jaldeto.Facade {
	/// <summary>
	/// Flags are private fields tagged with PermissionAttribute; ApplyPermissions and
	/// GetPermissionList find them by reflection, so a field's name is the task key stored in
	/// permission rows. Renaming a field orphans its stored grants.
	/// </summary>
	public class Permissions {
		#region consts
		private const string CryptUser = "Jaldeto";
		private const string CryptPassword = "<crypt-password>";
		private const string AdminGuid = "A3510D3E-2564-4e97-9206-21D2961FB06E";
		#endregion

		#region Fields
		private static Permissions m_Current;

		private string m_FileName = string.Empty;
		private PermissionData m_PermData;

		private Guid m_CurrentUserGuid = Guid.Empty;
		private Guid m_AdminUserGuid = new Guid(AdminGuid);
		public const int PostExpirationPeriod = 3; // in month
		public const int AdminGroupId = 1;

		public const int CalcPastDataHours = 24;
		#endregion

		#region events
		public event EventHandler CurrentUserChanged;
		#endregion

		#region privat members
		[Permission("Administration", "Manage user accounts", false)]
		private bool				adminUsers = false;

		[Permission("Administration", "Manage user groups", false)]
		private bool				adminGroupPerms = false;

		[Permission("Administration", "Manage WTE-Client user accounts", false)]
		private bool				adminClientUsers = false;

		[Permission("Administration", "Edit WTE-Client options", false)]
		private bool				editClientOptions = false;

		[Permission("Plant documents", "Create and delete plant documents", false)]
		private bool				adminPlantDocs = false;

		[Permission("Plant documents", "Edit plant documents", false)]
		private bool				editPlantDocs = false;

		[Permission("Plant documents", "Load plant documents", false)]
		private bool				loadPlantDocs = false;

		[Permission("Plant documents", "Create plant documents", false)]
		private bool				createPlantDocs = false;

		[Permission("Plant documents", "Edit system parameter", false)]
		private bool				editSystemParams = false;

		[Permission("Plant documents", "Edit min max limits of parameters", false)]
		private bool				editMinMaxOfParams = false;

		[Permission("Plant documents", "Load document from template", false)]
		private bool				loadTemplate = false;

		[Permission("Plant documents", "Save document template", false)]
		private bool				saveTemplate = false;

		[Permission("Operation data", "Import operation data", false)]
		private bool				importRecValues = false;

		[Permission("Operation data", "Edit import configuration", false)]
		private bool				importEditConfig = false;

		[Permission("Reports", "Perform calculations and create reports", false)]
		private bool				createReports = false;

		[Permission("Reports", "Create report packages", false)]
		private bool				createReportPacks = false;

		[Permission("Administration", "Delete change log entries", false)]
		private bool				deleteChangeLog = false;

		[Permission("Administration", "View change log entries", false)]
		private bool				viewChangeLog = false;

		[Permission("Administration", "View plant document history", false)]
		private bool				viewHistoryText = false;

		[Permission("Administration", "Edit plant document history", false)]
		private bool				editHistoryText = false;

		[Permission("Export", "Simple export of calculated values", false)]
		private bool				exportSimple = false;

		[Permission("Export", "Detailed export of calculated values", false)]
		private bool				exportDetailed = false;

		[Permission("Export", "Edit export configuration", false)]
		private bool				exportEditConfig = false;
		#endregion

		#region costructor
		/// <summary>
		/// Without a file name nothing is loaded, so the empty data yields a default demo plant row
		/// and every flag keeps its attribute default until a user logs on.
		/// </summary>
		public Permissions() {
			m_FileName = string.Empty;
			m_PermData = new PermissionData();
			ApplyPermissions();
			ApplyLastStartDate();
		}
		/// <summary>
		/// Create a new Permissions instance with given file name.
		/// </summary>
		/// <param name="fileName"></param>
		public Permissions(string fileName) {
			m_FileName = fileName;
			m_PermData = new PermissionData();
			LoadPermissions();
			ApplyLastStartDate();
		}

		/// <summary>
		/// Keeps LastAppStart at the latest start time seen, so turning the system clock back
		/// cannot pull the expiry checks earlier. It is skipped, and nothing is written, when no
		/// expiration date is set.
		/// </summary>
		private void ApplyLastStartDate() {
			if(Plant.IsExpirationDateNull())
				return;

			DateTime now = DateTime.Now;
			// Writes the file on every start while an expiration date exists (an instance without
			// a file name keeps it in memory); with a read-only file Save is still attempted here.
			if(Plant.IsLastAppStartNull() || Plant.LastAppStart < now) {
				Plant.LastAppStart = now;
				if(m_FileName.Length > 0)
					Save();
			}
		}

		#endregion

		#region public methods
		/// <summary>
		/// Lade die Permissions (inkl. Benutzer, Gruppen etc.) aus der xml-Datei.
		/// </summary>
		public void LoadPermissions() {
			// Clears first so rows from an earlier load cannot mix with the file's contents;
			// permissions are then reapplied for the same current user guid, which becomes null if
			// that user no longer exists.
			m_PermData.Clear();
			GetXMLEncryptor().ReadEncryptedXml(m_PermData, m_FileName);
			ApplyPermissions();
		}

		/// <summary>
		/// Persist current permissions in xml file.
		/// </summary>
		public void Save() {
			GetXMLEncryptor().WriteEncryptedXml(m_PermData, m_FileName);
		}

		/// <summary>
		/// determine if ressource is writeable (by checking whether directory's write-access is allowed)
		/// </summary>
		/// <returns></returns>
		public bool CanSave() {
			return FileSystem.CheckWriteAccess(m_FileName);
		}

		/// <summary>
		/// Create a list with all permissions. The key is the field name of the permission.
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, PermissionAttribute> GetPermissionList() {
			Type type = GetType();
			Dictionary<string, PermissionAttribute> attribTable = new Dictionary<string, PermissionAttribute>();
			foreach (FieldInfo fi in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic)) {
				PermissionAttribute attr = GetAttribute(fi);
				if (attr != null)
					attribTable.Add(fi.Name, attr);
			}
			return attribTable;
		}

		/// <summary>
		/// Get the description for a permission.
		/// </summary>
		/// <param name="task"></param>
		/// <returns></returns>
		public string GetTaskDescription(string task) {
			if (string.IsNullOrEmpty(task))
				return string.Empty;
			// zu erfragende Permission in Kleinbuchstaben umwandeln
			task = StringUtil.ToLower(CultureInfo.InvariantCulture, task, 1);
			Type type = GetType();
			FieldInfo fi = type.GetField(task, BindingFlags.Instance | BindingFlags.NonPublic);
			if (fi != null) {
				PermissionAttribute attr = GetAttribute(fi);
				if (attr != null)
					return attr.Description;
			}
			return string.Empty;
		}

		/// <summary>
		/// Update current permissions with current user permissions of loaded xml-file.
		/// </summary>
		public void ApplyPermissions() {
			Type type = GetType();
			PermissionData.UserRow user = CurrentUser;
			bool isExpired = IsAppExpired();
			bool isPostExpired = IsPostExpiration();
			//Loop through all fields & set its values based on user permissions
			foreach (FieldInfo fi in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic)) {
				PermissionAttribute attr = GetAttribute(fi);
				if (attr != null) {
					// Variable auf die Defaultwerte setzen
					if (user == null || isExpired) {
						fi.SetValue(this, attr.Default);
					} else {
						bool granted = IsPermGranted(user, fi.Name);
						// Within the post-expiration period only these five tasks keep their
						// granted value; every other task is forced to false. The names must match
						// the field names exactly.
						if (isPostExpired && fi.Name != "adminUsers" && fi.Name != "loadPlantDocs" && fi.Name != "editPlantDocs" && fi.Name != "createPlantDocs" && fi.Name != "createReportPacks")
							granted = false;
						fi.SetValue(this, granted);
					}
				}
			}
		}
		#endregion

		#region store / login
		/// <summary>
		/// Logon the user by windows user and update permissions.
		/// </summary>
		/// <returns>true if logon with current user and password setting (otherwise false);</returns>
		/// <seealso cref="CurrentUser"/>
		/// <seealso cref="Logon(string, string, bool)"/>
		/// <seealso cref="Logoff"/>
		public bool Logon() {
			if (IsAppExpired())
				return false;
			PermissionData.UserRow userRow = GetUserFromWindowsUser();
			if (userRow != null) {
				CurrentUser = userRow;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Logon the user login data and update permissions.
		/// </summary>
		/// <param name="loginName">User login name.</param>
		/// <param name="password">User login password</param>
		/// <param name="assignWindowsUser">true when user login has to log in when using his windows user name.</param>
		/// <returns>true if logon with current user and password setting (otherwise false);</returns>
		/// <seealso cref="CurrentUser"/>
		/// <seealso cref="Logon()"/>
		/// <seealso cref="Logoff"/>
		public bool Logon(string loginName, string password, bool assignWindowsUser) {
			if (IsAppExpired())
				return false;
			// Login name must be given
			if (loginName == null || loginName == string.Empty) {
				FWTrace.TraceWarning("Login failed because no user name was supplied!");
				return false;
			}

			// User is authenticated if login name and passwold matches user credentials
			PermissionData.UserRow user = m_PermData.User.FindByLoginName(loginName, password);
			if (user != null) {
				// Logged in
				if (CanSave()) {
					// Update windows user if permission file is writeable.
					if (assignWindowsUser)
						AssignWindowsUser(user);
					else {
						// Declining the binding clears any earlier binding of this login, so the
						// next automatic Logon() no longer picks it.
						user.SetWindowsUserNull();
						Save();
					}
				}
				CurrentUser = user;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Logoff the current user. This will set current user to NULL and update permissions to all false-
		/// </summary>
		/// <seealso cref="CurrentUser"/>
		/// <seealso cref="Logon()"/>
		/// <seealso cref="Logon(string, string, bool)"/>
		public void Logoff() {
			// Clears the binding in memory only; it is not saved here, so it persists only if
			// something saves later.
			if (CurrentUser != null)
				CurrentUser.SetWindowsUserNull();
			CurrentUser = null;
		}

		#endregion

		#region properties
		/// <summary>
		/// Get the administrator user guid.
		/// </summary>
		/// <seealso cref="PermissionData.UserRow.UserGuid"/>
		public Guid AdminUserGuid {
			get { return m_AdminUserGuid; }
		}
		/// <summary>
		/// Get the current user guid.
		/// </summary>
		/// <remarks>User guid is empty (<see cref="Guid.Empty"/>) if not logged in</remarks>
		/// <seealso cref="PermissionData.UserRow.UserGuid"/>
		public Guid CurrentUserGuid {
			get { return m_CurrentUserGuid; }
		}

		/// <summary>
		/// Permission data
		/// </summary>
		public PermissionData Data {
			get { return m_PermData; }
		}

		/// <summary>
		/// Get or set the current customer user.
		/// </summary>
		/// <value>User table row or NULL</value>
		/// <remarks>
		/// On set opertion updates the logon name and application permissions.<br/>
		/// The null value indicates that the user is not logged in.
		/// </remarks>
		public PermissionData.UserRow CurrentUser {
			// Only the guid is held; the row is looked up on every access, so a reload or a
			// deleted user makes this return null.
			get { return m_PermData.User.FindByUserGuid(m_CurrentUserGuid); }
			private set {
				m_CurrentUserGuid = (value == null ? Guid.Empty : value.UserGuid);
				// The log user name must be set after the guid changes, because CurrentUserName
				// reads it through CurrentUser.
				LogConfig.Current.AppUser = CurrentUserName;
				ApplyPermissions();
				// Fire event to inform others about user change
				FireCurrentUserChanged();
			}
		}
		/// <summary>
		/// Get the current user name.
		/// </summary>
		/// <remarks>Anonymous if no user is logged in.</remarks>
		public string CurrentUserName {
			get { return (CurrentUser == null ? Jaldeto.Facade.Properties.Resources.Anonymus : CurrentUser.Name); }
		}
		/// <summary>
		/// Determine whether current user is logged in.
		/// </summary>
		public bool IsLoggedOn {
			get { return CurrentUser != null; }
		}

		private bool IsPermGranted(PermissionData.UserRow userRow, string task) {
			// Get all group member reference of the group member list
			foreach (PermissionData.GroupMemberRow member in userRow.GetGroupMemberRows()) {
				PermissionData.PermissionRow permRow = m_PermData.Permission.FindByGroupIdTask(member.GroupId, task);
				if (permRow != null)
					return permRow.Granted;
			}
			return false;
		}

		/// <summary>
		/// Get the Permission attribute for field. 
		/// </summary>
		private PermissionAttribute GetAttribute(FieldInfo fi) {
			Attribute attr = Attribute.GetCustomAttribute(fi, typeof(PermissionAttribute));
			if(attr is PermissionAttribute) {
				return (PermissionAttribute)attr;
			} 
			return null;
		}

		/// <summary>
		/// Tries to set the current windows user (only in case the permission file is writeable) to the passed Permission.UserRow.
		/// </summary>
		/// <param name="user">Customer user.</param>
		/// <returns>TRUE if successfully assigned; otherwise FALSE</returns>
		/// <remarks>Each windows user is assigned to at least one to user.</remarks>
		private bool AssignWindowsUser(PermissionData.UserRow user) {
			// get current windows user
			WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
			if(currentUser == null || currentUser.IsAnonymous || !currentUser.IsAuthenticated || currentUser.Name == string.Empty) {
				FWTrace.TraceInfo("Der aktuelle Windows-Benutzer ist nicht angemeldet.");
				return false;
			}

			// Delete current Windows-user
			string filter = string.Format("WindowsUser='{0}'", currentUser.Name.Replace("'", "''"));
			DataRow[] rows = m_PermData.User.Select(filter);
			// A Windows user is bound to at most one login: every other login holding this name
			// loses it before it is given to this user.
			foreach(PermissionData.UserRow row in rows)
				row.SetWindowsUserNull();

			user.WindowsUser = currentUser.Name;
			Save();
			return true;
		}
		// ermittelt den Benutzer der beim Start zugeordnet wurde
		private PermissionData.UserRow GetUserFromWindowsUser() {
			// get current windows user
			WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
			if(currentUser == null || currentUser.IsAnonymous || !currentUser.IsAuthenticated || currentUser.Name == string.Empty) {
				FWTrace.TraceInfo("Der aktuelle Windows-Benutzer ist nicht angemeldet.");
				return null;
			}
			return m_PermData.User.FindByWindowsUser(currentUser.Name);
		}

		/// <summary>
		/// Inform subscribers of current user change event (<see cref="CurrentUserChanged"/>).
		/// </summary>
		private void FireCurrentUserChanged() {
			if(CurrentUserChanged != null)
				CurrentUserChanged(this, new EventArgs());
		}
		#endregion
		#region Update methods
		/// <summary>
		/// Update following permissions:<br/>
		/// Expiration Date, Registration Name, Demo flag, Registration Version, Permission assignment to user groups.
		/// </summary>
		/// <param name="perms">New permissions.</param>
		public void Update(Permissions perms) {
			// Update 
			if(!CanSave())
				throw new ApplicationException("No write access to permmission file!");
			if(!CheckUpdate(perms))
				throw new ApplicationException("Can’t update permissions with different permission groups (roles)!");
			Plant.ExpirationDate = perms.ExpirationDate;
			Plant.RegName = perms.RegName;
			Plant.IsDemo = perms.IsDemoVersion;
			Plant.RegVersion = perms.RegVersion;
			UpdatePermissions(perms);
			// AcceptChanges turns deleted rows into real removals and clears row states before the
			// file is written; the reload then reapplies permissions from what was saved.
			Data.AcceptChanges();
			Save();
			LoadPermissions();
		}

		/// <summary>
		/// Check whether passed permissons are appropriate to update.
		/// </summary>
		/// <param name="perms">Permissions object</param>
		/// <returns>true if passed permission contains all roles in this permissions object.</returns>
		public bool CheckUpdate(Permissions perms) {
			if(perms == null)
				return false;

			// The incoming data must contain every group that exists here. Extra groups are
			// allowed and get added, so this check means DeleteGroup below never finds a group to
			// remove.
			foreach(PermissionData.GroupRow row in Data.Group.Select()) {
				if(perms.Data.Group.FindByGroupId(row.GroupId) == null) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Update permission from another Permissions object.
		/// </summary>
		/// <param name="perms">Other permissions</param>
		private void UpdatePermissions(Permissions perms) {
			// Update vorhandene Gruppen
			foreach(PermissionData.GroupRow groupRow in perms.Data.Group.Select())
				UpdatePermissions(perms, groupRow);

			// Lösche Gruppen die nicht mehr vorhanden sind.
			foreach(PermissionData.GroupRow groupRow in Data.Group.Select()) {
				if(perms.Data.Group.FindByGroupId(groupRow.GroupId) == null)
					DeleteGroup(groupRow);
			}
			// Benutzer Jaldeto-Util hinzufügen
			string filter = "LoginName='JaldetoUtil'";
			DataRow[] users = perms.Data.User.Select(filter);
			if(users.Length == 1) {
				PermissionData.UserRow bioUser = (PermissionData.UserRow)users[0];
				if(Data.User.Select(filter).Length < 1) {
					PermissionData.UserRow newUser = Data.User.NewUserRow();
					newUser.ItemArray = (object[])bioUser.ItemArray.Clone();
					Data.User.AddUserRow(newUser);

					foreach(PermissionData.GroupMemberRow groupRow in bioUser.GetGroupMemberRows())
						Data.GroupMember.AddGroupMemberRow(newUser, Data.Group.FindByGroupId(groupRow.GroupId));
				}
			}
		}

		private void UpdatePermissions(Permissions perms, PermissionData.GroupRow groupRow) {
			PermissionData.GroupRow group = Data.Group.FindByGroupId(groupRow.GroupId);
			if(group == null) {
				group = Data.Group.NewGroupRow();
				// A new group copies every column from the source, including its id, so later
				// lookups by GroupId match across both files.
				group.ItemArray = (object[])groupRow.ItemArray.Clone();
				Data.Group.AddGroupRow(group);
			}else {
				group.Name = groupRow.Name;
				group.Description = groupRow.Description;
			}
			// Lösche alle vorhandenen Permissions:
			foreach(PermissionData.PermissionRow permRow in group.GetPermissionRows())
				permRow.Delete();

			// Setzte nur die Permission Rows aus der übergebenen Gruppe
			foreach(PermissionData.PermissionRow permRow in groupRow.GetPermissionRows()) {
				Data.Permission.AddPermissionRow(group, permRow.Task, permRow.Granted);
			}
		}

		/// <summary>
		/// Child rows are deleted before the group row so that no permission or member row is left
		/// pointing at a removed group.
		/// </summary>
		private void DeleteGroup(PermissionData.GroupRow row) {
			// Permissions von der Gruppe löschen
			foreach(PermissionData.PermissionRow permRow in row.GetPermissionRows())
				permRow.Delete();
			// Members von der Gruppe löschen
			foreach (PermissionData.GroupMemberRow memberRow in row.GetGroupMemberRows())
				memberRow.Delete();
			row.Delete();
		}
		#endregion
		#region crypting methods
		/// <summary>
		/// Get an instanced XMLEncryptor
		/// </summary>
		/// <returns>initialized XMLEncryptor</returns>
		private static XmlEncryptor GetXMLEncryptor() {
			return new XmlEncryptor(CryptUser, CryptPassword);
		}
		#endregion

		#region plain old properties
		/// <summary>
		/// Gets a Permissions file representing the currently logged windows identity.
		/// </summary>
		/// <remarks>
		/// This instance is a singleton which creates a new instance at the first access.
		/// Use an new instane for manage who is modifying permissions on logging true the windows user.
		/// </remarks>
		public static Permissions Current {
			get {
				if(m_Current == null)
					m_Current = new Permissions();
				return m_Current;
			}
			set {
				m_Current = value;
			}
		}
		public bool AdminUsers {
			get { return adminUsers; }
		}
		public bool AdminGroupPerms {
			get { return adminGroupPerms; }
		}
		public bool AdminClientUsers {
			get { return adminClientUsers; }
		}
		public bool EditClientOptions {
			get { return editClientOptions; }
		}
		/// <summary>
		/// Determines if model calculations on the specified date are allowed.
		/// </summary>
		/// <param name="dt"></param>
		/// <returns>true if calculations are allowed</returns>
		public bool IsCalculationAllowed(DateTime dt) {
			return true;
		}
		public bool AdminPlantDocs {
			get { return adminPlantDocs; }
		}
		public bool EditPlantDocs {
			get { return editPlantDocs; }
		}
		public bool LoadPlantDocs {
			get { return loadPlantDocs; }
		}
		public bool CreatePlantDocs {
			get { return createPlantDocs; }
		}
		public bool EditSystemParams {
			get { return editSystemParams; }
		}
		public bool EditMinMaxOfParams {
			get { return editMinMaxOfParams; }
		}
		public bool LoadTemplate {
			get { return loadTemplate; }
		}
		public bool SaveTemplate {
			get { return saveTemplate; }
		}
		public bool ImportRecValues {
			get { return importRecValues; }
		}
		public bool ImportEditConfig {
			get { return importEditConfig; }
		}
		public bool CreateReports {
			get { return createReports; }
		}
		public bool CreateReportPacks {
			get { return createReportPacks; }
		}
		public bool ViewHistoryText {
			get { return viewHistoryText; }
		}
		public bool EditHistoryText {
			get { return editHistoryText; }
		}
		public bool ExportSimple {
			get { return exportSimple; }
		}
		public bool ExportDetailed {
			get { return exportDetailed; }
		}
		public bool ExportEditConfig {
			get { return exportEditConfig; }
		}

		public bool ViewChangeLog {
			get { return viewChangeLog; }
		}

		public bool DeleteChangeLog {
			get { return deleteChangeLog; }
		}

		public bool AdminInstallLicense {
			get {
				// While the licence is expired nobody can log on, so the licence install right is
				// open to everyone then.
				return adminUsers || IsAppExpired();
			}
		}
		public DateTime ExpirationDate {
			get { return Plant.ExpirationDate; }
		}
		public DateTime RegDate {
			get { return Plant.RegDate; }
		}
		public string RegName {
			get { return Plant.RegName; }
		}
		public string RegVersion {
			get { return Plant.RegVersion; }
		}
		public bool IsDemoVersion {
			get { return Plant.IsDemo; }
		}
		private static DateTime NotRegisteredDate = new DateTime(2010, 1, 1); 
		public bool IsResitrated {
			// The default plant row uses NotRegisteredDate as its registration date, so only a
			// later date counts as registered.
			get { return Plant.RegDate > NotRegisteredDate; }
		}

		public bool IsAppExpired() {
			// Expiration dates within three months of DateTime.MaxValue count as never expiring;
			// this also keeps AddMonths below from overflowing.
			if(Plant.IsExpirationDateNull() || Plant.ExpirationDate > DateTime.MaxValue.AddMonths(-PostExpirationPeriod))
				return false;
			DateTime now = DateTime.Now;
			if(now < Plant.LastAppStart)
				now = Plant.LastAppStart;
			// Expired only after the grace period: with ExpirationDate 31 Jan and
			// PostExpirationPeriod 3, the app expires after 30 Apr, and it is post-expired from 1
			// Feb.
			return now > Plant.ExpirationDate.AddMonths(PostExpirationPeriod);
		}

		public bool IsPostExpiration() {
			if(Plant.IsExpirationDateNull())
				return false;
			DateTime now = DateTime.Now;
			if(now < Plant.LastAppStart)
				now = Plant.LastAppStart;
			return now > Plant.ExpirationDate;
		}

		public PermissionData.PlantRow Plant {
			get {
				// Reading Plant adds a default demo row to an empty table, so this getter changes
				// the data, and that row gets written on the next Save.
				if(m_PermData.Plant.Count < 1)
					m_PermData.Plant.AddPlantRow(Guid.NewGuid(), "Demo", "Unlicensed", NotRegisteredDate, true, DateTime.MinValue, DateTime.MinValue);
				return m_PermData.Plant[0];
			}
		}
		#endregion
	}

	#region PermissionAttribute
	/// <summary>
	/// Category and description attributes for permission properties.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class PermissionAttribute : Attribute {
		private string m_Category;
		private string m_Description;
		private bool m_Default;

		public PermissionAttribute(string category, string description, bool defValue) {
			m_Category = category;
			m_Default = defValue;
			m_Description = description;
		}

		/// <summary>
		/// Get the permission category
		/// </summary>
		public string Category {
			get { return m_Category; }
		}
		/// <summary>
		/// Get the description for tasks in the property grid.
		/// </summary>
		public string Description {
			get { return m_Description; }
		}
		/// <summary>
		/// Get the default value of a permission.
		/// </summary>
		public bool Default {
			get { return m_Default; }
		}
	}
	#endregion

	#region PermissionException
	public class PermissionException : System.ApplicationException {
		string m_message;

		public PermissionException(string msg, string task) {
			StringBuilder mes = new StringBuilder();
			mes.AppendLine(msg);
			if(!string.IsNullOrEmpty(task))
				mes.AppendFormat("Die Berechtigung für '{0}' muss erteilt werden damit die Operation ausgeführt werden kann.", task);

			m_message = mes.ToString();
		}

		public PermissionException(string msg) : this(msg, null) { }

		public override string Message {
			get { return m_message; }
		}

	}
	#endregion
}
