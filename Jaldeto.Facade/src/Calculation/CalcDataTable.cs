using System;
using System.Collections.Generic;
using System.Data;
using Jaldeto.Common;
using Obrotro.Framework;

namespace Jaldeto.Facade.Calculation
{
    /// <summary>
    /// The recorded values of one oven line for a calculation: one row per recording date that has
    /// values, and one AvgValue column per parameter of the line and of the plant (totals, DataSource
    /// 'T', excepted; a key on both takes the line's parameter). Cells without a recorded value are
    /// filled by ApplyDefaultValues or ApplyManualInputs; a required value that stays missing is an
    /// error message.
    /// </summary>
    public class CalcDataTable : RecordedValueTable
    {
        private PlantDocument m_Doc;
        private CalcMessages m_Messages;
        private OvenLine m_Line;
        private bool m_UseCachedRecValues;
        private Dictionary<string, PlantData.ParamRow> m_Params = new Dictionary<string, PlantData.ParamRow>();

        public CalcDataTable(PlantDocument doc, CalcMessages messages, OvenLine line, bool useCachedRecValues)
        {
            m_Doc = doc;
            m_Messages = messages;
            m_Line = line;
            m_UseCachedRecValues = useCachedRecValues;
        }

        /// <summary>
        /// Loads count recording intervals, the first one ending at firstRecDate.
        /// </summary>
        public void Load(DateTime firstRecDate, int intervalMinutes, int count)
        {
            DateTime lastRecDate = firstRecDate.AddMinutes(intervalMinutes * (count - 1));
            string filter = string.Format("DataSource <> 'T' AND ComponentId IN ({0}, {1})", m_Line.ComponentId, m_Doc.PlantComponent.ComponentId);
            foreach (PlantData.ParamRow param in m_Doc.Param.Select(filter, "ComponentId DESC, Position"))
            {
                if (m_Params.ContainsKey(param.ParamKey))
                    continue;
                m_Params.Add(param.ParamKey, param);
                Columns.Add(param.ParamKey, typeof(AvgValue));
                foreach (PlantData.RecValueRow rv in LoadValues(param, firstRecDate, lastRecDate))
                {
                    if (rv.IsNumValueNull() || rv.ParamKey != param.ParamKey)
                        continue;
                    DataRow row = FindByRecDate(rv.RecDate);
                    if (row == null)
                    {
                        row = NewRow();
                        row[RecDateColumn] = rv.RecDate;
                        Rows.Add(row);
                    }
                    row[param.ParamKey] = new AvgValue(rv.NumValue, rv.IsNumUncertNull() ? double.NaN : rv.NumUncert);
                }
            }
        }

        private IEnumerable<PlantData.RecValueRow> LoadValues(PlantData.ParamRow param, DateTime first, DateTime last)
        {
            if (!m_UseCachedRecValues)
                return PlantDocSystem.LoadRecordedValuesByParamKey(m_Doc.Key, first, last, ValueBase.None, param.ComponentId, param.ParamKey);
            return (PlantData.RecValueRow[])m_Doc.RecValue.Select(string.Format("ParamKey = '{0}' AND ComponentId = {1} AND RecDate >= {2} AND RecDate <= {3}",
                param.ParamKey.Replace("'", "''"), param.ComponentId, StringUtil.AdoDateTimeExpression(first), StringUtil.AdoDateTimeExpression(last)));
        }

        /// <summary>
        /// Fills the missing values of parameters that use their default value, or are optional,
        /// with the default (NaN when there is none). Returns false, with an error message per
        /// parameter, when a required value is missing.
        /// </summary>
        public bool ApplyDefaultValues()
        {
            bool ok = true;
            foreach (PlantData.ParamRow param in m_Params.Values)
            {
                int missing = 0;
                foreach (DataRow row in Rows)
                {
                    if (!row.IsNull(param.ParamKey))
                        continue;
                    if (param.UseDefValue || param.IsOptional)
                        row[param.ParamKey] = new AvgValue(param);
                    else
                        missing++;
                }
                if (missing > 0)
                {
                    m_Messages.AddErrorMessage(CalcMessageTargetType.Param, param.ParamKey, string.Format(
                        "Parameter '{0}': {1} of {2} values are missing.", param.ParamKey, missing, Rows.Count));
                    ok = false;
                }
            }
            return ok;
        }

        /// <summary>
        /// Scales the flue gas concentrations cO2fg and cCO2fg by the calibration of the report
        /// package (O2/CO2 target and actual points), then fills missing values as ApplyDefaultValues.
        /// </summary>
        public bool ApplyManualInputs(ManualInput manualInput)
        {
            Calibrate(manualInput, "cO2fg", "O2");
            Calibrate(manualInput, "cCO2fg", "CO2");
            return ApplyDefaultValues();
        }

        private void Calibrate(ManualInput manualInput, string column, string key)
        {
            if (!Columns.Contains(column))
                return;
            foreach (DataRow row in Rows)
            {
                AvgValue v = row[column] as AvgValue;
                if (v != null)
                {
                    double scale = manualInput.Adjustment(m_Line.ComponentId, key, (DateTime)row[RecDateColumn]);
                    row[column] = new AvgValue(v.Avg * scale, v.Uncert * scale);
                }
            }
        }
    }
}
