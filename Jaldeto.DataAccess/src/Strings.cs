using System;
using System.Globalization;
using System.Text;
using Obrotro.Framework;
using Jaldeto.DataAccess.Properties;

namespace Jaldeto.DataAccess
{
    // This is an utility class to encapsulate the string retrieval
    // from the string resource assets. It is designed to provide
    // compatibility to the old string table based approach.

    internal class Strings : StringResources
    {
        // allow to provide a default value when
        // the resource cannot be resolved.
        public static string Find(string key, string defString)
        {
            // A null Culture makes the ResourceManager use the current UI culture. A missing key
            // yields null.
            String res = ResourceManager.GetString(key, Culture);
            if (res == null)
            {

                FWTrace.TraceWarning(string.Format("String-Resource not found (Culture:{0}, key:{1})", Culture != null ? Culture : CultureInfo.CurrentUICulture, key));
                return defString;
            }

            return res;
        }

        // provide a placeholder if the resource is not found.
        public static string Find(string key)
        {
            // For example, a missing key "ParamCol_MinValue" yields "[ParamCol_MinValue]".
            return Find(key, "[" + key + "]");
        }


    }
}
