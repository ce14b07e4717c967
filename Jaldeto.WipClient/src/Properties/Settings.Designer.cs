namespace Jaldeto.WipClient.Properties {
    using Jaldeto.Common;
    using Obrotro.Framework;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Globalization;
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        const string PermissionFileSubDir = @"contoso labs\Jaldeto\WipClient.sec";
        const string DefaultReportSubDirecroty = @"\Reports\Default\jaldeto.xrpt";
        const string DefaultTemplateSubDirecroty = @"\Templates\default.bmat";
        string m_connectionString;
        MruFiles m_MruReports;

        public Settings() {
        }

        public override void Save() {
          MruRepTemplate = MruRepors.AsMruString();
          base.Save();
        }

        public override void Upgrade() {
          PrepareUpgrade();
          base.Upgrade();
        }

        internal string ConnectionString {
          get {
            if (m_connectionString == null) {
              m_connectionString = InitConnectionString();
            }
            return m_connectionString;
          }
        }

        private string InitConnectionString() {
          return JaldetoConfig.Database.ConnectionString;
        }

        internal string DefaultReportTemplatePath {
          get {
            return System.Windows.Forms.Application.StartupPath + DefaultReportSubDirecroty;
          }
        }
        internal string DefaultPlantTemplatePath {
          get {
            return System.Windows.Forms.Application.StartupPath + DefaultTemplateSubDirecroty;
          }
        }
        internal string DefaultPlantTemplateDir {
          get {
            return System.IO.Path.GetDirectoryName(DefaultPlantTemplatePath);
          }
        }
        internal string PermissionFile {
          get {
            return System.IO.Path.Combine(System.Environment.GetFolderPath(
              System.Environment.SpecialFolder.CommonApplicationData), PermissionFileSubDir);
          }
        }
        internal string ParameterFile {
          get {
            return System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, @"Templates\Parameter.xls");
          }
        }

        internal string GetCommonAppDataDirectory() {
          string dataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
          return GetDataDirectory(dataDir);
        }
        internal string GetUserAppDataDirectory() {
          string dataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
          return GetDataDirectory(dataDir);
        }
        private string GetDataDirectory(string basePath) {
          string format = "{0}\\{1}\\{2}\\{3}";
          string versDir = System.Windows.Forms.Application.ProductVersion;
          string dataPath = string.Format(CultureInfo.CurrentCulture, format
            , basePath, System.Windows.Forms.Application.CompanyName
            , System.Windows.Forms.Application.ProductName, versDir);

          if (!System.IO.Directory.Exists(dataPath)) {
            System.IO.Directory.CreateDirectory(dataPath);
          }
          return dataPath;
        }

        public MruFiles MruRepors {
          get {
            if (m_MruReports == null) {
              m_MruReports = new MruFiles(20, MruRepTemplate);
            }
            return m_MruReports;
          }
        }

        private void PrepareUpgrade() {
          const string cPathUser = "..";
          const string cPathCommon = @"..\..";

          System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(
            System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);

          string currAppDataDirUser = System.IO.Path.GetDirectoryName(cfg.FilePath);
          string cfgUserSetting = System.IO.Path.GetFileName(cfg.FilePath);
          string appDataPathUser = System.IO.Path.GetFullPath(System.IO.Path.Combine(currAppDataDirUser, cPathUser));
          string appDataPathCommon = System.IO.Path.GetFullPath(System.IO.Path.Combine(currAppDataDirUser, cPathCommon));
          if (!Directory.Exists(appDataPathCommon)) {
            return;
          }
          Version maxSettingsVersion = new Version(System.IO.Path.GetFileName(currAppDataDirUser));
          Version foundSettingsVersion = new Version(0, 0, 0, 0);
          string cfgFileFound = null;

          string searchPattern = System.IO.Path.GetFileName(System.Windows.Forms.Application.ExecutablePath) + "_Url_*";
          IEnumerable<string> searchFoldersUserAs = Directory.GetDirectories(appDataPathCommon, searchPattern, SearchOption.TopDirectoryOnly);
          foreach (string searchFolderUserAs in searchFoldersUserAs) {
            if (searchFolderUserAs == appDataPathUser) {
              continue;
            }
            string[] searchFoldersUserVers = Directory.GetDirectories(searchFolderUserAs, "*", SearchOption.TopDirectoryOnly);
            foreach (string searchFolderUserVers in searchFoldersUserVers) {
              try {
                Version version = new Version(Path.GetFileName(searchFolderUserVers));
                if (version > foundSettingsVersion && version <= maxSettingsVersion) {
                  string cfgFilePath = Path.Combine(searchFolderUserVers, cfgUserSetting);
                  if (File.Exists(cfgFilePath)) {
                    foundSettingsVersion = version;
                    if (string.IsNullOrEmpty(cfgFileFound) || File.GetLastAccessTime(cfgFilePath) > File.GetLastAccessTime(cfgFileFound)) {
                      cfgFileFound = cfgFilePath;
                    }
                  }
                }
              } catch { }
            }
          }
          if (!string.IsNullOrEmpty(cfgFileFound)) {
            string appDataDirInpLatest = System.IO.Path.GetFullPath(System.IO.Path.Combine(appDataPathUser, foundSettingsVersion.ToString(4)));
            if (!Directory.Exists(appDataDirInpLatest)) {
              Directory.CreateDirectory(appDataDirInpLatest);
              string targetFile = System.IO.Path.Combine(appDataDirInpLatest, cfgUserSetting);
              System.IO.File.Copy(cfgFileFound, targetFile);
            }
          }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppVersion {
            get {
                return ((string)(this["AppVersion"]));
            }
            set {
                this["AppVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CommandLayout {
            get {
                return ((string)(this["CommandLayout"]));
            }
            set {
                this["CommandLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PanelLayout {
            get {
                return ((string)(this["PanelLayout"]));
            }
            set {
                this["PanelLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error")]
        public global::System.Diagnostics.TraceLevel FwTraceLevel {
            get {
                return ((global::System.Diagnostics.TraceLevel)(this["FwTraceLevel"]));
            }
            set {
                this["FwTraceLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseAutoLogon {
            get {
                return ((bool)(this["UseAutoLogon"]));
            }
            set {
                this["UseAutoLogon"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastImportSource {
            get {
                return ((string)(this["LastImportSource"]));
            }
            set {
                this["LastImportSource"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseAutoImport {
            get {
                return ((bool)(this["UseAutoImport"]));
            }
            set {
                this["UseAutoImport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ImportOnStartup {
            get {
                return ((bool)(this["ImportOnStartup"]));
            }
            set {
                this["ImportOnStartup"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int CalcObservIncrement {
            get {
                return ((int)(this["CalcObservIncrement"]));
            }
            set {
                this["CalcObservIncrement"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("480")]
        public int CalcTotalObservPeriod {
            get {
                return ((int)(this["CalcTotalObservPeriod"]));
            }
            set {
                this["CalcTotalObservPeriod"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Warning")]
        public global::System.Diagnostics.TraceLevel CalcTraceLevel {
            get {
                return ((global::System.Diagnostics.TraceLevel)(this["CalcTraceLevel"]));
            }
            set {
                this["CalcTraceLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseCompiler {
            get {
                return ((bool)(this["UseCompiler"]));
            }
            set {
                this["UseCompiler"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        public int ImportTimerInterval {
            get {
                return ((int)(this["ImportTimerInterval"]));
            }
            set {
                this["ImportTimerInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MruRepTemplate {
            get {
                return ((string)(this["MruRepTemplate"]));
            }
            set {
                this["MruRepTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired {
            get {
                return ((bool)(this["UpgradeRequired"]));
            }
            set {
                this["UpgradeRequired"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30000")]
        public int ReCalcTimerInterval {
            get {
                return ((int)(this["ReCalcTimerInterval"]));
            }
            set {
                this["ReCalcTimerInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseReCalcTimer {
            get {
                return ((bool)(this["UseReCalcTimer"]));
            }
            set {
                this["UseReCalcTimer"] = value;
            }
        }
    }
}
