// Stand-in for Statistics and MovingAverageCalculator of Obrotro.Math (the maker's math library,
// not available): the statistics the plant calculation calls. NaN marks a missing sample: the
// aggregates skip it; an aggregate over no valid sample is NaN, except Sum, which is 0. In a
// moving window a NaN keeps its row's place and the mean is taken over the valid samples in it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obrotro.Math
{
	public static class Statistics
	{
		private static double[] Valid(double[] v) { return v.Where(d => !double.IsNaN(d)).ToArray(); }

		public static double Sum(double[] v) { return Valid(v).Sum(); }
		public static double Avg(double[] v) { double[] x = Valid(v); return x.Length == 0 ? double.NaN : x.Average(); }
		public static double Min(double[] v) { double[] x = Valid(v); return x.Length == 0 ? double.NaN : x.Min(); }
		public static double Max(double[] v) { double[] x = Valid(v); return x.Length == 0 ? double.NaN : x.Max(); }

		/// <summary>Quantile for alpha in [0, 1], linear between the sorted samples; QA(0.5, v) is the median.</summary>
		public static double QA(double alpha, double[] v)
		{
			double[] x = Valid(v);
			if (x.Length == 0 || !(alpha >= 0 && alpha <= 1))
				return double.NaN;
			Array.Sort(x);
			double pos = alpha * (x.Length - 1);
			int i = (int)pos;
			return i + 1 < x.Length ? x[i] + (pos - i) * (x[i + 1] - x[i]) : x[i];
		}

		/// <summary>Smallest moving average over window samples; NaN when there are fewer samples than window.</summary>
		public static double MovAvgMin(int window, double[] v) { return Min(MovingAverages(window, v)); }

		/// <summary>Largest moving average over window samples; NaN when there are fewer samples than window.</summary>
		public static double MovAvgMax(int window, double[] v) { return Max(MovingAverages(window, v)); }

		private static double[] MovingAverages(int window, double[] v)
		{
			MovingAverageCalculator calc = new MovingAverageCalculator(window);
			return v.Select(calc.NextValue).ToArray();
		}
	}

	/// <summary>Moving average over the last window samples fed in. NextValue gives NaN until window
	/// samples have been fed, and when all samples in the window are NaN.</summary>
	public class MovingAverageCalculator
	{
		private readonly int m_Window;
		private readonly Queue<double> m_Samples = new Queue<double>();

		public MovingAverageCalculator(int window)
		{
			m_Window = window;
		}

		public double NextValue(double sample)
		{
			m_Samples.Enqueue(sample);
			if (m_Samples.Count > m_Window)
				m_Samples.Dequeue();
			return m_Samples.Count < m_Window ? double.NaN : Statistics.Avg(m_Samples.ToArray());
		}
	}
}
