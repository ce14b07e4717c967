using System;
using System.Globalization;
using Jaldeto.Facade;
using Evaluant.Calculator;
using Obrotro.Framework;

namespace Jaldeto.Reports
{
	public class ExpressionCalculator
	{
		private PlantDocument m_plantDoc;

		public ExpressionCalculator( PlantDocument doc )
		{
			m_plantDoc = doc;
		}

		public string Calculate( string expr, CultureInfo culture )
		{
			// This is the default format, with thousands separators and at most two decimals. For
			// example, 1234.5 becomes "1,234.5" in an English culture.
			string format = "#,0.##";
			string defVal = string.Empty;
			try
			{
				// The input has the form "expression;'format';'default'". The format and the
				// default are optional and can be quoted.
				string[] parts = expr.Split( ';' );
				expr = parts[0];
				if ( parts.Length > 1 )
					format = parts[1].Trim().Trim( '\'' );
				if ( parts.Length > 2 )
					defVal = parts[2].Trim().Trim( '\'' );

				Expression exp = new Expression( expr );
				object res = exp.Evaluate();
				if ( res == null )
					return defVal;

				// The cast assumes the evaluator returns a decimal. Any other type throws and
				// falls back to defVal.
				return ( (decimal)res ).ToString( format, culture );
			}
			catch ( Exception ex )
			{
				FWTrace.TraceException( ex );
				return defVal;
			}
		}
	}
}
