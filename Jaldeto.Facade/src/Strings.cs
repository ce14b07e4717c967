/*
 * Looks up localized resource strings for the configured culture; a missing key logs a warning and
 * returns the caller's default, and the enum overloads build the key as a prefix plus the enum
 * name.
 */
using System;
using System.Globalization;

namespace Jaldeto.Facade
{
	using Jaldeto.Facade.Properties;
	using Obrotro.Framework;

	internal class Strings : Resources
	{
		public static string Find(string key, string defString)
		{
			string result = Resources.ResourceManager.GetString(key, Resources.Culture);
			if (result == null)
			{
				FWTrace.TraceWarning(string.Format(
					"Facade: String-Resource nicht gefunden (Culture:{0}, key:{1})",
					Resources.Culture != null ? Resources.Culture : CultureInfo.CurrentUICulture,
					key));
				return defString;
			}
			else
				return result;
		}
		public static string Find(string key)
		{
			// A missing key shows as the key in brackets, e.g. "[Foo]", so gaps stay visible in
			// the UI.
			return Find(key, "[" + key + "]");
		}
		public static string Find(ValidatinResultCode code)
		{
			return Find("ResultCode_" + code.ToString());
		}
		public static string Find(MessageLevel level)
		{
			return Find("MessageLevel_" + level.ToString());
		}
	}
}
