using System.Globalization;
using Obrotro.Framework;
using Jaldeto.Reports;

namespace Jaldeto.DataExchange
{
	/// <summary>
	/// Utility class to get out data from the resourcefile.
	/// </summary>
	internal class Strings : Properties.Resources
	{
		/// <summary>
		/// Lookup in the Resource-file.
		/// </summary>
		/// <param name="key">the keyword used.</param>
		/// <param name="defString">the default return string.</param>
		/// <returns>string found in the resources, or the defaultstring is the returnvalue.</returns>
		public static string Find(string key, string defString)
		{
			// Looks the key up in the culture set on the resources; a null culture falls back to
			// the current UI culture.
			string str = Properties.Resources.ResourceManager.GetString( key, Culture );
			if ( str == null )
			{
				// The warning names the culture actually used and the missing key.
				string msg = string.Format("DataExchange: String-Resource not found (Culture:{0}, key:{1})", (Culture != null ? Culture : CultureInfo.CurrentUICulture), key );
				FWTrace.TraceWarning(msg);
				return defString;
			}
			return str;
		}

		/// <summary>
		/// Lookup in the Resource-file.
		/// </summary>
		/// <param name="key">the keyword used.</param>
		/// <returns>string found in the resources, or the keyword is the returnvalue</returns>
		public static string Find(string key)
		{
			// An unknown key comes back in brackets, e.g. "[Title]", so missing resources remain
			// visible in the UI.
			return Find( key, "[" + key + "]" );
		}

		/// <summary>
		/// Lookup in the Resource-file.
		/// </summary>
		/// <param name="code">the keyword used.</param>
		/// <returns>string found in the resources, or the keyword is the returnvalue</returns>
		public static string Find(ReportingStep code)
		{
			// Resource keys for reporting steps are prefixed, e.g. a step named Day looks up
			// "ReportingStep_Day".
			return Find( "ReportingStep_" + code.ToString() );
		}
	}
}
