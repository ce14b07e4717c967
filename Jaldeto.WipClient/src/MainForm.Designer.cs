namespace Jaldeto.WipClient
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Janus.Windows.UI.CommandBars;
    using Janus.Windows.Common;
    using Janus.Windows.UI.Dock;
    using Janus.Windows.UI.StatusBar;
    using CmdBars = Janus.Windows.UI.CommandBars;

    /// <summary>
    /// Hauptfenster der WTE-Anwendung
    /// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		private Janus.Windows.UI.CommandBars.UICommand TraceViewClear;

		#region private members

		private UIRebar BottomRebar1;
		private UIRebar LeftRebar1;
		private UIRebar RightRebar1;
		private UIRebar TopRebar1;
		private UIPanelManager PanelManager;
		private UIPanel statusPanel;
		private UIPanelInnerContainer statusPanelContainer;
		private UIPanel tracePanel;
		private UIPanelInnerContainer tracePanelContainer;
		private UIPanel contentPanel;
		private UIPanelInnerContainer contentPanelContainer;
		private CmdBars.UICommandBar MainMenuCmdBar;
		private CmdBars.UICommand File1;
		private CmdBars.UICommand File;
		private CmdBars.UICommand FileExit;
		private CmdBars.UICommand FileExit1;
		private CmdBars.UICommand FileLogon1;
		private CmdBars.UICommand FileLogoff1;
		private CmdBars.UICommand Separator1;
		private CmdBars.UICommand FileLogon;
		private CmdBars.UICommand FileLogoff;
		private CmdBars.UICommand Extras;
		private CmdBars.UICommand ExtrasOptions1;
		private CmdBars.UICommand ExtrasOptions;
		private CmdBars.UICommand ExtrasAdminUser;
		private System.Windows.Forms.ImageList smallImages;
		private CmdBars.UICommand Extras1;
		private CmdBars.UICommand Edit1;
		private CmdBars.UICommand Edit;
		private CmdBars.UICommand EditPlantConfig1;
		private CmdBars.UICommand EditPlantConfig;
		private CmdBars.UICommand EditImportRecValues1;
		private CmdBars.UICommand EditImportRecValues;
		protected internal Janus.Windows.UI.StatusBar.UIStatusBar uiStatusBar;
		internal Janus.Windows.Common.VisualStyleManager StyleManager;
		private System.Windows.Forms.Timer ImportTimer;
		private CmdBars.UICommand EditUserInput1;
		private CmdBars.UICommand EditUserInput;
		private CmdBars.UICommand ShowSourceCode1;
		private CmdBars.UICommand Calculate1;
		private CmdBars.UICommand Calculate;
		private CmdBars.UICommand ShowSourceCode;
		private CmdBars.UICommand EditCalcCode1;
		private CmdBars.UICommand EditCalcCode;
		private CmdBars.UICommand Report1;
		private CmdBars.UICommand Report;
		private CmdBars.UICommand ReportPackage1;
		private CmdBars.UICommand ReportPackage;
		private CmdBars.UICommand FileOpenDocument;
		private CmdBars.UICommand ReportPackageImport1;
		private CmdBars.UICommand ReportPackageImport;
		private CmdBars.UICommand Separator2;
		private CmdBars.UICommand FileOpenDocument1;
		private CmdBars.UICommand ExtrasAdmin1;
		private CmdBars.UICommand ExtrasAdmin;
		private CmdBars.UICommand ExtrasAdminPlantDocs1;
		private CmdBars.UICommand ExtrasAdminUser1;
		private CmdBars.UICommand ExtrasAdminPlantDocs;
		private CmdBars.UICommand ReportBuilding1;
		private CmdBars.UICommand ReportBuilding;
		private CmdBars.UICommand Help1;
		private CmdBars.UICommand Help;
		private CmdBars.UICommand HelpAbout1;
		private CmdBars.UICommand HelpAbout;
		private CmdBars.UICommand Separator3;
		private CmdBars.UICommandManager CmdManager;
		private CmdBars.UIContextMenu uiContextMenu1;
		private CmdBars.UICommand TraceViewClear1;
		private CmdBars.UICommand FileLoadTemplate;
		private CmdBars.UICommand FileSaveTemplate;
		private CmdBars.UICommand ExportCalcResults1;
		private CmdBars.UICommand ExportCalcResults;
		private CmdBars.UICommand FileNewDocument1;
		private CmdBars.UICommand FileNewDocument;
		private CmdBars.UICommand ExtrasChangeLog1;
		private CmdBars.UICommand ExtrasChangeLog;
		private CmdBars.UICommand ExtrasAdminCalcExportDef1;
		private CmdBars.UICommand ExtrasAdminCalcExportDef;
		private CmdBars.UICommand EditExportCalcResults;
		private Timer ReCalcTimer;
		private CmdBars.UICommand RefSystemTest1;
		private CmdBars.UICommand RefSystemTest;
		private CmdBars.UICommand EditExportCalcResults1;
		private IContainer components;

		#endregion

		#region Dispose

		/// <summary>
		/// Dispose(bool disposing) executes in two distinct scenarios.
		/// If disposing equals true, the method has been called directly
		/// or indirectly by a user's code. Managed and unmanaged resources
		/// can be disposed.
		/// If disposing equals false, the method has been called by the
		/// runtime from inside the finalizer and you should not reference
		/// other objects. Only unmanaged resources can be disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
				components.Dispose();

            base.Dispose( disposing );
		}

		#endregion

        #region Windows Form Designer generated code

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			Janus.Windows.UI.StatusBar.UIStatusBarPanel Progress = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			Janus.Windows.UI.StatusBar.UIStatusBarPanel Status = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			Janus.Windows.UI.StatusBar.UIStatusBarPanel UserName = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			Janus.Windows.Common.JanusColorScheme janusColorScheme1 = new Janus.Windows.Common.JanusColorScheme();
			this.CmdManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
			this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.MainMenuCmdBar = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.File1 = new Janus.Windows.UI.CommandBars.UICommand("File");
			this.Edit1 = new Janus.Windows.UI.CommandBars.UICommand("Edit");
			this.Report1 = new Janus.Windows.UI.CommandBars.UICommand("Report");
			this.Extras1 = new Janus.Windows.UI.CommandBars.UICommand("Extras");
			this.Help1 = new Janus.Windows.UI.CommandBars.UICommand("Help");
			this.File = new Janus.Windows.UI.CommandBars.UICommand("File");
			this.FileLogon1 = new Janus.Windows.UI.CommandBars.UICommand("FileLogon");
			this.FileLogoff1 = new Janus.Windows.UI.CommandBars.UICommand("FileLogoff");
			this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.FileOpenDocument1 = new Janus.Windows.UI.CommandBars.UICommand("FileOpenDocument");
			this.FileNewDocument1 = new Janus.Windows.UI.CommandBars.UICommand("FileNewDocument");
			this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.FileExit1 = new Janus.Windows.UI.CommandBars.UICommand("FileExit");
			this.FileExit = new Janus.Windows.UI.CommandBars.UICommand("FileExit");
			this.FileLogon = new Janus.Windows.UI.CommandBars.UICommand("FileLogon");
			this.FileLogoff = new Janus.Windows.UI.CommandBars.UICommand("FileLogoff");
			this.FileOpenDocument = new Janus.Windows.UI.CommandBars.UICommand("FileOpenDocument");
			this.FileNewDocument = new Janus.Windows.UI.CommandBars.UICommand("FileNewDocument");
			this.FileLoadTemplate = new Janus.Windows.UI.CommandBars.UICommand("FileLoadTemplate");
			this.FileSaveTemplate = new Janus.Windows.UI.CommandBars.UICommand("FileSaveTemplate");
			this.Edit = new Janus.Windows.UI.CommandBars.UICommand("Edit");
			this.EditPlantConfig1 = new Janus.Windows.UI.CommandBars.UICommand("EditPlantConfig");
			this.EditImportRecValues1 = new Janus.Windows.UI.CommandBars.UICommand("EditImportRecValues");
			this.EditUserInput1 = new Janus.Windows.UI.CommandBars.UICommand("EditUserInput");
			this.Calculate1 = new Janus.Windows.UI.CommandBars.UICommand("Calculate");
			this.ShowSourceCode1 = new Janus.Windows.UI.CommandBars.UICommand("ShowSourceCode");
			this.EditCalcCode1 = new Janus.Windows.UI.CommandBars.UICommand("EditCalcCode");
			this.EditPlantConfig = new Janus.Windows.UI.CommandBars.UICommand("EditPlantConfig");
			this.EditImportRecValues = new Janus.Windows.UI.CommandBars.UICommand("EditImportRecValues");
			this.EditExportCalcResults = new Janus.Windows.UI.CommandBars.UICommand("EditExportCalcResults");
			this.EditUserInput = new Janus.Windows.UI.CommandBars.UICommand("EditUserInput");
			this.Extras = new Janus.Windows.UI.CommandBars.UICommand("Extras");
			this.ExtrasOptions1 = new Janus.Windows.UI.CommandBars.UICommand("ExtrasOptions");
			this.ExtrasChangeLog1 = new Janus.Windows.UI.CommandBars.UICommand("ExtrasChangeLog");
			this.ExtrasAdmin1 = new Janus.Windows.UI.CommandBars.UICommand("ExtrasAdmin");
			this.ExtrasOptions = new Janus.Windows.UI.CommandBars.UICommand("ExtrasOptions");
			this.ExtrasChangeLog = new Janus.Windows.UI.CommandBars.UICommand("ExtrasChangeLog");
			this.ExtrasAdmin = new Janus.Windows.UI.CommandBars.UICommand("ExtrasAdmin");
			this.ExtrasAdminCalcExportDef1 = new Janus.Windows.UI.CommandBars.UICommand("ExtrasAdminCalcExportDef");
			this.ExtrasAdminPlantDocs1 = new Janus.Windows.UI.CommandBars.UICommand("ExtrasAdminPlantDocs");
			this.ExtrasAdminUser1 = new Janus.Windows.UI.CommandBars.UICommand("ExtrasAdminUser");
			this.ExtrasAdminCalcExportDef = new Janus.Windows.UI.CommandBars.UICommand("ExtrasAdminCalcExportDef");
			this.ExtrasAdminUser = new Janus.Windows.UI.CommandBars.UICommand("ExtrasAdminUser");
			this.ExtrasAdminPlantDocs = new Janus.Windows.UI.CommandBars.UICommand("ExtrasAdminPlantDocs");
			this.Calculate = new Janus.Windows.UI.CommandBars.UICommand("Calculate");
			this.ShowSourceCode = new Janus.Windows.UI.CommandBars.UICommand("ShowSourceCode");
			this.EditCalcCode = new Janus.Windows.UI.CommandBars.UICommand("EditCalcCode");
			this.Report = new Janus.Windows.UI.CommandBars.UICommand("Report");
			this.ReportPackage1 = new Janus.Windows.UI.CommandBars.UICommand("ReportPackage");
			this.ReportPackageImport1 = new Janus.Windows.UI.CommandBars.UICommand("ReportPackageImport");
			this.ReportBuilding1 = new Janus.Windows.UI.CommandBars.UICommand("ReportBuilding");
			this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.ExportCalcResults1 = new Janus.Windows.UI.CommandBars.UICommand("ExportCalcResults");
			this.RefSystemTest1 = new Janus.Windows.UI.CommandBars.UICommand("RefSystemTest");
			this.ReportPackage = new Janus.Windows.UI.CommandBars.UICommand("ReportPackage");
			this.ReportPackageImport = new Janus.Windows.UI.CommandBars.UICommand("ReportPackageImport");
			this.ReportBuilding = new Janus.Windows.UI.CommandBars.UICommand("ReportBuilding");
			this.Help = new Janus.Windows.UI.CommandBars.UICommand("Help");
			this.HelpAbout1 = new Janus.Windows.UI.CommandBars.UICommand("HelpAbout");
			this.HelpAbout = new Janus.Windows.UI.CommandBars.UICommand("HelpAbout");
			this.TraceViewClear = new Janus.Windows.UI.CommandBars.UICommand("TraceViewClear");
			this.ExportCalcResults = new Janus.Windows.UI.CommandBars.UICommand("ExportCalcResults");
			this.RefSystemTest = new Janus.Windows.UI.CommandBars.UICommand("RefSystemTest");
			this.uiContextMenu1 = new Janus.Windows.UI.CommandBars.UIContextMenu();
			this.TraceViewClear1 = new Janus.Windows.UI.CommandBars.UICommand("TraceViewClear");
			this.smallImages = new System.Windows.Forms.ImageList(this.components);
			this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.PanelManager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
			this.tracePanel = new Janus.Windows.UI.Dock.UIPanel();
			this.tracePanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.statusPanel = new Janus.Windows.UI.Dock.UIPanel();
			this.statusPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.contentPanel = new Janus.Windows.UI.Dock.UIPanel();
			this.contentPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.uiStatusBar = new Janus.Windows.UI.StatusBar.UIStatusBar();
			this.StyleManager = new Janus.Windows.Common.VisualStyleManager(this.components);
			this.ImportTimer = new System.Windows.Forms.Timer(this.components);
			this.ReCalcTimer = new System.Windows.Forms.Timer(this.components);
			this.EditExportCalcResults1 = new Janus.Windows.UI.CommandBars.UICommand("EditExportCalcResults");
			((System.ComponentModel.ISupportInitialize)(this.CmdManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MainMenuCmdBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
			this.TopRebar1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PanelManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tracePanel)).BeginInit();
			this.tracePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusPanel)).BeginInit();
			this.statusPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.contentPanel)).BeginInit();
			this.contentPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// CmdManager
			// 
			this.CmdManager.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
			this.CmdManager.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
			this.CmdManager.BottomRebar = this.BottomRebar1;
			this.CmdManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.MainMenuCmdBar});
			this.CmdManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.File,
            this.FileExit,
            this.FileLogon,
            this.FileLogoff,
            this.FileOpenDocument,
            this.FileNewDocument,
            this.FileLoadTemplate,
            this.FileSaveTemplate,
            this.Edit,
            this.EditPlantConfig,
            this.EditImportRecValues,
            this.EditExportCalcResults,
            this.EditUserInput,
            this.Extras,
            this.ExtrasOptions,
            this.ExtrasChangeLog,
            this.ExtrasAdmin,
            this.ExtrasAdminCalcExportDef,
            this.ExtrasAdminUser,
            this.ExtrasAdminPlantDocs,
            this.Calculate,
            this.ShowSourceCode,
            this.EditCalcCode,
            this.Report,
            this.ReportPackage,
            this.ReportPackageImport,
            this.ReportBuilding,
            this.Help,
            this.HelpAbout,
            this.TraceViewClear,
            this.ExportCalcResults,
            this.RefSystemTest});
			this.CmdManager.ContainerControl = this;
			this.CmdManager.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.uiContextMenu1});
			this.CmdManager.EditContextMenu.Key = "";
			this.CmdManager.Id = new System.Guid("1e652e68-b6a1-41db-a519-c22ffaf6c586");
			this.CmdManager.ImageList = this.smallImages;
			this.CmdManager.LeftRebar = this.LeftRebar1;
			this.CmdManager.RightRebar = this.RightRebar1;
			this.CmdManager.TopRebar = this.TopRebar1;
			this.CmdManager.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.CmdManager_CommandClick);
			// 
			// BottomRebar1
			// 
			this.BottomRebar1.CommandManager = this.CmdManager;
			this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BottomRebar1.Location = new System.Drawing.Point(0, 525);
			this.BottomRebar1.Name = "BottomRebar1";
			this.BottomRebar1.Size = new System.Drawing.Size(742, 0);
			// 
			// MainMenuCmdBar
			// 
			this.MainMenuCmdBar.CommandBarType = Janus.Windows.UI.CommandBars.CommandBarType.MenuBar;
			this.MainMenuCmdBar.CommandManager = this.CmdManager;
			this.MainMenuCmdBar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.File1,
            this.Edit1,
            this.Report1,
            this.Extras1,
            this.Help1});
			this.MainMenuCmdBar.FloatingLocation = new System.Drawing.Point(460, 165);
			this.MainMenuCmdBar.FloatingSize = new System.Drawing.Size(63, 22);
			this.MainMenuCmdBar.Key = "MainMenuCmdBar";
			this.MainMenuCmdBar.Location = new System.Drawing.Point(0, 0);
			this.MainMenuCmdBar.Name = "MainMenuCmdBar";
			this.MainMenuCmdBar.RowIndex = 0;
			this.MainMenuCmdBar.Size = new System.Drawing.Size(984, 26);
			this.MainMenuCmdBar.Text = "Menüleiste";
			// 
			// File1
			// 
			this.File1.Key = "File";
			this.File1.Name = "File1";
			// 
			// Edit1
			// 
			this.Edit1.Key = "Edit";
			this.Edit1.Name = "Edit1";
			// 
			// Report1
			// 
			this.Report1.Key = "Report";
			this.Report1.Name = "Report1";
			// 
			// Extras1
			// 
			this.Extras1.Key = "Extras";
			this.Extras1.Name = "Extras1";
			// 
			// Help1
			// 
			this.Help1.Key = "Help";
			this.Help1.Name = "Help1";
			// 
			// File
			// 
			this.File.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.FileLogon1,
            this.FileLogoff1,
            this.Separator2,
            this.FileOpenDocument1,
            this.FileNewDocument1,
            this.Separator1,
            this.FileExit1});
			this.File.Key = "File";
			this.File.Name = "File";
			this.File.Text = "&File";
			// 
			// FileLogon1
			// 
			this.FileLogon1.Key = "FileLogon";
			this.FileLogon1.Name = "FileLogon1";
			// 
			// FileLogoff1
			// 
			this.FileLogoff1.Key = "FileLogoff";
			this.FileLogoff1.Name = "FileLogoff1";
			// 
			// Separator2
			// 
			this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator2.Key = "Separator";
			this.Separator2.Name = "Separator2";
			// 
			// FileOpenDocument1
			// 
			this.FileOpenDocument1.Key = "FileOpenDocument";
			this.FileOpenDocument1.Name = "FileOpenDocument1";
			// 
			// FileNewDocument1
			// 
			this.FileNewDocument1.Key = "FileNewDocument";
			this.FileNewDocument1.Name = "FileNewDocument1";
			// 
			// Separator1
			// 
			this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator1.Key = "Separator";
			this.Separator1.Name = "Separator1";
			// 
			// FileExit1
			// 
			this.FileExit1.Key = "FileExit";
			this.FileExit1.Name = "FileExit1";
			// 
			// FileExit
			// 
			this.FileExit.Key = "FileExit";
			this.FileExit.Name = "FileExit";
			this.FileExit.Text = "E&xit";
			// 
			// FileLogon
			// 
			this.FileLogon.Key = "FileLogon";
			this.FileLogon.Name = "FileLogon";
			this.FileLogon.Text = "Login...";
			// 
			// FileLogoff
			// 
			this.FileLogoff.Key = "FileLogoff";
			this.FileLogoff.Name = "FileLogoff";
			this.FileLogoff.Text = "Logout";
			// 
			// FileOpenDocument
			// 
			this.FileOpenDocument.ImageIndex = 2;
			this.FileOpenDocument.Key = "FileOpenDocument";
			this.FileOpenDocument.Name = "FileOpenDocument";
			this.FileOpenDocument.Text = "Open Plant Document...";
			// 
			// FileNewDocument
			// 
			this.FileNewDocument.Key = "FileNewDocument";
			this.FileNewDocument.Name = "FileNewDocument";
			this.FileNewDocument.Text = "New Plant Document";
			// 
			// FileLoadTemplate
			// 
			this.FileLoadTemplate.Key = "FileLoadTemplate";
			this.FileLoadTemplate.Name = "FileLoadTemplate";
			this.FileLoadTemplate.Text = "Load from Template...";
			// 
			// FileSaveTemplate
			// 
			this.FileSaveTemplate.Key = "FileSaveTemplate";
			this.FileSaveTemplate.Name = "FileSaveTemplate";
			this.FileSaveTemplate.Text = "Save as Template...";
			// 
			// Edit
			// 
			this.Edit.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.EditPlantConfig1,
            this.EditImportRecValues1,
            this.EditUserInput1,
            this.Calculate1,
            this.ShowSourceCode1,
            this.EditCalcCode1});
			this.Edit.Key = "Edit";
			this.Edit.Name = "Edit";
			this.Edit.Text = "&Edit";
			// 
			// EditPlantConfig1
			// 
			this.EditPlantConfig1.Key = "EditPlantConfig";
			this.EditPlantConfig1.Name = "EditPlantConfig1";
			// 
			// EditImportRecValues1
			// 
			this.EditImportRecValues1.Key = "EditImportRecValues";
			this.EditImportRecValues1.Name = "EditImportRecValues1";
			// 
			// EditUserInput1
			// 
			this.EditUserInput1.Key = "EditUserInput";
			this.EditUserInput1.Name = "EditUserInput1";
			// 
			// Calculate1
			// 
			this.Calculate1.Key = "Calculate";
			this.Calculate1.Name = "Calculate1";
			// 
			// ShowSourceCode1
			// 
			this.ShowSourceCode1.Key = "ShowSourceCode";
			this.ShowSourceCode1.Name = "ShowSourceCode1";
			// 
			// EditCalcCode1
			// 
			this.EditCalcCode1.Key = "EditCalcCode";
			this.EditCalcCode1.Name = "EditCalcCode1";
			// 
			// EditPlantConfig
			// 
			this.EditPlantConfig.ImageIndex = 7;
			this.EditPlantConfig.Key = "EditPlantConfig";
			this.EditPlantConfig.Name = "EditPlantConfig";
			this.EditPlantConfig.Text = "Edit Plant Configuration...";
			// 
			// EditImportRecValues
			// 
			this.EditImportRecValues.ImageIndex = 1;
			this.EditImportRecValues.Key = "EditImportRecValues";
			this.EditImportRecValues.Name = "EditImportRecValues";
			this.EditImportRecValues.Text = "Import Operation Data...";
			// 
			// EditExportCalcResults
			// 
			this.EditExportCalcResults.ImageIndex = 9;
			this.EditExportCalcResults.Key = "EditExportCalcResults";
			this.EditExportCalcResults.Name = "EditExportCalcResults";
			this.EditExportCalcResults.Text = "Export Calculation Results...";
			// 
			// EditUserInput
			// 
			this.EditUserInput.Key = "EditUserInput";
			this.EditUserInput.Name = "EditUserInput";
			this.EditUserInput.Text = "Edit Operation Data...";
			// 
			// Extras
			// 
			this.Extras.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ExtrasOptions1,
            this.ExtrasChangeLog1,
            this.ExtrasAdmin1});
			this.Extras.Key = "Extras";
			this.Extras.Name = "Extras";
			this.Extras.Text = "&Extras";
			// 
			// ExtrasOptions1
			// 
			this.ExtrasOptions1.Key = "ExtrasOptions";
			this.ExtrasOptions1.Name = "ExtrasOptions1";
			// 
			// ExtrasChangeLog1
			// 
			this.ExtrasChangeLog1.Key = "ExtrasChangeLog";
			this.ExtrasChangeLog1.Name = "ExtrasChangeLog1";
			// 
			// ExtrasAdmin1
			// 
			this.ExtrasAdmin1.Key = "ExtrasAdmin";
			this.ExtrasAdmin1.Name = "ExtrasAdmin1";
			// 
			// ExtrasOptions
			// 
			this.ExtrasOptions.Key = "ExtrasOptions";
			this.ExtrasOptions.Name = "ExtrasOptions";
			this.ExtrasOptions.Text = "Options...";
			// 
			// ExtrasChangeLog
			// 
			this.ExtrasChangeLog.Key = "ExtrasChangeLog";
			this.ExtrasChangeLog.Name = "ExtrasChangeLog";
			this.ExtrasChangeLog.Text = "Change Log...";
			// 
			// ExtrasAdmin
			// 
			this.ExtrasAdmin.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ExtrasAdminCalcExportDef1,
            this.ExtrasAdminPlantDocs1,
            this.ExtrasAdminUser1});
			this.ExtrasAdmin.Key = "ExtrasAdmin";
			this.ExtrasAdmin.Name = "ExtrasAdmin";
			this.ExtrasAdmin.Text = "Administration";
			// 
			// ExtrasAdminCalcExportDef1
			// 
			this.ExtrasAdminCalcExportDef1.Key = "ExtrasAdminCalcExportDef";
			this.ExtrasAdminCalcExportDef1.Name = "ExtrasAdminCalcExportDef1";
			// 
			// ExtrasAdminPlantDocs1
			// 
			this.ExtrasAdminPlantDocs1.Key = "ExtrasAdminPlantDocs";
			this.ExtrasAdminPlantDocs1.Name = "ExtrasAdminPlantDocs1";
			// 
			// ExtrasAdminUser1
			// 
			this.ExtrasAdminUser1.Key = "ExtrasAdminUser";
			this.ExtrasAdminUser1.Name = "ExtrasAdminUser1";
			// 
			// ExtrasAdminCalcExportDef
			// 
			this.ExtrasAdminCalcExportDef.Key = "ExtrasAdminCalcExportDef";
			this.ExtrasAdminCalcExportDef.Name = "ExtrasAdminCalcExportDef";
			this.ExtrasAdminCalcExportDef.Text = "Export Definitions...";
			// 
			// ExtrasAdminUser
			// 
			this.ExtrasAdminUser.ImageIndex = 0;
			this.ExtrasAdminUser.Key = "ExtrasAdminUser";
			this.ExtrasAdminUser.Name = "ExtrasAdminUser";
			this.ExtrasAdminUser.Text = "Users and Permissions...";
			// 
			// ExtrasAdminPlantDocs
			// 
			this.ExtrasAdminPlantDocs.Key = "ExtrasAdminPlantDocs";
			this.ExtrasAdminPlantDocs.Name = "ExtrasAdminPlantDocs";
			this.ExtrasAdminPlantDocs.Text = "Plant Document Admin...";
			// 
			// Calculate
			// 
			this.Calculate.ImageIndex = 3;
			this.Calculate.Key = "Calculate";
			this.Calculate.Name = "Calculate";
			this.Calculate.Text = "Calculate";
			// 
			// ShowSourceCode
			// 
			this.ShowSourceCode.Key = "ShowSourceCode";
			this.ShowSourceCode.Name = "ShowSourceCode";
			this.ShowSourceCode.Text = "Show Generated Source...";
			// 
			// EditCalcCode
			// 
			this.EditCalcCode.ImageIndex = 4;
			this.EditCalcCode.Key = "EditCalcCode";
			this.EditCalcCode.Name = "EditCalcCode";
			this.EditCalcCode.Text = "Edit Calculation Source...";
			// 
			// Report
			// 
			this.Report.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ReportPackage1,
            this.ReportPackageImport1,
            this.ReportBuilding1,
            this.Separator3,
            this.EditExportCalcResults1,
            this.ExportCalcResults1,
            this.RefSystemTest1});
			this.Report.Key = "Report";
			this.Report.Name = "Report";
			this.Report.Text = "&Reporting";
			// 
			// ReportPackage1
			// 
			this.ReportPackage1.Key = "ReportPackage";
			this.ReportPackage1.Name = "ReportPackage1";
			// 
			// ReportPackageImport1
			// 
			this.ReportPackageImport1.Key = "ReportPackageImport";
			this.ReportPackageImport1.Name = "ReportPackageImport1";
			// 
			// ReportBuilding1
			// 
			this.ReportBuilding1.Key = "ReportBuilding";
			this.ReportBuilding1.Name = "ReportBuilding1";
			// 
			// Separator3
			// 
			this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator3.Key = "Separator";
			this.Separator3.Name = "Separator3";
			// 
			// ExportCalcResults1
			// 
			this.ExportCalcResults1.Key = "ExportCalcResults";
			this.ExportCalcResults1.Name = "ExportCalcResults1";
			// 
			// RefSystemTest1
			// 
			this.RefSystemTest1.Key = "RefSystemTest";
			this.RefSystemTest1.Name = "RefSystemTest1";
			// 
			// ReportPackage
			// 
			this.ReportPackage.ImageIndex = 5;
			this.ReportPackage.Key = "ReportPackage";
			this.ReportPackage.Name = "ReportPackage";
			this.ReportPackage.Text = "Export/Edit Report Package...";
			// 
			// ReportPackageImport
			// 
			this.ReportPackageImport.Key = "ReportPackageImport";
			this.ReportPackageImport.Name = "ReportPackageImport";
			this.ReportPackageImport.Text = "Import Report Package...";
			// 
			// ReportBuilding
			// 
			this.ReportBuilding.ImageIndex = 6;
			this.ReportBuilding.Key = "ReportBuilding";
			this.ReportBuilding.Name = "ReportBuilding";
			this.ReportBuilding.Text = "Building Reports...";
			// 
			// Help
			// 
			this.Help.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.HelpAbout1});
			this.Help.Key = "Help";
			this.Help.Name = "Help";
			this.Help.Text = "&Help";
			// 
			// HelpAbout1
			// 
			this.HelpAbout1.Key = "HelpAbout";
			this.HelpAbout1.Name = "HelpAbout1";
			// 
			// HelpAbout
			// 
			this.HelpAbout.Key = "HelpAbout";
			this.HelpAbout.Name = "HelpAbout";
			this.HelpAbout.Text = "About...";
			// 
			// TraceViewClear
			// 
			this.TraceViewClear.Key = "TraceViewClear";
			this.TraceViewClear.Name = "TraceViewClear";
			this.TraceViewClear.Text = "Clear output";
			// 
			// ExportCalcResults
			// 
			this.ExportCalcResults.ImageIndex = 8;
			this.ExportCalcResults.Key = "ExportCalcResults";
			this.ExportCalcResults.Name = "ExportCalcResults";
			this.ExportCalcResults.Text = "Export Online Calculation Results...";
			// 
			// RefSystemTest
			// 
			this.RefSystemTest.Key = "RefSystemTest";
			this.RefSystemTest.Name = "RefSystemTest";
			this.RefSystemTest.Text = "Reference Systems...";
			// 
			// uiContextMenu1
			// 
			this.uiContextMenu1.CommandManager = this.CmdManager;
			this.uiContextMenu1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.TraceViewClear1});
			this.uiContextMenu1.Key = "CtxTraceView";
			// 
			// TraceViewClear1
			// 
			this.TraceViewClear1.Key = "TraceViewClear";
			this.TraceViewClear1.Name = "TraceViewClear1";
			// 
			// smallImages
			// 
			this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
			this.smallImages.TransparentColor = System.Drawing.Color.Transparent;
			this.smallImages.Images.SetKeyName(0, "AdminUser");
			this.smallImages.Images.SetKeyName(1, "DatabaseImport");
			this.smallImages.Images.SetKeyName(2, "OpenDocument");
			this.smallImages.Images.SetKeyName(3, "Calculate");
			this.smallImages.Images.SetKeyName(4, "CSharpCode");
			this.smallImages.Images.SetKeyName(5, "CreatePackage");
			this.smallImages.Images.SetKeyName(6, "GenerateReport");
			this.smallImages.Images.SetKeyName(7, "EditPlant");
			this.smallImages.Images.SetKeyName(8, "ExportCalcRes");
			this.smallImages.Images.SetKeyName(9, "CalcExport");
			// 
			// LeftRebar1
			// 
			this.LeftRebar1.CommandManager = this.CmdManager;
			this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
			this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
			this.LeftRebar1.Name = "LeftRebar1";
			this.LeftRebar1.Size = new System.Drawing.Size(0, 548);
			// 
			// RightRebar1
			// 
			this.RightRebar1.CommandManager = this.CmdManager;
			this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.RightRebar1.Location = new System.Drawing.Point(742, 26);
			this.RightRebar1.Name = "RightRebar1";
			this.RightRebar1.Size = new System.Drawing.Size(0, 522);
			// 
			// TopRebar1
			// 
			this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.MainMenuCmdBar});
			this.TopRebar1.CommandManager = this.CmdManager;
			this.TopRebar1.Controls.Add(this.MainMenuCmdBar);
			this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.TopRebar1.Location = new System.Drawing.Point(0, 0);
			this.TopRebar1.Name = "TopRebar1";
			this.TopRebar1.Size = new System.Drawing.Size(984, 26);
			// 
			// PanelManager
			// 
			this.PanelManager.ContainerControl = this;
			this.tracePanel.Id = new System.Guid("dfa5e0d4-209c-40a6-8415-ac40335d1e93");
			this.PanelManager.Panels.Add(this.tracePanel);
			this.statusPanel.Id = new System.Guid("452fdc07-13bf-45a7-be3f-a6bf0f7f6c83");
			this.PanelManager.Panels.Add(this.statusPanel);
			this.contentPanel.Id = new System.Guid("d29c1e8d-e5cf-4458-ae28-0960d935c517");
			this.PanelManager.Panels.Add(this.contentPanel);
			this.PanelManager.BeginPanelInfo();
			this.PanelManager.AddDockPanelInfo(new System.Guid("dfa5e0d4-209c-40a6-8415-ac40335d1e93"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new System.Drawing.Size(978, 133), true);
			this.PanelManager.AddDockPanelInfo(new System.Guid("452fdc07-13bf-45a7-be3f-a6bf0f7f6c83"), Janus.Windows.UI.Dock.PanelDockStyle.Right, new System.Drawing.Size(335, 526), true);
			this.PanelManager.AddDockPanelInfo(new System.Guid("d29c1e8d-e5cf-4458-ae28-0960d935c517"), Janus.Windows.UI.Dock.PanelDockStyle.Fill, new System.Drawing.Size(643, 526), true);
			this.PanelManager.AddFloatingPanelInfo(new System.Guid("452fdc07-13bf-45a7-be3f-a6bf0f7f6c83"), new System.Drawing.Point(1102, 417), new System.Drawing.Size(200, 200), false);
			this.PanelManager.AddFloatingPanelInfo(new System.Guid("dfa5e0d4-209c-40a6-8415-ac40335d1e93"), new System.Drawing.Point(746, 662), new System.Drawing.Size(200, 200), false);
			this.PanelManager.AddFloatingPanelInfo(new System.Guid("d29c1e8d-e5cf-4458-ae28-0960d935c517"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.PanelManager.EndPanelInfo();
			// 
			// tracePanel
			// 
			this.tracePanel.FloatingLocation = new System.Drawing.Point(746, 662);
			this.tracePanel.InnerContainer = this.tracePanelContainer;
			this.tracePanel.Location = new System.Drawing.Point(3, 555);
			this.tracePanel.Name = "tracePanel";
			this.tracePanel.Size = new System.Drawing.Size(978, 133);
			this.tracePanel.TabIndex = 4;
			this.tracePanel.Text = "Messages";
			// 
			// tracePanelContainer
			// 
			this.tracePanelContainer.Location = new System.Drawing.Point(1, 27);
			this.tracePanelContainer.Name = "tracePanelContainer";
			this.tracePanelContainer.Size = new System.Drawing.Size(976, 105);
			this.tracePanelContainer.TabIndex = 0;
			// 
			// statusPanel
			// 
			this.statusPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.True;
			this.statusPanel.FloatingLocation = new System.Drawing.Point(1102, 417);
			this.statusPanel.InnerContainer = this.statusPanelContainer;
			this.statusPanel.Location = new System.Drawing.Point(646, 29);
			this.statusPanel.Name = "statusPanel";
			this.statusPanel.Size = new System.Drawing.Size(335, 526);
			this.statusPanel.TabIndex = 4;
			this.statusPanel.Text = "Status Panel";
			// 
			// statusPanelContainer
			// 
			this.statusPanelContainer.Location = new System.Drawing.Point(5, 23);
			this.statusPanelContainer.Name = "statusPanelContainer";
			this.statusPanelContainer.Size = new System.Drawing.Size(329, 502);
			this.statusPanelContainer.TabIndex = 0;
			// 
			// contentPanel
			// 
			this.contentPanel.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
			this.contentPanel.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
			this.contentPanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.contentPanel.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
			this.contentPanel.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
			this.contentPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.contentPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.contentPanel.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.TabWithoutTextAndImage;
			this.contentPanel.InnerContainer = this.contentPanelContainer;
			this.contentPanel.Location = new System.Drawing.Point(3, 29);
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Size = new System.Drawing.Size(643, 526);
			this.contentPanel.TabIndex = 4;
			this.contentPanel.Text = "Content";
			// 
			// contentPanelContainer
			// 
			this.contentPanelContainer.Location = new System.Drawing.Point(0, 0);
			this.contentPanelContainer.Name = "contentPanelContainer";
			this.contentPanelContainer.Size = new System.Drawing.Size(643, 526);
			this.contentPanelContainer.TabIndex = 0;
			// 
			// uiStatusBar
			// 
			this.uiStatusBar.Location = new System.Drawing.Point(0, 691);
			this.uiStatusBar.Name = "uiStatusBar";
			Progress.BorderColor = System.Drawing.Color.Empty;
			Progress.Key = "Progress";
			Progress.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.ProgressBar;
			Progress.ProgressBarValue = 0;
			Progress.Width = 150;
			Status.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			Status.BorderColor = System.Drawing.Color.Empty;
			Status.Key = "Status";
			Status.ProgressBarValue = 0;
			Status.Width = 799;
			UserName.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			UserName.BorderColor = System.Drawing.Color.Empty;
			UserName.Key = "UserName";
			UserName.ProgressBarValue = 0;
			UserName.Width = 10;
			this.uiStatusBar.Panels.AddRange(new Janus.Windows.UI.StatusBar.UIStatusBarPanel[] {
            Progress,
            Status,
            UserName});
			this.uiStatusBar.PanelsBorderColor = System.Drawing.SystemColors.ControlDark;
			this.uiStatusBar.Size = new System.Drawing.Size(984, 23);
			this.uiStatusBar.TabIndex = 7;
			// 
			// StyleManager
			// 
			janusColorScheme1.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme1.Name = "Scheme0";
			janusColorScheme1.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme1.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			this.StyleManager.ColorSchemes.Add(janusColorScheme1);
			this.StyleManager.DefaultColorScheme = "Scheme0";
			// 
			// ImportTimer
			// 
			this.ImportTimer.Enabled = true;
			this.ImportTimer.Interval = 10000;
			this.ImportTimer.Tick += new System.EventHandler(this.ImportTimer_Tick);
			// 
			// ReCalcTimer
			// 
			this.ReCalcTimer.Interval = 30000;
			this.ReCalcTimer.Tick += new System.EventHandler(this.ReCalcTimer_Tick);
			// 
			// EditExportCalcResults1
			// 
			this.EditExportCalcResults1.Key = "EditExportCalcResults";
			this.EditExportCalcResults1.Name = "EditExportCalcResults1";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(984, 714);
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.statusPanel);
			this.Controls.Add(this.tracePanel);
			this.Controls.Add(this.uiStatusBar);
			this.Controls.Add(this.TopRebar1);
			this.Name = "MainForm";
			this.Text = "Jaldeto WTE  Plant Client";
			((System.ComponentModel.ISupportInitialize)(this.CmdManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MainMenuCmdBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
			this.TopRebar1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.PanelManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tracePanel)).EndInit();
			this.tracePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusPanel)).EndInit();
			this.statusPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.contentPanel)).EndInit();
			this.contentPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion
	}
}
