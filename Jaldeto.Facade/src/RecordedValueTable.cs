using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;
using System.Diagnostics;
using static Jaldeto.Common.PlantData;
using Obrotro.Math;
using Obrotro.Framework;

namespace Jaldeto.Facade
{
	/// <summary>
	/// DataTable keyed by recording date; each extra column holds one parameter's values or an
	/// expression computed from them, with aggregate or function names stored in the column's
	/// ExtendedProperties.
	/// </summary>
	public class RecordedValueTable : DataTable
	{
		public const string AvgPrefix = "a_";  //Column name prefix for Average values
		public const string UncertPrefix = "u_";  //Column name prefix for Uncertainty values

		DataColumn m_dateCol;	//Holds the RecDate column of the table (primary key).
		PlantDocumentSystem m_PlantDocSystem;	//Plant document system to calculate aggregate functions

		public RecordedValueTable()
		{
			InitDateColumn();
		}

		//Initializes the date column.
		private void InitDateColumn()
		{
			// RecDate is the primary key, so every row stands for one distinct timestamp and
			// FindByRecDate can use Rows.Find.
			this.m_dateCol = Columns.Add("RecDate", typeof(DateTime));
			m_dateCol.AllowDBNull = false;
			m_dateCol.Caption = Jaldeto.Facade.Properties.Resources.RecDateColCaption;
			m_dateCol.Unique = true;
			// Read-only after a row is added; a row's date is set once, before it is added to the
			// table.
			m_dateCol.ReadOnly = true;
			PrimaryKey = new DataColumn[] { m_dateCol };
		}

		//Provides read-write acces to the DataTable's date column (primary key)
		public DataColumn RecDateColumn
		{
			get { return m_dateCol; }
			set { m_dateCol = value; }
		}

		//Add a data table column specified by an expression string.
		public void AddColumn(string expression)
		{
			if (string.IsNullOrEmpty(expression))
				throw new ArgumentException("Es muss ein Spaltenausdruck angegeben werden", "expression");
			//Add nessessary columns
			AddExpressionColumn(expression);
		}


		//Parse an arbitrary expression string of the form 'func(exp, args)' or "exp'.
		public void ParseExpression(string expression, out string func, out string args, out string colExp)
		{
			// Expressions starting with '@' are passed through whole as a column expression, with
			// no function or arguments split off.
			expression = expression.Trim();
			if (expression.StartsWith("@"))
			{
				func = null;
				colExp = expression;
				args = null;
				return;
			}
			int startPar = expression.IndexOf('(');

			// Only a name followed by '(' starts a function call; the text between it and
			// the last character is taken as the argument list, so "AVG(x, 3)" gives func "AVG"
			// and "x, 3". The closing parenthesis is assumed to be last.
			if (startPar > 0 && Regex.IsMatch(expression.Substring(0, startPar).Trim(), "^[a-zA-Z_][a-zA-Z0-9_]*$"))
			{
				func = expression.Substring(0, startPar).Trim();
				expression = expression.Substring(startPar + 1, expression.Length - startPar - 2);
			}
			else
			{
				func = string.Empty;
			}

			// Split at the first comma only, so "QA(x, 0.9)" gives colExp "x" and args "0.9", and
			// any further commas stay inside args.
			string[] argsArray = expression.Split(new char[] { ',' }, 2);
			if (argsArray.Length > 0)
				colExp = argsArray[0].Trim();
			else
				colExp = expression;
			if (argsArray.Length > 1)
				args = argsArray[1].Trim();
			else
				args = null;
		}

		//Returns TRUE if 'func' is the name of a supported aggregate function.
		public bool IsAggregateFunction(string func)
		{
			if (string.IsNullOrEmpty(func))
				return false;
			// Matching ignores case; "MovAvg" is not listed here because it fills rows one by one
			// instead of returning a single value.
			return
				func.Equals("AVG", StringComparison.InvariantCultureIgnoreCase)
				|| func.Equals("SUM", StringComparison.InvariantCultureIgnoreCase)
				|| func.Equals("Median", StringComparison.InvariantCultureIgnoreCase)
				|| func.Equals("QA", StringComparison.InvariantCultureIgnoreCase)
				|| func.Equals("Min", StringComparison.InvariantCultureIgnoreCase)
				|| func.Equals("Max", StringComparison.InvariantCultureIgnoreCase)
				|| func.Equals("MovAvgMin", StringComparison.InvariantCultureIgnoreCase)
				|| func.Equals("MovAvgMax", StringComparison.InvariantCultureIgnoreCase)
			;
		}

		//Finds a row by the recording date (primary key)
		public DataRow FindByRecDate(DateTime recDate)
		{
			return Rows.Find(recDate);
		}


		//Creates a column for a Parameter specified by the parameter key, if required.
		private void AddParamKeyColumn(string paramKey)
		{
			if (Columns.Contains(paramKey))
				return;
			DataColumn col = Columns.Add(paramKey, typeof(double));
			col.AllowDBNull = true;
			col.Caption = paramKey;
			col.ReadOnly = false;
		}

		//Add an extended column specified by the expression 'expression'.
		//Adds additional required table columns.
		private void AddExpressionColumn(string expression)
		{
			// An expression already used as a column name is not added twice.
			if (Columns.Contains(expression))
				return;
			string func, args, colExp;
			//Parse expression
			ParseExpression(expression, out func, out args, out colExp);

			//Add required columns
			string found = string.Empty;
			// Every identifier in the expression becomes a nullable double column, so the
			// expression column finds its inputs. With "a+b", columns "a" and "b" are added before
			// "a+b".
			foreach (string parKey in GetColumnsFromExpression(colExp))
			{
				AddParamKeyColumn(parKey);
				found = parKey;
			}
			// When the whole expression is one identifier, the parameter column added above
			// already is the column, so no expression column is made.
			if (!found.Equals(expression) && !Columns.Contains(expression))
			{
				DataColumn col = Columns.Add(expression, typeof(double));
				col.AllowDBNull = true;
				col.Caption = expression;
				col.ReadOnly = false;
				// The DataTable computes this column from the others; functions later drop the
				// Expression and write the values directly.
				col.Expression = expression;
				if (!string.IsNullOrEmpty(func))
					col.ExtendedProperties.Add("func", func);
				if (!string.IsNullOrEmpty(args))
					col.ExtendedProperties.Add("args", args);
			}
		}

		//Scans a given expression and returns all column names.
		//(A column name is any identifier starting with a letter or underscore)
		private List<string> GetColumnsFromExpression(string exp)
		{
			List<string> result = new List<string>();
			// Digits and dots are not matched as a name start, so numeric literals such as "0.5"
			// add no columns.
			Regex rx = new Regex("[a-zA-Z_][a-zA-Z0-9_]*");
			for (Match m = rx.Match(exp); m.Success; m = m.NextMatch())
				result.Add(m.Value);
			return result;
		}

		//Called during table load time. Executes aggregate functions on the column
		//'col'.
		public double ExecuteAggregate(string func, string args, DataColumn col)
		{
			// Arguments are split on every comma, so the functions that take one argument see any
			// extra comma as a wrong count and return NaN.
			string[] argArr = (string.IsNullOrEmpty(args)) ? null : args.Split(new char[] { ',' });
			if (func.Equals("Median", StringComparison.InvariantCultureIgnoreCase))
				return Statistics.QA(0.5, GetSamples(col));		//Median = Q(alpha = 0.5)
			else if (func.Equals("QA", StringComparison.InvariantCultureIgnoreCase))
			{
				if (argArr == null || argArr.Length != 1)
				{
					FWTrace.TraceWarning("Der Parameter 'alpha' für Funktion QA(col, alpha) wurde nicht angegeben!");
					return double.NaN;
				}
				double alpha = 0.0;
				try
				{
					// InvariantCulture makes "0.9" parse the same whatever the user's locale.
					alpha = Convert.ToDouble(argArr[0], System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					FWTrace.TraceWarning("Der Parameter 'alpha' der Funktion QA(col, alpha) muss numerisch sein!");
					return double.NaN;
				}
				return Statistics.QA(alpha, GetSamples(col));
			}
			else if (func.Equals("AVG", StringComparison.InvariantCultureIgnoreCase))
				return Statistics.Avg(GetSamples(col));
			else if (func.Equals("SUM", StringComparison.InvariantCultureIgnoreCase))
				return Statistics.Sum(GetSamples(col));
			else if (func.Equals("MIN", StringComparison.InvariantCultureIgnoreCase))
				return Statistics.Min(GetSamples(col));
			else if (func.Equals("MAX", StringComparison.InvariantCultureIgnoreCase))
				return Statistics.Max(GetSamples(col));
			else if (func.Equals("MovAvgMin", StringComparison.InvariantCultureIgnoreCase))
			{
				if (argArr == null || argArr.Length != 1)
				{
					FWTrace.TraceWarning("Der Parameter 'window' für Funktion MovAvgMin(col, window) wurde nicht angegeben!");
					return double.NaN;
				}
				int window = 0;
				try
				{
					window = Convert.ToInt32(argArr[0], System.Globalization.CultureInfo.InvariantCulture);
					if (window < 1)
					{
						FWTrace.TraceWarning("Der Parameter 'window' für Funktion MovAvgMin(col, window) muss größer 0 sein!");
						return double.NaN;
					}
				}
				catch
				{
					FWTrace.TraceWarning("Der Parameter 'window' der Funktion MovAvgMin(col, window) muss numerisch sein!");
					return double.NaN;
				}
				// NaN keeps the place of missing values so the moving window follows row order,
				// not just the recorded values.
				return Statistics.MovAvgMin(window, GetSamples(col, true));
			}
			else if (func.Equals("MovAvgMax", StringComparison.InvariantCultureIgnoreCase))
			{
				if (argArr == null || argArr.Length != 1)
				{
					FWTrace.TraceWarning("Der Parameter 'window' für Funktion MovAvgMax(col, window) wurde nicht angegeben!");
					return double.NaN;
				}
				int window = 0;
				try
				{
					window = Convert.ToInt32(argArr[0], System.Globalization.CultureInfo.InvariantCulture);
					if (window < 1)
					{
						FWTrace.TraceWarning("Der Parameter 'window' für Funktion MovAvgMax(col, window) muss größer 0 sein!");
						return double.NaN;
					}
				}
				catch
				{
					FWTrace.TraceWarning("Der Parameter 'window' der Funktion MovAvgMax(col, window) muss numerisch sein!");
					return double.NaN;
				}
				return Statistics.MovAvgMax(window, GetSamples(col, true));
			}
			FWTrace.TraceWarning(string.Format("Unbekannte Funktion '{0}({1})'", func, string.IsNullOrEmpty(args) ? string.Empty : args));
			return double.NaN;
		}

		//Typically called during table load time. Executes functions like for the given column.
		private void ExecuteFunction(string func, string args, DataColumn col)
		{
			if (func.Equals("MovAvg", StringComparison.InvariantCultureIgnoreCase))
				ApplyMovingAverage(args, col);
			else
				ApplyValueToAllRows(col, double.NaN);
		}
		private void ApplyValueToAllRows(DataColumn col, double d)
		{
			// The Expression is cleared first; a computed column cannot be written to row by row.
			col.Expression = null;
			col.ReadOnly = false;
			foreach (DataRow row in Rows)
				row[col] = (d >= double.MinValue && d <= double.MaxValue) ? (object)d : Convert.DBNull;
		}

		//Implements MovAvg(col, window)
		private void ApplyMovingAverage(string args, DataColumn col)
		{
			string[] argArr = (string.IsNullOrEmpty(args)) ? null : args.Split(new char[] { ',' });

			int window = 0;
			if (argArr == null || argArr.Length != 1)
			{
				FWTrace.TraceWarning("Der Parameter 'window' für Funktion MovAvg(window, col) wurde nicht angegeben!");
			}
			else
			{
				try
				{
					window = Convert.ToInt32(argArr[0], System.Globalization.CultureInfo.InvariantCulture);
					if (window < 1)
					{
						FWTrace.TraceWarning("Der Parameter 'window' für Funktion MovAvg(col, window) muss größer 0 sein!");						
					}
				}
				catch
				{
					FWTrace.TraceWarning("Der Parameter 'window' der Funktion MovAvg(col, window) muss numerisch sein!");					
				}
			}
			// On any argument error window stays 0 or below, and the overload below fills the
			// column with nulls.
			ApplyMovingAverage(window, col);
		}
		private void ApplyMovingAverage(int window, DataColumn col)
		{
			if(window < 1)
			{
				ApplyValueToAllRows(col, double.NaN);
				return;
			}
			//Get samples
			double[] samples = GetSamples(col, true);
			col.Expression = null;
			col.ReadOnly = false;
			//Apply moving average
			MovingAverageCalculator movAvg = new MovingAverageCalculator(window);
			double d;
			int i = 0;
			foreach (DataRow row in Rows)
			{
				// Samples include NaN for nulls, so samples[i] lines up with the i-th row in Rows
				// order.
				d = movAvg.NextValue(samples[i++]);
				row[col] = (d >= double.MinValue && d <= double.MaxValue) ? (object)d : Convert.DBNull;
			}
		}

		//Returns array of doubles of the indicated columns.
		//Null values will be skipped by default. If the parameter 'addNaNValues' in set to TRUE
		//	NaN values will be added to the array when null valus are detected.
		private double[] GetSamples(DataColumn col, bool addNaNValues)
		{
			List<double> result = new List<double>();
			foreach (DataRow row in Rows)
				if (!row.IsNull(col))
				{
					double d = (double)row[col];
					if (addNaNValues || !double.IsNaN(d))
						result.Add(d);
				}
				else if (addNaNValues)
					result.Add(double.NaN);
			return result.ToArray();
		}

		//Same as GetSamples(col, false)
		private double[] GetSamples(DataColumn col)
		{
			return GetSamples(col, false);
		}



		/// <summary>
		/// Created on first use with the current permissions and then reused.
		/// </summary>
		public PlantDocumentSystem PlantDocSystem
		{
			get
			{
				if (m_PlantDocSystem == null)
					m_PlantDocSystem = new PlantDocumentSystem(Permissions.Current);
				return m_PlantDocSystem;
			}
		}

		public void TraceTable()
		{
			StringBuilder sb = new StringBuilder();
			foreach (DataColumn col in this.Columns)
			{
				// The column padded to 20 plus "|" lines up with the others padded to 21; this
				// output is for tracing only.
				if (col.ColumnName == "RecDate")
					sb.Append(col.ColumnName.PadRight(20) + "|");
				else
					sb.Append(col.ColumnName.PadRight(21) + "|");
			}
			sb.AppendLine();
			foreach (DataRow row in Rows)
			{
				foreach (DataColumn col in this.Columns)
				{
					if (col.ColumnName == "RecDate")
						sb.Append(string.Format("{0}", row[col]).PadRight(20) + "|");
					else
						sb.Append(string.Format("{0}", row[col]).PadRight(21) + "|");
				}
				sb.AppendLine();
			}
			Trace.WriteLine(sb.ToString());
		}
	}
}
