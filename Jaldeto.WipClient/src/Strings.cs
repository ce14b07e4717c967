/*
 * Looks up localized strings by key through the StringResources manager; a missing key logs a
 * warning and returns the caller's default, or the key in brackets.
 */
using Jaldeto.WipClient.Properties;
using Obrotro.Framework;

namespace Jaldeto.WipClient {
  [System.CLSCompliant(false)]
  internal class Strings : StringResources {
    public static string Find(string key, string defString) {
      string res = ResourceManager.GetString(key, Culture);
      if (res == null) {
        FWTrace.TraceWarning(string.Format("String-Resource not found (Culture:{0}, key:{1})"
          , Culture == null ? System.Globalization.CultureInfo.CurrentUICulture : Culture
          , key));
        return defString;
      }
      return res;
    }
    public static string Find(string key) {
      // For example, a missing key "Foo" returns "[Foo]".
      return Find(key, "[" + key + "]");
    }
  }
}
