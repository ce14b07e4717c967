using System;
using System.Configuration;
using System.Drawing;
using System.Linq;
using Janus.Windows.GridEX;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Helpers shared by the client's forms.
	/// </summary>
	internal static class Util
	{
		/// <summary>
		/// Path of the user's settings file (user.config).
		/// </summary>
		public static string LocalUserConfigPath()
		{
			return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
		}

		/// <summary>
		/// The grid stand-in shows no built-in texts (group box, filter row...), so there is
		/// nothing to translate.
		/// </summary>
		public static void LocalizeGrid(GridEX grid)
		{
		}

		/// <summary>
		/// Name of a colour: the known colour of the same value, else its RGB values.
		/// </summary>
		public static string GetColorName(Color color)
		{
			foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
			{
				Color c = Color.FromKnownColor(known);
				if (!c.IsSystemColor && c.ToArgb() == color.ToArgb())
					return c.Name;
			}
			return string.Format("{0}, {1}, {2}", color.R, color.G, color.B);
		}

		/// <summary>
		/// Builds a file dialog filter "description (*.a;*.b)|*.a;*.b"; the extensions may be
		/// given bare ("xml") or as patterns ("*.csv").
		/// </summary>
		public static string BuildFileFilter(string description, params string[] extensions)
		{
			string patterns = string.Join(";", extensions.Select(e => e.Trim()).Where(e => e.Length > 0)
				.Select(e => e.StartsWith("*") ? e : "*." + e.TrimStart('.')));
			return string.Format("{0} ({1})|{1}", description, patterns);
		}
	}
}
