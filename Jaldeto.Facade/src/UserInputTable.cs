/*
 * Editable grid of manually entered values for one component of a plant document. For each
 * parameter not marked 'V', it adds an average column and an uncertainty column. Load fills one
 * row per recording date from the stored averages, and Update writes the grid back. Load must run
 * before Update, because Update edits the rows that Load cached and then sends that cache to the
 * document system.
 */
using System;
using System.Data;

namespace Jaldeto.Facade
{
	using Jaldeto.Common;
	using static Jaldeto.Common.PlantData;

	public class UserInputTable : RecordedValueTable
	{
		private PlantDocument m_Doc;
		private RecValueDataTable m_RecValues;
		private int m_ComponentId;
		private string m_paramFilter;

		public UserInputTable(PlantDocument doc, int componentId)
		{
			m_Doc = doc;
			m_ComponentId = componentId;
			m_RecValues = new RecValueDataTable();
			// Parameters whose DataSource is 'V' are left out, and the same filter drives both
			// column creation and loading.
			m_paramFilter = "DataSource <> 'V' AND ComponentId=" + m_ComponentId.ToString();
			AddColumns();
		}

		private void AddColumns()
		{
			foreach (ParamRow row in m_Doc.Param.Select(m_paramFilter, "Position"))
			{
				Columns.Add(AvgPrefix + row.ParamKey, typeof(double));
				Columns.Add(UncertPrefix + row.ParamKey, typeof(double));
			}
		}

		public void Load(DateTime first, DateTime last)
		{
			m_RecValues.Clear();
			foreach (ParamRow pRow in m_Doc.Param.Select(m_paramFilter))
			{
				foreach (RecValueRow row in PlantDocSystem.LoadRecordedValuesByParamKey(
					m_Doc.Key, first, last, ValueBase.Average, m_ComponentId, pRow.ParamKey).Rows)
				{
					object[] arr = (object[])row.ItemArray.Clone();
					arr[0] = null;
					m_RecValues.Rows.Add(arr);
				}
			}
			// Marking the loaded rows as unchanged means that only the edits made in Update count
			// as changes when they are saved.
			m_RecValues.AcceptChanges();
			DataRow rRow;
			foreach (RecValueRow rv in m_RecValues.Rows)
			{
				// Values with no number create no row, so a date appears only if some parameter
				// has a value at that time.
				if (rv.IsNumValueNull())
					continue;
				rRow = FindByRecDate(rv.RecDate);
				if (rRow == null)
				{
					rRow = NewRow();
					rRow[RecDateColumn] = rv.RecDate;
					Rows.Add(rRow);
				}
				rRow[AvgPrefix + rv.ParamKey] = rv.IsNumValueNull() ? Convert.DBNull : (object)rv.NumValue;
				rRow[UncertPrefix + rv.ParamKey] = rv.IsNumUncertNull() ? Convert.DBNull : (object)rv.NumUncert;
			}
		}

		public void Update()
		{
			string paramKey;
			DateTime dt;
			foreach (DataColumn column in Columns)
			{
				if (!column.ColumnName.StartsWith(AvgPrefix))
					continue;
				paramKey = column.ColumnName.Substring(AvgPrefix.Length);
				foreach (DataRow row in Rows)
				{
					dt = (DateTime)row[RecDateColumn];
					UpdateRecValue(dt, paramKey, row[AvgPrefix + paramKey], row[UncertPrefix + paramKey]);
				}
			}
			PlantDocSystem.UpdateRecValues(m_Doc.Key, m_RecValues);
		}

		private void UpdateRecValue(DateTime dt, string paramKey, object oAvg, object oUncert)
		{
			bool isNew = false;
			// A cleared or non-numeric cell becomes NaN, which deletes the stored value; e.g. an
			// empty a_ cell at 08:00 removes that date's row for the parameter.
			double avg = oAvg is double ? (double)oAvg : double.NaN;
			double uncert = oUncert is double ? (double)oUncert : double.NaN;
			RecValueRow row = m_RecValues.FindByPrimaryKeys(paramKey, m_ComponentId, dt);
			if (double.IsNaN(avg))
			{
				if (row != null)
					row.Delete();
				return;
			}
			if (row == null)
			{
				isNew = true;
				row = m_RecValues.NewRecValueRow();
				row.RecDate = dt;
				row.ParamKey = paramKey;
				row.ComponentId = m_ComponentId;
			}
			//Update row
			if (row.IsNumValueNull() || row.NumValue != avg)
				row.NumValue = avg;
			if (!double.IsNaN(uncert))
			{
				if (row.IsNumUncertNull() || row.NumUncert != uncert)
					row.NumUncert = uncert;
			}
			else
			{
				if (!row.IsNumUncertNull())
					row.SetNumUncertNull();
			}

			if (isNew) m_RecValues.AddRecValueRow(row);
		}
	}
}
