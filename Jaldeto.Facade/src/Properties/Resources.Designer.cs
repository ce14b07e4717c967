namespace Jaldeto.Facade.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Jaldeto.Facade.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Name shown when no user is logged on.</summary>
        internal static string Anonymus {
            get { return ResourceManager.GetString("Anonymus", resourceCulture); }
        }

        internal static string ExAvgValueParseException {
            get { return ResourceManager.GetString("ExAvgValueParseException", resourceCulture); }
        }

        internal static string RecDateColCaption {
            get { return ResourceManager.GetString("RecDateColCaption", resourceCulture); }
        }
    }
}
