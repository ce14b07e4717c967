/*
 * Runs a Windows Forms desktop client as its own ApplicationContext. Main blocks a second copy
 * unless /multiinstance is given, hooks the global exception handlers, then builds the single
 * static instance and calls Start. Start upgrades settings, shows a splash, loads the permission
 * file, creates the main form, optionally logs on and loads the plant document, then runs the
 * message loop and saves settings and configuration once it ends. The instance holds the current
 * plant document, and setting Document raises the changing and changed events around rebuilding
 * the calculator. Database checks, a status bar helper that marshals to the UI thread, and the
 * message box helpers all end in ShowMessageBox.
 */
namespace Jaldeto.WipClient {
	using System;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.IO;
	using System.Threading;
	using System.Windows.Forms;
	using Jaldeto.Facade;
	using Jaldeto.Facade.Calculation;
	using Jaldeto.WipClient.Command;
	using Jaldeto.WipClient.Properties;
	using Jaldeto.Common;
	using Obrotro.Framework;
	using Janus.Windows.UI.CommandBars;
	using Janus.Windows.UI.StatusBar;

	internal class WipClient : ApplicationContext {
		#region Constructor & Main

		/// <summary>
		/// Name of the named mutex in Main, so every process on the machine started without
		/// /multiinstance opens the same mutex.
		/// </summary>
		private const string ApplicationGuid = "2D0FCC81-8298-47e8-8CF6-22AEAC7C8FAA";
		private Calculator calculator;
		/// <summary>
		/// Null means the USB drives have not been scanned yet; MasterDongle stores the result of
		/// QueryMasterDongle here, so the scan runs at most once per run.
		/// </summary>
		private bool? masterDongle = null;
		/// <summary>
		/// Assigned in Main only after the constructor returns, so Current is still null while the
		/// constructor runs.
		/// </summary>
		private static WipClient current;

		[STAThread]
		static void Main(string[] args) {
			try {
				// allow the application only once
				bool canStart = CanStartMultipleInstances(args);
				// Stays null when several instances are allowed, which skips the release at the
				// end of Main.
				Mutex guardAppRunning = null;
				if (!canStart) {
					bool createdNew;
					// initiallyOwned is true, so the first process owns the mutex; createdNew is
					// false when a mutex with this name already exists, and this copy then warns
					// and exits.
					guardAppRunning = new Mutex(true, ApplicationGuid, out createdNew);
					if (!createdNew) {
						WipClient.ShowWarning(StringResources.MsgSingleInstance, HelpId.NoHelpAvailiable);
						return;
					}
				}

				// handle unhandled exception
				Application.ThreadException += new ThreadExceptionEventHandler(ThreadExceptionHandler);
				// Application.ThreadException covers exceptions on the UI message loop, and this
				// handler covers other threads; both are attached before Start so failures during
				// startup are reported too.
				AppDomain.CurrentDomain.UnhandledException +=
					new UnhandledExceptionEventHandler(UnhandledExceptionHandler);

				// Create current App context
				current = new WipClient(args);
				// Start blocks inside Application.Run until the main form closes, so the mutex
				// below is released only when the program ends.
				current.Start();

				if (guardAppRunning != null) {
					// Released on the same thread that created and owns the mutex, which
					// ReleaseMutex requires.
					guardAppRunning.ReleaseMutex();
				}
			}
			catch (Exception ex) {
				// If outside current.start() ShowException can fail, so we need this in case of a crash
				WipClient.ShowUnhandledException(ex);
			}
		}

		/// <summary>
		/// Checks if the command line contains the multiinstance args
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private static bool CanStartMultipleInstances(string[] args) {
			// Case-insensitive match at any position, so "/MultiInstance" as the third argument
			// also counts.
			for (int i = 0; i < args.Length; i++) {
				if (string.Equals(args[i], "/multiinstance", StringComparison.OrdinalIgnoreCase)) {
					return true;
				}
			}

			return false;
		}

		// args
		private string[] args;
		/// <summary>
		/// Takes any argument that is not a known switch; with several such arguments, the last one
		/// wins because each overwrites the field.
		/// </summary>
		private string fileNameArg = string.Empty;
		private bool noSplash;
		private bool debug;

		// -------------------------------------------------------------------------
		private WipClient(string[] args) {
			// Stored before ParseArguments, which reads this field.
			this.args = args;
			SystemBase.ApplicationId = Application.ProductName;
			ParseArguments();

			JaldetoConfig.Load();

			// The calculator receives this instance directly, since Current is not assigned yet.
			this.calculator = new Calculator(this);
		}

		/// <summary>
		/// Each switch is compared with ignoreCase true. For example, { "/NoSplash", "a", "b" }
		/// sets noSplash to true and leaves fileNameArg as "b".
		/// </summary>
		private void ParseArguments() {
			foreach (string arg in args) {
				if (string.Compare(arg, "/nosplash", true) == 0) {
					noSplash = true;
				}
				else if (string.Compare(arg, "/debug", true) == 0) {
					debug = true;
				}
				else if (string.Compare(arg, "/dongle", true) == 0) {
					// Turns on the USB drive check in MasterDongle; without this switch
					// MasterDongle returns false.
					scanDongle = true;
				}
				else if (string.Compare(arg, "/multiinstance", true) == 0) {
					// handled by CanStartMultipleInstances
				}
				else {
					fileNameArg = arg;
				}
			}
		}

		private void Start() {
			// Upgrade user settings from previous version
			if (Settings.UpgradeRequired) {
				// UpgradeSettings clears UpgradeRequired, so the upgrade runs once after a new
				// settings version appears.
				UpgradeSettings();
			}

			// Clear command and panel layouts on AppVersion change
			if (Settings.AppVersion != Application.ProductVersion) {
				// Layouts stored under any other product version are discarded, and AppVersion is
				// then updated so this happens once per version change.
				Settings.CommandLayout = string.Empty;
				Settings.PanelLayout = string.Empty;

				Settings.AppVersion = Application.ProductVersion;
			}

			// Set from the settings before the first trace calls below, so those calls already use
			// the configured level.
			FWTrace.DefaultTraceLevel = Settings.FwTraceLevel;
			FWTrace.TraceInfo("LocalUserConfigPath: " + Util.LocalUserConfigPath());
			FWTrace.TraceVerbose(StringResources.TmStartingProgram);

			// Enable Windows XP visual styles
			Application.EnableVisualStyles();
			// Must run before any window is created, or it throws InvalidOperationException, which
			// is why it comes before the splash form.
			Application.SetCompatibleTextRenderingDefault(false);

			// Show Splash Screen
			SplashForm splashForm = null;
			// With /nosplash, splashForm stays null, and ShowSplashStatus and Close then do
			// nothing.
			if (!noSplash) {
				splashForm = new SplashForm();
				splashForm.Show();
				// Update paints the splash at once, because the message loop is not running yet.
				splashForm.Update();
				// Workaround: BringToFront() bringt den Client mit Ã¼ber den Splashscreen
				splashForm.TopMost = false;
			}

			// load permissions
			if (!LoadPermissions(splashForm)) {
				// Start returns without creating the main form, entering the message loop or
				// saving settings, so Main ends.
				return;
			}

			// init main form
			this.ShowSplashStatus(splashForm, StringResources.InitUserIterface);
			// Because base.MainForm is set, ApplicationContext ends the message loop when this
			// form closes.
			base.MainForm = new MainForm();

			// autologon
			if (Settings.UseAutoLogon) {
				// The current Windows account name fills the placeholder in the splash status
				// format.
				this.ShowSplashStatus(splashForm, StringResources.LogonWithWinUser, System.Security.Principal.WindowsIdentity.GetCurrent().Name);
				Perms.Logon();
				// Logon can leave the user logged off, so the default plant is loaded only after a
				// successful logon.
				if (Perms.IsLoggedOn) {
					LoadDefaultPlantDoc(splashForm);	// Load default plant
				}
			}

			// close splash and start app
			Close(splashForm);
			MainForm.ShowDebugToolBar(debug);
			this.MainForm.Show();
			this.MainForm.Refresh();
			// From here on, message boxes without an explicit owner use the main form and centre
			// on it.
			MsgBoxParent = this.MainForm;

			// subscribe events
			SubscribeEvents();

			// start the app...
			if (!Perms.IsLoggedOn) {
				Close(splashForm);
				// Without a logged-on user, the logon command runs before the message loop starts.
				new CmdFileLogon().Execute();
			}
			// Blocks until the main form closes.
			Application.Run(this);

			// close and save everything
			SaveDocumentSettings();
			// The document settings are saved first, because that may write the plant document,
			// and then the user settings and configuration.
			Settings.Save();
			JaldetoConfig.Save();

			// Trace info
			FWTrace.TraceVerbose(StringResources.TmProgramTerminated);
		}

		/// <summary>
		/// A failed upgrade is reported, and startup continues with default settings.
		/// </summary>
		private void UpgradeSettings() {
			try {
				Settings.Upgrade();
			}
			catch (Exception ex) {
				WipClient.ShowError(string.Format(
					"Error upgrading user settings!\r\n" +
					"The user settings could not be applied. The program will be started with default settings. \r\n\r\nError: {0}", ex.Message), HelpId.NoHelpAvailiable);
			}
			// Cleared and saved whether or not the upgrade succeeded, so a failing upgrade is not
			// retried on every start.
			Settings.UpgradeRequired = false;
			Settings.Save();
		}

		/// <summary>
		/// Does nothing when no splash is shown (null).
		/// </summary>
		private void Close(SplashForm splashForm) {
			if (splashForm != null) {
				splashForm.Close();
				splashForm.Dispose();
				splashForm = null;
			}
		}

		#endregion

		#region Event Handling

		public event EventHandler DocumentChanged;
		public event EventHandler DocumentChanging;

		/// <summary>
		/// Called from Start after the main form exists, because the handlers below work on
		/// MainForm and Perms.
		/// </summary>
		private void SubscribeEvents() {
			Settings.Default.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Default_PropertyChanged);
			// Current is this same instance at this point.
			WipClient.Current.Perms.CurrentUserChanged += new EventHandler(Perms_CurrentUserChanged);
		}

		private void Perms_CurrentUserChanged(object sender, EventArgs e) {
			// Close the current document when the user logs out
			if (!Perms.IsLoggedOn) {
				// Goes through the Document setter, so the changing and changed events fire and
				// the calculator is rebuilt.
				this.Document = null;
			}
		}

		/// <summary>
		/// Matches the settings property name as a string and pushes the new value onto the main
		/// form, checking first that the main form is not null.
		/// </summary>
		private void Default_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if (e.PropertyName == "UseCompiler") {
				// A change of UseCompiler rebuilds the calculator for the current document.
				this.RecreateCalculator();
			}
			else if (e.PropertyName == "UseAutoImport") {
				if (MainForm != null) {
					MainForm.EnableAutoImport = this.Settings.UseAutoImport;
				}
			}
			else if (e.PropertyName == "ImportTimerInterval") {
				if (MainForm != null) {
					MainForm.ImportTimerInterval = this.Settings.ImportTimerInterval;
				}
			}
			else if (e.PropertyName == "UseReCalcTimer") {
				if (MainForm != null) {
					MainForm.EnableReCalcTimer = this.Settings.UseReCalcTimer;
				}
			}
			else if (e.PropertyName == "ReCalcTimerInterval") {
				if (MainForm != null) {
					MainForm.ReCalcTimerInterval = this.Settings.ReCalcTimerInterval;
				}
			}
		}
		#endregion

		#region Load PlantDoc & Perms

		/// <summary>
		/// The text always passes through string.Format, so a status text with a literal brace
		/// throws FormatException even when no args are given.
		/// </summary>
		private void ShowSplashStatus(SplashForm splashForm, string format, params object[] args) {
			if (splashForm != null) {
				splashForm.ShowStatus(string.Format(format, args));
			}
		}

		/// <summary>
		/// Returns true only once the permissions object is built; on failure it shows the
		/// exception dialog and returns false, which stops startup.
		/// </summary>
		private bool LoadPermissions(SplashForm splashForm) {
			try {
				ShowSplashStatus(splashForm, StringResources.LoadingPerms);

				// Copy the default WipClient.sec from app startup dir, if it does not exist in the common application data
				string filePath = Settings.PermissionFile;
				// The file path comes from the user settings.
				FileInfo fi = new FileInfo(filePath);
				try {
					if (!fi.Exists) {
						Directory.CreateDirectory(fi.DirectoryName);
						// Copies the file of the same name from the program folder;
						// CreateDirectory does nothing if the folder exists, and if the source
						// file is missing the catch below reports the error.
						File.Copy(Application.StartupPath + @"\" + fi.Name, filePath);
					}

					// Perms reads Permissions.Current, so everything that checks permissions
					// depends on this assignment.
					Permissions.Current = new Permissions(filePath);
					return true;
				}
				catch (Exception ex) {
					FWTrace.TraceException(ex);
					using (ExceptionInfoForm form = new ExceptionInfoForm()) {
						form.TitleText = StringResources.LoadingPermsFailed;
						form.ExceptionInfo = new ExceptionInfo(ex);
						form.ShowDialog();
					}
				}
			}
			finally {
				// Clears the splash status on success and on failure alike.
				ShowSplashStatus(splashForm, string.Empty);
			}
			return false;
		}

		/// <summary>
		/// Returns true when a plant document was created or loaded, and false after a failed
		/// database check or an exception shown to the user.
		/// </summary>
		internal bool LoadDefaultPlantDoc(SplashForm splashForm) {

			try {
				if (splashForm != null) {
					ShowSplashStatus(splashForm, StringResources.LoadingPlantDoc);
				}

				// Check DB connection before loading the plant doc
				if (!CheckDbConnection(false)) {
					// showOkMessage is false, so only failures show a message.
					return false;
				}

				// Key of the plant loaded last, taken from the configuration.
				Guid lastPlantGuid = JaldetoConfig.System.PlantGuid;

				PlantDocumentSystem plantDocSystem = new PlantDocumentSystem(Perms);

				// An empty key in a full version creates a new document under a fresh key; the
				// demo version, and any stored key, go to LoadPlantDocument instead.
				if (lastPlantGuid == Guid.Empty && !Perms.IsDemoVersion) {
					lastPlantGuid = Guid.NewGuid();
					// Assigning Document runs the setter, which fires the events and rebuilds the
					// calculator.
					Document = plantDocSystem.CreateNewPlantDocument(lastPlantGuid);
					// Save new key to config file
					JaldetoConfig.System.PlantGuid = lastPlantGuid;
					// The new key is saved at once, so the next start loads this document instead
					// of creating another.
					JaldetoConfig.Save();
				}
				else {
					Document = plantDocSystem.LoadPlantDocument(lastPlantGuid);
				}
				return true;
			}
			catch (Exception ex) {
				FWTrace.TraceException(ex);
				using (ExceptionInfoForm form = new ExceptionInfoForm()) {
					form.TitleText = StringResources.LoadingPlantDocFailed;
					form.ExceptionInfo = new ExceptionInfo(ex);
					form.ShowDialog();
				}
			}
			finally {
				if (splashForm != null) {
					ShowSplashStatus(splashForm, string.Empty);
				}
			}
			// Reached only after an exception was shown.
			return false;
		}

		// The plant document
		private PlantDocument document;
		/// <summary>
		/// Created on first use by PlantDocSystem, which also subscribes to its progress;
		/// LoadDefaultPlantDoc and GetDBVersion build their own instances without that
		/// subscription.
		/// </summary>
		private PlantDocumentSystem plantDocSystem;
		/// <summary>
		/// Created on first use by AutoImport.
		/// </summary>
		private BatchImport autoImport = null;
		private bool scanDongle = false;

		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		private void FireDocumentChanging() {
			if (DocumentChanging != null) {
				DocumentChanging(this, new EventArgs());
			}
		}

		private void FireDocumentChanged() {
			if (DocumentChanged != null) {
				DocumentChanged(this, new EventArgs());
			}
		}

		internal event EventHandler PlantConfigChanged;

		// -------------------------------------------------------------------------
		internal void FirePlantConfigChanged() {
			if (PlantConfigChanged != null) {
				PlantConfigChanged(this, new EventArgs());
			}
		}

		internal event EventHandler RecValuesChanged;

		// -------------------------------------------------------------------------
		internal void FireRecValuesChanged() {
			if (RecValuesChanged != null) {
				RecValuesChanged(this, new EventArgs());
			}
		}

		internal event EventHandler CalcResultsChanged;

		// -------------------------------------------------------------------------
		internal void FireCalcResultsChanged() {
			if (CalcResultsChanged != null) {
				CalcResultsChanged(this, new EventArgs());
			}
		}
        
        #endregion

		#region Database connection handling


		/// <summary>
		/// Checks the connection to a database
		/// </summary>
		/// <param name="connectionString">Connection string of the database</param>
		/// <param name="owner">Owner window of the message dialogs</param>
		/// <param name="showOkMessage">Set it to true in order to show a message on success</param>
		/// <returns>True on success.</returns>
		public bool CheckDbConnection(string connectionString, IWin32Window owner, bool showOkMessage) {
			// The demo version skips every check and reports success without a message.
			if (Perms.IsDemoVersion) {
				return true;
			}

			try {
				// A malformed connection string throws here, and the catch below turns that into a
				// warning and false.
				SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);

				// If no UserInstance defined we check only the file extension
				if (builder.UserInstance == true) {
					// check if the file is accessable
					if (!File.Exists(builder.AttachDBFilename)) {
						// With a user instance, the attached database file must exist.
						WipClient.ShowWarning(string.Format(StringResources.MsgNoDbFile,
							builder.AttachDBFilename), HelpId.NoHelpAvailiable, owner);
						return false;
					}

					// check if the file has the correct access (the user can not change the file access because he may have no permission)
					FileInfo fi = new FileInfo(builder.AttachDBFilename);
					// A read-only attribute on the file also rejects the connection.
					if (fi.IsReadOnly) {
						WipClient.ShowWarning(string.Format(StringResources.MsgNoDbFileWriteAccess,
							builder.AttachDBFilename), HelpId.NoHelpAvailiable, owner);
						return false;
					}
				}

				// Queries with the builder's normalised connection string.
				DbVersionInfo plantDbVersion = GetDBVersion(builder.ConnectionString);
				if (plantDbVersion == null) {
					WipClient.ShowWarning(StringResources.MsgInvalidDb, HelpId.NoHelpAvailiable, owner);
					return false;
				}

				// check version info
				if (plantDbVersion != PlantData.RequiredDbVersion) {
					// A database of another version that can be converted counts as usable once it
					// is converted; conversion runs only when the user answers Yes.
					if (PlantDocumentSystem.CanConvertDb(plantDbVersion)) {
						// Yes converts the database and returns true without reading the version
						// again; No falls through to the false below. For example, a stored
						// version that CanConvertDb accepts but the user declines still returns
						// false.
						if (WipClient.ShowYesNoQuestion(string.Format(StringResources.MsgCheckDbConnConvert,
							plantDbVersion.Version, PlantData.RequiredDbVersion.Version), HelpId.NoHelpAvailiable) == DialogResult.Yes) {
							// Convert database
							new PlantDocumentSystem(Perms).ConvertDb(new DataSourcePath(DataSourceType.SqlServer, connectionString));
							// Conversion uses the connection string as passed in.
							return true;
						}
					}
					else {
						WipClient.ShowWarning(string.Format( StringResources.MsgCheckDbConnInvVers,
							plantDbVersion.Version, PlantData.RequiredDbVersion.Version), 
							HelpId.NoHelpAvailiable, owner);
					}

					// A version that is not converted is rejected.
					return false;
				}


				// The success message appears only when the caller asks for it.
				if (showOkMessage) {
					WipClient.ShowInfo(string.Format(StringResources.MsgCheckDbConnOk, plantDbVersion.Version), 
						HelpId.NoHelpAvailiable, owner);
				}
				return true;
			}
			catch (Exception ex) {
				// Any exception from parsing, file access, the version query or the conversion
				// ends here as a warning and false, so none reaches the caller.
				WipClient.ShowWarning(string.Format(StringResources.MsgCheckDbConnError, ex.Message), 
					HelpId.NoHelpAvailiable, owner);
				return false;
			}
		}

		/// <summary>
		/// This overload always shows the success message.
		/// </summary>
		public bool CheckDbConnection(string connectionString, IWin32Window owner) {
			return CheckDbConnection(connectionString, owner, true);
		}

        public bool CheckDbConnection(bool showOkMessage) {
            // Uses the configured connection string with the main form as owner; while MainForm is
            // null, ShowMessageBox uses MsgBoxParent instead.
            return CheckDbConnection(JaldetoConfig.Database.ConnectionString, MainForm, showOkMessage);
        }

		/// <summary>
		/// This method returns database version info
		/// </summary>
		/// <param name="connectionString">Connection string</param>
		/// <returns>If valid the plant database version else null</returns>
		public DbVersionInfo GetDBVersion(string connectionString) {
			DataSourcePath dsPath = new DataSourcePath();
			dsPath.SourceType = DataSourceType.SqlServer;
			dsPath.Connection = connectionString;

			// A null result is what CheckDbConnection treats as an invalid database.
			return new PlantDocumentSystem(Current.Perms).GetDbVersionInfo(dsPath);
		}
		#endregion

		#region Public properties
		// ----------------------------------------------------------------------
		public static WipClient Current {
			get { return current; }
		}

		public Permissions Perms {
			// Null until LoadPermissions has assigned Permissions.Current.
			get { return Permissions.Current; }
		}

		public bool IsSqlServerStarted {
			get {
				return true;
			}
		}

		// -------------------------------------------------------------------------
		internal Settings Settings {
			get { return Settings.Default; }
		}

		// -------------------------------------------------------------------------
		/// <summary>
		/// Current plantDoc
		/// </summary>
		public PlantDocument Document {
			get { return document; }
			set {
				// Compares references, so assigning the current document again does nothing.
				if (document != value) {
					// Runs before DocumentChanging, and may add parameters to the incoming
					// document and save it.
					CheckDocumentParameter(value);
					FireDocumentChanging();
					// Check if value is valid
					document = value != null && value.Key != Guid.Empty ? value : null;
					// Rebuilt between the two events, so DocumentChanged handlers already see the
					// calculator of the new document.
					RecreateCalculator();
					FireDocumentChanged();
					// Neu Berechnen falls vor ReCalc gelÃ¤dr wurde
					if (calculator.CalcInterval == CalcInterval.PastEightHours) {
						calculator.CalculateWithBackgroundWorker(true);
					}
				}
			}
		}

		/// <summary>
		/// Acts only on a non-null document with a key whose template version is older than the
		/// current one. Without EditPlantDocs it warns, and on Cancel it does nothing. Either
		/// failing step returns before the version is updated, so the document keeps its old
		/// version and the prompt comes back the next time it is assigned.
		/// </summary>
		private void CheckDocumentParameter(PlantDocument doc) {
			if (doc == null) {
				return;
			}
			if (doc.Key == Guid.Empty) {
				return;
			}
			// Check if the version of the parameter template has changed
			if (ParamTemplateInfo.Current.Version > doc.ParamTemplateVersion) {
				// Check admin permissions
				if (!Perms.EditPlantDocs) {
					WipClient.ShowWarning(StringResources.MsgLoginAsAdminToAddNewParams, HelpId.NoHelpAvailiable);
					return;
				}

				if (WipClient.ShowOKCancelQuestion(StringResources.MsgNewParamTemplateVersion, HelpId.NoHelpAvailiable) == DialogResult.OK) {
					// A separate instance built without permissions, not the shared
					// PlantDocSystem.
					PlantDocumentSystem plSys = new PlantDocumentSystem();

					// Add new params
					try {
						ParamUpdateOptions opts = new ParamUpdateOptions();
						opts.AddNewParams = true;
						plSys.UpdateParameters(doc, opts);
					}
					catch (Exception ex) {
						WipClient.ShowException("Error adding new parameters!", ex);
						return;
					}

					// Reset chart data
					try {
						doc.ChartConfigData.ResetToDefaults(true);
					}
					catch (Exception ex) {
						WipClient.ShowException("Reseting chart configuration failed!", ex);
						return;
					}

					// Update doc version info
					doc.ParamTemplateVersion = ParamTemplateInfo.Current.Version;

					// Save plant doc
					plSys.SavePlantDocument(doc);
				}

			}
		}

		internal BatchImport AutoImport {
			get {
				// Created once on first access and reused afterwards.
				if (this.autoImport == null) {
					this.autoImport = new BatchImport();
				}
				return this.autoImport;
			}
		}

		public Calculator Calculator {
			get {
				return this.calculator;
			}
		}

		public void RecreateCalculator() {
			// The same Calculator object is kept; only its inner state is rebuilt.
			this.calculator.RecreateCalculator();
		}

		// ----------------------------------------------------------------------
		internal MainForm MainForm {
			get {
				// Null before Start assigns the main form.
				return (MainForm)base.MainForm;
			}
		}

		internal UIContextMenu CtxTraceView {
			get {
				// Needs the main form; before Start creates it, this throws
				// NullReferenceException.
				return this.MainForm.CtxTraceView;
			}
		}

		internal bool MasterDongle {
			get {
				// Without /dongle this always returns false and no drives are scanned.
				if (scanDongle) {
					if (!masterDongle.HasValue) {
						masterDongle = QueryMasterDongle();
					}

					// Every later call returns the cached result.
					return (bool)masterDongle;
				}
				else {
					return false;
				}
			}
		}

		/// <summary>
		/// Queries the serial numbers of the usb devices present
		/// and searches for a serial number which matches a hard coded one.
		/// </summary>
		/// <returns>True on match</returns>
		private bool QueryMasterDongle() {
			// Returns true at the first drive whose serial equals one of masterDongleSerials
			// exactly (case-sensitive), and false if none matches.
			USBSerialNumber sn = new Obrotro.Framework.USBSerialNumber();

			string[] logDrives = Directory.GetLogicalDrives();
			string driveSerial;

			foreach (string sLogDrive in logDrives) {
				// GetLogicalDrives yields roots such as "C:\"; the first two characters give the
				// drive letter with its colon (Mono lists the single root "/").
				driveSerial = sn.GetSerialNumberFromDriveLetter(sLogDrive.Substring(
					0, Math.Min(2, sLogDrive.Length)));

				// Every drive is compared against every entry of the list.
				foreach (string masterSerial in masterDongleSerials) {
					if (masterSerial == driveSerial) {
						return true;
					}
				}
			}

			return false;
		}

		#endregion

		#region Status, Error & Info Messages

		/// <summary>
		/// Set in Start once the main form is shown; while it is null, dialogs centre on the
		/// screen.
		/// </summary>
		private static Form MsgBoxParent = null;
		/// <summary>
		/// Serial values that QueryMasterDongle compares against each drive serial.
		/// </summary>
		private static string[] masterDongleSerials = new string[] { "MASTER_DONGLE_SERIAL_1", "MASTER_DONGLE_SERIAL_2", "MASTER_DONGLE_SERIAL_3" };

		/// <summary>
		/// Signature used with Control.Invoke to run ShowStatusMethod on the UI thread.
		/// </summary>
		private delegate ProgressInfo ShowStatusDelegate(string msg, double progress);
		// -------------------------------------------------------------------------
		private ProgressInfo ShowStatusMethod(string msg, double progval) {
			UIStatusBarPanel statusPanel = MainForm.uiStatusBar.Panels["Status"];
			UIStatusBarPanel prgPanel = MainForm.uiStatusBar.Panels["Progress"];
			// The previous text and progress are returned, so the caller can restore them with
			// ShowStatus(ProgressInfo), as SaveDocument does.
			ProgressInfo oldInfo = new ProgressInfo(statusPanel.Text, prgPanel.ProgressBarValue);

			statusPanel.Text = msg;
			// Progress is a fraction scaled to percent and capped: 0.456 gives 45 because the cast
			// truncates, and 1.7 gives 100.
			prgPanel.ProgressBarValue = (int)Math.Min(progval * 100, 100);
			// The progress panel is hidden at 0.
			prgPanel.Visible = prgPanel.ProgressBarValue > 0;

			// Empty status text means idle and sets the default cursor; any text sets the wait
			// cursor.
			if (statusPanel.Text == null || statusPanel.Text == string.Empty) {
				if (Cursor.Current != Cursors.Default) {
					Cursor.Current = Cursors.Default;
				}
			}
			else if (Cursor.Current != Cursors.WaitCursor) {
				Cursor.Current = Cursors.WaitCursor;
			}

			// Repaints at once, because the caller may be busy on the UI thread, where no paint
			// messages would be handled.
			MainForm.uiStatusBar.Refresh();

			return oldInfo;
		}

		// -------------------------------------------------------------------------
		internal ProgressInfo ShowStatus(string msg, double progval) {
			// Before the main form exists, an empty ProgressInfo is returned and nothing is shown.
			if (this.MainForm == null) {
				return new ProgressInfo();
			}
			else {
				// When called from another thread, the update runs synchronously on the status
				// bar's thread, and its result is passed back.
				if (this.MainForm.uiStatusBar.InvokeRequired) {
					return (ProgressInfo)this.MainForm.uiStatusBar.Invoke(
						new ShowStatusDelegate(ShowStatusMethod), msg, progval);
				}
				else {
					return ShowStatusMethod(msg, progval);
				}
			}
		}

		/// <summary>
		/// A null info clears the status.
		/// </summary>
		internal ProgressInfo ShowStatus(ProgressInfo info) {
			if (info != null) {
				return ShowStatus(info.Message, info.Progress);
			}
			else {
				return ShowStatus(string.Empty, 0);
			}
		}

		/// <summary>
		/// For example, current 3 with max 4 gives 0.75, shown as 75%; the double cast avoids
		/// integer division, and max 0 or less shows 0 instead of dividing.
		/// </summary>
		internal ProgressInfo ShowStatus(string msg, int current, int max) {
			if (max > 0) {
				return ShowStatus(msg, (double)current / max);
			}
			else {
				return ShowStatus(msg, 0);
			}
		}

		internal void ClearStatus() {
			ShowStatus(string.Empty, 0);
		}


		// -------------------------------------------------------------------------
		internal static DialogResult ShowMessageBox(MessageType messageType, string message,
			HelpId helpId, MessageBoxButtons buttons, bool isRtfMessage, Size formSize, IWin32Window owner) {
			// Every message helper below ends here.
			DialogResult result;
			try {
				using (AppMessageBox msgBox = new AppMessageBox()) {
					msgBox.Buttons = buttons;
					msgBox.MessageType = messageType;
					msgBox.Message = message;
					msgBox.HelpId = helpId;
					msgBox.IsRtfMessage = isRtfMessage;
					// Centres on the parent only once MsgBoxParent has been set.
					msgBox.StartPosition = (MsgBoxParent == null) ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;

					// Size.Empty keeps the form's default size.
					if (!formSize.Equals(Size.Empty)) {
						msgBox.Size = formSize;
					}

					// An explicit owner wins; otherwise MsgBoxParent is used, which can still be
					// null during startup.
					result = msgBox.ShowDialog(owner != null ? owner : WipClient.MsgBoxParent);
				}
			}
			catch {
				// If the custom box cannot be shown, a plain MessageBox shows the text, and None
				// is returned, which matches no Yes or OK check.
				MessageBox.Show(string.Format(StringResources.ExShowMessageBox, message),
					StringResources.ProgException, MessageBoxButtons.OK, MessageBoxIcon.Error);
				result = DialogResult.None;
			}

			return result;
		}

		// -------------------------------------------------------------------------
		internal static DialogResult ShowMessageBox(MessageType messageType, string message,
			HelpId helpId, MessageBoxButtons buttons, bool isRtfMessage, Size formSize) {
			return ShowMessageBox(messageType, message, helpId, buttons, isRtfMessage, formSize, null);
		}

		internal static DialogResult ShowMessageBox(MessageType messageType, string message,
			HelpId helpId, MessageBoxButtons buttons, bool isRtfMessage) {
			return ShowMessageBox(messageType, message, helpId, buttons, isRtfMessage, Size.Empty, null);
		}

		internal static void ShowRtfInfo(string message, HelpId helpId) {
			ShowMessageBox(MessageType.Info, message, helpId, MessageBoxButtons.OK, true);
		}
		internal static void ShowInfo(string message, HelpId helpId) {
			ShowMessageBox(MessageType.Info, message, helpId, MessageBoxButtons.OK, false);
		}
		internal static void ShowInfo(string message, HelpId helpId, IWin32Window owner) {
			ShowMessageBox(MessageType.Info, message, helpId, MessageBoxButtons.OK, false, Size.Empty, owner);
		}
		internal static void ShowRtfWarning(string message, HelpId helpId) {
			ShowMessageBox(MessageType.Warning, message, helpId, MessageBoxButtons.OK, true);
		}
		internal static void ShowWarning(string message, HelpId helpId, IWin32Window owner) {
			ShowMessageBox(MessageType.Warning, message, helpId, MessageBoxButtons.OK, false, Size.Empty, owner);
		}
		internal static void ShowWarning(string message, HelpId helpId) {
			ShowMessageBox(MessageType.Warning, message, helpId, MessageBoxButtons.OK, false);
		}
		internal static void ShowRtfError(string message, HelpId helpId) {
			ShowMessageBox(MessageType.Error, message, helpId, MessageBoxButtons.OK, true);
		}
		internal static void ShowError(string message, HelpId helpId) {
			ShowMessageBox(MessageType.Error, message, helpId, MessageBoxButtons.OK, false);
		}
		internal static void ShowError(string message, HelpId helpId, IWin32Window owner) {
			ShowMessageBox(MessageType.Error, message, helpId, MessageBoxButtons.OK, false, Size.Empty, owner);
		}
		/// <summary>
		/// The Rtf variants pass isRtfMessage true; question overloads without a MessageType use
		/// MessageType.Message.
		/// </summary>
		internal static DialogResult ShowRtfYesNoQuestion(string message, MessageType messageType, HelpId helpId) {
			return ShowMessageBox(messageType, message, helpId, MessageBoxButtons.YesNo, true);
		}
		internal static DialogResult ShowYesNoQuestion(string message, MessageType messageType, HelpId helpId) {
			return ShowMessageBox(messageType, message, helpId, MessageBoxButtons.YesNo, false);
		}

		internal static DialogResult ShowYesNoQuestion(string message, MessageType messageType, HelpId helpId, IWin32Window owner) {
			return ShowMessageBox(messageType, message, helpId, MessageBoxButtons.YesNo, false, Size.Empty, owner);
		}

		internal static DialogResult ShowRtfYesNoQuestion(string message, HelpId helpId) {
			return ShowMessageBox(MessageType.Message, message, helpId, MessageBoxButtons.YesNo, true);
		}
		internal static DialogResult ShowYesNoQuestion(string message, HelpId helpId) {
			return ShowMessageBox(MessageType.Message, message, helpId, MessageBoxButtons.YesNo, false);
		}
		internal static DialogResult ShowRtfOKCancelQuestion(string message, MessageType messageType, HelpId helpId) {
			return ShowMessageBox(messageType, message, helpId, MessageBoxButtons.OKCancel, true);
		}
		internal static DialogResult ShowOKCancelQuestion(string message, MessageType messageType, HelpId helpId) {
			return ShowMessageBox(messageType, message, helpId, MessageBoxButtons.OKCancel, false);
		}
		internal static DialogResult ShowRtfOKCancelQuestion(string message, HelpId helpId) {
			return ShowMessageBox(MessageType.Message, message, helpId, MessageBoxButtons.OKCancel, true);
		}
		internal static DialogResult ShowOKCancelQuestion(string message, HelpId helpId, IWin32Window owner) {
			return ShowMessageBox(MessageType.Message, message, helpId, MessageBoxButtons.OKCancel, false, Size.Empty, owner);
		}
		internal static DialogResult ShowOKCancelQuestion(string message, HelpId helpId) {
			return ShowMessageBox(MessageType.Message, message, helpId, MessageBoxButtons.OKCancel, false, Size.Empty);
		}
		internal static DialogResult ShowRtfYesNoCancelQuestion(string message, MessageType messageType, HelpId helpId) {
			return ShowMessageBox(messageType, message, helpId, MessageBoxButtons.YesNoCancel, true);
		}
		internal static DialogResult ShowYesNoCancelQuestion(string message, MessageType messageType, HelpId helpId) {
			return ShowMessageBox(messageType, message, helpId, MessageBoxButtons.YesNoCancel, false);
		}
		internal static DialogResult ShowRtfYesNoCancelQuestion(string message, HelpId helpId) {
			return ShowMessageBox(MessageType.Message, message, helpId, MessageBoxButtons.YesNoCancel, true);
		}
		internal static DialogResult ShowYesNoCancelQuestion(string message, HelpId helpId) {
			return ShowMessageBox(MessageType.Message, message, helpId, MessageBoxButtons.YesNoCancel, false);
		}

		/// <summary>
		/// Calls to this method are compiled in only when the DEBUG symbol is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		// -------------------------------------------------------------------------
		private static void ShowDebugButton(ExceptionInfoForm frm) {
			frm.ShowDebugButton = true;
		}

		// -------------------------------------------------------------------------
		internal static void ShowException(string title, Exception ex, IWin32Window owner) {
			// For handled exceptions: no restart checkbox and no report label; without an owner,
			// the main form is used.
			using (ExceptionInfoForm frm
				= new ExceptionInfoForm(new ExceptionInfo(ex))) {

				frm.TitleText = title;
				frm.UnhandledException = false;
				frm.ShowAppRestartCheckBox = false;
				frm.ShowReportErrorLabel = false;
				if (owner == null) owner = WipClient.Current.MainForm;
				frm.ShowDialog(owner);
			}
		}

		// -------------------------------------------------------------------------
		internal static void ShowException(string title, Exception ex) {
			ShowException(title, ex, null);
		}

		// -------------------------------------------------------------------------
		internal static void ShowUnhandledException(Exception ex) {
			// If the exception form itself fails, a plain MessageBox shows both the new error and
			// the original message.
			try {
				using (ExceptionInfoForm frm
					= new ExceptionInfoForm(new ExceptionInfo(ex))) {
					frm.TitleText = string.Format(StringResources.GlobalExceptionMsg, Application.ProductName);
					frm.UnhandledException = true;
					frm.ShowAppRestartCheckBox = true;
					frm.ShowReportErrorLabel = true;

					frm.ShowDialog();
				}
			}
			catch (Exception e) {
				MessageBox.Show(string.Format("Error '{0}' in ShowException()!\r\n {1}", e.Message, ex.Message),
					"Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		// -------------------------------------------------------------------------
		private static void UnhandledExceptionHandler(object sender,
			System.UnhandledExceptionEventArgs e) {

			// ExceptionObject is not always an Exception, because other runtimes can throw other
			// objects, so these are shown through ToString.
			if (e.ExceptionObject is Exception) {
				ShowUnhandledException((Exception)e.ExceptionObject);
			}
			else {
				System.Windows.Forms.MessageBox.Show(
					"Unhandled Exception:" + e.ExceptionObject.ToString(),
					"Exception",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		// -------------------------------------------------------------------------
		private static void ThreadExceptionHandler(object sender,
			ThreadExceptionEventArgs e) {

			// Exceptions on the UI thread get the same dialog as unhandled exceptions on other
			// threads.
			ShowUnhandledException(e.Exception);
		}

		#endregion

		#region Open save and close document

		/// <summary>
		/// Closes the current document
		/// </summary>
		/// <returns></returns>
		internal bool CloseDocument() {
			// The document's settings (chart configuration) are saved as on open and exit.
			SaveDocumentSettings();
			// Runs the Document setter, so the events fire and the calculator is rebuilt for no
			// document.
			Document = null;

			// Always returns true.
			return true;
		}

		/// <summary>
		/// Saves the current document
		/// </summary>
		internal void SaveDocument() {
			// The status shows during the save, and the previous status is restored in finally
			// even when the save fails; save errors are shown, not thrown.
			ProgressInfo prgInfo = ShowStatus("Saving document...", 0);
			try {
				// Uses the shared PlantDocSystem, whose progress events update the status bar.
				PlantDocSystem.SavePlantDocument(Document);
			}
			catch (Exception ex) {
				WipClient.ShowException( "Error saving plant document!", ex);
			}
			finally {
				ShowStatus(prgInfo);
			}
		}

		/// <summary>
		/// Saves only when the document has setting changes and the user holds EditPlantDocs;
		/// otherwise the changes are not written.
		/// </summary>
		internal void SaveDocumentSettings() {
			// Check if document has changed
			if (Document != null) {
				// Only save the plant doc if it dos not contain default data!
				if (Document.HasSettingChanges() && Perms.EditPlantDocs) {
					SaveDocument();
				}
			}
		}


		#endregion

		#region Helper functions

		/// <summary>
		/// Returns false when no document is loaded.
		/// </summary>
		internal bool IsDocumentLoaded(Guid plantGuid) {
			return Document != null && Document.Key == plantGuid;
		}


		#endregion

		#region Plant Doc system handling

		/// <summary>
		/// Created once, with its progress subscription attached at creation time.
		/// </summary>
		internal PlantDocumentSystem PlantDocSystem {
			get {
				if (plantDocSystem == null) {
					plantDocSystem = new PlantDocumentSystem(Perms);
					plantDocSystem.Progress += new Jaldeto.Common.ProgressEventHandler(plantDocSystem_Progress);
				}
				return plantDocSystem;
			}
		}

		/// <summary>
		/// Forwards progress to the status bar; ShowStatus marshals to the UI thread when the event
		/// comes from another thread.
		/// </summary>
		private void plantDocSystem_Progress(object sender, Jaldeto.Common.ProgressEventArgs args) {
			ShowStatus(args.Message, args.Progress);
		}
		#endregion
	}
}
