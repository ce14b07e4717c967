// Stand-ins for FWUtil, DateUtil and StringUtil (with the string extension LimitLength) of
// Obrotro.Framework (the maker's framework, not available): the small helpers the callers use.
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Obrotro.Framework
{
	public static class FWUtil
	{
		public static int MillimeterToPixel(float mm, float dpi)
		{
			return (int)Math.Round(mm * dpi / 25.4);
		}

		/// <summary>Clamps a date into the range of SQL Server's datetime.</summary>
		public static DateTime SqlAdjustDate(DateTime d)
		{
			DateTime min = SqlDateTime.MinValue.Value, max = SqlDateTime.MaxValue.Value;
			return d < min ? min : d > max ? max : d;
		}
	}

	public static class DateUtil
	{
		/// <summary>Short code of a period for file names: "yyyyMMdd" for one day, "yyyyMM" for a whole
		/// month, "yyyy" for a whole year, else "yyyyMMdd-yyyyMMdd".</summary>
		public static string GetPeriodCode(DateTime first, DateTime last)
		{
			first = first.Date; last = last.Date;
			if (first == last)
				return first.ToString("yyyyMMdd");
			if (first.Day == 1 && last == first.AddYears(1).AddDays(-1) && first.Month == 1)
				return first.ToString("yyyy");
			if (first.Day == 1 && last == first.AddMonths(1).AddDays(-1))
				return first.ToString("yyyyMM");
			return first.ToString("yyyyMMdd") + "-" + last.ToString("yyyyMMdd");
		}
	}

	public static class StringUtil
	{
		/// <summary>Date literal for DataTable.Select/DataColumn expressions.</summary>
		public static string AdoDateTimeExpression(DateTime d)
		{
			return "#" + d.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture) + "#";
		}

		/// <summary>Splits an argument list at commas outside parentheses and quotes; quotes around a
		/// whole argument are removed, so "'#,0.0', 2" gives "#,0.0" and " 2".</summary>
		public static string[] SplitArguments(string args)
		{
			List<string> result = new List<string>();
			StringBuilder sb = new StringBuilder();
			int depth = 0;
			char quote = '\0';
			foreach (char c in args)
			{
				if (quote != '\0') { if (c == quote) quote = '\0'; }
				else if (c == '\'' || c == '"') quote = c;
				else if (c == '(') depth++;
				else if (c == ')') depth--;
				else if (c == ',' && depth == 0) { result.Add(Unquote(sb.ToString())); sb.Clear(); continue; }
				sb.Append(c);
			}
			result.Add(Unquote(sb.ToString()));
			return result.ToArray();
		}

		private static string Unquote(string s)
		{
			string t = s.Trim();
			return t.Length > 1 && (t[0] == '\'' || t[0] == '"') && t[t.Length - 1] == t[0] ? t.Substring(1, t.Length - 2) : s;
		}

		/// <summary>Replaces each "${key}" by its value; unknown tokens stay.</summary>
		public static string ReplaceTokens(string text, Dictionary<string, string> tokens)
		{
			return Regex.Replace(text, @"\$\{(\w+)\}", m => tokens.TryGetValue(m.Groups[1].Value, out string v) ? v : m.Value);
		}

		/// <summary>Lower-cases the first count characters.</summary>
		public static string ToLower(CultureInfo culture, string s, int count)
		{
			count = Math.Min(count, s.Length);
			return s.Substring(0, count).ToLower(culture) + s.Substring(count);
		}

		/// <summary>Cuts the string to maxLength characters, the last ones replaced by the ellipsis.</summary>
		public static string LimitLength(this string s, int maxLength, string ellipsis)
		{
			return s == null || s.Length <= maxLength ? s : s.Substring(0, Math.Max(0, maxLength - ellipsis.Length)) + ellipsis;
		}
	}
}
