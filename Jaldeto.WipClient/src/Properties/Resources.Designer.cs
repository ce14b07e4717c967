namespace Jaldeto.WipClient.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized images and icons.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Jaldeto.WipClient.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static global::System.Drawing.Icon IcoApp {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("IcoApp", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgAdd {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgAdd", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgDbQuery {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgDbQuery", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgDelete {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgDelete", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgError {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgError", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgExcelExport {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgExcelExport", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgRefresh {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgRefresh", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgSplash {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgSplash", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgUserAdd {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgUserAdd", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgUserDelete {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgUserDelete", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImgUserEdit {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImgUserEdit", resourceCulture)));
            }
        }
    }
}
