namespace Jaldeto.DataAccess {
    using System.Reflection;
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StringResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal StringResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Jaldeto.DataAccess.StringResources", typeof(StringResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string DataSource_K {
            get {
                return ResourceManager.GetString("DataSource_K", resourceCulture);
            }
        }
        
        internal static string DataSource_L {
            get {
                return ResourceManager.GetString("DataSource_L", resourceCulture);
            }
        }
        
        internal static string DataSource_M {
            get {
                return ResourceManager.GetString("DataSource_M", resourceCulture);
            }
        }
        
        internal static string DataSource_T {
            get {
                return ResourceManager.GetString("DataSource_T", resourceCulture);
            }
        }
        
        internal static string DataSource_V {
            get {
                return ResourceManager.GetString("DataSource_V", resourceCulture);
            }
        }
        
        internal static string LineParamTemplate {
            get {
                return ResourceManager.GetString("LineParamTemplate", resourceCulture);
            }
        }
        
        internal static string LinePropertyTemplate {
            get {
                return ResourceManager.GetString("LinePropertyTemplate", resourceCulture);
            }
        }
        
        internal static string ParamCol_DataSource {
            get {
                return ResourceManager.GetString("ParamCol_DataSource", resourceCulture);
            }
        }
        
        internal static string ParamCol_DefUncert {
            get {
                return ResourceManager.GetString("ParamCol_DefUncert", resourceCulture);
            }
        }
        
        internal static string ParamCol_DefUncertPercent {
            get {
                return ResourceManager.GetString("ParamCol_DefUncertPercent", resourceCulture);
            }
        }
        
        internal static string ParamCol_DefValue {
            get {
                return ResourceManager.GetString("ParamCol_DefValue", resourceCulture);
            }
        }
        
        internal static string ParamCol_IsOptional {
            get {
                return ResourceManager.GetString("ParamCol_IsOptional", resourceCulture);
            }
        }
        
        internal static string ParamCol_MaxValue {
            get {
                return ResourceManager.GetString("ParamCol_MaxValue", resourceCulture);
            }
        }
        
        internal static string ParamCol_MinValue {
            get {
                return ResourceManager.GetString("ParamCol_MinValue", resourceCulture);
            }
        }
        
        internal static string ParamCol_ParamKey {
            get {
                return ResourceManager.GetString("ParamCol_ParamKey", resourceCulture);
            }
        }
        
        internal static string ParamCol_ParamUnit {
            get {
                return ResourceManager.GetString("ParamCol_ParamUnit", resourceCulture);
            }
        }
        
        internal static string ParamCol_SysUncertPercent {
            get {
                return ResourceManager.GetString("ParamCol_SysUncertPercent", resourceCulture);
            }
        }
        
        internal static string ParamCol_UncertFactor {
            get {
                return ResourceManager.GetString("ParamCol_UncertFactor", resourceCulture);
            }
        }
        
        internal static string ParamCol_UseDefValue {
            get {
                return ResourceManager.GetString("ParamCol_UseDefValue", resourceCulture);
            }
        }
        
        internal static string PlantParamTemplate {
            get {
                return ResourceManager.GetString("PlantParamTemplate", resourceCulture);
            }
        }
        
        internal static string PlantPropertyTemplate {
            get {
                return ResourceManager.GetString("PlantPropertyTemplate", resourceCulture);
            }
        }
    }
}
