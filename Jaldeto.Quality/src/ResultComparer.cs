/*
 * Compares plant-level AVG and SD results of the reference system (A) against recalculated report
 * data (B), matching rows by key. Every row on either side yields one CalcCompare row. That row
 * holds both values, a message naming any missing value, and the percentage deviation of B from A.
 */
using System;

using Jaldeto.Common;
using Jaldeto.Reports;

namespace Jaldeto.Quality
{
	public class ResultComparer : ComparerBase
	{

		public ResultComparer(ReferenceSystem refSystem , ReportData reportData) : base (refSystem , reportData)
		{
		}

		public TestResultData Compare()
		{
			TestResultData data = new TestResultData();

			ComparePlantResults(data);	

			return data;
		}

		private void ComparePlantResults(TestResultData data)
		{
			foreach(ReportPlantData.CommonRow rowA in _refSystem.ReportData.Plant.Common)
			{
				ReportPlantData.CommonRow rowB = _reportData.Plant.Common.FindByKey(rowA.Key);

				ComparePlantCommonRow(data , rowA , rowB);
			}

			// The second pass adds rows found only in B, passing a null A so that each key is
			// compared once.
			foreach(ReportPlantData.CommonRow rowA in _reportData.Plant.Common)
			{
				ReportPlantData.CommonRow rowB = _refSystem.ReportData.Plant.Common.FindByKey(rowA.Key);

				if (rowB == null)
				{
					ComparePlantCommonRow(data , rowB , rowA);
				}
			}
		}

		private void ComparePlantCommonRow(TestResultData data , ReportPlantData.CommonRow rowA , ReportPlantData.CommonRow rowB)
		{
			TestResultData.CalcCompareRow r = data.CalcCompare.NewCalcCompareRow();

			System.Text.StringBuilder message = new System.Text.StringBuilder();

			r.ComponentId	= 1;
			r.ComponentName = "Plant";
			// Every row is dated with the reference data's last period, not with B's.
			r.Date			= _refSystem.ReportData.PeriodLast;
			r.Key			= rowA != null ? rowA.Key : rowB.Key;

			if (rowA != null)
			{
				r["AVG_A"]		= rowA["AVG"];
				r["SD_A"]		= rowA["SD"];
			}

			if (rowB != null)
			{
				r["AVG_B"]		= rowB["AVG"];
				r["SD_B"]		= rowB["SD"];
			}

			if (r.IsAVG_ANull() && r.IsAVG_BNull())
			{
				message.Append("There is no AVG value neither in A nor in B. ");
			}
			else if (r.IsAVG_ANull())
			{
				message.Append("There is no AVG value in A (reference system). ");
			}
			else if (r.IsAVG_BNull())
			{
				message.Append("There is no AVG value in B (recalculated). ");
			}
			
			// Missing values count as 0, so a nonzero value present on only one side yields a
			// delta of 100.
			r.AVG_Delta = GetDelta(r.IsAVG_ANull() ? 0 : r.AVG_A , r.IsAVG_BNull() ? 0 : r.AVG_B);

			if (r.IsSD_ANull() && r.IsSD_BNull())
			{
				message.Append("There is no SD value neither in A nor in B. ");
			}
			else if (r.IsSD_ANull())
			{
				message.Append("There is no SD value in A (reference system). ");
			}
			else if (r.IsSD_BNull())
			{
				message.Append("There is no SD value in B (recalculated). ");
			}

			r.SD_Delta = GetDelta(r.IsSD_ANull() ? 0 : r.SD_A , r.IsSD_BNull() ? 0 : r.SD_B);

			r.Message = message.ToString();

			data.CalcCompare.AddCalcCompareRow(r);
		}

		/// <summary>
		/// Percentage change relative to a: a=50, b=55 gives 5*100/50 = 10; both zero gives 0, and
		/// a zero a with a nonzero b gives 100.
		/// </summary>
		double GetDelta(double a , double b)
		{
			if (a == 0 && b == 0) return 0;

			if (a == 0) return 100;

			return Math.Abs(b - a) * 100 / Math.Abs(a);
		}
	}
}
