using System;
using System.Text;
using System.IO;

using Jaldeto.Common;
using Jaldeto.Facade;
using Obrotro.Framework;

namespace Jaldeto.Reports
{
	/// <summary>
	/// Builds a table of failed plausibility checks from a template that holds one row between two
	/// marker comments. There is one row per date, and the times of that date are joined by commas.
	/// </summary>
	internal class CheckFailedTable
	{
		private const string TempRowBegin = "<!-- TemplateRowBegin -->";
		private const string TempRowEnd = "<!-- TemplateRowEnd -->";
		private ReportData m_Data;
		private string m_Template;
		private string m_LineKey;

		private string m_TempTableBegin;
		private string m_TempRow;
		private string m_TempTableEnd;

		public CheckFailedTable( ReportData data, string template, string lineKey )
		{
			m_Data = data;
			m_Template = template;
			m_LineKey = lineKey;
			InitTemplate();
		}

		private void InitTemplate()
		{
			string temp;
			using ( StreamReader reader = File.OpenText( m_Template ) )
			{
				temp = reader.ReadToEnd();
				reader.Close();
			}

			int beginRow = temp.IndexOf( TempRowBegin );
			int endRow = temp.IndexOf( TempRowEnd );
			// Without both markers, the whole file is output as it stands and no rows are added.
			if ( endRow < 0 || beginRow < 0 )
			{
				m_TempRow = string.Empty;
				m_TempTableBegin = temp;
				m_TempTableEnd = string.Empty;
				return;
			}

			m_TempTableBegin = temp.Substring( 0, beginRow );
			m_TempRow = temp.Substring( beginRow + TempRowBegin.Length,
				endRow - beginRow - TempRowBegin.Length );
			// This appends to a field that is still null, and that gives the same result as a
			// plain assignment.
			m_TempTableEnd += temp.Substring( (endRow + TempRowEnd.Length),
				temp.Length - endRow - TempRowEnd.Length );
		}

		public string BuildTable()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine( m_TempTableBegin );

			string prevDate = string.Empty;
			string checkTime = string.Empty;
			string strDate = string.Empty;
			if ( m_Data.Lines.ContainsKey( m_LineKey ) )
			{
				foreach ( ReportLineData.PlausibilityCheckRow check
					in m_Data.Lines[m_LineKey].PlausibilityCheck.Rows )
				{
					if ( check.Passed )
						continue;

					// The first failed check sets the starting date, so the first date change does
					// not write an empty row.
					if ( prevDate.Length == 0 )
						prevDate = check.Date.ToShortDateString();

					strDate = check.Date.ToShortDateString();
					if ( strDate != prevDate )
					{
						// The row template is used as a format string, where {0} is the date and
						// {1} is the list of times.
						sb.AppendFormat( m_TempRow, prevDate, checkTime );
						checkTime = string.Empty;
						prevDate = strDate;
					}

					if ( checkTime.Length > 0 )
						checkTime += ",";
					checkTime += check.Date.ToString( "HH:mm" );
				}

				// The last date group is never written inside the loop, so it is written here.
				if ( checkTime.Length > 0 )
					sb.AppendFormat( m_TempRow, strDate, checkTime );
			}
			sb.Append( m_TempTableEnd );
			return sb.ToString();
		}
	}
}
