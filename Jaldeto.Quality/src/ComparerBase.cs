/*
 * Base for comparers, holding the reference system and the report data that subclasses compare
 * against it.
 */
using Jaldeto.Common;
using Jaldeto.Reports;

namespace Jaldeto.Quality
{
	public abstract class ComparerBase
	{
		protected ReferenceSystem _refSystem = null;
		protected ReportData _reportData = null;

		protected ComparerBase(ReferenceSystem refSystem , ReportData reportData)
		{
			_refSystem = refSystem;
			_reportData = reportData;
		}
	}
}
