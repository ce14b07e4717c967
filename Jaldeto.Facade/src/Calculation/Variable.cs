/*
 * Holds one calculation variable: its key, display name, unit, an AvgValue with average and
 * uncertainty, optional min/max bounds and a result flag. The flag puts each variable into exactly
 * one of three kinds. A result is unknown, a non-result whose uncertainty is set to zero is
 * exactly known, and any other non-result is known. CheckMinMax tests the average against the
 * bounds.
 */
using static Jaldeto.Common.PlantData;

namespace Jaldeto.Facade.Calculation
{
    public class Variable
    {
        private string m_Key;
        private string m_Name;
        private string m_Unit;
        private bool m_IsResult;
        private AvgValue m_Value;
        private double m_MinValue;
        private double m_MaxValue;
        private bool m_IsMassOrVolume;

        internal Variable(string key, string name, string unit, double min, double max, AvgValue val, bool isResult)
        {
            m_Key = key;
            m_Name = name;
            m_Unit = unit;
            m_MinValue = min;
            m_MaxValue = max;
            m_Value = val;
            m_IsResult = isResult;
            // Whether the variable counts as mass or volume is decided once, at construction, from
            // the key.
            m_IsMassOrVolume = Jaldeto.Facade.PlantDocument.IsMassOrVolumeParam(key);
        }

        /// <summary>
        /// Without bounds, the full double range is used, so the bounds never reject a finite
        /// average.
        /// </summary>
        internal Variable(string key, string name, string unit, AvgValue val, bool isResult) :
            this(key, name, unit, double.MinValue, double.MaxValue, val, isResult)
        {
        }

        /// <summary>
        /// Builds from a parameter row: the description is preferred over the name, the unit is
        /// empty when none is set, and missing bounds become the full double range.
        /// </summary>
        internal Variable(Jaldeto.Common.PlantData.ParamRow row, AvgValue val, bool isResult) : 
            			this(row.ParamKey,
                             !row.IsDescriptionNull() ? row.Description : row.Name,
                             !row.IsParamUnitNull() ? row.ParamUnit : string.Empty,
                             !row.IsMinValueNull() ? row.MinValue : double.MinValue,
                             !row.IsMaxValueNull() ? row.MaxValue : double.MaxValue,
                             val, isResult)
        {
        }

        public string Key
        { get { return m_Key; } }

        public string Name
        { get { return m_Name; } }

        public string Unit
        { get { return m_Unit; } }

        public bool IsResult
        {
            get { return m_IsResult; }
            // Changing IsResult moves the variable between unknown and known without touching its
            // value.
            set { m_IsResult = value; }
        }

        public AvgValue Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public bool IsUnknown
        {
            get { return this.IsResult; }
        }

        public bool IsKnown
        {
            get
            {
                return !IsUnknown && !IsExactlyKnown;
            }
        }

        public bool IsExactlyKnown
        {
            get
            {
                // Exactly known requires a non-null uncertainty equal to zero; a null uncertainty
                // leaves the variable only known.
                return !IsUnknown && !m_Value.IsUncertNull && (m_Value.Uncert == 0.0);
            }
        }

        public bool IsMassOrVolume
        {
            get { return m_IsMassOrVolume; }
        }

        public bool CheckMinMax()
        {
            // A missing average fails the check rather than passing it.
            if (m_Value.IsAvgNull)
                return false;

            return ((m_Value.Avg >= m_MinValue) && (m_Value.Avg <= m_MaxValue));
        }
    }
}
