/*
 * Holds one mutable X/Y pair returned by point queries.
 */
namespace Jaldeto.Reports.Chart
{
	internal class PointXY
	{
		public double X;
		public double Y;

		public PointXY(double x, double y)
		{
			X = x;
			Y = y;
		}
	}
}
