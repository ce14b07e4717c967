// Stand-in for Evaluant.Calculator (not available): Expression(string).Evaluate() handing on to
// the served NCalcSync 7. As the report expressions expect, arithmetic is done in decimal (number
// literals are decimal) and every numeric result comes back as decimal; '^' is the power operator
// (NCalc's '**'). Text and bool results are returned as they are.
using System;
using System.Globalization;
using NCalc;

namespace Evaluant.Calculator
{
	public class Expression
	{
		private readonly NCalc.Expression m_Expression;

		public Expression(string expression)
		{
			m_Expression = new NCalc.Expression(expression.Replace("^", "**"), ExpressionOptions.DecimalAsDefault, cultureInfo: CultureInfo.InvariantCulture);
		}

		public object Evaluate()
		{
			object res = m_Expression.Evaluate();
			return res is string || res is bool || !(res is IConvertible) ? res : Convert.ToDecimal(res, CultureInfo.InvariantCulture);
		}
	}
}
