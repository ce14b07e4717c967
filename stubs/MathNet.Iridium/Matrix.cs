// Stand-in for MathNet Iridium (MathNet.Iridium.dll, the old non-generic Math.NET API, not
// available): the Iridium-shaped Matrix and Number members that the calculation calls, handing on
// to the served MathNet.Numerics 5 (dense Matrix<double>, Precision).
using MathNet.Numerics.LinearAlgebra.Double;

namespace MathNet.Numerics
{
	public static class Number
	{
		/// <summary>Machine epsilon of double, 2^-52.</summary>
		public static double PositiveRelativeAccuracy { get { return Precision.PositiveDoublePrecision; } }
	}
}

namespace MathNet.Numerics.LinearAlgebra
{
	public class Matrix
	{
		private readonly Matrix<double> m_M;

		private Matrix(Matrix<double> m) { m_M = m; }

		/// <summary>A rows x cols matrix of zeros.</summary>
		public Matrix(int rows, int cols) : this(new DenseMatrix(rows, cols)) { }

		/// <summary>A rows x cols matrix with every element set to value.</summary>
		public Matrix(int rows, int cols, double value) : this(DenseMatrix.Create(rows, cols, value)) { }

		public int RowCount { get { return m_M.RowCount; } }
		public int ColumnCount { get { return m_M.ColumnCount; } }

		public double this[int row, int col]
		{
			get { return m_M[row, col]; }
			set { m_M[row, col] = value; }
		}

		/// <summary>Largest absolute row sum.</summary>
		public double NormInf() { return m_M.InfinityNorm(); }

		/// <summary>Copy of rows i0..i1 and columns j0..j1, both ends included.</summary>
		public Matrix GetMatrix(int i0, int i1, int j0, int j1)
		{
			return new Matrix(m_M.SubMatrix(i0, i1 - i0 + 1, j0, j1 - j0 + 1));
		}
	}
}

namespace MathNet.Numerics.Distributions
{
	// Imported by the generated calculation code; this type only makes the namespace exist.
	internal static class NamespaceMarker { }
}
