using System.Reflection;

namespace Jaldeto.Cmd.Util
{
	internal sealed class Helper
	{
		/// <summary>
		/// For command line argument of the form "/option:value" it returns the
		/// argument value.
		/// </summary>
		/// <param name="arg">The command line argument of the form "/option:value".</param>
		/// <returns>The trimmed value part or an empty string if the '/option:' part is missing.</returns>
		public static string GetArgumentValue(string arg)
		{
			// Splits on the first colon only, so a value that holds colons, such as a drive path,
			// stays whole.
			string[] v = arg.Split(new char[] { ':' }, 2);
			if (v.Length < 2)
				return string.Empty;

			return v[1].Trim();

		}

		/// <summary>
		/// Returns null when the executing assembly carries no company attribute.
		/// </summary>
		public static string GetAssemblyCompany()
		{
			object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(
				typeof(AssemblyCompanyAttribute), false);
			if (attributes.Length > 0)
				return ((AssemblyCompanyAttribute)attributes[0]).Company;
			else
				return null;
		}

		public static string GetAssemblyProduct()
		{
			object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(
				typeof(AssemblyProductAttribute), false);
			if (attributes.Length > 0)
				return ((AssemblyProductAttribute)attributes[0]).Product;
			else
				return null;
		}
		/// <summary>
		/// This is the path of the assembly file itself, not its folder; callers take the directory
		/// part.
		/// </summary>
		public static string GetStartupPath()
		{
			return Assembly.GetExecutingAssembly().Location;
		}
	}
}
